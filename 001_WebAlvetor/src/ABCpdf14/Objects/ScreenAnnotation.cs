/*
 * Builds a screen annotation that plays one media file, from a URL or an embedded local file, when
 * its page becomes visible. If no content type is given, the constructor works one out from the
 * path. It then builds a file specification and wraps it in a media clip, a media rendition and a
 * rendition action. Finally it hooks that action into the annotation's additional actions.
 */
using System;
using System.Diagnostics;
using System.IO;
using WebAlvetor.ABCpdf14.Elements;

namespace WebAlvetor.ABCpdf14.Objects {
    public class ScreenAnnotation: Annotation {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private ScreenAnnotationElement screenElement;

        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this(doc, rect, filePathOrUrl, null) { }

        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, am.bkj(1513024691)) {
            // The same three case-insensitive prefixes used by the rich media annotation decide
            // between URL and file path.
            bool inUrl = filePathOrUrl.StartsWith(am.bkj(1513024758), StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith(am.bkj(1513024704), StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith(am.bkj(1513024723), StringComparison.OrdinalIgnoreCase);
            if (contentType == null) {
                int num = -1;
                // For a URL, the MIME lookup stops at the first '?' or '#'. For example,
                // "clip.mp4?t=5" is judged only by "clip.mp4". File paths use their full length.
                if (inUrl) {
                    num = filePathOrUrl.IndexOfAny(new[] { '?', '#' });
                }

                if (num < 0) {
                    num = filePathOrUrl.Length;
                }

                contentType = GetMimeType(filePathOrUrl, num);
                // If no type is detected, construction throws NotSupportedException; passing
                // contentType avoids the lookup.
                if (contentType == null) {
                    throw new NotSupportedException(am.bkj(1513024666));
                }
            }

            this.SetScreenElement(new ScreenAnnotationElement(this));
            ScreenElement.EntryRect = new RectangleElement(Atoms.ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(this.ScreenElement, CreationOptions.Default);
            fileSpec.EntryType = am.bkj(1513012280);
            if (inUrl) {
                fileSpec.EntryFS = am.bkj(1512992625);
                // URLs are stored as given, unlike the rich media annotation, which encodes them.
                fileSpec.EntryF = filePathOrUrl;
            } else {
                FileInfo fileInfo = new FileInfo(filePathOrUrl);
                fileSpec.EntryF = fileInfo.Name;
                fileSpec.EntryUF = fileInfo.Name;
                fileSpec.EntryEF = new EmbeddedFileSetElement(ScreenElement, CreationOptions.Default);
                fileSpec.EntryEF.EntryF = this.CreateEmbeddedFile(fileInfo);
            }

            MediaClipDataElement mediaClipData = new MediaClipDataElement(ScreenElement, CreationOptions.Indirect);
            mediaClipData.EntryS = am.bkj(1513009194);
            mediaClipData.EntryP = new MediaPermissionsElement(ScreenElement, CreationOptions.Default);
            mediaClipData.EntryP.EntryTF = am.bkj(1513024625);
            mediaClipData.EntryCT = contentType;
            mediaClipData.EntryD = fileSpec;
            MediaRenditionElement mediaRendition = new MediaRenditionElement(ScreenElement, CreationOptions.Indirect);
            mediaRendition.EntryS = am.bkj(1513009610);
            mediaRendition.EntryC = mediaClipData;
            RenditionActionElement renditionAction = new RenditionActionElement(ScreenElement, CreationOptions.Indirect);
            renditionAction.EntryS = am.bkj(1512994552);
            renditionAction.EntryOP = 4;
            // The action targets this screen annotation itself.
            renditionAction.EntryAN = ScreenElement;
            renditionAction.EntryR = mediaRendition;
            // The action goes under the PV key, which in PDF fires when the page holding the
            // annotation becomes visible.
            ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(ScreenElement, CreationOptions.Default);
            ScreenElement.EntryAA.EntryPV = renditionAction;
        }

        internal ScreenAnnotation(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
            this.SetScreenElement(new ScreenAnnotationElement(this));
        }

        public ScreenAnnotationElement ScreenElement {
            get { return screenElement; }
        }

        private void SetScreenElement(ScreenAnnotationElement element) {
            screenElement = element;
        }
    }
}
