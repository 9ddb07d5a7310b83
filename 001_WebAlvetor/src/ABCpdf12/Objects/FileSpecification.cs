using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects
{
	/// <summary>
	/// A file specification represents the name and location of a file and optionally may
	/// also include references to embedded data.
	/// </summary>
	[Category( "Component" )]
	[Description( "A file specification represents the name and location of a file and optionally may also include references to embedded data." )]
	public partial class FileSpecification : IndirectObject, IEquatable<FileSpecification>
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private string platform = "F";
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private readonly List<string> platforms = new List<string>( new string[] { "F", "UF", "DOS", "Unix", "Mac" } );

		internal FileSpecification( NIndirectObject inIndirectObject, ObjectSoup objects )
			: base( inIndirectObject, objects )
		{
		}

		internal FileSpecification( int id, ObjectSoup soup )
			: base( soup.GetObjectPtr( id ), soup )
		{
		}

		/// <summary>
		/// Constructs a new FileSpecification with the given Soup.
		/// </summary>
		[Category( "Settings" )]
		[Description( "FileSpecification constructor." )]
		public FileSpecification( ObjectSoup soup )
			: base( MASK_Filespec )
		{
			// A null soup leaves the object unattached. The path overload, by contrast, calls
			// soup.Add without checking for null.
			if ( soup != null )
				soup.Add( this );
		}

		/// <summary>
		///   Create a new file specification with the given Soup, name, location and embedded data.
		/// </summary>
		/// <param name="soup">The Soup of File Specifications.</param>
		/// <param name="path">The file path of the file.</param>
		[Category( "Settings" )]
		[Description( "FileSpecification constructor." )]
		public FileSpecification( ObjectSoup soup, string path )
			: base( MASK_Filespec )
		{
			soup.Add( this );
			// Only the URL-encoded file name is stored as the path. The directory part is dropped.
			Uri = HttpUtils.UrlEncode( System.IO.Path.GetFileName( path ) );
			EmbeddedFile = new EmbeddedFile( soup, path );
		}

		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Test whether the two FileSpecifications are the same." )]
		public bool Equals( FileSpecification other )
		{
			return base.Equals( (IndirectObject) other );
		}

		/// <summary>
		/// A description of the file for use in a user interface.
		/// </summary>
		[Category( "Settings" )]
		[Description( "A description of the file for use in a user interface." )]
		public string Description
		{
			get { return GetNullableString( MASK_Desc ); }
			set { SetNullableString( MASK_Desc, value ); }
		}

		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The default platform being used for the file specification." )]
		public string Platform
		{
			get { return platform; }
			set
			{
				// Null and unknown values are ignored without an error, so the platform stays at
				// its previous value.
				if ( value != null && platforms.Contains( value ) )
					platform = value;
			}
		}

		/// <summary>
		/// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. " )]
		public string Uri
		{
			get
			{
				var path = GetPath( platform );
				// F falls back to DOS because the setters keep the two in step and older files may
				// carry only DOS.
				if ( path == null && platform == MASK_F )
					path = GetPath( MASK_DOS );
				return path;
			}
			set
			{
				if ( value != null )
				{
					if ( platform == MASK_F || platform == MASK_DOS )
						new System.Uri( value, System.UriKind.RelativeOrAbsolute );
				}
				SetPath( platform, value );
				if ( platform == MASK_F )
					SetPath( MASK_DOS, value );
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The embedded file if one has been embedded in the PDF." )]
		public EmbeddedFile EmbeddedFile
		{
			get
			{
				var file = GetEmbeddedFile( platform );
				if ( file == null && platform == MASK_F )
					file = GetEmbeddedFile( MASK_DOS );
				return file;
			}
			set
			{
				// Clears the related files first so they cannot outlive the embedded file they
				// belonged to.
				EmbeddedFiles = null;
				SetEmbeddedFile( platform, value );
				if ( platform == MASK_F )
					SetEmbeddedFile( MASK_DOS, value );
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category( "Settings" )]
		[Description( "The embedded file if one has been embedded in the PDF." )]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles
		{
			get
			{
				var files = GetEmbeddedFiles( platform );
				if ( files == null && platform == MASK_F )
					files = GetEmbeddedFiles( MASK_DOS );
				return files;
			}
			set
			{
				SetEmbeddedFiles( platform, value );
				if ( platform == MASK_F )
					SetEmbeddedFiles( MASK_DOS, value );
				// The first related file also becomes the main embedded file; a null or empty
				// array clears it.
				var file = value != null && value.Length > 0 ? value[0].Item2 : null;
				SetEmbeddedFile( platform, file );
				if ( platform == MASK_F )
					SetEmbeddedFile( MASK_DOS, file );
			}
		}

		/// <summary>
		/// Whether the file changes frequently and needs to be reloaded each time
		/// it is used, or if it is not and may be cached.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached." )]
		public bool Volatile
		{
			get
			{
				var val = GetNullableBool( MASK_V );
				// A missing V entry reads as false.
				return val.HasValue ? val.Value : false;
			}
			set
			{
				SetNullableBool( MASK_V, value );
			}
		}

		/// <summary>
		/// Removes any obsolescent and redundant entries and converts this object
		/// to the PDF 1.7 standard.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard." )]
		public void Rationalize()
		{
			string path = null;
			EmbeddedFile file = null;
			Tuple<string, EmbeddedFile>[] files = null;
			// Collects the first non-null value of each kind, trying F, UF, DOS, Unix and then
			// Mac.
			foreach ( var entry in platforms )
			{
				if ( path == null )
					path = GetPath( entry );

				if ( file == null )
					file = GetEmbeddedFile( entry );

				if ( files == null )
					files = GetEmbeddedFiles( entry );
			}
			foreach ( var entry in platforms )
			{
				if ( entry != MASK_F && entry != MASK_DOS )
				{
					SetPath( entry, null );
					SetEmbeddedFile( entry, null );
					SetEmbeddedFiles( entry, null );
				}
			}
			// Only the F and DOS entries remain, both holding the same values. Any missing values
			// remove those entries as well.
			SetPath( MASK_F, path );
			SetEmbeddedFile( MASK_F, file );
			SetEmbeddedFiles( MASK_F, files );
			SetPath( MASK_DOS, path );
			SetEmbeddedFile( MASK_DOS, file );
			SetEmbeddedFiles( MASK_DOS, files );
		}

		/// <summary>
		/// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Get the path to the file for the specified platform. If there is no matching path then null will be returned." )]
		public string GetPath( string platform )
		{
			var s = Resolve( Atom.GetItem( Atom, platform ) ) as StringAtom;
			if ( s == null )
				return null;
			return s.Text;
		}

		/// <summary>
		/// Set the path to the file for the specified platform. Setting to null will remove the path.
		/// </summary>
		[Category( "Settings" )]
		[Description( "Set the path to the file for the specified platform. Setting to null will remove the path." )]
		public string SetPath( string platform, string path )
		{
			if ( path != null )
			{
				if ( platform == MASK_DOS )
					path = Encoding.UTF8.GetString( Encoding.UTF8.GetBytes( path ) );

				SetInfo( MASK_FS + platform + MASK_TextSuffix, path );
			}
			else
				SetInfo( MASK_FS + platform + MASK_DeleteSuffix, string.Empty ); // mark entry for removal

			return path;
		}

		internal EmbeddedFile GetEmbeddedFile( string platform )
		{
			var ef = Resolve( Atom.GetItem( Atom, MASK_EF ) ) as DictAtom;
			// The wrapper is disposed, and only its ID is kept in the new EmbeddedFile.
			using ( var stream = ResolveObj( Atom.GetItem( ef, platform ) ) as StreamObject )
			{
				var file = stream != null ? new EmbeddedFile( stream.ID, stream.Doc.ObjectSoup ) : null;
				return file;
			}
		}

		internal void SetEmbeddedFile( string platform, EmbeddedFile file )
		{
			var ef = Resolve( Atom.GetItem( Atom, MASK_EF ) ) as DictAtom;
			if ( file != null )
			{
				if ( ef == null )
					ef = Atom.SetItem( Atom, MASK_EF, new DictAtom() ) as DictAtom;
				ef[platform] = new RefAtom( AddIndirectObject( file ) );
			}
			else
			{
				if ( ef != null )
					ef.Remove( platform );
			}
		}

		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles( string platform )
		{
			List<Tuple<string, EmbeddedFile>> files = null;
			var rfs = Resolve( Atom.GetItem( Atom, MASK_RF ) ) as DictAtom;
			if ( rfs != null )
			{
				var platforms = Resolve( Atom.GetItem( rfs, platform ) ) as ArrayAtom;
				if ( platforms != null )
					files = new List<Tuple<string, EmbeddedFile>>();
				// The array holds pairs of a relationship name followed by a stream. An odd
				// element at the end is ignored; for example, 5 elements give 2 pairs.
				var count = platforms != null ? platforms.Count / 2 : 0;
				for ( var i = 0 ; i < count ; i++ )
				{
					var relationship = Resolve( platforms[i * 2] ) as StringAtom;
					using ( var stream = ResolveObj( platforms[i * 2 + 1] ) as StreamObject )
					{
						// A missing name becomes an empty string, while a missing stream becomes a
						// null file, so the tuple is kept either way.
						var path = relationship != null ? relationship.Text : string.Empty;
						var file = stream != null ? new EmbeddedFile( stream.ID, stream.Doc.ObjectSoup ) : null;
						files.Add( new Tuple<string, EmbeddedFile>( path, file ) );
					}
				}
			}
			// Null means there is no RF array for this platform, while an empty array means the
			// array exists but has no pairs.
			return files != null ? files.ToArray() : null;
		}

		internal void SetEmbeddedFiles( string platform, Tuple<string, EmbeddedFile>[] files )
		{
			var rfs = Resolve( Atom.GetItem( Atom, MASK_RF ) ) as DictAtom;
			if ( files != null )
			{
				if ( rfs == null )
					rfs = Atom.SetItem( Atom, MASK_RF, new DictAtom() ) as DictAtom;
				// The existing array is replaced outright, not added to.
				var platforms = Atom.SetItem( rfs, platform, new ArrayAtom() ) as ArrayAtom;
				foreach ( var entry in files )
				{
					platforms.Add( new StringAtom( entry.Item1 ) );
					platforms.Add( new RefAtom( AddIndirectObject( entry.Item2 ) ) );
				}
			}
			else
			{
				if ( rfs != null )
					rfs.Remove( platform );
			}
		}
	}
}
