using System;
using System.IO;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// Represents a screen annotation.
    /// </summary>
    /// <remarks>Screen annotations are used to embed media such as video in a PDF.
    /// ABCpdf does not render media, or otherwise interact with the media element. Acrobat
    /// must be used to interact with media. You should be aware also that PDF handling of
    /// media and other interactive elements is very complex.</remarks>
    /// <seealso cref="XRect" />
    public class ScreenAnnotation : Annotation
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ScreenAnnotationElement _screenAnnotationElement;

        /// <summary>
        /// Initialises the object as a new screen annotation.
        /// </summary>
        /// <param name="doc">A <see cref="Doc"/> object.</param>
        /// <param name="rect">The annotation rectangle.</param>
        /// <param name="filePathOrUrl">The path to a media file, or its URL.</param>
        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this(doc, rect, filePathOrUrl, null)
        {

        }

        /// <summary>
        /// Initialises the object as a new screen annotation.
        /// </summary>
        /// <param name="doc">A <see cref="Doc"/> object.</param>
        /// <param name="rect">The annotation rectangle.</param>
        /// <param name="filePathOrUrl">The path to a media file, or its URL.</param>
        /// <param name="contentType">The MIME content type of the media.</param>
        public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, AnnotationSubtype.Screen)
        {
            // URLs are recognised only by an http, https or rtmp prefix; anything else is read as
            // a local file path.
            bool isUrl = filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("rtmp:", StringComparison.OrdinalIgnoreCase);

            if (contentType == null)
            {
                int stop = -1;
                if (isUrl)
                {
                    // For URLs the extension is read before any query or fragment, so
                    // "clip.mp4?x=1" is treated as mp4. For local paths the whole string is used.
                    stop = filePathOrUrl.IndexOfAny(new char[] { '?', '#' });
                }
                
                if (stop < 0)
                {
                    stop = filePathOrUrl.Length;
                }

                contentType = GetFileExtension(filePathOrUrl, stop);
                if (contentType == null)
                {
                    // With no content type given and no known extension to infer one from,
                    // construction stops before the annotation is built.
                    throw new NotSupportedException("Could not determine content type based on file extension.");
                }
            }

            XSetScreenAnnotationElement(new ScreenAnnotationElement(this));

            ScreenElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            
            FullFileSpecificationElement entryMovieFileSpecificationElement = new FullFileSpecificationElement(ScreenElement);
            entryMovieFileSpecificationElement.EntryType = "Filespec";
            if (isUrl)
            {
                entryMovieFileSpecificationElement.EntryFS = "URL";
                // A URL is stored in full, query included, and is neither embedded nor encoded.
                entryMovieFileSpecificationElement.EntryF = filePathOrUrl;
            } 
            else
            {
                FileInfo movieFileInfo = new FileInfo(filePathOrUrl);
                entryMovieFileSpecificationElement.EntryF = movieFileInfo.Name;
                entryMovieFileSpecificationElement.EntryUF = movieFileInfo.Name;
                entryMovieFileSpecificationElement.EntryEF = new EmbeddedFileSetElement(ScreenElement);
                entryMovieFileSpecificationElement.EntryEF.EntryF = XAddFile(movieFileInfo);
            }

            MediaClipDataElement entryMediaClipDataElement = new MediaClipDataElement(ScreenElement, CreationOptions.Indirect);
            entryMediaClipDataElement.EntryS = "MCD";

            entryMediaClipDataElement.EntryP = new MediaPermissionsElement(ScreenElement);
            // TEMPACCESS lets a viewer write the media to a temporary file in order to play it.
            entryMediaClipDataElement.EntryP.EntryTF = "TEMPACCESS";

            entryMediaClipDataElement.EntryCT = contentType;
            entryMediaClipDataElement.EntryD = entryMovieFileSpecificationElement;

            MediaRenditionElement entryMediaRenditionElement = new MediaRenditionElement(ScreenElement, CreationOptions.Indirect);
            entryMediaRenditionElement.EntryS = "MR";
            entryMediaRenditionElement.EntryC = entryMediaClipDataElement;

            RenditionActionElement entryRenditionActionElement = new RenditionActionElement(ScreenElement, CreationOptions.Indirect);
            entryRenditionActionElement.EntryS = "Rendition";
            // OP 4 is used here together with AN, which points back to this annotation as the one
            // the rendition plays in.
            entryRenditionActionElement.EntryOP = 0x4;
            entryRenditionActionElement.EntryAN = ScreenElement;
            entryRenditionActionElement.EntryR = entryMediaRenditionElement;

            ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(ScreenElement);
            // The rendition is attached to the page-visible (PV) trigger, so playback is started
            // when the page becomes visible.
            ScreenElement.EntryAA.EntryPV = entryRenditionActionElement;
            
    
        }

        internal ScreenAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            XSetScreenAnnotationElement(new ScreenAnnotationElement(this));
        }

        /// <summary>Represents the annotation dictionary.</summary>
        public ScreenAnnotationElement ScreenElement
        {
            get { return _screenAnnotationElement; }
        }

        private void XSetScreenAnnotationElement(ScreenAnnotationElement inObject)
        {
            _screenAnnotationElement = inObject;
        }
    }
}
