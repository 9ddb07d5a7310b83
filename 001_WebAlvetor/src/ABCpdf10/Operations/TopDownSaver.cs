/*
 * Switches a Doc to bottom-up coordinates in points for an operation and remembers the old
 * settings so that Restore can put them back.
 */
namespace WebAlvetor.ABCpdf10.Operations {
	internal sealed class TopDownSaver {
		private Doc m_doc;
		private bool m_topDown;
		private UnitType m_units;

		private TopDownSaver() {
		}

		public TopDownSaver(Doc doc) {
			m_doc = doc;
            m_topDown = doc.TopDown;
            m_units = doc.Units;
            if (m_topDown == true) {
                doc.TopDown = false;
            }
            if (m_units != UnitType.Points) {
                doc.Units = UnitType.Points;
            }
		}
        /// <summary>
        /// Resets only the settings the constructor changed.
        /// </summary>
        public void Restore() {
            if (m_topDown == true) {
                m_doc.TopDown = m_topDown;
            }
            if (m_units != UnitType.Points) {
                m_doc.Units = m_units;
            }
        }
	}
}
