/*
 * Renders document pages to images and queues cloud vision OCR requests for them. The static
 * constructor gathers every text-object, text-state, text-positioning and text-showing operator,
 * so that rendering leaves them out. AddPage renders one page at Parent.Dpi and encodes it. It
 * then starts the request and stores the page's scale, pixel size and media-box origin on an
 * OcrTask.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Operations {
    internal class OcrOp : CloudOp {
        static List<string> opsToIgnore;
        static OcrOp() {
            opsToIgnore = new List<string>();
            opsToIgnore.AddRange(ContentStreamScanner.OperatorCategories.TextObjects);
            opsToIgnore.AddRange(ContentStreamScanner.OperatorCategories.TextState);
            opsToIgnore.AddRange(ContentStreamScanner.OperatorCategories.TextPositioning);
            opsToIgnore.AddRange(ContentStreamScanner.OperatorCategories.TextShowing);
        }

        public OcrOp(CloudVisionOperation parent) : base(parent) { }

        public void AddPage(int pageNumber) {
            Doc _doc = Parent._doc;
            // Selects the page and sets Rect to its media box, from which the pixel size below is
            // read.
            _doc.PageNumber = pageNumber;
            _doc.Rect.String = _doc.MediaBox.String;

            OcrTask task = new OcrTask(this);
            task.page = pageNumber;
            // Points are 1/72 inch, so Dpi 144 gives scale 2, and a 612 by 792 point page becomes
            // 1224 by 1584.
            task.scale = Parent.Dpi / 72;
            task.width = _doc.Rect.Width * task.scale;
            task.height = _doc.Rect.Height * task.scale;
            task.dx = _doc.MediaBox.Left;
            task.dy = _doc.MediaBox.Bottom;

            using (Doc temp = new Doc()) {
                temp.MediaBox.String = _doc.MediaBox.String;
                temp.Rect.String = _doc.MediaBox.String;
                // The page is drawn into a separate Doc with the same media box and rendered from
                // there.
                temp.AddImageDoc(_doc, pageNumber, null);
                temp.Rendering.AutoRotate = false;
                temp.Rendering.DotsPerInch = Parent.Dpi;
                temp.Rendering.OpsToIgnore = opsToIgnore;
                byte[] resultBuffer = temp.Rendering.GetData(am.bkj(1513031629));
                string encodedImage = Convert.ToBase64String(resultBuffer, 0, resultBuffer.Length);

                task.Request = new CloudVisionRequest(encodedImage, Parent.ApiKey);
                task.Request.ActionType = CloudVisionRequest.Action.Ocr;
                if (Parent.CloudVisionTask != null) {
                    task.Request.DoOcr = Parent.CloudVisionTask;
                }
                task.Request.Load();
            }

            _tasks.Add(task);
        }
    }
}
