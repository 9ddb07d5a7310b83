using System;
using System.IO;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents an annotation that can be used to display media clips.
	/// </summary>
	public class ScreenAnnotation : Annotation {

		/// <summary>
		/// Initializes a new instance of the <see cref="ScreenAnnotation"/> class for a given Doc, rectangle and path to the media file.
		/// </summary>
		/// <param name="doc">Doc to own the new ScreenAnnotation</param>
		/// <param name="rect">The extent of the annotation.</param>
		/// <param name="filePathOrUrl">The media file (either a local path or URL).</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl) : this (doc, rect, filePathOrUrl, null) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScreenAnnotation"/> class for a given Doc, rectangle, path to the media file and content type.
		/// </summary>
		/// <param name="doc">Doc to own the new ScreenAnnotation</param>
		/// <param name="rect">The extent of the annotation.</param>
		/// <param name="filePathOrUrl">The media file (either a local path or URL).</param>
		/// <param name="contentType">The MIME type of the file. May be set to null to detect content type from the extension.</param>
		public ScreenAnnotation(Doc doc, XRect rect, string filePathOrUrl, string contentType) : base(doc, "Screen") {
			// The same prefix test as the rich media annotation uses, so a local path starting
			// with "file" is linked as a URL instead of embedded.
			bool IsFileNameOrUrl = filePathOrUrl.StartsWith("http", System.StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("ftp", System.StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("File", System.StringComparison.OrdinalIgnoreCase);
			if (contentType == null) {
				// find the query string
				int endIndex = -1;
				if (IsFileNameOrUrl) {
					endIndex = filePathOrUrl.IndexOfAny(new char[] { '?', '#' });
				}
				if (endIndex < 0) {
					endIndex = filePathOrUrl.Length;
				}

				contentType = Annotation.GetMimeType(filePathOrUrl, endIndex);
				if (contentType == null) {
					// Thrown before any annotation entries are created, when the type cannot be
					// inferred.
					throw new System.NotSupportedException("Content type could not be determined.");
				}
			}

			this.ScreenElement = new ScreenAnnotationElement(this);

			// setup widget components
			ScreenElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);

			FullFileSpecificationElement asset = new FullFileSpecificationElement(ScreenElement, CreationOptions.Default);
			asset.EntryType = "Filespec";
			if (IsFileNameOrUrl) {
				// URL
				asset.EntryFS = "URL";
				// URLs are stored unescaped here, unlike in the rich media annotation.
				asset.EntryF = filePathOrUrl;
			} else {
				// local
				FileInfo fileFlash = new FileInfo(filePathOrUrl);
				asset.EntryF = fileFlash.Name;
				asset.EntryUF = fileFlash.Name;
				asset.EntryEF = new EmbeddedFileSetElement(ScreenElement, CreationOptions.Default);
				asset.EntryEF.EntryF = GetOrEmbedFile(fileFlash);
			}

			MediaClipDataElement clip = new MediaClipDataElement(ScreenElement, CreationOptions.Indirect);
			clip.EntryS = "MCD";
			clip.EntryP = new MediaPermissionsElement(ScreenElement, CreationOptions.Default);
			// TEMPACCESS permits a viewer to write a temporary file in order to play the clip.
			clip.EntryP.EntryTF = "TEMPACCESS";
			clip.EntryCT = contentType;
			clip.EntryD = asset;

			MediaRenditionElement emRendition = new MediaRenditionElement(ScreenElement, CreationOptions.Indirect);
			emRendition.EntryS = "MR";
			emRendition.EntryC = clip;

			RenditionActionElement action = new RenditionActionElement(ScreenElement, CreationOptions.Indirect);
			action.EntryS = "Rendition";
			// Operation 4 plays the rendition, and AN ties playback to this annotation.
			action.EntryOP = 4;
			action.EntryAN = ScreenElement;
			action.EntryR = emRendition;

			ScreenElement.EntryAA = new AnnotationAdditionalActionsElement(ScreenElement, CreationOptions.Default);
			// PV fires when the page becomes visible, so the clip starts as the page opens.
			ScreenElement.EntryAA.EntryPV = action;
		}

		internal ScreenAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// The fully-typed element.
		/// </summary>
		public ScreenAnnotationElement ScreenElement { get; private set; }
	}
}
