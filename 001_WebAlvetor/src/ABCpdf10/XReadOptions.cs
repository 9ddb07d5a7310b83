/*
 * Holds the settings for reading a source (path, byte array or stream) into a Doc and carries out
 * that read. The Read entry points clear the Doc and pass to an Import overload for the source
 * kind. When the configured module is its zero value, Import first picks one in
 * EstimateReadModuleType from leading bytes, the extension and a trial raster decode. Import then
 * hands off to a per-module helper, copying bytes or streams to a TempFile where the helper needs
 * a path. The NewImageFrom methods build an XImage that records its source, and AddImageObject
 * later places it into a Doc through the same module. mLog is cleared at each import and refilled
 * by AddImageObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using WebAlvetor.ABCpdf10.Operations;
using WebAlvetor.ABCpdf10.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
using WebAlvetor.FlashEngine;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>
	/// Read options.
	/// </summary>
	[ Category( "Settings" ) ]
	[ Description( "Settings for read operations." ) ]
	public sealed partial class XReadOptions : IDisposable, IEquatable< XReadOptions >
	{
		#region Members

		/// <summary>
		/// Chooses the import path in every Import, NewImageFrom and AddImageObject switch; its
		/// zero value makes Import estimate the module from the data instead.
		/// </summary>
		private ReadModuleType					mReadModule;
		private BookmarkType					mBookmarks;
		private ContentItemType					mContentItem;
		private string							mPassword;
		private string							mFileExtension;
		private bool							mPreserveTransparency;
		/// <summary>
		/// Timeout in milliseconds: BeginSwfVectorImport turns it into ticks at 10000 per
		/// millisecond, and the converter-based paths (ImageFromXpsAny, ImageFromOpenOffice) refuse
		/// a value of zero or less.
		/// </summary>
		private int								mTimeout;
		private bool							mEnableMSOfficeMacros;
		private bool							mMakeFieldNamesUnique;
		/// <summary>
		/// Optional caller-supplied import operation; when set, the SWF and XPS paths use it
		/// instead of building their own, and Dispose disposes it.
		/// </summary>
		private Operation						mOperation;
		/// <summary>
		/// Frame to import; BeginSwfVectorImport clamps it to at least 1, and only frame 1 or lower
		/// keeps pixel content.
		/// </summary>
		private long							mFrame;
		private ListDictionary					mOpenOfficeParameters;
		private bool							mAddForms;
		private bool							mAddLinks;
		/// <summary>
		/// Not set anywhere in this class except by Clone, but still part of Equals and
		/// GetHashCode.
		/// </summary>
		private ListDictionary					mExtraParameters;
		/// <summary>
		/// Default page area, also used as the page size for RTF conversion and passed to SVG
		/// reading.
		/// </summary>
		private XRect							mDefaultRect;
		private bool							mShrinkToFit;
		private string							mDefaultFont;
		/// <summary>
		/// Filled by AddImageObject from the Doc's log info, with an empty log stored as null;
		/// reset to null at the start of each Import.
		/// </summary>
		private string							mLog;
		private bool							mExtraChecks;
		private int								mSkipRevisions;
		private bool							mOpenPortfolios;
		private double							mDotsPerInch;
		private ErrorHandlingType				mErrorHandling;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new XReadOptions with default settings.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "XReadOptions constructor." ) ]
		public XReadOptions()
		{
			// Constructor defaults: estimate the module, 60000 ms timeout, unique field names, a
			// 612 by 792 default rectangle, Helvetica as the default font, portfolios opened, 96
			// DPI, and output until the first error.
			mReadModule							= ReadModuleType.Default;
			mTimeout							= 60000;
			mMakeFieldNamesUnique				= true;
			mOpenOfficeParameters				= OfficeConversionParameters.NewDefaultParameters();
			mDefaultRect						= new XRect( NRect.Create( 0d, 0d, 612d, 792d ) );
			mShrinkToFit						= false;
			mDefaultFont						= "Helvetica";
			mOpenPortfolios						= true;
			mDotsPerInch						= 96d;
			mErrorHandling						= ErrorHandlingType.OutputUntilError;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Disposes of the XReadOptions.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Dispose of the XReadOptions." ) ]
		public void Dispose()
		{
			// The options own the assigned operation: disposing them also disposes it, and the
			// field is cleared so a second Dispose does nothing.
			if ( mOperation != null )
			{
				mOperation.Dispose();
				mOperation				= null;
			}
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// The module to use for the Read method.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The module to use." ) ]
		public ReadModuleType ReadModule
		{
			get							{ return mReadModule; }
			set							{ mReadModule = value; }
		}

		/// <summary>
		/// When to add bookmarks.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Bookmark creation strategy." ) ]
		public BookmarkType Bookmarks
		{
			get							{ return mBookmarks; }
			set							{ mBookmarks = value; }
		}

		/// <summary>
		/// The items of content to process.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Content items to process." ) ]
		public ContentItemType ContentItem
		{
			get							{ return mContentItem; }
			set							{ mContentItem = value; }
		}

		/// <summary>
		/// What action to take when an error occurs.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The error-handling option." ) ]
		public ErrorHandlingType ErrorHandling
		{
			get							{ return mErrorHandling; }
			set							{ mErrorHandling = value; }
		}

		/// <summary>
		/// Password for encrypted files.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The password needed to read the source." ) ]
		public string Password
		{
			get							{ return mPassword; }
			set							{ mPassword = value; }
		}

		/// <summary>
		/// The file extension to use when estimating the file type.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The file extension when the source is specified not with a path or a file name." ) ]
		public string FileExtension
		{
			get							{ return mFileExtension; }
			set							{ mFileExtension = value; }
		}

		/// <summary>
		/// The import warning and information log.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The import warning and information log." ) ]
		public string Log
		{
			get							{ return mLog; }
			// Only the import code writes the log; callers can read it after an import.
			internal set				{ mLog = value; }
		}

		/// <summary>
		/// Indicates whether the transparency of the raster image is to be preserved.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Indicates whether the transparency of raster images should be preserved." ) ]
		public bool PreserveTransparency
		{
			get							{ return mPreserveTransparency; }
			set							{ mPreserveTransparency = value; }
		}

		/// <summary>
		/// The timeout for external components.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The timeout for external components." ) ]
		public int Timeout
		{
			get							{ return mTimeout; }
			set							{ mTimeout = value; }
		}

		/// <summary>
		/// Whether to enable macros when opening MS Office documents.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to enable macros when opening MS Office documents. This property is supported only for Word, Excel and Powerpoint." ) ]
		public bool EnableMSOfficeMacros
		{
			get							{ return mEnableMSOfficeMacros; }
			set							{ mEnableMSOfficeMacros = value; }
		}

		/// <summary>
		/// Whether the values of form elements sharing the same name are distinct.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether the values of form elements with the same name are distinct." ) ]
		public bool MakeFieldNamesUnique
		{
			get							{ return mMakeFieldNamesUnique; }
			set							{ mMakeFieldNamesUnique = value; }
		}

		/// <summary>
		/// Specialised read module used by this xXReadOptions.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The Operation to use." ) ]
		public Operation Operation
		{
			get							{ return mOperation; }
			// Setting an operation hands it to these options, since Dispose will dispose it; the
			// SWF and XPS paths throw if it is not the matching operation type.
			set							{ mOperation = value; }
		}

		/// <summary>
		/// Which frame to use from a multiple frame import.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The frame to be read from a multiple frame image such as a movie." ) ]
		public long Frame
		{
			get							{ return mFrame; }
			set							{ mFrame = value; }
		}
		
		/// <summary>
		/// Whether form fields should be live.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether form fields should be live." ) ]
		public bool AddForms
		{
			get							{ return mAddForms; }
			set							{ mAddForms = value; }
		}
		
		/// <summary>
		/// Whether links should be live.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether links should be live." ) ]
		public bool AddLinks
		{
			get							{ return mAddLinks; }
			set							{ mAddLinks = value; }
		}
		
		/// <summary>
		/// Parameters used when converting documents using OpenOffice.org.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "OpenOffice.org PDF conversion control parameters." ) ]
		public ListDictionary OpenOfficeParameters
		{
			get							{ return mOpenOfficeParameters; }
			set							{ mOpenOfficeParameters = value; }
		}
		
		/// <summary>
		/// Document size to use when not otherwise specified.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The default document size for documents that do not specify a size." ) ]
		public XRect DefaultRect
		{
			get							{ return mDefaultRect; }
			set							{ mDefaultRect = value; }
		}

		/// <summary>
		/// Passed only to SVG reading; it is not public, not compared by Equals and not copied by
		/// Clone.
		/// </summary>
		internal bool ShrinkToFit
		{
			get							{ return mShrinkToFit; }
			set							{ mShrinkToFit = value; }
		}

		/// <summary>
		/// Font to use for text that does not specify a font.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The font to use for text that does not specify a font." ) ]
		public string DefaultFont
		{
			get							{ return mDefaultFont; }
			set							{ mDefaultFont = value; }
		}

		/// <summary>
		/// An extra check.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Perform extra checks when reading, for importing non-compliant PDF documents." ) ]
		public bool ExtraChecks
		{
			get							{ return mExtraChecks; }
			set							{ mExtraChecks = value; }
		}

		/// <summary>
		/// How many revisions too skip back.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Skip back a number of revisions when reading an incrementally saved PDF document." ) ]
		public int SkipRevisions
		{
			get							{ return mSkipRevisions; }
			set							{ mSkipRevisions = value; }
		}

		/// <summary>
		/// Whether to open the default document in a portfolio.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Whether to automatically open the default document inside a PDF portfolio rather than the portfolio itself." ) ]
		public bool OpenPortfolios
		{
			get							{ return mOpenPortfolios; }
			set							{ mOpenPortfolios = value; }
		}

		/// <summary>
		/// Importing resolution.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "The default resolution to use for the import." ) ]
		public double DotsPerInch
		{
			get							{ return mDotsPerInch; }
			set							{ mDotsPerInch = value; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Clear cache, terminate any worker threads and worker processes.
		/// </summary>
		[ Category( "Operation" ) ]
		[ Description( "Clear cached data and terminate worker threads and worker processes for a read module." ) ]
		public bool ClearCache()
		{
			// Only the MSOffice module has a cache to clear: its application pool is cleaned up
			// and its cached info dropped, and true is returned. Every other module returns false.
			switch ( mReadModule )
			{
				case ReadModuleType.MSOffice:
					MSOfficeApplicationPool.Instance.CleanUp();
					MSOfficeUtils.ClearOfficeInfo();
					break;
				default:
					return false;
			}

			return true;
		}
		
		#endregion

		#region Internal Methods

		/// <summary>
		/// The doc is cleared before importing, so a failed read leaves it empty instead of half
		/// replaced. PDFException passes through unchanged, and any other exception is converted by
		/// PDFException.Transcode so callers see a single exception type.
		/// </summary>
		internal void Read( Doc doc, string path )
		{
			try
			{
				doc.Clear();
				Import( doc, path, mReadModule );
			}
			catch ( PDFException )
			{
				throw;
			}
			catch ( Exception exception )
			{
				throw PDFException.Transcode( exception, false );
			}
		}

		/// <summary>
		/// Same clearing and exception handling as the path overload, for an in-memory byte array.
		/// </summary>
		internal void Read( Doc doc, byte[] data )
		{
			try
			{
				doc.Clear();
				Import( doc, data, mReadModule );
			}
			catch ( PDFException )
			{
				throw;
			}
			catch ( Exception exception )
			{
				throw PDFException.Transcode( exception, false );
			}
		}

		/// <summary>
		/// Same clearing and exception handling as the path overload; the stream is read from its
		/// current position.
		/// </summary>
		internal void Read( Doc doc, Stream stream )
		{
			try
			{
				doc.Clear();
				Import( doc, stream, mReadModule );
			}
			catch ( PDFException )
			{
				throw;
			}
			catch ( Exception exception )
			{
				throw PDFException.Transcode( exception, false );
			}
		}

		#endregion
		
		#region Private Imports

		/// <summary>
		/// Imports from a file path. Estimation needs the first bytes of the file, so 16 are read
		/// when the module must be estimated, and 1 otherwise. The close holder keeps any image
		/// decoded during estimation so ReadManaged can reuse it, and the finally block disposes it
		/// whatever the outcome.
		/// </summary>
		private void Import( Doc doc, string path, ReadModuleType readModule )
		{
			mLog										= null;

			// Check for null.
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );

			// Read partial file.
			byte[]										data;
			// For example, with readModule at its zero value up to 16 leading bytes are read for
			// the magic-number checks in EstimateReadModuleType.
			data		= FileUtils.ReadPartialDataFromFile( path, readModule == 0 ? 16 : 1 );

			// Filled by EstimateReadModuleType when a trial raster decode succeeds, and disposed
			// in the finally block below.
			DisposableImage close						= default( DisposableImage );
			try
			{
				// Work out the read module if necessary.
				if ( readModule == 0 )
				{
					// A path is given and probeExtension is false, so the extension comes from the
					// path itself; readImageData allows reading up to 100000 bytes if the first 16
					// do not decide the type.
					readModule				= EstimateReadModuleType( path, data, null, false, true, ref close );
				}

				// Import according to read module.
				switch ( readModule )
				{
					case ReadModuleType.SwfVector:
						bool opDisposeImport;
						// transparent is true and no id array is passed. The operation is either
						// the caller's own (not disposed here) or a new one this method must
						// dispose.
						SwfImportOperation opImport					= BeginSwfVectorImport( null, true, out opDisposeImport );
						Doc opDocImport								= opImport.Doc;
						try
						{
							doc.Clear();
							opImport.Doc							= doc;
							opImport.Import( path );
						}
						finally
						{
							// The operation's original Doc is put back even on failure, so a
							// caller-owned operation is not left pointing at this doc.
							opImport.Doc							= opDocImport;
							if ( opDisposeImport ) opImport.Dispose();
						}
						EndVectorImport( doc );
						break;
					case ReadModuleType.MSOffice:
						ImportMSOffice( doc, path );
						break;
					case ReadModuleType.WordGlue:
						ImportWordGlue( doc, path );
						break;
					case ReadModuleType.RichTextFormat:
						ImportRtf( doc, path );
						break;
					case ReadModuleType.Xps:
						ImportXps( doc, path, true );
						break;
					case ReadModuleType.XpsAny:
						ImportXpsAny( doc, path, true );
						break;
					case ReadModuleType.OpenOffice:
						ImportOpenOffice( doc, path );
						break;
					case ReadModuleType.Svg:
						ImportSvg( doc, path );
						break;
					case ReadModuleType.Pdf:
						string sRead;
						// ReadPDFDoc reports failure by returning a message, not by throwing; a
						// non-null message becomes a PDFException here.
						sRead									= doc.ReadPDFDoc( path, mPassword, false, this );
						if ( sRead != null )
							throw PDFException.Create( sRead );
						ReadPortfolio( doc );
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc( path, null, null, this );
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						// The three raster modules share ReadManaged, which reuses the image
						// already decoded into close during estimation, if there is one.
						ReadManaged( doc, path, null, null, ref close );
						break;
					default:
						throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
				}
			}
			finally
			{
				close.Dispose();
			}
		}

		/// <summary>
		/// Imports from a byte array. Estimation probes the extension from mFileExtension but does
		/// not read more data, since the whole array is already at hand.
		/// </summary>
		private void Import( Doc doc, byte[] data, ReadModuleType readModule )
		{
			mLog										= null;

			if ( data == null )
				throw new ArgumentNullException( "data", "null" );

			DisposableImage close						= default( DisposableImage );
			try
			{
				// Work out the read module if necessary.
				if ( readModule == 0 )
				{
					// probeExtension is true and readImageData is false, so estimation may try a
					// raster decode of the whole array and leave the decoded image in close.
					readModule				= EstimateReadModuleType( null, data, null, true, false, ref close );
				}
			
				// Import according to read module.
				switch ( readModule )
				{
					case ReadModuleType.SwfVector:
						// The array is wrapped in a read-only MemoryStream and sent through
						// Read(Doc, Stream), which clears doc again and dispatches on mReadModule;
						// when that is the zero value it estimates again from the stream.
						MemoryStream opMemory					= new MemoryStream( data, false );
						try
						{
							Read( doc, opMemory );
						}
						finally
						{
							opMemory.Dispose();
						}
						break;
					case ReadModuleType.MSOffice:
						// The MSOffice importer needs a file on disk, so the bytes are written to
						// a temp file named with mFileExtension after the extension has been
						// checked; the using block removes the file once the import returns.
						FileUtils.EnsureGoodFileExtension( mFileExtension, "msOffice" );
						using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
						{
							ImportMSOffice( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension( mFileExtension, "wordGlue" );
						using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
						{
							ImportWordGlue( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.RichTextFormat:
						ImportRtf( doc, data );
						break;
					case ReadModuleType.Xps:
						ImportXps( doc, data, true );
						break;
					case ReadModuleType.XpsAny:
						// XpsAny picks its converter by the file extension, so bytes without a
						// FileExtension cannot be imported this way.
						if ( mFileExtension == null )
							throw PDFException.Create( Utilities.kXReadOptionsExtensionNotSupportedForImport );

						using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
						{
							ImportXpsAny( doc, opTemp.Path, true );
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension( mFileExtension, "OpenOfficeXXX" );
						using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
						{
							ImportOpenOffice( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.Svg:
						// SVG falls back to the "svg" extension when none is set, so the temp file
						// still has a usable name.
						using ( TempFile opTemp = TempFile.FromData( mFileExtension ?? "svg", data ) )
						{
							ImportSvg( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.Pdf:
						string sRead;
						sRead									= doc.ReadPDFDoc( data, mPassword, this );
						if ( sRead != null )
							throw PDFException.Create( sRead );
						ReadPortfolio( doc );
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc( null, data, null, this );
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						ReadManaged( doc, null, data, null, ref close );
						break;
					default:
						throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
				}
			}
			finally
			{
				close.Dispose();
			}
		}

		/// <summary>
		/// Imports from a stream starting at its current position. Estimation needs to peek at
		/// bytes and then rewind, so a stream that cannot seek is first copied into a MemStream
		/// that replaces it for the rest of the method and is disposed in the finally block.
		/// </summary>
		private void Import( Doc doc, Stream stream, ReadModuleType readModule )
		{
			mLog										= null;

			if ( stream == null )
				throw new ArgumentNullException( "stream", "null" );

			MemStream opMem								= null;
			DisposableImage close						= default( DisposableImage );
			try
			{
				// Work out the read module if necessary.
				if ( readModule == 0 )
				{
					// Copying only happens when estimating; a non-seekable stream with an explicit
					// module is passed on as it is.
					if ( !stream.CanSeek )
					{
						opMem							= new MemStream();
					
						FileUtils.StreamToStream( stream, opMem );
						opMem.Position					= 0;
						stream							= opMem;
					}

					long oldPosition					= stream.Position;
					long remaining						= stream.Length - oldPosition;
					// Peeks at most 16 bytes and never a negative count: with 10 bytes left the
					// buffer is 10 long, with 40 left it is 16, and at or past the end it is
					// empty.
					byte[] tempData = new byte[ remaining >= 16 ? 16 : ( remaining <= 0 ? 0 : (int)remaining ) ];
					stream.Read( tempData, 0, tempData.Length );
					stream.Position						= oldPosition;

					// Both flags are true and a stream is given, so estimation may decode the
					// raster image from the stream and keep it in close, and may read up to 100000
					// bytes if the peek is not enough.
					readModule							= EstimateReadModuleType( null, tempData, stream, true, true, ref close );
				}

				switch ( readModule )
				{
					case ReadModuleType.SwfVector:
						bool opDisposeImport;
						SwfImportOperation opImport					= BeginSwfVectorImport( null, true, out opDisposeImport );
						Doc opDocImport								= opImport.Doc;
						try
						{	
							doc.Clear();
							opImport.Doc							= doc;
							// With a FileExtension set, a file URI is built from a temp-path
							// constant plus that extension, choosing the constant by whether the
							// extension starts with a dot; with no extension, null is passed.
							opImport.Import( stream, String.IsNullOrEmpty( mFileExtension ) ? null : new Uri( XPath.GetFullPath( ( mFileExtension[ 0 ] == '.' ? kTempPath : kTempPathNoDot ) + mFileExtension ) ).AbsoluteUri );
						}
						finally
						{
							opImport.Doc							= opDocImport;
							if ( opDisposeImport ) opImport.Dispose();
						}
						EndVectorImport( doc );
						break;
					case ReadModuleType.MSOffice:
						FileUtils.EnsureGoodFileExtension( mFileExtension, "msOffice" );
						using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
						{
							ImportMSOffice( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.WordGlue:
						FileUtils.EnsureGoodFileExtension( mFileExtension, "wordGlue" );
						using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
						{
							ImportWordGlue( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.RichTextFormat:
						ImportRtf( doc, stream );
						break;
					case ReadModuleType.Xps:
						ImportXps( doc, stream, true );
						break;
					case ReadModuleType.XpsAny:
						if ( mFileExtension == null )
							throw PDFException.Create( Utilities.kXReadOptionsExtensionNotSupportedForImport );

						using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
						{
							ImportXpsAny( doc, opTemp.Path, true );
						}
						break;
					case ReadModuleType.OpenOffice:
						FileUtils.EnsureGoodFileExtension( mFileExtension, "OpenOfficeXXX" );
						using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
						{
							ImportOpenOffice( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.Svg:
						using ( TempFile opTemp = TempFile.FromStream( mFileExtension ?? "svg", stream ) )
						{
							ImportSvg( doc, opTemp.Path );
						}
						break;
					case ReadModuleType.Pdf:
						// The PDF reader takes a MemStream. Seekable sources are checked against
						// the Doc's PdfMaxLen before any copying so an oversized stream fails
						// early.
						long maximum										= -1;
						if ( stream.CanSeek )
						{
							// The remaining length, not the total length, is compared, so a stream
							// already part-way through is measured from its current position.
							if ( stream.Length - stream.Position > ( maximum = doc.mDoc.PdfMaxLen ) )
								throw PDFException.Create( Utilities.kReadingFileTooLarge );
						}
						GC.KeepAlive( doc );	// stops doc from being garbage collected before we do reading

						// A MemStream, including the one made above for a non-seekable source, is
						// used directly; any other stream is copied into a new MemStream capped at
						// the same maximum.
						MemStream opMemStream								= stream as MemStream;
						if ( opMemStream == null )
						{
							if ( opMem != null ) opMem.Dispose();
							try
							{
								long opTotalLength								= stream.CanSeek ? stream.Length - stream.Position : -1;

								// An unseekable stream gives -1, so Math.Max starts the buffer at
								// zero capacity; a seekable one preallocates exactly the remaining
								// length.
								opMem											= new MemStream( Math.Max( 0, opTotalLength ) );

								if ( maximum < 0 )
									maximum										= doc.mDoc.PdfMaxLen;
								GC.KeepAlive( doc );
								FileUtils.StreamToStream( stream, opMem, opTotalLength, maximum );
								opMem.Position									= 0;
							}
							catch ( PDFException )
							{
								throw;
							}
							catch ( Exception exception )
							{
								throw PDFException.Transcode( exception, false );
							}

							opMemStream											= opMem;
						}
						string s;
						// The second argument is true only when the MemStream was created in this
						// method and not supplied by the caller.
						s													= doc.ReadPDFDoc( opMemStream, ReferenceEquals( opMemStream, opMem ), mPassword, this );
						if ( s != null )
							throw PDFException.Create( s );
						ReadPortfolio( doc );
						break;
					case ReadModuleType.Eps:
						doc.ReadEPSDoc( null, null, stream, this );
						break;
					case ReadModuleType.BasicImage:
					case ReadModuleType.Tiff:
					case ReadModuleType.Photoshop:
						ReadManaged( doc, null, null, stream, ref close );
						break;
					default:
						throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
				}
			}
			finally
			{
				close.Dispose();
				// Releases the MemStream made in this method, whether it came from the
				// non-seekable copy or from the PDF copy.
				if ( opMem != null ) opMem.Dispose();
			}
		}

		/// <summary>
		/// When portfolios are enabled and the catalog has a "Collection" entry, the doc is
		/// replaced by the embedded file that the entry names. When the name is not among the
		/// embedded files, the first file by case-insensitive name is used. When there are no
		/// embedded files, the doc is reset to one blank page.
		/// </summary>
		private void ReadPortfolio( Doc doc )
		{
			if ( !mOpenPortfolios ) return;

			// An empty or missing Collection value means the PDF is not a portfolio, and it is
			// kept as read.
			string opValue													= doc.GetInfo( doc.Root, "Collection" );
			if ( string.IsNullOrEmpty( opValue ) ) return;

			IDictionary< string, FileSpecification > opFiles				= doc.ObjectSoup.Catalog.GetEmbeddedFiles();
			FileSpecification opEntry										= null;

			if ( !opFiles.TryGetValue( opValue, out opEntry ) )
			{
				List< KeyValuePair< string, FileSpecification > > opSortedList	= new List< KeyValuePair< string, FileSpecification > >( opFiles );

				// Case-insensitive key order makes the fallback stable; for example, with files
				// "b.pdf" and "A.pdf", "A.pdf" is chosen.
				opSortedList.Sort( delegate( KeyValuePair< string, FileSpecification > item1, KeyValuePair< string, FileSpecification > item2 )
				{ 
					return String.Compare( item1.Key, item2.Key, true );
				} );

				if ( opSortedList.Count == 0 )
				{
					// A portfolio with nothing embedded becomes a single empty page, so the caller
					// still gets a doc with a current page.
					doc.Clear();
					doc.Page										= doc.AddPage();
					return;
				}

				opEntry											= opSortedList[ 0 ].Value;
			}

			// Embedded file data must be decompressed before GetData can return the file bytes.
			if ( !opEntry.EmbeddedFile.Decompress() )
				throw PDFException.Create( "Read, cannot open portfolio." );

			try
			{
				// The embedded file is read into the same doc with these same options, so its type
				// is chosen again by ReadModule, and any failure is wrapped with the portfolio
				// message.
				doc.Read( opEntry.EmbeddedFile.GetData(), this );
			}
			catch ( Exception exception )
			{
				throw PDFException.Create( "Read, cannot unpack portfolio.", exception );
			}
		}
		#endregion

		#region XImage Handling

		/// <summary>
		/// Builds an XImage for a file without placing it yet. Vector modules measure the source or
		/// import it into a temporary Doc held by the image. Raster modules and the zero module let
		/// XImage.SetFile handle the file. AddImageObject later consumes the result.
		/// </summary>
		internal XImage NewImageFromFile( string path )
		{
			// Only the zero module may take a null path here, because XImage.SetFile handles that
			// case.
			if ( mReadModule != ReadModuleType.Default && path == null )
				throw new ArgumentNullException( "path", "null" );

			switch ( mReadModule )
			{
				// A custom operation must be a SwfImportOperation; only the header is read here,
				// and the path is kept so AddImageObject can import it again later.
				case ReadModuleType.SwfVector:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is SwfImportOperation ) )
						throw PDFException.Create( "External control for swf import as a raster image is not supported on this platform." );

					// Read the bitmap.
					using ( FileStream opStream = new FileStream( path, FileMode.Open, FileAccess.Read ) )
					{
						XImage opImage							= ImageFromStream( opStream );
						opImage.mReadPath						= path;
						return opImage;
					}

				case ReadModuleType.Xps:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					return ImageFromXps( path );

				case ReadModuleType.XpsAny:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					return ImageFromXpsAny( path );

				case ReadModuleType.MSOffice:
					return ImageFromMSOffice( path );

				case ReadModuleType.WordGlue:
					return ImageFromWordGlue( path );

				case ReadModuleType.RichTextFormat:
					// The RTF is converted into a new Doc, which ImageFromDoc then stores inside
					// the image.
					return ImageFromDoc( ImportRtf( new Doc(), path ) );

				case ReadModuleType.OpenOffice:
					return ImageFromOpenOffice( path );

				case ReadModuleType.Svg:
					return ImageFromSvg( path );

				case ReadModuleType.Pdf:
					return ImageFromPdf( path, false );

				// These modules are decoded by XImage itself, and AddImageObject later places them
				// with Doc.AddImageObj.
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					XImage opRetImage						= new XImage();
					opRetImage.SetFile( path, this );
					opRetImage.mReadOptions					= this;
					return opRetImage;

				default:
					throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
			}
		}

		/// <summary>
		/// Byte-array form of NewImageFromFile; where a vector module needs a file, the data goes
		/// to a temp file, and ownership of that file passes to the image when the image must refer
		/// back to it.
		/// </summary>
		internal XImage NewImageFromData( byte[] data )
		{
			if ( mReadModule != ReadModuleType.Default && data == null )
				throw new ArgumentNullException( "data", "null" );

			switch ( mReadModule )
			{
				case ReadModuleType.SwfVector:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is SwfImportOperation ) )
						throw PDFException.Create( "External control for swf import as a raster image is not supported on this platform." );

					// Read the bitmap.
					MemoryStream opStream		= new MemoryStream( data, false );
					XImage opImage;
					try
					{
						// The MemoryStream is disposed only on failure; on success the image keeps
						// it as its read stream for AddImageObject.
						opImage					= ImageFromStream( opStream );
					}
					catch
					{
						opStream.Dispose();
						throw;
					}
					opImage.mReadStream			= opStream;
					return opImage;

				case ReadModuleType.Xps:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					// The temp file is detached so the using block does not delete it; mOwnPath
					// marks the image as owner of the file, which AddImageObject reads again.
					using ( TempFile opTemp = TempFile.FromData( "xps", data ) )
					{
						opImage						= ImageFromXps( opTemp.Path );
						opImage.mReadPath			= opTemp.Detach();
						opImage.mOwnPath			= true;
					}

					return opImage;

				case ReadModuleType.XpsAny:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					if ( mFileExtension == null )
						throw PDFException.Create( Utilities.kXReadOptionsExtensionNotSupportedForImport );

					// Unlike the Xps case, the temp file is not detached; ImageFromXpsAny converts
					// it and records its own file when conversion is needed.
					using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
					{
						return ImageFromXpsAny( opTemp.Path );
					}

				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "msOffice" );
					using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
					{
						return ImageFromMSOffice( opTemp.Path );
					}

				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "wordGlue" );
					using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
					{
						return ImageFromWordGlue( opTemp.Path );
					}

				case ReadModuleType.RichTextFormat:
					return ImageFromDoc( ImportRtf( new Doc(), data ) );

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "OpenOfficeXXX" );
					using ( TempFile opTemp = TempFile.FromData( mFileExtension, data ) )
					{
						return ImageFromOpenOffice( opTemp.Path );
					}

				case ReadModuleType.Svg:
					using ( TempFile opTemp = TempFile.FromData( mFileExtension ?? "svg", data ) )
					{
						return ImageFromSvg( opTemp.Path );
					}

				case ReadModuleType.Pdf:
					// The file is detached and passed with isTempFile true, so ImageFromPdf either
					// hands it to the Doc or deletes it on failure.
					using ( TempFile opTemp = TempFile.FromData( "pdf", data ) )
					{
						return ImageFromPdf( opTemp.Detach(), true );
					}

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					XImage opRetImage							= new XImage();
					opRetImage.SetData( data, this );
					opRetImage.mReadOptions						= this;
					return opRetImage;

				default:
					throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
			}
		}

		/// <summary>
		/// Stream form of NewImageFromFile, with the same module handling; where a temp file is
		/// needed the stream is copied from its position.
		/// </summary>
		internal XImage NewImageFromStream( Stream stream )
		{
			if ( mReadModule != ReadModuleType.Default && stream == null )
				throw new ArgumentNullException( "stream", "null" );

			switch ( mReadModule )
			{
				case ReadModuleType.SwfVector:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is SwfImportOperation ) )
						throw PDFException.Create( "External control for swf import as a raster image is not supported on this platform." );
					// The caller's stream is kept on the image for the later AddImageObject
					// import. ImageFromStream rewinds it to position 0, so a stream that cannot
					// seek will fail here.
					XImage opImage				= ImageFromStream( stream );
					opImage.mReadStream			= stream;
					return opImage;

				case ReadModuleType.Xps:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					// As with the byte-array case, the temp XPS file is detached and owned by the
					// image.
					using ( TempFile opTemp = TempFile.FromStream( "xps", stream ) )
					{
						opImage						= ImageFromXps( opTemp.Path );
						opImage.mReadPath			= opTemp.Detach();
						opImage.mOwnPath			= true;
					}

					return opImage;

				case ReadModuleType.XpsAny:
					// Check what our image should look like.
					if ( mOperation != null && !( mOperation is XpsImportOperation ) )
						throw PDFException.Create( "External control for Xps import as a raster image is not supported on this platform." );

					if ( mFileExtension == null )
						throw PDFException.Create( Utilities.kXReadOptionsExtensionNotSupportedForImport );

					using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
					{
						return ImageFromXpsAny( opTemp.Path );
					}

				case ReadModuleType.MSOffice:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "msOffice" );
					using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
					{
						return ImageFromMSOffice( opTemp.Path );
					}

				case ReadModuleType.WordGlue:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "wordGlue" );
					using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
					{
						return ImageFromWordGlue( opTemp.Path );
					}

				case ReadModuleType.RichTextFormat:
					return ImageFromDoc( ImportRtf( new Doc(), stream ) );

				case ReadModuleType.OpenOffice:
					FileUtils.EnsureGoodFileExtension( mFileExtension, "OpenOfficeXXX" );
					using ( TempFile opTemp = TempFile.FromStream( mFileExtension, stream ) )
					{
						return ImageFromOpenOffice( opTemp.Path );
					}

				case ReadModuleType.Svg:
					using ( TempFile opTemp = TempFile.FromStream( mFileExtension ?? "svg", stream ) )
					{
						return ImageFromSvg( opTemp.Path );
					}

				case ReadModuleType.Pdf:
					// Same temp-file handoff as the byte-array case: the detached file goes to
					// ImageFromPdf.
					using ( TempFile opTemp = TempFile.FromStream( "pdf", stream ) )
					{
						return ImageFromPdf( opTemp.Detach(), true );
					}

				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					XImage opRetImage			= new XImage();
					// The final argument is false, unlike the true passed by ReadManaged for a
					// trial decode.
					opRetImage.SetStream( stream, this, false );
					opRetImage.mReadOptions		= this;
					return opRetImage;
				
				default:
					throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
			}
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// True for exactly the modules that XImage decodes itself and AddImageObject hands to
		/// Doc.AddImageObj.
		/// </summary>
		[ DebuggerBrowsable( DebuggerBrowsableState.Never ) ]
		internal bool IsUnmanaged
		{
			get
			{
				return mReadModule == ReadModuleType.Eps || mReadModule == ReadModuleType.Default || mReadModule == ReadModuleType.BasicImage || mReadModule == ReadModuleType.Tiff || mReadModule == ReadModuleType.Photoshop;
			}
		}

		#endregion

		#region AddImageObject
		
		/// <summary>
		/// Places a prepared XImage into doc through the current module and returns the ID of the
		/// added object. The Xps and XpsAny cases import pages and leave the return value at 0. The
		/// document and vector cases need the image to have been made by this class's NewImageFrom
		/// methods, as they rely on the fields those methods set. Afterwards the doc's log for the
		/// returned ID becomes mLog.
		/// </summary>
		internal int AddImageObject( Doc doc, XImage image, bool transparent, bool noCompress )
		{
			SwfImportOperation opSwfOp;
			
			int retValue = 0;

			switch( mReadModule )
			{
				case ReadModuleType.Default:
				case ReadModuleType.Eps:
				case ReadModuleType.BasicImage:
				case ReadModuleType.Tiff:
				case ReadModuleType.Photoshop:
					retValue = doc.AddImageObj( image, transparent, noCompress );
					break;

				case ReadModuleType.SwfVector:
					// One-element array shared with BeginSwfVectorImport's ProcessedObject
					// handler; after the import its first element is returned as the object ID.
					int[] opID								= new int[1];
					Doc opDoc;
					bool opDispose;
					opSwfOp									= BeginSwfVectorImport( opID, false, out opDispose );
					opDoc									= opSwfOp.Doc;
					try
					{
						opSwfOp.Doc							= doc;
						// A file-based SWF image is imported again from its path; one made from
						// data or a stream is imported from the stream kept on the image.
						if ( image.mReadPath != null )
						{
							opSwfOp.Import( image.mReadPath );
						}
						else
						{
							opSwfOp.Import( image.mReadStream, String.IsNullOrEmpty( mFileExtension ) ? null : new Uri( XPath.GetFullPath( ( mFileExtension[ 0 ] == '.' ? kTempPath : kTempPathNoDot ) + mFileExtension ) ).AbsoluteUri );
						}
					}
					finally
					{
						opSwfOp.Doc							= opDoc;
						if ( opDispose ) opSwfOp.Dispose();
					}
					retValue								= opID[ 0 ];
					break;

				case ReadModuleType.Xps:
					// The image's current frame is passed on, so frame 1 or lower keeps pixel
					// content and lower than 1 also resets the page number.
					ImportXps( doc, image.mReadPath, false, image.Frame );
					break;

				case ReadModuleType.XpsAny:
					ImportXpsAny( doc, image.mReadPath, false, image.Frame );
					break;

				case ReadModuleType.OpenOffice:
				case ReadModuleType.Pdf:
				case ReadModuleType.Svg:
				case ReadModuleType.MSOffice:
				case ReadModuleType.WordGlue:
				case ReadModuleType.RichTextFormat:
					// These modules need the temporary Doc built by ImageFromDoc; an image made
					// any other way has none and is refused.
					if ( image.mReadDoc == null )
						throw PDFException.Create( Utilities.kReadImageOptionsUndefinedImagePath );

					retValue								= doc.AddImageDoc( image.mReadDoc, image.Frame, null );
					break;

				default:
					throw PDFException.Create( Utilities.kUnsupportedXReadOptionsReadMode );
			}
			
			// For example, an object with no log info gives an empty string, which is stored as
			// null so callers can test Log against null.
			mLog										= doc.GetInfo( retValue, UtilitiesText.kLogInfo );
			if ( mLog == string.Empty ) mLog			= null;
			
			return retValue;
		}

		#endregion
		
		#region Import Options

		/// <summary>
		/// Reads only the SWF header to size the image: frame count, frame rate and frame bounds
		/// are taken from it, and both resolutions are set to a fixed 1920.
		/// </summary>
		private XImage ImageFromStream( Stream stream )
		{
			// The header is at the start of the data, so the stream is rewound whatever its
			// position was.
			if ( stream.Position != 0 ) stream.Seek( 0, SeekOrigin.Begin );

			SwfHeader opHeader				= new SwfHeader();
			SwfReader opReader				= new SwfReader( stream, true );
			try
			{
				int mediaBoxID;
				// ReadFullHeader reports errors as a returned message; the reader is disposed in
				// the finally block even when that message is thrown.
				string oErr							= opReader.ReadFullHeader( ref opHeader, out mediaBoxID );
				if ( oErr != null )
					throw PDFException.Create( oErr );
			}
			finally
			{
				opReader.Dispose();
			}

			// The stream is not attached here; callers set mReadPath or mReadStream themselves.
			return new XImage()
			{
				mReadOptions						= this,
				mFrameCount							= opHeader.FrameCount,
				mFrameRate							= opHeader.FrameRate.Float,
				mWidth								= opHeader.FrameBounds.Width,
				mHeight								= opHeader.FrameBounds.Height,
				mHRes								= 1920,
				mVRes								= 1920
			};
		}

		/// <summary>
		/// Measures an XPS file by importing it into a throwaway Doc while MeasureXpsObject updates
		/// the image for each processed object. The Doc and operation are always disposed; the
		/// image is disposed only on failure and otherwise records the path for a later import.
		/// </summary>
		private XImage ImageFromXps( string path )
		{
			XImage opImage									= null;
			Doc opDoc										= null;
			XpsImportOperation opOperation					= null;
			try
			{
				opOperation							= new XpsImportOperation();
				opOperation.AddAnnotations			= mAddLinks ? ( XpsImportOperation.AnnotationFlags.Links | XpsImportOperation.AnnotationFlags.Comments ) : 0;
				// The handler captures the variable, not its value, so it sees the image assigned
				// two lines later, which happens before Import runs.
				opOperation.ProcessingObject		+= delegate( object sender, WebAlvetor.ABCpdf10.Operations.ProcessingObjectEventArgs args ) { MeasureXpsObject( opImage, args ); };

				opDoc								= new Doc();
				opImage								= new XImage();
				opOperation.Import( opDoc, path );
			}
			catch
			{
				if ( opImage != null ) opImage.Dispose();
				throw;
			}
			finally
			{
				if ( opOperation != null ) opOperation.Dispose();
				if ( opDoc != null ) opDoc.Dispose();
			}
			opImage.mReadOptions					= this;
			opImage.mReadPath						= path;
			return opImage;
		}

		/// <summary>
		/// XPS and OXPS files are measured directly; other formats are first printed to a temporary
		/// XPS file and that file is measured instead.
		/// </summary>
		private XImage ImageFromXpsAny( string path )
		{
			// We can read ".xps", ".oxps" directly.
			if ( Utilities.HasFileExtension( path, new string[] { ".xps", ".oxps" } ) )
				return ImageFromXps( path );

			// To import other xps supported files we have to use a background thread.
			if ( mTimeout <= 0 )
				throw PDFException.Create( "X can't be set for an infinite timeout." );
			
			Doc opDoc												= null;
			// The temp file is deleted in the finally block unless Detach has already handed it to
			// the image.
			TempFile opTemp											= new TempFile( ".xps" );
			try
			{
				opDoc												= new Doc();
				// The conversion runs with the timeout, password and macro setting from these
				// options, and writes the XPS output to the temp path.
				XUtils.PrintToXps( opDoc.mDoc, mTimeout, path, opTemp.Path, "batch", mPassword, mEnableMSOfficeMacros );
				// forces Doc to live after PrintToXps
				System.GC.KeepAlive( opDoc );	

				XImage opImage										= ImageFromXps( opTemp.Path );
				// The converted XPS file stays on disk and belongs to the image, because
				// AddImageObject imports it again later.
				opImage.mReadPath									= opTemp.Detach();
				opImage.mOwnPath									= true;

				return opImage;						
			}
			finally
			{
				opTemp.Dispose();
				if ( opDoc != null ) opDoc.Dispose();
			}
		}

		/// <summary>
		/// Imports into a new Doc and wraps it as an image; as with XpsAny, a timeout of zero or
		/// less is refused first.
		/// </summary>
		private XImage ImageFromOpenOffice( string path )
		{
			// To import with OpenOffice.org we have to use a background thread.
			if ( mTimeout <= 0 )
				throw PDFException.Create( "X can't be set for an infinite timeout." );

			// The Doc is not disposed here because the returned image holds it.
			Doc opDoc												= new Doc();
			ImportOpenOffice( opDoc, path );
			return ImageFromDoc( opDoc );
		}

		private XImage ImageFromSvg( string path )
		{
			Doc opDoc												= new Doc();
			ImportSvg( opDoc, path );
			
			return ImageFromDoc( opDoc );
		}

		private XImage ImageFromMSOffice( string path )
		{	
			Doc opDoc												= new Doc();
			ImportMSOffice( opDoc, path );

			return ImageFromDoc( opDoc );
		}


		private XImage ImageFromWordGlue( string path )
		{
			Doc opDoc												= new Doc();
			ImportWordGlue( opDoc, path );

			return ImageFromDoc( opDoc );
		}

		/// <summary>
		/// Reads a PDF into a new Doc and wraps it as an image. When isTempFile is true the method
		/// owns the file: it deletes it on failure and otherwise hands it to the Doc through
		/// SetTempFile.
		/// </summary>
		private XImage ImageFromPdf( string path, bool isTempFile )
		{
			Doc opDoc												= null;
			try
			{
				opDoc												= new Doc();
				// Fresh options with only the Pdf module and password copied, so all other
				// settings, including OpenPortfolios, are the constructor defaults.
				XReadOptions opOptions								= new XReadOptions();
				try
				{
					opOptions.ReadModule							= ReadModuleType.Pdf;
					opOptions.Password								= mPassword;
					opDoc.Read( path, opOptions );
				}
				finally
				{
					opOptions.Dispose();
				}
			}
			catch
			{
				// On failure the temp file and the Doc are cleaned up here, since no image will
				// own them.
				if ( isTempFile && File.Exists( path ) ) File.Delete( path );
				if ( opDoc != null ) opDoc.Dispose();
				throw;
			}
			// From here the Doc is responsible for the temp file, so the file lives as long as the
			// image's Doc.
			if ( isTempFile ) opDoc.SetTempFile( path );
			return ImageFromDoc( opDoc );
		}

		/// <summary>
		/// One frame per page, sized to the media box at 72 units per inch; the Doc itself is
		/// stored so AddImageObject can add its pages later.
		/// </summary>
		private XImage ImageFromDoc( Doc doc )
		{
			DirectRect mediaBox					= doc.MediaBox.DirectRect;
			return new XImage()
			{
				mFrameCount						= doc.PageCount,
				mWidth							= mediaBox.Width,
				mHeight							= mediaBox.Height,
				mHRes							= 72,
				mVRes							= 72,
				mReadDoc						= doc,
				mReadOptions					= this
			};
		}

		/// <summary>
		/// After a vector import with a current page, the drawing rectangle is reset to that page's
		/// media box; with no current page, the doc is left as it is.
		/// </summary>
		private static void EndVectorImport( Doc doc )
		{
			if ( doc.Page == 0 ) return;

			doc.Rect.SetRect( doc.MediaBox );			
		}

		/// <summary>
		/// Returns the SWF operation to use and, through disposeOperation, whether the caller must
		/// dispose it. A caller-supplied operation is reused and never disposed by callers. A new
		/// one has event handlers that choose which content to include and can mark the object
		/// transparent.
		/// </summary>
		private SwfImportOperation BeginSwfVectorImport( int[] id, bool transparent, out bool disposeOperation )
		{
			// A caller-supplied mOperation of a different type is refused, not replaced.
			if ( mOperation != null )
			{
				SwfImportOperation retOp		= mOperation as SwfImportOperation;
				if ( retOp == null )
					throw PDFException.Create( "External control for swf import as a raster image is not supported on this platform." );
				disposeOperation				= false;
				return retOp;
			}

			// Frame numbers below 1 count as 1; for example, mFrame 0 gives 1 and keeps pixel
			// content, while mFrame 3 drops it.
			long frame							= Math.Max( 1, mFrame );
			// With the default 60000 ms, 60000 * 10000 gives 600,000,000 ticks, which is 60
			// seconds; the long literal keeps the product from overflowing int.
			SwfImportOperation opRet			= new SwfImportOperation()
			{
				Timeout							= TimeSpan.FromTicks( mTimeout * 10000L ),
			};
			// When CheckSwfImportLayers is true, annotations, image data, form objects and linear
			// text are left out of every object.
			opRet.ProcessingObject				+= delegate( object sender, WebAlvetor.ABCpdf10.Operations.ProcessingObjectEventArgs e )
			{
				if ( Utilities.CheckSwfImportLayers() )
				{
					e.IncludeAnnots				= false;
					e.IncludeImageData			= false;
					e.IncludeFormObj			= false;
					e.IncludeLinearText			= false;
				}
				e.IncludePixel					= frame <= 1;
			};
			// Marks the object whose ID is in id[0] as transparent, and only when the caller asked
			// for transparency and passed an id array.
			opRet.ProcessedObject				+= delegate( object sender, WebAlvetor.ABCpdf10.Operations.ProcessedObjectEventArgs e )
			{
				if ( transparent && id != null ) e.Doc.SetInfo( id[ 0 ], "MakeTransparent=1" );
			};
			disposeOperation					= true;
			return opRet;
		}
		
		/// <summary>
		/// XPS counterpart of BeginSwfVectorImport: reuses a caller-supplied XpsImportOperation or
		/// builds one. Links and comments are added only when AddLinks is set, and pixel content
		/// only for frame 1 or lower.
		/// </summary>
		private XpsImportOperation BeginXpsVectorImport( int frame, out bool disposeOperation )
		{
			if ( mOperation != null )
			{
				XpsImportOperation retOp		= mOperation as XpsImportOperation;
				if ( retOp == null )
					throw PDFException.Create( "External control for xps import as a raster image is not supported on this platform." );
				disposeOperation				= false;
				return retOp;
			}
			XpsImportOperation opRet			= new XpsImportOperation();
			opRet.AddAnnotations				= mAddLinks ? ( XpsImportOperation.AnnotationFlags.Links | XpsImportOperation.AnnotationFlags.Comments ) : 0;
			opRet.ProcessingObject				+= delegate( object sender, WebAlvetor.ABCpdf10.Operations.ProcessingObjectEventArgs e )
			{
				e.IncludePixel					= frame <= 1;
			};
			opRet.ProcessedObject				+= ( object sender, WebAlvetor.ABCpdf10.Operations.ProcessedObjectEventArgs e ) =>
			{
			};
			disposeOperation					= true;
			return opRet;
		}

		/// <summary>
		/// A frame of -1 means a whole-document import, which keeps pixel content and resets the
		/// page number to 1.
		/// </summary>
		private void ImportXps( Doc doc, string path, bool clear )
		{
			ImportXps( doc, path, clear, -1 );
		}

		/// <summary>
		/// The stream is copied to a temp XPS file, which is deleted when the import returns.
		/// </summary>
		private void ImportXps( Doc doc, Stream stream, bool clear )
		{
			using ( TempFile opTemp = TempFile.FromStream( "xps", stream ) )
			{
				ImportXps( doc, opTemp.Path, true );
			}
		}

		private void ImportXps( Doc doc, byte[] data, bool clear )
		{
			using ( TempFile opTemp = TempFile.FromData( "xps", data ) )
			{
				ImportXps( doc, opTemp.Path, true );
			}
		}

		/// <summary>
		/// Imports an XPS file into doc, optionally clearing it first. The operation is disposed
		/// only when it was created for this call, and the drawing rectangle is then fitted to the
		/// current page.
		/// </summary>
		private void ImportXps( Doc doc, string path, bool clear, int frame )
		{
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );
		
			bool opDisposeOperation;
			XpsImportOperation opImportOp			= BeginXpsVectorImport( frame, out opDisposeOperation );
			try
			{
				if ( clear ) doc.Clear();
				opImportOp.Import( doc, path );
			}
			finally
			{
				if ( opDisposeOperation ) opImportOp.Dispose();
			}

			// Frame below 1 marks a whole-document import, so the doc is returned at its first
			// page.
			if ( frame < 1 )
			{
				doc.PageNumber						= 1;
			}
			
			EndVectorImport( doc );
		}

		private void ImportXpsAny( Doc doc, string path, bool clear )
		{
			ImportXpsAny( doc, path, clear, -1 );
		}

		/// <summary>
		/// Like the XPS import but through ImportAny, which also accepts other formats within the
		/// timeout.
		/// </summary>
		private void ImportXpsAny( Doc doc, string path, bool clear, int frame )
		{
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );

			bool opDisposeOperation;
			XpsImportOperation opImportOp			= BeginXpsVectorImport( frame, out opDisposeOperation );
			// The operation's password is saved so it can be restored, because a caller-supplied
			// operation must come back unchanged.
			string oldPassword						= opImportOp.Password;
			try
			{
				if ( clear ) doc.Clear();
				// The options' password is used only when the operation has none of its own.
				if ( string.IsNullOrEmpty( opImportOp.Password ) ) opImportOp.Password = mPassword;
				opImportOp.ImportAny( doc, path, mTimeout );
			}
			finally
			{
				opImportOp.Password	= oldPassword;
				if ( opDisposeOperation ) opImportOp.Dispose();
			}

			if ( frame < 1 )
			{
				doc.PageNumber						= 1;
			}
			
			EndVectorImport( doc );
		}

		/// <summary>
		/// ReadOfficeDoc takes the path together with these options, so it reads its settings from
		/// here.
		/// </summary>
		private void ImportOpenOffice( Doc doc, string path )
		{
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );

			doc.ReadOfficeDoc( path, false, this );
		}

		/// <summary>
		/// The importer works against its own interfaces, so the Doc and these options are wrapped
		/// in the adapters below.
		/// </summary>
		private void ImportMSOffice( Doc doc, string path )
		{
			Importer.Import( new DocForMSOffice( doc ), path, new ReadOptions( this ) );
		}
		
		/// <summary>
		/// Adapter that presents a Doc through the IDoc interface used by the MSOffice importer;
		/// each member forwards to the wrapped Doc.
		/// </summary>
		internal sealed class DocForMSOffice : IDoc
		{
			private Doc mDoc;

			public DocForMSOffice( Doc doc )
			{
				mDoc			= doc;
			}

			public int Page
			{
				get				{ return mDoc.Page; }
				set				{ mDoc.Page		= value; }
			}

			public int Root
			{
				get				{ return mDoc.Root; }
			}
			
			public int PageNumber
			{
				get				{ return mDoc.PageNumber; }
				set				{ mDoc.PageNumber = value; }
			}

			public int PageCount
			{
				get				{ return mDoc.PageCount; }
			}
			
			public NRect.D MediaBox
			{
				get				{ return new NRect.D( mDoc.MediaBox.mRect ); }
			}

			public void Delete( int id )
			{
				mDoc.Delete( id );
			}

			/// <summary>
			/// The cast assumes the options came from the ReadOptions adapter below, whose
			/// BaseOptions is the wrapped XReadOptions.
			/// </summary>
			public string ReadPDFDoc( string path, string password, bool isTempFile, IReadOptions options )
			{
				return mDoc.ReadPDFDoc( path, password, isTempFile, (XReadOptions)options.BaseOptions );
			}

			/// <summary>
			/// The options argument is not used; the XPS read is always called with false.
			/// </summary>
			public void ReadXPSDoc( String path, IReadOptions options )
			{
				mDoc.ReadXPSDoc( path, false );
			}

			public string GetInfo( int id, string type )
			{
				return mDoc.GetInfo( id, type );
			}

			public int GetInfoInt( int id, string type )
			{
				return mDoc.GetInfoInt( id, type );
			}

			public double GetInfoDouble( int id, string type )
			{
				return mDoc.GetInfoDouble( id, type );
			}

			public void SetInfo( int id, string type, string info )
			{
				mDoc.SetInfo( id, type, info );
			}

			public void SetInfo( int id, string type, int info )
			{
				mDoc.SetInfo( id, type, info );
			}

			public void SetInfo( int id, string type, double info )
			{
				mDoc.SetInfo( id, type, info );
			}

			public void SetInfo( int id, string type, DateTime info )
			{
				mDoc.SetInfo( id, type, info );
			}

			public int AddFont( string font )
			{
				return mDoc.AddFont( font );
			}

			/// <summary>
			/// The language value is cast between the two LanguageType enums, which relies on both
			/// having matching underlying values.
			/// </summary>
			public int EmbedFont( string font, WebAlvetor.ABCpdf14.LanguageType language, bool vertical, bool subset )
			{
				return mDoc.EmbedFont( font, (WebAlvetor.ABCpdf10.LanguageType)language, vertical, subset );
			}

			public int AddObject( string obj )
			{
				return mDoc.AddObject( obj );
			}

			/// <summary>
			/// Creates a bookmark, adds it to the doc's bookmark list and returns its object ID so
			/// the importer can refer to it.
			/// </summary>
			public int AddNewBookmark()
			{
				Bookmark opBookmark			= WebAlvetor.ABCpdf10.Objects.Bookmark.Create();
				mDoc.Bookmark.Add( opBookmark );
				return opBookmark.ID;
			}
		}

		/// <summary>
		/// Adapter that presents these options through the IReadOptions interface used by the
		/// MSOffice importer; values are read from the wrapped options on each access, so later
		/// changes show through.
		/// </summary>
		private sealed class ReadOptions : IReadOptions
		{
			private XReadOptions mOptions;

			public ReadOptions( XReadOptions options )
			{
				mOptions			= options;
			}

			/// <summary>
			/// Exposes the wrapped XReadOptions, which DocForMSOffice.ReadPDFDoc casts back.
			/// </summary>
			public IDisposable BaseOptions
			{
				get					{ return mOptions; }
			}

			/// <summary>
			/// Converted by a plain enum cast, so the two BookmarkType enums must keep matching
			/// values; ContentItem below relies on the same.
			/// </summary>
			public WebAlvetor.ABCpdf14.BookmarkType Bookmarks
			{
				get					{ return (WebAlvetor.ABCpdf14.BookmarkType)mOptions.Bookmarks; }
			}

			public WebAlvetor.ABCpdf14.ContentItemType ContentItem
			{
				get					{ return (WebAlvetor.ABCpdf14.ContentItemType)mOptions.ContentItem; }
			}

			public string Password
			{
				get					{ return mOptions.Password; }
			}

			public int Timeout
			{
				get					{ return mOptions.Timeout; }
			}

			public bool EnableMSOfficeMacros
			{
				get					{ return mOptions.EnableMSOfficeMacros; }
			}

			public bool MakeFieldNamesUnique
			{
				get					{ return mOptions.MakeFieldNamesUnique; }
			}

			public long Frame
			{
				get					{ return mOptions.Frame; }
			}

			public bool AddForms
			{
				get					{ return mOptions.AddForms; }
			}

			/// <summary>
			/// No extra parameters are ever supplied to the importer.
			/// </summary>
			public Dictionary< string, string > Parameters
			{
				get					{ return null; }
			}

			public bool UseCommandUris
			{
				get					{ return true; }
			}
		}

		/// <summary>
		/// Mutable struct holding an image decoded during estimation; it must be passed by ref so
		/// that an image set in EstimateReadModuleType or ReadManaged is seen and disposed by the
		/// Import that owns it.
		/// </summary>
		[ StructLayout( LayoutKind.Auto ) ]
		private struct DisposableImage : IDisposable
		{
			public XImage Instance { get; set; }

			/// <summary>
			/// Disposing clears the reference, so a second Dispose does nothing.
			/// </summary>
			public void Dispose()
			{
				if ( Instance != null )
				{
					Instance.Dispose();
					Instance			= null;
				}
			}
		}

		/// <summary>
		/// RTF is converted to XPS bytes by ImportRtfTask, using the size of DefaultRect as the
		/// page size and mTimeout as the limit, and those bytes are then imported as XPS. The doc
		/// is returned so NewImageFrom calls can pass it straight to ImageFromDoc.
		/// </summary>
		private Doc ImportRtf( Doc doc, string path )
		{
			ImportRtfTaskParameters opParameters = new ImportRtfTaskParameters( mDefaultRect.DirectRect.GetSize() );
			ImportXps( doc, ImportRtfTask.Run( opParameters.SetSource( path ), mTimeout ).Data, true );

			return doc;
		}

		private Doc ImportRtf( Doc doc, Stream stream )
		{
			ImportRtfTaskParameters opParameters = new ImportRtfTaskParameters( mDefaultRect.DirectRect.GetSize() );
			ImportXps( doc, ImportRtfTask.Run( opParameters.SetSource( stream ), mTimeout ).Data, true );

			return doc;
		}

		private Doc ImportRtf( Doc doc, byte[] data )
		{
			ImportRtfTaskParameters opParameters = new ImportRtfTaskParameters( mDefaultRect.DirectRect.GetSize() );
			ImportXps( doc, ImportRtfTask.Run( opParameters.SetSource( data ), mTimeout ).Data, true );

			return doc;
		}

		/// <summary>
		/// Clears doc and imports through a ReincarnatedDoc that wraps the doc's internal document;
		/// the wrapper is disposed even if reading fails.
		/// </summary>
		private void ImportWordGlue( Doc doc, string path )
		{
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );

			doc.Clear();
			ReincarnatedDoc opInternal = new ReincarnatedDoc();
			try
			{
				opInternal.Reincarnate( doc.mDoc, null );

				WordGlueUtils.Read( opInternal, path );
			}
			finally
			{
				opInternal.Dispose();
			}
		}

		/// <summary>
		/// SVG reading takes its page area, shrink setting, default font and resolution from these
		/// options.
		/// </summary>
		private void ImportSvg( Doc doc, string path )
		{
			if ( path == null )
				throw new ArgumentNullException( "path", "null" );
			
			doc.ReadSVGDoc( path, false, mDefaultRect, mShrinkToFit, mDefaultFont, mDotsPerInch );
		}
		
		/// <summary>
		/// Has two roles, chosen by doc. With doc null it probes: it tries to decode the source as
		/// a raster image, keeps it in close if it has frames, swallows errors and rewinds a
		/// seekable stream on failure. With doc set it imports: decode errors are thrown, and each
		/// frame of the decoded image becomes a page. An image already in close is reused, not
		/// decoded again.
		/// </summary>
		private bool ReadManaged( Doc doc, string path, byte[] data, Stream stream, ref DisposableImage close )
		{		
			// Estimation may already have decoded the image into close; decoding again would read
			// the source twice.
			if ( close.Instance == null )
			{
				bool opHandled						= false;
				long opStreamPosition				= -1;
				try
				{
					close.Instance					= new XImage();
					if ( path != null )
						close.Instance.SetFile( path );
					else if ( data != null )
						close.Instance.SetData( data );
					else if ( stream != null )
					{
						if ( stream.CanSeek )
							opStreamPosition		= stream.Position;
						// When probing, a seekable stream's position is saved first so it can be
						// restored if decoding fails.
						close.Instance.SetStream( stream, null, true );
					}
					
					// An image counts as handled only if it has at least one frame; a decode that
					// yields no frames is discarded like a failure.
					if ( close.Instance.FrameCount > 0 )
						opHandled					= true;
				}
				catch
				{
					// Decode errors are thrown when importing, but ignored when only probing so
					// estimation can try other types.
					if ( doc != null ) throw;
				}
				finally
				{
					if ( ! opHandled && close.Instance != null )
					{
						close.Instance.Dispose();
						close.Instance				= null;
					}
				}
				
				// A failed probe puts a seekable stream back where it was, so the next check reads
				// from the same place.
				if ( ! opHandled && doc == null && opStreamPosition >= 0 )
					stream.Position					= opStreamPosition;
			}

			if ( doc != null && close.Instance != null )
			{
				doc.Clear();

				// Frames are numbered from 1; for each, the page is sized to the frame, a page is
				// added and the frame is drawn with the PreserveTransparency setting.
				for ( int i = 1, n = close.Instance.FrameCount; i <= n; i++ )
				{
					close.Instance.Frame			= i;

					// Pixels become points at 72 per inch; for example, 1200 pixels at a
					// normalized resolution of 300 gives 1200 * 72 / 300 = 288 wide.
					double oResolutionX				= close.Instance.Width * 72 / ImageUtils.NormalizeReadResolution( close.Instance.HRes );
					double oResolutionY				= close.Instance.Height * 72 / ImageUtils.NormalizeReadResolution( close.Instance.VRes );

					doc.MediaBox.SetSides( 0, 0, oResolutionX, oResolutionY );
					doc.Rect.String					= doc.MediaBox.String;
					doc.Page						= doc.AddPage();
					doc.AddImageObject( close.Instance, mPreserveTransparency );
				}
				// After the loop the doc is returned to its first page and its rectangle is set
				// from the media box.
				doc.PageNumber						= 1;
				doc.Rect.String						= doc.MediaBox.String;
			}

			// True when a decoded image is held, which estimation takes to mean BasicImage.
			return close.Instance != null;
		}

		/// <summary>
		/// Figures out the read module type of the image.
		/// </summary>
		/// <param name="path">If known, the file from which read is to occur. If not known then specify null.</param>
		/// <param name="imageData">If known, the initial bytes from which to read the type. If not know then specify null.</param>
		/// <param name="stream">The stream being read from preserving the initial position, or null.</param>
		/// <param name="probeExtension">If possible, read from the file extension.</param>
		/// <param name="readImageData">If possible setup the memory for the image.</param>
		/// <param name="close">Where setup readImageData was successful, the memory is returned here.</param>
		private ReadModuleType EstimateReadModuleType( string path, byte[] imageData, Stream stream, bool probeExtension, bool readImageData, ref DisposableImage close )
		{
			// Scan for magic strings.
			if ( imageData != null && imageData.Length > 4 )
			{
				// We can read pdf, eps, png, jpg, tif and (uncompress?) svg.
				if ( XUtils.StartsWithPdf( imageData ) )
					return ReadModuleType.Pdf;

				// Leading-byte checks go in a fixed order, and the first match wins.
				if ( XUtils.StartsWithEps( imageData ) )
					return ReadModuleType.Eps;

				if ( XUtils.StartsWithRtf( imageData ) )
					return ReadModuleType.RichTextFormat;

				// Check if a fallback bitmap works best.
				if ( XUtils.StartsWithJpeg( imageData ) )
					return ReadModuleType.BasicImage;

				// At this point Tiff is only supported by managed code.
				// Check if a fallback is required.
				if ( XUtils.StartsWithPsd( imageData ) )
					return ReadModuleType.Photoshop;

				// Check for tiff.
				if ( XUtils.StartsWithTiff( imageData ) )
					return ReadModuleType.Tiff;
			}

			// Cope with no file extension.
			string opExtension							= path != null ? Utilities.FindFileExtension( path ).ToLowerInvariant() : String.IsNullOrEmpty( mFileExtension ) ? mFileExtension : ( mFileExtension[ 0 ] == '.' ? mFileExtension.Substring( 1 ) : mFileExtension ).ToLowerInvariant();
			// The extension comes from the path when there is one, otherwise from FileExtension
			// without its leading dot and in lower case; for example ".PDF" becomes "pdf". A null
			// or empty FileExtension is passed on unchanged.
			bool opHasExtension							= ! string.IsNullOrEmpty( opExtension );

			// is it a ole file?
			MSOfficeAppType oftype						= MSOfficeAppType.None;
			// Despite their names, oktypeInstalled and wgTypeInstalled below record only that the
			// extension belongs to that family; the install checks are made separately.
			bool oftypeInstalled						= false;
			bool oktypeInstalled						= false;
			bool wgTypeInstalled						= false;

			if ( opHasExtension )
			{
				// Check for known import types.
				if ( opExtension == "pdf" || opExtension == "ai" || opExtension == "ait" )
					return ReadModuleType.Pdf;
				// Both "html" and "svg" extensions go to the SVG module.
				if ( opExtension == "html" || opExtension == "svg")
					return ReadModuleType.Svg;
				if ( opExtension == "xps" || opExtension == "oxps" )
					return ReadModuleType.Xps;
				if ( opExtension == "swf" )
					return ReadModuleType.SwfVector;
				if ( opExtension == "eps" || opExtension == "epsf" || opExtension == "ps" )
					return ReadModuleType.Eps;
				if ( opExtension == "tif" || opExtension == "tiff" )
					return ReadModuleType.Tiff;
				if ( opExtension == "psd" )
					return ReadModuleType.Photoshop;
				if ( opExtension == "rtf" )
					return ReadModuleType.RichTextFormat;

				// Check for ms office now.
				oftype									= MSOfficeUtils.ExtensionToApp( opExtension );
				// An Office extension goes to MSOffice only when that application and its
				// fixed-format add-in are both available.
				if ( oftype != MSOfficeAppType.None )
				{
					oftypeInstalled						= MSOfficeUtils.MSOfficeInstalled( oftype );

					if ( oftypeInstalled && MSOfficeUtils.HasFixedFormatAddIn( oftype ) )
						return ReadModuleType.MSOffice;
				}
				
				// Check for openoffice.
				if ( OpenOfficeUtils.IsOpenOfficeExtension( opExtension ) )
				{
					// Set before the install check so that an uninstalled converter leads to a
					// specific error further down.
					oktypeInstalled						= true;

					if ( OpenOfficeUtils.OpenOfficeInstalled )
						return ReadModuleType.OpenOffice;
				}
				
				// Check for wordglue.
				if ( WordGlueUtils.IsWordGlueExtension( opExtension ) )
				{
					// Set in the same way as oktypeInstalled, before the WordGlue install check.
					wgTypeInstalled						= true;

					if ( WordGlueUtils.WordGlueInstalled )
						return ReadModuleType.WordGlue;
				}

				// Perhaps an unknown ole file.
				if ( ( oftype != MSOfficeAppType.None ) & oftypeInstalled )
				{
					// An Office extension whose application is installed but lacks the add-in
					// falls back to the XpsAny conversion path.
					return ReadModuleType.XpsAny;
				}
			}

			// Don't probe expensive image data if we don't need to.
			if ( ! probeExtension || ! readImageData || stream != null )
			{
				// Check for basic image file types.
				if ( ReadManaged( null, probeExtension ? null : path, readImageData ? null : imageData, stream, ref close ) )
					return ReadModuleType.BasicImage;
			}

			// Check if we have ole but we couldn't actually successfully use it.
			if ( ( oftype != MSOfficeAppType.None ) & oktypeInstalled & wgTypeInstalled )
				throw PDFException.Create( "XReadOptions.Read, not supported on this platform." );
			
			// Don't auto install.
			if ( oftype != MSOfficeAppType.None )
				throw PDFException.Create( "XReadOptions.Read, MS Office not installed." );
			// An extension that matched a converter family but found nothing installed is refused
			// with an error naming it, instead of being tried as an image.
			if ( oktypeInstalled )
				throw PDFException.Create( "XReadOptions.Read, Open Office not installed." );
			if ( wgTypeInstalled )
				throw PDFException.Create( "XReadOptions.Read, WordGlue not installed." );

			// Read more data from the source.
			if ( readImageData )
			{
				// Up to 100000 bytes are loaded so the broader checks below can look past the
				// first bytes; read errors are ignored and estimation carries on with what it has.
				if ( imageData == null || imageData.Length < 100000)
				{
					// The stream position is saved so the finally block can put it back after the
					// extra read.
					long oldPosition					= stream != null && stream.CanSeek ? stream.Position : 0;	// keep stream position in track
					try
					{
						// Read in a chunk from the file.
						if ( path != null )
						{	// Efficiently read from a file.
							// With a path, the first 100000 bytes of the file are read directly,
							// replacing the short prefix.
							imageData					= FileUtils.ReadPartialDataFromFile( path, 100000 );
						}
						else if ( stream != null && stream.CanSeek)
						{
							// Reads at most 100000 bytes and no more than remain; for example,
							// with 500 bytes left fileRead is 500, and with a million left it is
							// 100000.
							long remaining				= stream.Length - oldPosition;
							int fileRead				= remaining >= 100000 ? 100000 : ( remaining <= 0 ? 0 : (int)remaining );

							// Can't set stream position back to origin.
							// Might mean we are reading an embedded ole stream.
							// We read in as much as possible so we can identify it.
							int existing				= imageData == null ? 0 : imageData.Length;
							// For example, with 16 bytes already peeked and 500 available, the
							// stream skips 16, the 16 are copied into a 500-byte buffer and the
							// other 484 are read after them.
							if ( existing < fileRead )
							{
								try
								{
									if ( existing > 0 )
									{	// Not available, skip forward.
										stream.Seek( existing, SeekOrigin.Current );
									}

									byte[] newData					= new byte[ fileRead ];

									if ( existing > 0 )
									{	// Copy over existing bytes.
										Array.Copy( imageData, 0, newData, 0, existing );
									}

									stream.Read( newData, existing, fileRead - existing );

									imageData						= newData;
								}
								finally
								{
									// The stream is rewound even if the read fails, so the chosen
									// import starts from the original position.
									stream.Position					= oldPosition;
								}
							}
						}
					}
					catch { }
				}
			}

			// Check for types we are interested in.
			if ( imageData != null && imageData.Length > 4 )
			{
				// We can read pdf, eps, png, jpg, tif and (uncompress?) svg.
				if ( XUtils.StartsWithPdf( imageData ) )
					return ReadModuleType.Pdf;

				// With more data, the leading-byte checks run again, now including PNG, followed
				// by the looser ContainsPdf and ContainsEps scans.
				if ( XUtils.StartsWithEps( imageData ) )
					return ReadModuleType.Eps;

				// Check if a fallback is required.
				if ( XUtils.StartsWithPsd( imageData ) )
					return ReadModuleType.Photoshop;

				// Check for tiff.
				if ( XUtils.StartsWithTiff( imageData ) )
					return ReadModuleType.Tiff;

				if ( XUtils.StartsWithRtf( imageData ) )
					return ReadModuleType.RichTextFormat;

				if ( XUtils.StartsWithJpeg( imageData ) )
					return ReadModuleType.BasicImage;

				if ( XUtils.StartsWithPng( imageData ) )
					return ReadModuleType.BasicImage;

				// Contains checks come last because they accept a signature anywhere in the data,
				// which lets a PDF or EPS with a leading prefix still be recognized.
				if ( XUtils.ContainsPdf( imageData ) )
					return ReadModuleType.Pdf;

				if ( XUtils.ContainsEps( imageData ) )
					return ReadModuleType.Eps;
			}

			// Error.
			throw PDFException.Create( Encoding.ASCII.GetString( new byte[] { 0x69, 0x6D, 0x70, 0x6F, 0x72, 0x74, 0x20, 0x66, 0x61, 0x6C, 0x69, 0x6C, 0x65, 0x64, 0x20, 0x62, 0x65, 0x63, 0x61, 0x75, 0x73, 0x65, 0x20, 0x74, 0x68, 0x65, 0x20, 0x66, 0x69, 0x6C, 0x65, 0x20, 0x69, 0x73, 0x20, 0x6E, 0x6F, 0x74, 0x20, 0x61, 0x20, 0x73, 0x75, 0x70, 0x70, 0x6F, 0x72, 0x74, 0x65, 0x64, 0x20, 0x66, 0x6F, 0x72, 0x6D, 0x61, 0x74 } ) );
		}

		#endregion

		#region Equality

		/// <summary>
		/// Compare equality with another instance.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Test whether the two XReadOptions are the same." ) ]
		public bool Equals( XReadOptions other )
		{
			// Field-by-field equality; strings use ==, reference-type settings use object.Equals
			// and value types are compared directly. A null other is unequal, and the same
			// instance is equal at once.
			return ReferenceEquals( this, other ) || other != null && mAddForms == other.mAddForms && mAddLinks == other.mAddLinks && mBookmarks == other.mBookmarks && mContentItem == other.mContentItem && mDefaultFont == other.mDefaultFont && Equals( mDefaultRect, other.mDefaultRect ) && mFrame == other.mFrame && mEnableMSOfficeMacros == other.mEnableMSOfficeMacros && Equals( mExtraParameters, other.mExtraParameters ) && mErrorHandling == other.mErrorHandling && mExtraChecks == other.mExtraChecks && mFileExtension == other.mFileExtension && mLog == other.mLog && mMakeFieldNamesUnique == other.MakeFieldNamesUnique && Equals( mOpenOfficeParameters, other.mOpenOfficeParameters ) && Equals( mOperation, other.mOperation ) && mPassword == other.mPassword && mPreserveTransparency == other.mPreserveTransparency && mReadModule == other.mReadModule && mSkipRevisions == other.mSkipRevisions && mTimeout == other.mTimeout;
		}

		/// <summary>
		/// Compare equality with another instance.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Test whether the two read options are the same." ) ]
		public override bool Equals( object obj )
		{	
			// Anything that is not an XReadOptions, including null, becomes null here and so
			// compares unequal.
			return Equals( obj as XReadOptions );
		}

		/// <summary>
		/// Combine hash codes.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "A hash code for the XReadOption." ) ]
		public override int GetHashCode()
		{
			// Starts at 17 and combines the hash of each field that Equals compares, with null
			// references counting as 0, so equal options hash the same.
			int hash				= 17;

			Utilities.CombineHash( ref hash, mAddForms.GetHashCode() );
			Utilities.CombineHash( ref hash, mAddLinks.GetHashCode() );
			Utilities.CombineHash( ref hash, mBookmarks.GetHashCode() );
			Utilities.CombineHash( ref hash, mContentItem.GetHashCode() );
			Utilities.CombineHash( ref hash, mDefaultFont == null ? 0 : mDefaultFont.GetHashCode() );
			Utilities.CombineHash( ref hash, mDefaultRect == null ? 0 : mDefaultRect.GetHashCode() );
			Utilities.CombineHash( ref hash, mFrame.GetHashCode() );
			Utilities.CombineHash( ref hash, mEnableMSOfficeMacros.GetHashCode() );
			Utilities.CombineHash( ref hash, mExtraParameters == null ? 0 : mExtraParameters.GetHashCode() );
			Utilities.CombineHash( ref hash, mErrorHandling.GetHashCode() );
			Utilities.CombineHash( ref hash, mExtraChecks.GetHashCode() );
			Utilities.CombineHash( ref hash, mFileExtension == null ? 0 : mFileExtension.GetHashCode() );
			Utilities.CombineHash( ref hash, mLog == null ? 0 : mLog.GetHashCode() );
			Utilities.CombineHash( ref hash, mMakeFieldNamesUnique.GetHashCode() );
			Utilities.CombineHash( ref hash, mOpenOfficeParameters == null ? 0 : mOpenOfficeParameters.GetHashCode() );
			Utilities.CombineHash( ref hash, mOperation == null ? 0 : mOperation.GetHashCode() );
			Utilities.CombineHash( ref hash, mPassword == null ? 0 : mPassword.GetHashCode() );
			Utilities.CombineHash( ref hash, mPreserveTransparency.GetHashCode() );
			Utilities.CombineHash( ref hash, mReadModule.GetHashCode() );
			Utilities.CombineHash( ref hash, mSkipRevisions.GetHashCode() );
			Utilities.CombineHash( ref hash, mTimeout.GetHashCode() );

			return hash;
		}

		#endregion

		#region Clone

		/// <summary>
		/// Creates a deep copy of the current XReadOptions.
		/// </summary>
		[ Category( "Settings" ) ]
		[ Description( "Creates a deep copy of the current XReadOptions." ) ]
		public XReadOptions Clone()
		{
			// Starts from a new instance with constructor defaults and overwrites settings.
			// mOperation and mShrinkToFit are not copied, so the clone has no operation, and
			// disposing it does not touch the original's operation.
			XReadOptions ret			= new XReadOptions();

			ret.mAddForms				= mAddForms;
			ret.mAddLinks				= mAddLinks;
			
			ret.mBookmarks				= mBookmarks;
			ret.mContentItem			= mContentItem;

			ret.mDefaultFont			= mDefaultFont;
			// The rectangle is cloned so changes to one copy's DefaultRect do not reach the other.
			ret.mDefaultRect			= mDefaultRect == null ? null : mDefaultRect.Clone();

			ret.mFrame					= mFrame;
			
			ret.mEnableMSOfficeMacros	= mEnableMSOfficeMacros;

			ret.mExtraParameters		= null;
			if ( mExtraParameters != null )
			{
				// A new dictionary is filled with the same keys and values, so the copies can gain
				// or lose entries on their own, while the values themselves are still shared.
				ret.mExtraParameters	= new ListDictionary();
				foreach ( DictionaryEntry opEntry in mExtraParameters )
					ret.mExtraParameters.Add( opEntry.Key, opEntry.Value );
			}

			ret.mErrorHandling			= mErrorHandling;
			ret.mExtraChecks			= mExtraChecks;
			ret.mFileExtension			= mFileExtension;
			ret.mLog					= mLog;
			ret.mMakeFieldNamesUnique	= mMakeFieldNamesUnique;
			
			// Cleared first because the constructor filled in defaults; a null source dictionary
			// stays null in the clone.
			ret.mOpenOfficeParameters	= null;
			if ( mOpenOfficeParameters != null )
			{
				ret.mOpenOfficeParameters	= new ListDictionary();
				foreach ( DictionaryEntry opEntry in mOpenOfficeParameters )
					ret.mOpenOfficeParameters.Add( opEntry.Key, opEntry.Value );
			}

			ret.mPassword				= mPassword;
			ret.mPreserveTransparency	= mPreserveTransparency;
			ret.mReadModule				= mReadModule;
			ret.mSkipRevisions			= mSkipRevisions;
			ret.mTimeout				= mTimeout;
			ret.mOpenPortfolios			= mOpenPortfolios;
			ret.mDotsPerInch			= mDotsPerInch;

			return ret;
		}
		#endregion
	}
}
