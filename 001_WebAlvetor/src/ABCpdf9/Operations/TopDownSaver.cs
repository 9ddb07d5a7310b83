namespace WebAlvetor.ABCpdf9.Operations
{
	/// <summary>
	/// Defers top-down and unit changes.
	/// </summary>
	internal sealed class TopDownSaver
	{
		/// <summary>
		/// The document.
		/// </summary>
		private Doc m_doc;

		/// <summary>
		/// The top down.
		/// </summary>
		private bool m_topDown;

		/// <summary>
		/// The units.
		/// </summary>
		private UnitType m_units;

		/// <summary>
		/// Initializes a new instance of the <see cref="TopDownSaver"/> class.
		/// </summary>
		private TopDownSaver()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TopDownSaver"/> class.
		/// </summary>
		/// <param name="doc">The document.</param>
		public TopDownSaver(Doc doc)
		{
			m_doc = doc;
			m_topDown = doc.TopDown;
			m_units = doc.Units;

			if (m_topDown)
			{
				// Only a value that was changed here is later reset, and Restore relies on the
				// values saved above.
				doc.TopDown = false;
			}

			if (m_units != UnitType.Points)
			{
				doc.Units = UnitType.Points;
			}
		}

		/// <summary>
		/// Restores this instance.
		/// </summary>
		public void Restore()
		{
			if (m_topDown)
			{
				m_doc.TopDown = m_topDown;
			}

			// Units are put back only when they were not already points.
			if (m_units != UnitType.Points)
			{
				m_doc.Units = m_units;
			}
		}
	}
}
