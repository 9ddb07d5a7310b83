/*
 * Holds the outcome of an image read: the image, the read module and file extension actually used,
 * and horizontal and vertical resolutions. Dispose releases the image; DisposeImage does the same
 * unless delayLoad is set.
 */
using System;

namespace WebAlvetor.ABCpdf12 {
	internal sealed class XReadResult : IDisposable {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private XImage mImage;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private ReadModuleType mReadModule;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private string mFileExtension;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mHRes;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private double mVRes;

		/// <summary>
		/// Each resolution defaults to 96 when not supplied.
		/// </summary>
		public XReadResult(double hRes = 96d,
							double vRes = 96d) {
			HRes = hRes;
			VRes = vRes;
		}

		public XImage Image {
			get { return mImage; }
			set { mImage = value; }
		}

		public ReadModuleType ActualReadModule {
			get { return mReadModule; }
			set { mReadModule = value; }
		}

		public string ActualFileExtension {
			get { return mFileExtension; }
			set { mFileExtension = value; }
		}

		public double HRes {
			get { return mHRes; }
			set { mHRes = value; }
		}

		public double VRes {
			get { return mVRes; }
			set { mVRes = value; }
		}

		public void Dispose() {
			if(Image != null) {
				Image.Dispose();
				// Clearing the reference makes a second Dispose call do nothing.
				Image = null;
			}
		}

		internal void DisposeImage(bool delayLoad) {
			// When delayLoad is true the image is left undisposed and still held, so it stays
			// usable.
			if(Image == null || delayLoad) return;
			Image.Dispose();
			Image = null;
		}
	}
}
