using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net.Security;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Events;
using WebAlvetor.ABCpdf12.Exporters;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Internal
{
	#region ExportOptions
	/// <summary>
	/// Carries the settings for a fixed-format export and translates them into the enum values that
	/// the Word, Excel, PowerPoint and Publisher export calls each expect.
	/// </summary>
	sealed class ExportOptions
	{
		public MSOfficeDetails.MSOfficeValues.FileFormat Format;
		public MSOfficeDetails.MSOfficeValues.OptimizeFor OptimizeFor;
		public MSOfficeDetails.MSOfficeValues.Item Item;

		/// <summary>
		/// Set only by callers; nothing in this class reads it.
		/// </summary>
		public int SheetNumber;
		public bool CreateBookmarks;
		public bool AddForms;
		public bool MakeIso19005_1;

		/// <summary>
		/// OptimizeFor and Item keep their enum defaults until assigned; the Word getters below
		/// throw if those defaults match none of their cases.
		/// </summary>
		public ExportOptions( MSOfficeDetails.MSOfficeValues.FileFormat aFormat )
		{
			Format = aFormat;
		}

		// helper functions

		public string FormatExtension
		{
			get
			{
				// Only Xps is singled out; every other Format, including any added later, maps to
				// the PDF extension.
				switch ( Format )
				{
					case MSOfficeDetails.MSOfficeValues.FileFormat.Xps:
						return ".xps";
					default:
						return ".pdf";
				}
			}
		}

		public MSOfficeDetails.MSOfficeValues.WdExportFormat WordFormat
		{
			get
			{
				switch ( Format )
				{
					case MSOfficeDetails.MSOfficeValues.FileFormat.Xps:
						return MSOfficeDetails.MSOfficeValues.WdExportFormat.wdExportFormatXPS;
					default:
						return MSOfficeDetails.MSOfficeValues.WdExportFormat.wdExportFormatPDF;
				}
			}
		}

		public MSOfficeDetails.MSOfficeValues.XlFixedFormatType ExcelFormat
		{
			get
			{
				switch ( Format )
				{
					case MSOfficeDetails.MSOfficeValues.FileFormat.Xps:
						return MSOfficeDetails.MSOfficeValues.XlFixedFormatType.xlTypeXPS;
					default:
						return MSOfficeDetails.MSOfficeValues.XlFixedFormatType.xlTypePDF;
				}
			}
		}

		public MSOfficeDetails.MSOfficeValues.PpSaveAsFileType PowerPointFormat
		{
			get
			{
				switch ( Format )
				{
					case MSOfficeDetails.MSOfficeValues.FileFormat.Xps:
						return MSOfficeDetails.MSOfficeValues.PpSaveAsFileType.ppSaveAsXPS;
					default:
						return MSOfficeDetails.MSOfficeValues.PpSaveAsFileType.ppSaveAsPDF;
				}
			}
		}

		public MSOfficeDetails.MSOfficeValues.PbFixedFormatType PublisherFormat
		{
			get
			{
				switch ( Format )
				{
					case MSOfficeDetails.MSOfficeValues.FileFormat.Xps:
						return MSOfficeDetails.MSOfficeValues.PbFixedFormatType.pbFixedFormatTypeXPS;
					default:
						return MSOfficeDetails.MSOfficeValues.PbFixedFormatType.pbFixedFormatTypePDF;
				}
			}
		}

		/// <summary>
		/// Unlike the format getters, this has no fallback, so an OptimizeFor other than OnScreen
		/// or Print raises ArgumentException instead of picking a default.
		/// </summary>
		public MSOfficeDetails.MSOfficeValues.WdExportOptimizeFor WordOptimizeFor
		{
			get
			{
				switch ( OptimizeFor )
				{
					case MSOfficeDetails.MSOfficeValues.OptimizeFor.OnScreen:
						return MSOfficeDetails.MSOfficeValues.WdExportOptimizeFor.wdExportOptimizeForOnScreen;
					case MSOfficeDetails.MSOfficeValues.OptimizeFor.Print:
						return MSOfficeDetails.MSOfficeValues.WdExportOptimizeFor.wdExportOptimizeForPrint;
					default:
						throw new ArgumentException( "Unknown WordOptimizeFor" );
				}
			}
		}

		/// <summary>
		/// Throws ArgumentException for any Item other than Content or WithMarkup, so callers must
		/// set Item before reading this.
		/// </summary>
		public MSOfficeDetails.MSOfficeValues.WdExportItem WordItem
		{
			get
			{
				switch ( Item )
				{
					case MSOfficeDetails.MSOfficeValues.Item.Content:
						return MSOfficeDetails.MSOfficeValues.WdExportItem.wdExportDocumentContent;
					case MSOfficeDetails.MSOfficeValues.Item.WithMarkup:
						return MSOfficeDetails.MSOfficeValues.WdExportItem.wdExportDocumentWithMarkup;
					default:
						throw new ArgumentException( "Unknown WordItem" );
				}
			}
		}

		public MSOfficeDetails.MSOfficeValues.WdExportCreateBookmarks WordCreateBookmarks
		{
			get
			{
				if ( CreateBookmarks )
					return MSOfficeDetails.MSOfficeValues.WdExportCreateBookmarks.wdExportCreateHeadingBookmarks;
				else
					return MSOfficeDetails.MSOfficeValues.WdExportCreateBookmarks.wdExportCreateNoBookmarks;
			}
		}
	}
	#endregion

	#region ExporterFactory
	/// <summary>
	/// Picks an exporter from a file name's extension; HasExporter must accept exactly the
	/// extensions that MakeExporter handles, so change both together.
	/// </summary>
	static class ExporterFactory
	{
		public static bool HasExporter( string aFile )
		{
			var extension = FindExtension( aFile );

			if ( string.Compare( extension, ".xps", StringComparison.OrdinalIgnoreCase ) == 0 )
				return true;
			if ( string.Compare( extension, ".docx", StringComparison.OrdinalIgnoreCase ) == 0 ||
				 string.Compare( extension, ".htm", StringComparison.OrdinalIgnoreCase ) == 0 ||
				 string.Compare( extension, ".html", StringComparison.OrdinalIgnoreCase ) == 0 )
				return true;
			return false;
		}

		/// <summary>
		/// Returns null for unrecognised extensions, matching HasExporter returning false; for .htm
		/// and .html the EmbeddedGraphics save option chooses between the WebGL and plain HTML
		/// exporters.
		/// </summary>
		public static IExporter MakeExporter( string aFile, NSaveOptions aOptions )
		{
			var extension = FindExtension( aFile );

			if ( string.Compare( extension, ".xps", StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				return new Xps.XpsDocumentExporter();
			}
			if ( string.Compare( extension, ".docx", StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				return new Office.WordExporter<Windows.WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>( Windows.WindowsMediaProxyFactory.NewOptions() );
			}
			if ( string.Compare( extension, ".htm", StringComparison.OrdinalIgnoreCase ) == 0 || 
				 string.Compare( extension, ".html", StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				if ( aOptions.EmbeddedGraphics == XSaveOptions.EmbeddedGraphicsType.Html5WebGL )
					return new WebGL.WebGLExporter<Windows.WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>( Windows.WindowsMediaProxyFactory.NewOptions(), null );
				else
					return new HTML.HTMLExporter<Windows.WindowsMediaProxyFactory, System.Windows.Media.PathGeometry>( Windows.WindowsMediaProxyFactory.NewOptions() );
			}
			return null;
		}

		/// <summary>
		/// When no extension is found, the whole argument is returned and compared against the
		/// known extensions instead.
		/// </summary>
		static string FindExtension( string aFile )
		{
			string result = Utilities.FindFileExtension( aFile );

			if ( string.IsNullOrEmpty( result ) )
				return aFile;
			else
				return result;
		}
	}
	#endregion

	#region ExporterRenderOptions
	/// <summary>
	/// Keeps a local copy of the exporter flags; the property setters change only this copy, and
	/// nothing reaches native code until Update is called.
	/// </summary>
	sealed class ExporterRenderOptions
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		ExporterFlags mFlags;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		ManagedCallback mCallback;

		public ExporterRenderOptions( ManagedCallback aCallback, int aFlags )
		{
			mCallback = aCallback;
			mFlags = (ExporterFlags)aFlags;
		}

		/// <summary>
		/// Holding SyncRoot keeps the write of the flags into the shared memory pool and native
		/// function 1, which runs after that write, together, so another user of the same callback
		/// cannot overwrite the pool in between.
		/// </summary>
		public void Update()
		{
			lock ( mCallback.SyncRoot )
			{
				SafeUtils.Marshal_WriteInt32( mCallback.MemoryPoolPtr, (int)mFlags );
				mCallback.ExecuteNativeFunc( 1 );
			}
		}

		public bool TransferPageData
		{
			get { return ( mFlags & ExporterFlags.TransferPageData ) != 0; }
			set { mFlags = value ? ( mFlags | ExporterFlags.TransferPageData ) : ( mFlags & ~ExporterFlags.TransferPageData ); }
		}

		public bool RequiresTextLayout
		{
			get { return ( mFlags & ExporterFlags.RequiresPageLayout ) != 0; }
			set { mFlags = value ? ( mFlags | ExporterFlags.RequiresPageLayout ) : ( mFlags & ~ExporterFlags.RequiresPageLayout ); }
		}
		
		public bool AllowVerticalTextRuns
		{
			get { return ( mFlags & ExporterFlags.AllowVerticalTextRuns ) != 0; }
			set { mFlags = value ? ( mFlags | ExporterFlags.AllowVerticalTextRuns ) : ( mFlags & ~ExporterFlags.AllowVerticalTextRuns ); }
		}

		public bool UseTextAscentDescent
		{
			get { return ( mFlags & ExporterFlags.UseTextAscentDescent ) != 0; }
			set { mFlags = value ? ( mFlags | ExporterFlags.UseTextAscentDescent ) : ( mFlags & ~ExporterFlags.UseTextAscentDescent ); }
		}

		public bool IgnorePatternAlpha
		{
			get { return ( mFlags & ExporterFlags.IgnorePatternAlpha ) != 0; }
			set { mFlags = value ? ( mFlags | ExporterFlags.IgnorePatternAlpha ) : ( mFlags & ~ExporterFlags.IgnorePatternAlpha ); }
		}
	}
	#endregion

	#region ExporterUtils
	static class ExporterUtils
	{
		/// <summary>
		/// Gives the factor that converts device pixels to 72-per-inch points on each axis, e.g. a
		/// DotsPerInchX of 96 gives rScaleX = 72 / 96 = 0.75.
		/// </summary>
		public static void CalculateDocScale( Doc aDoc, out double rScaleX, out double rScaleY )
		{
			rScaleX = rScaleY = 1;
			double dpiX = aDoc.Rendering.DotsPerInchX;
			// Below 1 the test keeps 72 / dpi from overflowing, and zero or negative values fail
			// it and leave the scale at 1. From 1 upward it requires dpi below about 3.2e17,
			// beyond which the scale would be lost in rounding. NaN fails both tests and also
			// leaves 1.
			if ( dpiX != 72 )
				if ( dpiX < 1 ? ( dpiX * double.MaxValue > 72 ) : ( dpiX * 2.220446049250313e-16 < 72 ) )
					rScaleX = 72 / dpiX;
			double dpiY = aDoc.Rendering.DotsPerInchY;
			if ( dpiY != 72 )
				if ( dpiY < 1 ? ( dpiY * double.MaxValue > 72 ) : ( dpiY * 2.220446049250313e-16 < 72 ) )
					rScaleY = 72 / dpiY;
		}

		/// <summary>
		/// Returns false when the Title entry is null or empty, still handing back "Untitled" so
		/// callers always get a usable string.
		/// </summary>
		public static bool GetDocumentTitle( Doc doc, out string title )
		{
			title = doc.GetInfo( 0, "Title" );
			if ( title == null || title.Length == 0 )
			{
				title = "Untitled";
				return false;
			}
			return true;
		}

		[SecuritySafeCritical, System.Security.Permissions.FileIOPermissionAttribute( System.Security.Permissions.SecurityAction.Assert, AllFiles = System.Security.Permissions.FileIOPermissionAccess.PathDiscovery )]
		public static void CheckCreateFolder( string folder, bool aDeleteExisting )
		{
			// When the folder resolves to the current working directory, nothing is created or
			// deleted, so that directory is never emptied.
			if ( XPath.GetFullPath( folder ) != XPath.GetFullPath( Directory.GetCurrentDirectory() ) )
			{
				if ( !Directory.Exists( folder ) )
				{
					Directory.CreateDirectory( folder );
				}
				else if ( aDeleteExisting )
				{
					// Clears the folder's contents, with subfolders deleted recursively, but keeps
					// the folder itself.
					DirectoryInfo di = new DirectoryInfo( folder );
					foreach ( DirectoryInfo d in di.GetDirectories() )
						d.Delete( true );
					foreach ( FileInfo f in di.GetFiles() )
						f.Delete();
				}
			}
		}

		/// <summary>
		/// Works out where the exporter's extra output goes and the URL prefix that links to it.
		/// For a FileStream on C:\out\report.html with no Folder, the absolute path is
		/// C:\out\report and the relative path is "/report/". With Folder "img" they are C:\out\img
		/// and "/img/".
		/// </summary>
		public static string GetRelativeAndAbsoluteSavePath( Doc aDoc, Stream aStream, out string aAbsolutePath, out string aRelativePath )
		{
			string filePath = null;
			FileStream fs = aStream as FileStream;
			// A FileStream whose named file does not exist on disk is treated like any non-file
			// stream.
			if ( fs != null )
			{
				filePath = fs.Name;
				if ( filePath.Length == 0 || !File.Exists( filePath ) )
					filePath = null;
			}

			string folder = aDoc.SaveOptions.Folder != null && aDoc.SaveOptions.Folder.Length > 0 ? aDoc.SaveOptions.Folder : null;

			if ( folder != null && Path.IsPathRooted( folder ) )
			{
				aAbsolutePath = folder.TrimEnd( '/', '\\' );
			}
			else
			{
				// With no usable file path and no folder, this is the current directory combined
				// with an empty string, and the relative path becomes just "/".
				aAbsolutePath = Path.Combine(
					filePath != null ? Path.GetDirectoryName( filePath ) : Directory.GetCurrentDirectory(),
					folder != null ? folder.TrimEnd( '/', '\\' ) : filePath == null ? string.Empty : Path.GetFileNameWithoutExtension( filePath ) );
			}

			if ( folder != null )
			{
				// A rooted folder is linked by its absolute file URI, with trailing separators
				// trimmed and one "/" appended; a relative folder becomes a site-relative path
				// with backslashes turned into forward slashes.
				if ( Path.IsPathRooted( folder ) )
					aRelativePath = new Uri( aAbsolutePath ).ToString() + "/";
				else
					aRelativePath = "/" + HttpUtils.UrlPathEncode( folder.Replace( '\\', '/' ) ) + "/";
			}
			else
			{
				aRelativePath = filePath != null ? "/" + HttpUtils.UrlPathEncode( Path.GetFileNameWithoutExtension( filePath ) ) + "/" : "/";
			}

			return filePath;
		}

		/// <summary>
		/// Rebuilds a rectangle with negative width or height from its four sides, then returns
		/// null for any rectangle narrower or shorter than PDFLimits.Epsilon. A null input is
		/// passed straight through.
		/// </summary>
		static public XRect CheckRect( XRect input )
		{
			if ( input != null )
				if ( input.Width < 0 || input.Height < 0 )
					input = XRect.FromSides( input.Left, input.Top, input.Right, input.Bottom );
			double e = PDFLimits.Epsilon;
			if ( input != null )
				if ( input.Width < e || input.Height < e )
					input = null;
			return input;
		}

		/// <summary>
		/// aX and aY report how far CheckRect moved the left and bottom edges, which is zero when
		/// the rectangle was already oriented normally.
		/// </summary>
		public static XRect CheckRectEx( XRect input, out double aX, out double aY )
		{
			double strtX = input.Left;
			double strtY = input.Bottom;
			input = CheckRect( input );
			aX = input.Left - strtX;
			aY = input.Bottom - strtY;
			return input;
		}
	}
	#endregion

	#region FileChecker
	static class FileChecker
	{
		/// <summary>
		/// Returns null when the file's MD5 hash matches; in every other case it returns an error
		/// message.
		/// </summary>
		public static string CheckFileChecksum( string file, string aCheckSum, int aLength = -1 )
		{
			try
			{
				byte[] sum;
				using ( FileStream fs = File.OpenRead( file ) )
				{
					// When a length is given and differs from the file's size, hashing is skipped
					// and the check fails.
					if ( aLength >= 0 && fs.Length != aLength )
						sum = null;
					else
						sum = HashUtils.HashMD5( fs );
				}
				if ( sum != null && sum.Length == aCheckSum.Length )
				{
					int index;
					// Each hash byte is compared with the low byte of the matching character of
					// aCheckSum, so the expected sum is the raw hash held as a string, one
					// character per byte, not a hex string.
					for ( index = 0; index < sum.Length; ++index )
						if ( sum[index] != (byte)aCheckSum[index] )
							break;
					if ( index >= sum.Length )
						return null;
				}
			}
			catch ( Exception e )
			{
				// A FileNotFoundException for this file returns the same message as the
				// fallthrough below; any other exception is swallowed and also reaches that
				// return.
				FileNotFoundException fe = e as FileNotFoundException;
				if ( fe != null && fe.FileName != null )
				{
					string fileName = Path.GetFileName( file );
					if ( fe.FileName.EndsWith( fileName, StringComparison.OrdinalIgnoreCase ) )
						return "Error validating " + fileName + "\r\nin " + Path.GetDirectoryName( file ) + " (file not found)";
				}
			}
			return "Error validating " + Path.GetFileName( file ) + "\r\nin " + Path.GetDirectoryName( file ) + " (file not found)";
		}

		/// <summary>
		/// Checks the version first, only when any expected part is non-zero, then the signing
		/// subject, only if the version passed and aSubject is given. A failure becomes a
		/// PDFException whose message names the file and folder.
		/// </summary>
		public static void CheckFile( string file, int aVersMajor, int aVersMinor, int aBuildMajor, int aBuildMinor, string aSubject, int aLength = -1 )
		{
			if ( !File.Exists( file ) )
				throw PDFException.Create( "Error validating " + Path.GetFileName( file ) + "\r\nin " + Path.GetDirectoryName( file ) + " (file not found)" );
			bool unexpected = false;
			Exception ex = null;
			string state = null;
			try
			{
				if ( aVersMajor != 0 || aVersMinor != 0 || aBuildMajor != 0 || aBuildMinor != 0 )
					state = _CheckVersion( file, aVersMajor, aVersMinor, aBuildMajor, aBuildMinor );
				if ( state == null && aSubject != null )
					ex = _CheckSubject( file, aSubject, aLength );
			}
			catch ( Exception e )
			{
				ex = e;
				unexpected = true;
			}
			// Exceptions returned by _CheckSubject, such as a wrong file length, are rethrown
			// unchanged. Anything thrown during the checks is wrapped, with its message appended
			// to the file details.
			if ( ex != null && !unexpected )
				throw ex;
			if ( state != null || ex != null )
			{
				state = "Error validating " + Path.GetFileName( file ) + "\r\nin " + Path.GetDirectoryName( file ) + ( state != null ? "\r\n" + state : ex != null ? "\r\n" + ex.Message : " (file not found)" );
				throw ex != null ? PDFException.Create( state, ex ) : PDFException.Create( state );
			}
		}

		static string _CheckVersion( string file, int aVersMajor, int aVersMinor, int aBuildMajor, int aBuildMinor )
		{
			int versMajor = 0;
			int versMinor = 0;
			int buildMajor = 0;
			int buildMinor = 0;
			if ( !NSettings.GetFileVersion( file, ref versMajor, ref versMinor, ref buildMajor, ref buildMinor ) || ( versMajor == 0 && versMinor == 0 && buildMajor == 0 && buildMinor == 0 ) )
				return "Missing or invalid version from signed file.";
			bool matchServer = aVersMajor != 0 || aVersMinor != 0 || aBuildMajor != 0;
			bool matchPub = matchServer ? versMajor != aVersMajor || versMinor != aVersMinor || buildMajor != aBuildMajor || buildMinor != aBuildMinor
				: ( ( versMajor * 10 + versMinor ) * 10 + buildMajor ) * 10 + buildMinor != aBuildMinor;
			// matchPub is true when the version does not match, and a message describing the
			// version found is returned.
			if ( matchPub )
			{
				NumberFormatInfo nfi = NumberFormatInfo.InvariantInfo;
				return string.Format( nfi, "Version of file is {0}.{1}.{2}.{3}{4}{5}{6}{7}{8}", versMajor, versMinor, buildMajor, buildMinor, matchServer ? "\r\nExpected " : string.Empty, matchServer ? aVersMajor.ToString( nfi ) : string.Empty, matchServer ? aVersMinor.ToString( nfi ) : string.Empty, matchServer ? aBuildMajor.ToString( nfi ) : string.Empty, aBuildMinor );
			}
			return null;
		}

		static Exception _CheckSubject( string file, string aSubject, int aLength )
		{
			// Opening the file and reading a byte makes an unreadable file throw here, which
			// CheckFile then wraps.
			using ( var fs = File.OpenRead( file ) )
			{
				fs.ReadByte();
				// A wrong length is returned rather than thrown, so CheckFile rethrows it as is
				// without adding the file details.
				if ( aLength >= 0 && fs.Length != aLength )
					return PDFException.Create( "File length is incorrect in " + Path.GetFileName( file ) + "\r\nin " + Path.GetDirectoryName( file ) + " (file not found)" );
			}
			string validate = string.Empty;
			// The signature check runs before the certificate is read. Both failures throw
			// SecurityException, which CheckFile treats as unexpected and wraps.
			if ( !NSettings.FileSignatureOK( file, ref validate ) )
				throw new System.Security.SecurityException( validate );
			if ( X509Certificate.CreateFromSignedFile( file ).Subject.IndexOf( aSubject, 0, StringComparison.InvariantCultureIgnoreCase ) < 0 )
				throw new System.Security.SecurityException( "Corrupt certificate signing file" );
			return null;
		}
	}
	#endregion

	#region FileKeeper
	/// <summary>
	/// Holds paths of files and folders to delete when disposed, when finalized or when Clear is
	/// called.
	/// </summary>
	sealed class FileKeeper : IDisposable
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		List<string> mPaths;

		public FileKeeper()
		{ }

		~FileKeeper()
		{
			Dispose( false );
		}

		/// <summary>
		/// The list is created on first access, so an unused keeper holds no list and deletes
		/// nothing.
		/// </summary>
		public IList<string> Paths
		{
			get
			{
				if ( mPaths == null )
					mPaths = new List<string>();
				return mPaths;
			}
		}

		#region IDisposable Members
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		#endregion

		void Dispose( bool aFinalizeRequested )
		{
			_Dispose();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// After deleting, the list is dropped, so paths added later start a fresh list.
		/// </summary>
		public void Clear()
		{
			_Dispose();
			mPaths = null;
		}

		/// <summary>
		/// Each entry that is deleted, or is already gone, is set to null so later passes skip it.
		/// Entries whose deletion threw are kept for another try and counted in the return value.
		/// </summary>
		int _Dispose()
		{
			int result = 0;
			if ( mPaths != null )
			{
				if ( mPaths.Count > 0 )
				{
					// The lock covers the whole loop, so code locking the same list cannot change
					// it while entries are being nulled.
					lock ( mPaths )
					{
						for ( int i = 0; i < mPaths.Count; ++i )
						{
							if ( mPaths[i] != null )
							{
								if ( !_TryDelete( mPaths[i] ) )
									mPaths[i] = null;
								else
									++result;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true only when File.Delete or Directory.Delete threw. A missing path counts as
		/// success, and the flag is raised just before each delete so an exception leaves it set.
		/// </summary>
		static bool _TryDelete( string path )
		{
			bool failed = false;
			try
			{
				if ( File.Exists( path ) )
				{
					failed = true;
					File.Delete( path );
				}
				else if ( Directory.Exists( path ) )
				{
					failed = true;
					// Deletes the folder recursively, including its contents.
					Directory.Delete( path, true );
				}
				failed = false;
			}
			catch { }
			return failed;
		}
	}
	#endregion
}
