/*
 * Creates a new stamp annotation whose appearance is its caption text drawn inside a framed,
 * faintly filled box, or wraps an existing stamp annotation. MakeStampForm draws the caption on a
 * temporary virtual page, turns that page into a form XObject, and reports the drawing's
 * width-to-height ratio. The constructor uses that ratio to resize the rectangle, sets the
 * annotation entries, and uses the form as the normal appearance. Every document setting that
 * MakeStampForm changes is put back afterwards.
 */
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf13.Operations;

using am = WebAlvetor.ABCpdf13.Internal.MibConfig;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A stamp annotation.
    /// </summary>
    public class StampAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Elements.RubberStampAnnotationElement mStampElem;

        /// <summary>
        /// StampAnnotation constructor.
        /// </summary>
        public StampAnnotation(Doc doc, XRect rect, string caption, XColor color)
            : base(doc, am.bkj(1513022336))
        {
            // The appearance is built first, because its aspect ratio decides the annotation's
            // width.
            double aspect;
            FormXObject stampForm = MakeStampForm(doc, caption, color, out aspect);
            // The height is kept and the width is changed to match the drawing. For example, an
            // aspect of 4.5 and a height of 40 give a width of 180.
            rect.Width = rect.Height * aspect;

            SetStampElement(new RubberStampAnnotationElement(this.AnnotationElement.Object));
            StampElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            StampElement.EntryContents = caption;
            if (!string.IsNullOrEmpty(caption))
            {
                // The caption is reduced by removing whatever the pattern matches and then
                // upper-casing the result. That normalised text is compared against fourteen fixed
                // strings to choose a name.
                string s = Regex.Replace(caption, am.bkj(1513022314), string.Empty);
                s = s.ToUpperInvariant();
                s = (am.bkj(1513022304) == s ? am.bkj(1513021592) :
                    am.bkj(1513022323) == s ? am.bkj(1513021547) :
                    am.bkj(1513022277) == s ? am.bkj(1513021542) :
                    am.bkj(1513022248) == s ? am.bkj(1513021557) :
                    am.bkj(1513022210) == s ? am.bkj(1513021528) :
                    am.bkj(1513022271) == s ? am.bkj(1513021524) :
                    am.bkj(1513021674) == s ? am.bkj(1513021499) :
                    am.bkj(1513022238) == s ? am.bkj(1513021493) :
                    am.bkj(1513021668) == s ? am.bkj(1513021441) :
                    am.bkj(1513021685) == s ? am.bkj(1513021462) :
                    am.bkj(1513021660) == s ? am.bkj(1513021945) :
                    am.bkj(1513021602) == s ? am.bkj(1513021903) :
                    am.bkj(1513022286) == s ? am.bkj(1513021909) :
                    am.bkj(1513021576) == s ? am.bkj(1513021856) :
                    /*otherwise*/ null);
                // If the caption matches none of the fourteen strings, or is null or empty,
                // EntryName is left unset.
                if (null != s)
                {
                    StampElement.EntryName = s;
                }
            }
            int cc = color.GetComponentCount();
            // C is written only for 1, 3 or 4 components. Any other component count leaves C
            // unset.
            if (1 == cc || 3 == cc || 4 == cc)
            {
                StampElement.EntryC = color.Components;
            }
            // An opacity entry is written only when the colour is not fully opaque. For example,
            // an alpha of 128 gives a CA of about 0.502.
            if (255 > color.Alpha)
            {
                StampElement.EntryCA = color.Alpha / 255.0;
            }

            // The appearance dictionary has to exist before its normal entry N can point at the
            // stamp form.
            StampElement.EntryAP = new AppearanceElement(this.StampElement, CreationOptions.Default);
            StampElement.EntryAP.EntryN = new FormXObjectElement(stampForm);
        }

        internal StampAnnotation(ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
            : base(inIndirectObject, objects)
        {
            SetStampElement(new RubberStampAnnotationElement(this));
        }

        /// <summary>
        /// The stamp annotation element.
        /// </summary>
        public RubberStampAnnotationElement StampElement
        {
            get 
            {
                return mStampElem;
            }
        }
        private void SetStampElement(RubberStampAnnotationElement value)
        {
            mStampElem = value;
        }

        /// <summary>
        /// Works by temporarily reconfiguring the shared Doc: it changes the page, rect, colour,
        /// font, size, spacing, alignment and position, then draws. The caller therefore gets back
        /// a Doc whose settings are unchanged. The out parameter aspect is assigned only when the
        /// method returns normally.
        /// </summary>
        private FormXObject MakeStampForm(Doc doc, string text, XColor color, out double aspect)
        {
            int oldPage = doc.Page;
            // directRect refers to the doc's current rect. Changing its width later changes
            // doc.Rect, which supplies both the form's BBox and the aspect.
            ABCpdf14.Internal.DirectRect directRect = doc.Rect.DirectRect;
            string oldString = directRect.String;
            double oldWidth = doc.Width;
            string oldColor = doc.Color.String;
            int oldFont = doc.Font;
            int oldFontSize = doc.FontSize;
            double oldSpacing = doc.TextStyle.CharSpacing;
            int oldAlpha = doc.Color.Alpha;
            double oldHPos = doc.TextStyle.HPos;
            double oldVPos = doc.TextStyle.VPos;
            string oldPos = doc.Pos.String;
            try
            {
                // The drawing goes onto a virtual page created with the sizes 600 and 44. This
                // keeps the stamp off every real page.
                VirtualPageOperation vpo = new VirtualPageOperation(doc, 600, 44);
                doc.Page = vpo.Page;
                // The rect starts out covering the whole virtual page. After the text is added,
                // only its width is narrowed.
                directRect.SetRect(doc.MediaBox.DirectRect);
                doc.Color.String = color.String;
                doc.Font = doc.AddFont(am.bkj(1512987093));
                doc.FontSize = 28;
                doc.TextStyle.HPos = 0;
                doc.TextStyle.VPos = 0;
                doc.Pos.String = am.bkj(1513021872);
                doc.TextStyle.CharSpacing = -1;
                int id = doc.AddText(text);
                XRect bbox = new XRect(doc.GetInfo(id, am.bkj(1512994341)));
                // The width becomes the text's bounding box width plus 23. For example, text 177
                // units wide gives a rect 200 units wide.
                directRect.Width = 23 + bbox.Width;

                doc.Width = 1;
                doc.FrameRect(10, 10, true);
                // The fill uses about a tenth of the current alpha, because integer division
                // rounds (alpha + 5) / 10. For example, 255 becomes 26. The frame stays at full
                // strength.
                doc.Color.Alpha = (doc.Color.Alpha + 5) / 10;
                doc.FillRect(10, 10);

                FormXObject fo = vpo.GetFormXObject();
                fo.BBox = doc.Rect;
                // The aspect comes from the narrowed rect. For example, a rect 200 wide and 44
                // high gives about 4.55.
                aspect = doc.Rect.Width / doc.Rect.Height;
                return fo;
            }
            finally
            {
                // These restores run even when drawing throws, so an error still leaves the
                // document's settings as they were.
                doc.Page = oldPage;
                directRect.String = oldString;
                doc.Width = oldWidth;
                doc.Color.String = oldColor;
                doc.FontSize = oldFontSize;
                doc.Font = oldFont;
                doc.TextStyle.CharSpacing = oldSpacing;
                doc.Color.Alpha = oldAlpha;
                doc.TextStyle.HPos = oldHPos;
                doc.TextStyle.VPos = oldVPos;
                doc.Pos.String = oldPos;
            }
        }
    }
}
