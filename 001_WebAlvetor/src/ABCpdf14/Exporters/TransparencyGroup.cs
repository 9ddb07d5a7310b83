/*
 * Records the settings of one transparency group for export: the soft mask ID, the isolated and
 * knockout flags, two soft mask flags for luminosity and alpha, and the backdrop color. All values
 * are set once in the constructor and exposed read-only, with no checks.
 */
using System.Drawing;

namespace WebAlvetor.ABCpdf14.Exporters
{
	internal sealed class TransparencyGroup {
		private int m_softMaskId;
		private bool m_isolated;
		private bool m_knockout;
		private bool m_softMaskLuminosity;
		private bool m_softMaskAlpha;
		private Color m_backdropColor;

		internal TransparencyGroup(int softmaskId, bool isolated, bool knockout, bool luminosity, bool alpha, Color backdropColor) {
			this.m_softMaskId = softmaskId;
			this.m_isolated = isolated;
			this.m_knockout = knockout;
			this.m_softMaskLuminosity = luminosity;
			this.m_softMaskAlpha = alpha;
			this.m_backdropColor = backdropColor;
		}

		public int SoftMaskID {
			get { return this.m_softMaskId; }
		}
		public bool Isolated {
			get { return this.m_isolated; }
		}
		public bool Knockout {
			get { return this.m_knockout; }
		}
		public bool SoftMaskLuminosity {
			get { return this.m_softMaskLuminosity; }
		}
		public bool SoftMaskAlpha {
			get { return this.m_softMaskAlpha; }
		}
		public Color BackdropColor {
			get { return this.m_backdropColor; }
		}
	}
}
