/*
 * Queues cloud label detection for images and later stores the result on each image. AddImage
 * scales an image down so that its longer side is at most MaximumSize. It then encodes the image
 * as JPEG and base64 and starts the request. Each LabelTask waits for its reply and writes the
 * first best-guess label into the image's "Label" entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.Internal;

namespace WebAlvetor.ABCpdf13.Operations {
    internal class LabelOp : CloudOp {
        public LabelOp(CloudVisionOperation parent) : base(parent) {
        }
        public void AddImage(PixMap image) {
            PixMap d;
            Doc tdoc = Parent._doc;
            LabelTask t = new LabelTask(this, image);
            using (Doc ad = new Doc()) {
                d = image;
                // The longer side decides the scale. A 4000×2000 image with MaximumSize 1000 gives
                // ds 0.25 and a 1000×500 copy; Convert.ToInt32 rounds to the nearest integer.
                int dim = Math.Max(d.Width, d.Height);
                if (dim > Parent.MaximumSize) {
                    double ds = (double)Parent.MaximumSize / (double)dim;
                    int w = Convert.ToInt32(image.Width * ds);
                    int h = Convert.ToInt32(image.Height * ds);
                    // The clone is resized rather than the original. The clone sits in the
                    // document's object soup only until it has been saved.
                    d = (PixMap)d.Clone();
                    tdoc.ObjectSoup.Add(d);
                    d.Resize(w, h);
                }

                MemoryStream ms = new MemoryStream();
                d.Save(ms, "jpg");
                byte[] data = ms.ToArray();
                if (d != image) tdoc.ObjectSoup.Remove(d);

                string base64 = Convert.ToBase64String(data, 0, data.Length);
                t.Request = new CloudVisionRequest(base64, Parent.ApiKey);
                t.Request.ActionType = CloudVisionRequest.Action.Label;
                // A CloudVisionTask set on the parent replaces the request's default DoOcr.
                if (Parent.CloudVisionTask != null) t.Request.DoOcr = Parent.CloudVisionTask;

                // The request starts here, and AddContent waits for the reply later.
                t.Request.Load();
            }
            _tasks.Add(t);
        }
    }

    internal class LabelTask : CloudTask {
        public PixMap Image;

        public LabelTask(LabelOp parent, PixMap image) : base(parent) {
            Image = image;
        }

        public override void AddContent() {
            Doc d = Parent.Parent._doc;
            CloudVisionRequest.Result r = Request.Wait();
            // Returns without changes when there is no reply or no best-guess label.
            if (r == null || r.webDetection == null || r.webDetection.bestGuessLabels == null || r.webDetection.bestGuessLabels.Count == 0) return;

            try {
                string lf = r.webDetection.bestGuessLabels[0].label;
                // Locking the document keeps tasks from writing image dictionaries at the same
                // time.
                lock (d) {
                    Atom.SetItem(Image.Atom, "Label", new StringAtom(lf));
                }
            } catch (Exception) {
            }


        }
    }
}
