using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	public partial class FileAttachmentAnnotation : Annotation
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private FileAttachmentAnnotationElement fileAttachmentElement;

		/// <summary>
		///   Applies an Annotation directly to a PDF file.
		/// </summary>
		/// <param name="doc">The PDF file.</param>
		/// <param name="rect">The rectangle the Annotation should occupy.</param>
		/// <param name="filePath">The path of the file that is to be embedded.</param>
		public FileAttachmentAnnotation( Doc doc, XRect rect, string filePath )
			: base( doc, MASK_FileAttachment )
		{
			// The element has to be set first, because every line after this goes through
			// FileAttachmentElement.
			SetFileAttachmentElement( new FileAttachmentAnnotationElement( AnnotationElement.Object ) );
			FileAttachmentElement.EntryRect = new RectangleElement( ArrayAtom.FromXRect( rect ), this );
			// The specification gives only the bare file name, never the full local path, and uses
			// it for both the F and UF entries.
			var fsElement = new FullFileSpecificationElement( FileAttachmentElement, CreationOptions.Default );
			fsElement.EntryType = MASK_F;
			var fileInfo = new System.IO.FileInfo( filePath );
			fsElement.EntryF = fileInfo.Name;
			fsElement.EntryUF = fileInfo.Name;
			fsElement.EntryEF = new EmbeddedFileSetElement( FileAttachmentElement, CreationOptions.Default );
			// The file's bytes are embedded here from disk, so an unreadable path fails during
			// construction.
			fsElement.EntryEF.EntryF = this.CreateEmbeddedFile( fileInfo );
			FileAttachmentElement.EntryFS = fsElement;
		}

		/// <summary>
		/// Applies an Annotation directly to a PDF File from data.
		/// </summary>
		public FileAttachmentAnnotation( Doc doc, XRect rect, byte[] data, string fileName, DateTime modDate, DateTime creationDate )
			: base( doc, MASK_FileAttachment )
		{
			SetFileAttachmentElement( new FileAttachmentAnnotationElement( AnnotationElement.Object ) );
			FileAttachmentElement.EntryRect = new RectangleElement( ArrayAtom.FromXRect( rect ), this );
			var fsElement = new FullFileSpecificationElement( FileAttachmentElement, CreationOptions.Default );
			fsElement.EntryType = MASK_F;
			fsElement.EntryF = fileName;
			fsElement.EntryUF = fileName;
			fsElement.EntryEF = new EmbeddedFileSetElement( FileAttachmentElement, CreationOptions.Default );
			// The dates are passed straight through to the embedded file. Nothing is read from
			// disk in this overload.
			fsElement.EntryEF.EntryF = this.CreateEmbeddedFile( data, fileName, modDate, creationDate );
			FileAttachmentElement.EntryFS = fsElement;
		}

		internal FileAttachmentAnnotation( NIndirectObject inIndirectObject, ObjectSoup objects )
			: base( inIndirectObject, objects )
		{
		}

		/// <summary>
		///   Gets the Attachment Annotation's structure.
		/// </summary>
		public FileAttachmentAnnotationElement FileAttachmentElement
		{
			get { return fileAttachmentElement; }
		}

		private void SetFileAttachmentElement( FileAttachmentAnnotationElement value )
		{
			fileAttachmentElement = value;
		}
	}
}
