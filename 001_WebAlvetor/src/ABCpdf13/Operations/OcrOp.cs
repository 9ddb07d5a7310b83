/*
 * Prepares pages for cloud text recognition. Each page is rendered to a JPEG at the parent's Dpi,
 * and the rendering ignores all text operators, so text that already exists in the PDF is not
 * drawn into the image. An OcrTask records the page, scale, pixel size and MediaBox origin that go
 * with each request.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
    internal class OcrOp : CloudOp {
        static List<string> s_filterList;

        /// <summary>
        /// The filter list is built once and shared by all instances. It holds the text object,
        /// text state, positioning and showing operators.
        /// </summary>
        static OcrOp() {
            s_filterList = new List<string>();
            s_filterList.AddRange(ContentStreamScanner.OperatorCategories.TextObjects);
            s_filterList.AddRange(ContentStreamScanner.OperatorCategories.TextState);
            s_filterList.AddRange(ContentStreamScanner.OperatorCategories.TextPositioning);
            s_filterList.AddRange(ContentStreamScanner.OperatorCategories.TextShowing);
        }
        public OcrOp(CloudVisionOperation parent) : base(parent) {
        }
        public void AddPage(int pageNumber) {
            Doc doc = Parent._doc;
            // This changes the parent document's current page and Rect as a side effect.
            doc.PageNumber = pageNumber;
            doc.Rect.String = doc.MediaBox.String;
            OcrTask t = new OcrTask(this);
            t.page = pageNumber;
            // Points are 1/72 inch, so a Dpi of 144 gives a scale of 2, and a 612-point wide page
            // becomes 1224 pixels.
            t.scale = Parent.Dpi / 72.0;
            t.width = doc.Rect.Width * t.scale;
            t.height = doc.Rect.Height * t.scale;
            // The MediaBox origin is stored because the page's box need not start at 0,0.
            t.dx = doc.MediaBox.Left;
            t.dy = doc.MediaBox.Bottom;
            using (Doc ad = new Doc()) {
                ad.MediaBox.String = doc.MediaBox.String;
                ad.Rect.String = doc.MediaBox.String;
                // The page is drawn into a separate document whose box matches, so only that page
                // is rendered.
                ad.AddImageDoc(doc, pageNumber, null);
                ad.Rendering.AutoRotate = false;
                ad.Rendering.DotsPerInch = Parent.Dpi;
                ad.Rendering.OpsToIgnore = s_filterList;
                byte[] data = ad.Rendering.GetData("jpg");
                string base64 = Convert.ToBase64String(data, 0, data.Length);
                t.Request = new CloudVisionRequest(base64, Parent.ApiKey);
                t.Request.ActionType = CloudVisionRequest.Action.Ocr;

                if (Parent.CloudVisionTask != null) t.Request.DoOcr = Parent.CloudVisionTask;

                t.Request.Load();
            }
            _tasks.Add(t);
        }
    }
}
