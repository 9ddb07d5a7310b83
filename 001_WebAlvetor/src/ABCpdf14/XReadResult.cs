/*
 * Carries the result of an image read: the XImage, the read module and file extension actually
 * used, and horizontal and vertical resolution, each 96 unless given. Dispose releases the image,
 * while DisposeImage releases it only when delayLoad is false and otherwise leaves it held.
 */
using System;
using System.Drawing;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14 {
	internal sealed class XReadResult : IDisposable {
		#region private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private XImage image;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ReadModuleType actualReadModule;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string actualFileExtension;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double hRes;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double vRes;
		#endregion
		public XReadResult(double hRes = 96, double vRes = 96) {
			HRes = hRes;
			VRes = vRes;
		}
		public XImage Image {
			get {
				return image;
			}
			set {
				image = value;
			}
		}
		public ReadModuleType ActualReadModule {
			get {
				return actualReadModule;
			}
			set {
				actualReadModule = value;
			}
		}
		public string ActualFileExtension {
			get {
				return actualFileExtension;
			}
			set {
				actualFileExtension = value;
			}
		}
		public double HRes {
			get {
				return hRes;
			}
			set {
				hRes = value;
			}
		}
		public double VRes {
			get {
				return vRes;
			}
			set {
				vRes = value;
			}
		}

		#region IDisposable
		public void Dispose() {
			if (Image != null) {
				Image.Dispose();
				// Clearing the reference makes repeated Dispose calls do nothing, since the null
				// check then skips them.
				Image = null;
			}
		}
		internal void DisposeImage(bool delayLoad) {
			if (Image != null) {
				// With delayLoad true the image is kept, and a later Dispose still frees it.
				if (delayLoad == false) {
					Image.Dispose();
					Image = null;
				}
			}
		}
		#endregion
	}
}
