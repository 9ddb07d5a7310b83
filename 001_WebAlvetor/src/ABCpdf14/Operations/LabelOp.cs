/*
 * Sends images to a cloud vision service for labelling and writes the best-guess label back onto
 * each image. LabelOp.AddImage encodes one image, scaling it down if needed, starts its request
 * and queues a LabelTask. LabelTask.AddContent later waits for that request and stores the first
 * label in the image's dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Operations {
    internal class LabelOp : CloudOp {

        public LabelOp(CloudVisionOperation parent) : base(parent) { }

        public void AddImage(PixMap image) {

            Doc _doc = Parent._doc;
            LabelTask task = new LabelTask(this, image);

            using (Doc temp = new Doc()) {
                PixMap imageRef = image;
                int size = Math.Max(imageRef.Width, imageRef.Height);
                // Only images whose larger side exceeds MaximumSize are scaled, keeping aspect
                // ratio: 4000 by 3000 with MaximumSize 1000 gives scale 0.25 and 1000 by 750.
                if (size > Parent.MaximumSize) {
                    double scale = (1.0 * this.Parent.MaximumSize) / size;
                    int width = Convert.ToInt32(image.Width * scale);
                    int height = Convert.ToInt32(image.Height * scale);
                    // The original stays untouched; a clone is added to the document, resized and
                    // saved, then removed again below.
                    imageRef = (PixMap)image.Clone();
                    _doc.ObjectSoup.Add(imageRef);
                    imageRef.Resize(width, height);
                }
                var result = new MemoryStream();
                imageRef.Save(result, am.bkj(1513031629));
                var resultBuffer = result.ToArray();
                if (imageRef != image) {
                    _doc.ObjectSoup.Remove(imageRef);
                }
                string encodedImage = Convert.ToBase64String(resultBuffer, 0, resultBuffer.Length);

                task.Request = new CloudVisionRequest(encodedImage, Parent.ApiKey);
                task.Request.ActionType = CloudVisionRequest.Action.Label;
                if (Parent.CloudVisionTask != null) {
                    task.Request.DoOcr = Parent.CloudVisionTask;
                }
                // Load starts the request here; the reply is collected in LabelTask.AddContent.
                task.Request.Load();
            }

            _tasks.Add(task);
        }
    }

    internal class LabelTask : CloudTask {
        public PixMap Image;

        public LabelTask(LabelOp parent, PixMap image) : base(parent) {
            this.Image = image;
        }

        public override void AddContent() {
            _ = this.Parent.Parent;
            Doc _doc = this.Parent.Parent._doc;
            CloudVisionRequest.Result result = Request.Wait();
            // With no result or no best-guess labels, the image is left unchanged.
            if (result == null || result.webDetection == null || result.webDetection.bestGuessLabels == null || result.webDetection.bestGuessLabels.Count == 0)
                return;
            try {
                string label = result.webDetection.bestGuessLabels[0].label;
                // The lock serializes this write with other code locking the same Doc; any
                // exception while setting the entry is dropped, leaving the image as it was.
                lock (_doc) {
                    Atom.SetItem(this.Image.Atom, am.bkj(1512988278), new StringAtom(label));
                }
            } catch (Exception) { }
        }
    }
}
