using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf9 {
	public partial class XRect {
		/// <summary>
		/// Fit the rectangle as content inside another rectangle.
		/// </summary>
		/// <param name="rect">The container</param>
		/// <param name="align">How to align the content inside the container</param>
		/// <param name="scaleMode">How to scale the content inside the container</param>
		[Category("Settings")]
		[Description("Fit the rectangle as content inside another rectangle.")]
		public virtual void FitIn(XRect rect, ContentAlign align, ContentScaleMode scaleMode) {
			// The enums are cast by numeric value, so both enum types must keep matching member
			// values; a null rect throws here.
			DirectRect.FitIn(rect.DirectRect, (WebAlvetor.ABCpdf14.ContentAlign)align, (WebAlvetor.ABCpdf14.ContentScaleMode)scaleMode);
			SyncDoc();
		}
	}
}
