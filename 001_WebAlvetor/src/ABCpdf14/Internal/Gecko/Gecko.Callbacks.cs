using System;

namespace WebAlvetor.ABCpdf14.Internal.Gecko {
	// The Gecko engine's callbacks into the page import. The engine is a host program that is not
	// here, and the layout of the blocks it passes is not in this code, so they take nothing from it.
	internal sealed partial class DocAddGecko {
		private sealed partial class PageInfo {
			public void ReadData(IntPtr data, IntPtr parameters) {
			}
		}
	}

	sealed partial class GeckoRpc {
		public sealed partial class AddUrlProgress {
			public void ReadData(IntPtr data, IntPtr parameters) {
			}
		}
	}
}
