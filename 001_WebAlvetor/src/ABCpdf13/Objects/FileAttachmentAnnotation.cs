/*
 * Builds a file attachment annotation in one of two ways. It can take a file on disk, or it can
 * take raw bytes with a file name and dates. It can also wrap an existing object loaded from an
 * ObjectSoup. The public constructors set up the element chain: the annotation element, a
 * rectangle made from rect, a file specification with both name entries set to one name, and an
 * embedded file set that holds the result of GetEmbeddedFile. The internal constructor only
 * attaches an element to the existing object.
 */
using System;
using System.Diagnostics;
using System.IO;
using ndirect = WebAlvetor.ABCpdf14.Internal.NIndirectObject;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.Globalize14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;

namespace WebAlvetor.ABCpdf13.Objects {
	public class FileAttachmentAnnotation : Annotation {
		public FileAttachmentAnnotation(Doc doc, XRect rect, string filePath) : base(doc, AmFixes.bkj(1513025158)) {
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryType = AmFixes.bkj(1513012280);
			// Only the file name, without its directory, goes into both name entries; the FileInfo
			// itself is passed to GetEmbeddedFile.
			FileInfo fileInfo = new FileInfo(filePath);
			fileSpec.EntryF = fileInfo.Name;
			fileSpec.EntryUF = fileInfo.Name;
			fileSpec.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryEF.EntryF = GetEmbeddedFile(fileInfo);
			FileAttachmentElement.EntryFS = fileSpec;
		}
		/// <summary>
		/// Same structure as the path constructor, but the name, data and both dates come from the
		/// caller.
		/// </summary>
		public FileAttachmentAnnotation(Doc doc, XRect rect, byte[] data, string fileName, DateTime modDate, DateTime creationDate) : base(doc, AmFixes.bkj(1513025158)) {
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryType = AmFixes.bkj(1513012280);
			fileSpec.EntryF = fileName;
			fileSpec.EntryUF = fileName;
			fileSpec.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement, CreationOptions.Default);
			fileSpec.EntryEF.EntryF = GetEmbeddedFile(data, fileName, modDate, creationDate);
			FileAttachmentElement.EntryFS = fileSpec;
		}

		internal FileAttachmentAnnotation(ndirect inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(this));
		}

		/// <summary>
		/// Assigned once, in each constructor, through SetFileAttachmentElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileAttachmentAnnotationElement _FileAttachmentElement;

		public FileAttachmentAnnotationElement FileAttachmentElement {
			get { return _FileAttachmentElement; }
		}

		private void SetFileAttachmentElement(FileAttachmentAnnotationElement value) {
			_FileAttachmentElement = value;
		}

	}
}
