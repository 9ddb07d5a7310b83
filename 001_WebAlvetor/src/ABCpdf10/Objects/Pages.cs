#region using

using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Fonts;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

#endregion

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// A Pages node within the document.
	/// </summary>
	[
	Category("Component"),
	Description("A Pages node within the document.")
	]
	public class Pages : IndirectObject, IEquatable<Pages>
	{
		internal Pages( NIndirectObject inIndirectObject, ObjectSoup objects ):
			base( inIndirectObject, objects )
		{
		}

		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		[
		Category("Settings"),
		Description("Test whether the two Pages are the same.")
		]
		public bool Equals( Pages other )
		{
			return base.Equals( other );
		}

		/// <summary>
		/// The parent of this node.
		/// </summary>
		[
		Category("Settings"),
		Description("The parent of this node.")
		]
		public Pages Parent
		{
			get
			{
				if ( mObjects == null )
					return null;
				// The Parent entry is read as an object id, and 0 is the default when there is
				// none. The result is null when that id is not a Pages node.
				return mObjects[ XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Parent, 0 ) ) ] as Pages;
			}
		}

		/// <summary>
		/// The number of visible pages under this node.
		/// </summary>
		[
		Category("Settings"),
		Description("The number of visible pages under this node.")
		]
		public int Count
		{
			get
			{
				return XUtils.KeepAlive( this, mIndirectObject.get_PropInt32( ObjectMethod.Count, 0 ) );
			}
		}

		/// <summary>
		/// Performs a fast lookup to identify a particular Page from this node tree
		/// </summary>
		[
		Category("Settings"),
		Description("Performs a fast lookup to identify a particular Page from this node tree")
		]
		public Page GetPage( int pageNumber )
		{
			// Gets the page's object id through the document info path "Pages/P" plus the page
			// number, and returns null if that id is not a Page.
			int objId = Doc.GetInfoInt( ID, "Pages/P" + pageNumber.ToString() );
			return Doc.ObjectSoup[ objId ] as Page;
		}

		/// <summary>
		/// Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets all the Page objects under this node. Only immediate children are returned. Any Pages objects are returned as null Page objects.")
		]
		public Page[] GetPageArray()
		{
			return Page.MakeArray( GetKidIDArray(), mObjects );
		}

		/// <summary>
		/// Gets all the Page objects under this node and descendents of this node.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets all the Page objects under this node and descendents of this node.")
		]
		public Page[] GetPageArrayAll()
		{
			return GetDescendantPageList().ToArray();
		}

		internal List<Page> GetDescendantPageList()
		{
			List<Page> pages = new List<Page>();
			var ids = new List<int>();
			GetDescendantPagesInternal(pages, ids);
			return pages;
		}

		private void GetDescendantPagesInternal(List<Page> pages, List<int> ids)
		{
			if (mObjects == null)
				return;

			int id = ID;
			// Records each visited Pages node so a malformed tree whose kids loop back to an
			// ancestor cannot recurse forever. A node that is reached twice is skipped.
			if ( ids.LastIndexOf( id ) >= 0 )
				return;
			ids.Add( id );
			int[] kids = GetKidIDArray();
			if ( kids != null )
			{
				for ( int i = 0; i < kids.Length; i++ )
				{
					// A node listing itself as its own kid is skipped here, before the lookup.
					if ( kids[ i ] == id )
						continue;
					IndirectObject kidObject = mObjects[ kids[ i ] ];
					Page page = kidObject as Page;
					if ( page != null )
						pages.Add( page );
					else
					{
						Pages pageGroup = kidObject as Pages;
						// Kids that are neither Page nor Pages are ignored. Nested Pages nodes are
						// walked depth first, so pages come out in tree order.
						pageGroup?.GetDescendantPagesInternal( pages, ids );
					}
				}
			}
		}

		internal int[] GetKidIDArray()
		{
			string kids = mIndirectObject.get_PropString( ObjectMethod.Pages, 0 );
			// Keeps this wrapper alive until the native string has been read, so the native object
			// it wraps is not released during the call.
			GC.KeepAlive( this );
			return Utilities.StringToIntArray( kids );
		}

		internal static Pages[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return MakeArray<Pages>( inIDs, inObjects );
		}


		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")
		]
		public void Recolor( ColorSpace newSpace, bool convertAnnotations )
		{
			// The pixmap ids collected by the pages are ignored in this overload.
			Page[] pages = GetDescendantPageList().ToArray();
			for ( int i = 0; i < pages.Length; i++ )
			{
				int[] pixMapIDs;
				pages[ i ].Recolor( newSpace, convertAnnotations, false, out pixMapIDs );
			}
		}

		/// <summary>
		/// Converts all the visible Page objects from one color space to another.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts all the visible Page objects from one color space to another.")
		]
		public void Recolor( ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps )
		{
			int[] sortedArray;
			List<int> ids = new List<int>();

			Page[] pages = GetDescendantPageList().ToArray();
			for ( int i = 0; i < pages.Length; i++ )
			{
				int[] pixMapIDs;
				pages[ i ].Recolor( newSpace, convertAnnotations, true, out pixMapIDs );
				if ( pixMapIDs != null )
					ids.AddRange( pixMapIDs );
			}
			sortedArray = ids.ToArray();
			ids.Clear();
			// Several pages may share the same image, so the collected ids are sorted and adjacent
			// duplicates are dropped. For example, {7, 3, 7, 5} becomes {3, 5, 7}. With zero or
			// one id the array is used as it is.
			if ( sortedArray.Length > 1 )
			{
				Array.Sort( sortedArray );
				int lastID = sortedArray[ 0 ];
				ids.Add( lastID );
				for ( int i = 1; i < sortedArray.Length; i++ )
				{
					if ( sortedArray[ i ] == lastID )
						continue;
					lastID = sortedArray[ i ];
					ids.Add( lastID );
				}
				sortedArray = ids.ToArray();
				ids.Clear();
			}
			recoloredPixMaps = PixMap.MakeArray( sortedArray, mObjects );
		}
	}

	/// <summary>
	/// A bitmap based image.
	/// </summary>
	[
	Category("Component"),
	Description("A bitmap based image.")
	]
	public class PixMap : StreamObject, IEquatable<PixMap>
	{
		internal PixMap( NIndirectObject inIndirectObject, ObjectSoup objects ):
			base( inIndirectObject, objects )
		{
		}

		/// <summary>
		/// PixMap constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("PixMap constructor.")
		]
		public PixMap( ObjectSoup soup ):
		base( "Image" )
			{
			if ( soup != null )
				soup.Add( this );
		}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("PixMap static constructor.")
		]
		public static PixMap	FromXImage( ObjectSoup soup, XImage image )
			{
			// The image is added through a temporary image layer only to obtain its PixMap. The
			// layer is deleted afterwards, and the PixMap is returned.
			int impId = soup.Doc.AddImageObject( image );
			PixMap im = (soup.Doc.ObjectSoup[ impId ] as ImageLayer).PixMap;
			soup.Doc.Delete( impId );
			return im;
			}

		/// <summary>
		/// PixMap static constructor.
		/// </summary>
		[
		Category("Settings"),
		Description("PixMap static constructor.")
		]
		internal static PixMap	FromData( ObjectSoup soup, ColorSpaceType colorspace, int bitsPerComponent, int width, int height, byte[] data )
			{
			// The dictionary entries are set one after another on a new object added to the soup.
			// Width and Height are written after SetData.
			PixMap im = new PixMap( soup );
			im.ColorSpaceType = colorspace;
			im.BitsPerComponent = bitsPerComponent;
			im.SetData( data );
			im.Width = width;
			im.Height = height;
			return im;
			}

		private NPixMap Native
		{
			get { return new NPixMap( mStreamObj ); }
		}

		/// <summary>
		/// Test whether the two PixMaps are the same.
		/// </summary>
		[
		Category("Settings"),
		Description("Test whether the two PixMaps are the same.")
		]
		public bool Equals( PixMap other )
		{
			return base.Equals( other );
		}

		/// <summary>
		/// The width of the image in pixels.
		/// </summary>
		[
		Category("Settings"),
		Description("The width of the image in pixels.")
		]
		public int Width
		{
			get
			{
				// KeepAlive around native reads and GC.KeepAlive after native calls, used
				// throughout this class, keep the managed wrapper reachable until the native call
				// has finished.
				return XUtils.KeepAlive( this, Native.Width );
			}
			set
			{
				Atoms.Atom.SetItem( Atom, CS.W, new NumAtom( value ) );
			}
		}

		/// <summary>
		/// The height of the image in pixels.
		/// </summary>
		[
		Category("Settings"),
		Description("The height of the image in pixels.")
		]
		public int Height
		{
			get
			{
				return XUtils.KeepAlive( this, Native.Height );
			}
			set
			{
				Atoms.Atom.SetItem( Atom, CS.H, new NumAtom( value ) );
			}
		}

		/// <summary>
		/// The number of color components for each pixel.
		/// </summary>
		[
		Category("Settings"),
		Description("The number of color components for each pixel.")
		]
		public int Components
		{
			get
			{
				return XUtils.KeepAlive( this, Native.Components );
			}
		}

		/// <summary>
		/// The number of bits per color component.
		/// </summary>
		[
		Category("Settings"),
		Description("The number of bits per color component.")
		]
		public int BitsPerComponent
		{
			get
			{
				return XUtils.KeepAlive( this, Native.BitsPerComponent );
			}
			set
			{
				Atoms.Atom.SetItem( Atom, CS.BitsPerComponent, new NumAtom( value ) );
			}
		}

		/// <summary>
		/// The type of color space for this image.
		/// </summary>
		[
		Category("Settings"),
		Description("The type of color space for this image.")
		]
		public ColorSpaceType ColorSpaceType
		{
			get
			{
				return (ColorSpaceType)XUtils.KeepAlive( this, Native.ColorSpaceType );
			}
			set
			{
                Atoms.Atom.SetItem( Atom, CS.ColorSpace, Atom.FromString( ColorSpace.GetColorSpaceString( value ) ) );
			}
		}

		/// <summary>
		/// The ColorSpace for this image.
		/// </summary>
		[
		Category("Settings"),
		Description("The ColorSpace for this image.")
		]
		public ColorSpace ColorSpace
		{
			get
			{
				if ( mObjects == null )
					return null;
				return mObjects[ XUtils.KeepAlive( this, Native.ColorSpaceID ) ] as ColorSpace;
			}
			set
			{
				// Assigning the current color space does nothing. A color space that is not yet in
				// the soup is added first, and its component count must match the image.
				if ( Equals( value, ColorSpace ) )
					return;
				if ( mObjects == null )
					throw PDFException.Create( T._( "Object must be added to ObjectSoup to modify ColorSpace." ) );
				int valueID;
				if ( !mObjects.Contains( value ) )
					valueID = mObjects.Add( value );
				else
					valueID = value.ID;
				if ( value.Components != Components )
					throw PDFException.Create( T._( "PixMap and ColorSpace must match for number of color components." ) );
				Native.SetColorSpaceID( valueID );
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// Whether corrupt data should automatically be fixed.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether corrupt data should automatically be fixed.")
		]
		public bool AutoFix
		{
			get
			{
				return XUtils.KeepAlive( this, Native.AutoFix );
			}
			set
			{
				Native.SetAutoFix( value );
				GC.KeepAlive( this );
			}
		}

		/// <summary>
		/// Whether this image is a one bit image mask.
		/// </summary>
		[
		Category("Settings"),
		Description("Whether this image is a one bit image mask.")
		]
		public bool ImageMask
		{
			get
			{
				return XUtils.KeepAlive( this, Native.ImageMask );
			}
			set
			{
				// Turning on ImageMask requires no existing Mask and exactly one bit per
				// component, and removes the ColorSpace entry. Turning it off puts back a
				// DeviceGray color space in place of the mask flag.
				if ( ImageMask == value )
					return;
				if ( value )
				{
					if ( Mask != null )
						throw PDFException.Create( T._( "Image cannot be both a mask and an ImageMask." ) );
					if ( BitsPerComponent != 1 )
						throw PDFException.Create( T._( "Only 1 bit per component images may be image masks." ) );
					Atoms.Atom.RemoveItem( Atom, CS.ColorSpace );
					Atoms.Atom.SetItem( Atom, CS.ImageMask, new BoolAtom( true ) );
				}
				else
				{
					Atoms.Atom.RemoveItem( Atom, CS.ImageMask );
	                Atoms.Atom.SetItem(Atom, CS.ColorSpace, new NameAtom("DeviceGray"));
				}
			}
		}

		/// <summary>
		/// Any one bit image mask associated with this image.
		/// </summary>
		[
		Category("Settings"),
		Description("Any one bit image mask associated with this image.")
		]
		public PixMap Mask
		{
			get
			{
				return ResolveObj( Atom.GetItem( Atom, CS.Mask ) ) as PixMap;
			}
			set
			{
				SetIndirectObject( CS.Mask, value );
			}
		}

		/// <summary>
		/// Any soft image mask associated with this image.
		/// </summary>
		[
		Category("Settings"),
		Description("Any soft image mask associated with this image.")
		]
		public PixMap SMask
		{
			get
			{
				return ResolveObj( Atom.GetItem( Atom, CS.SMask ) ) as PixMap;
			}
			set
			{
				SetIndirectObject( CS.SMask, value );
			}
		}

		/// <summary>
		/// Any matte associated with this soft mask.
		/// </summary>
		[
		Category("Settings"),
		Description("Any matte associated with this soft mask.")
		]
		public ArrayAtom Matte
		{
			get
			{
				return Resolve( Atom.GetItem( Atom, CS.Matte ) ) as ArrayAtom;
			}
			set
			{
				Atoms.Atom.SetItem( Atom, CS.Matte, value );
			}
		}

		/// <summary>
		/// Sets a constant alpha value (0-255) for this image.
		/// </summary>
		[
		Category("Settings"),
		Description("Sets a constant alpha value (0-255) for this image.")
		]
		public void SetAlpha( double alpha )
		{
			Native.SetAlpha( alpha );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Sets a chromakey transparent color for this image.
		/// </summary>
		[
		Category("Settings"),
		Description("Sets a chromakey transparent color for this image.")
		]
		public void SetChromakey( string chromakey )
		{
			Native.SetChromakey( chromakey );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Converts the image to grayscale.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts the image to grayscale.")
		]
		public void ToGrayscale()
		{
			Native.ToGrayscale();
			GC.KeepAlive( this );
		}

		internal bool IsGrayscale( double tolerance )
		{
			return XUtils.KeepAlive( this, Native.RgbIsReallyGrayscale( tolerance ) );
		}

		internal bool IsBlackAndWhite( double tolerance )
		{
			return XUtils.KeepAlive( this, Native.GrayscaleOrRgbIsReallyBlackAndWhite( tolerance ) );
		}

		/// <summary>
		/// Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.
		/// </summary>
		[
		Category("Settings"),
		Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")
		]
		internal bool Decompress( int width, int height )
		{
			return XUtils.KeepAlive( this, Native.Decompress( Doc.mDoc, width, height ) );
		}

		/// <summary>
		/// Converts the image from indexed color to component color.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts the image from indexed color to component color.")
		]
		public void Realize()
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to Realize." ) );
			Native.Realize( Doc.mDoc );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts the image from one color space to another.")
		]
		public void Recolor( ColorSpace newSpace )
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to Recolor." ) );
			ObjectUtils.Recolor( Native, mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Converts the image from one color space to another.
		/// </summary>
		[
		Category("Settings"),
		Description("Converts the image from one color space to another.")
		]
		public void Recolor( ColorSpace newSpace, RenderingIntent intent )
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to Recolor." ) );
			ObjectUtils.Recolor( Native, mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Gets the content of the object as a Bitmap.
		/// </summary>
		[
		Category("Settings"),
		Description("Gets the content of the object as a Bitmap.")
		]
		public Bitmap GetBitmap()
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to GetBitmap." ) );
			Bitmap bitmap = ObjectUtils.GetBitmap( Native, mObjects.mSoup, mObjects.Doc.mDoc );
			GC.KeepAlive( this );
			return bitmap;
		}

		/// <summary>
		/// Set the content of the object as a Bitmap.
		/// </summary>
		[
		Category("Settings"),
		Description("Set the content of the object as a Bitmap.")
		]	
		public void SetBitmap( Bitmap bitmap, bool transparent )
		{
			if ( mObjects == null && transparent )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to SetBitmap with transparency." ) );
			// Judging from the offsets used below, the buffer from GetRGBAData holds a 16 byte
			// header, then width*height*3 RGB bytes, then width*height alpha bytes. For a 10x10
			// bitmap, RGB is read from offset 16 for 300 bytes and alpha from offset 316 for 100
			// bytes.
			byte[] data = ImageUtils.GetRGBAData( bitmap );
			int area = bitmap.Width * bitmap.Height;
			SetData( data, 16, area * 3);
			Width = bitmap.Width;
			Height = bitmap.Height;
			BitsPerComponent = 8;
			ColorSpaceType = ColorSpaceType.DeviceRGB;
			if ( transparent )
			{
				// The alpha values become a separate 8 bit gray soft mask in the same soup, which
				// is why transparency requires the object to be in an ObjectSoup.
				PixMap smask = new PixMap( mObjects );
                smask.SetData(data, 16 + area * 3, area);
				smask.Width = bitmap.Width;
				smask.Height = bitmap.Height;
				smask.BitsPerComponent = 8;
				smask.ColorSpaceType = ColorSpaceType.DeviceGray;
				SMask = smask;
			}
		}

		private void Vectorize( bool clipToArtBox )
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to vectorize." ) );
			Native.Vectorize( Doc.mDoc, clipToArtBox );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Changes the number of bits per color component.
		/// </summary>
		[
		Category("Settings"),
		Description("Changes the number of bits per color component.")
		]
		public void Resample( int value )
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to Resample." ) );
			Native.Resample( Doc.mDoc, value );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[
		Category("Settings"),
		Description("Resizes the image.")
		]
		public void Resize( int width, int height )
		{
			Resize( width, height, Interpolation.Auto );
		}

		/// <summary>
		/// Resizes the image.
		/// </summary>
		[
		Category("Settings"),
		Description("Resizes the image.")
		]
		public void Resize( int width, int height, Interpolation interpolation )
		{
			if ( mObjects == null )
				throw PDFException.Create( T._( "Object must be added to ObjectSoup to Resize." ) );
			Native.Resize( Doc.mDoc, width, height, (int)interpolation, false );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// JPEG compresses the image.
		/// </summary>
		[
		Category("Settings"),
		Description("JPEG compresses the image.")
		]
		public void CompressJpeg( int quality )
		{
			Native.CompressJpeg( quality );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// CCITT compresses the image.
		/// </summary>
		[
		Category("Settings"),
		Description("CCITT compresses the image.")
		]
		public void CompressCcitt()
		{
			Native.CompressCcitt();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// JPEG 2000 compresses the image.
		/// </summary>
		[
		Category("Settings"),
		Description("JPEG 2000 compresses the image.")
		]
		public void CompressJpx( int quality )
		{
			Native.CompressJpx( quality );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// JBIG2 compresses the image.
		/// </summary>
		[
		Category("Settings"),
		Description("JBIG2 compresses the image.")
		]
		public void CompressJbig2()
		{
			Native.CompressJbig2();
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Rotates the image about its center. The image is not resampled.
		/// </summary>
		/// <param name="degrees">The amount of clockwise rotation to apply to the image.</param>
		public void Rotate( int degrees )
		{
			// Normalizes any angle into 0..359 so negative turns map to their clockwise
			// equivalent, e.g. -90 gives -90 % 360 + 360 = 270 and 450 gives 90. Values that are
			// not multiples of 90 reach the default case and throw.
			degrees = degrees < 0 ? degrees % 360 + 360 : degrees % 360;

			switch ( degrees )
			{
				case 90:
					Native.Rotate90( Doc.mDoc );
					break;
				// A half turn is done as a horizontal flip followed by a vertical flip, which
				// gives the same pixels as rotating 180 degrees without a separate native call.
				case 180:
					Native.FlipX( Doc.mDoc );
					Native.FlipY( Doc.mDoc );
					break;
				case 270:
					Native.Rotate270( Doc.mDoc );
					break;
				case 0:
					break;
				default:
					throw new ArgumentOutOfRangeException( T._( "degrees" ) );
			}
			// The masks are rotated with the already normalized angle so they stay aligned with
			// the image pixels. If the masks were left untouched they would no longer line up with
			// the rotated image.
			if ( SMask != null )
				SMask.Rotate( degrees );
			if ( Mask != null )
				Mask.Rotate( degrees );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Flips the image horizontally or vertically or both.
		/// </summary>
		/// <param name="horizontal">Flips the image horizontally.</param>
		/// <param name="vertical">Flips the image vertically.</param>
		public void Flip( bool horizontal, bool vertical )
		{
			// Each mask is flipped with the same flags as the image so the masks stay aligned with
			// it.
			if ( horizontal )
				Native.FlipX( Doc.mDoc );
			if ( vertical )
				Native.FlipY( Doc.mDoc );
			if ( SMask != null )
				SMask.Flip( horizontal, vertical );
			if ( Mask != null )
				Mask.Flip( horizontal, vertical );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Save the image. If the destination supports transparency, the transparency information will be saved.
		/// </summary>
		/// <param name="path">The path to save the image to.</param>
		public void Save( String path )
		{
			SaveInternal( null, path );
		}

		/// <summary>
		/// Save the image. If the destination supports transparency, the transparency information will be saved.
		/// </summary>
		/// <param name="stream">The stream to save the image to.</param>
		/// <param name="name">A filename used to help determine the correct save format.</param>
		public void Save( Stream stream, String name )
		{
			if ( stream == null )
				throw new ArgumentNullException( T._( "stream" ) );
			SaveInternal( stream, name );
		}

		internal void SaveInternal( Stream stream, String path )
		{
			// The document's rect, page, resolution, color space and bit depth are captured first
			// so the finally block can restore them after the image is rendered through a
			// temporary page.
			var doc = Doc;
			string rect = doc.Rect.String;
			int page = doc.Page;
			double dpiX = doc.Rendering.DotsPerInchX;
			double dpiY = doc.Rendering.DotsPerInchY;
			XRendering.ColorSpaceType colorSpace = doc.Rendering.ColorSpace;
			int bpc = doc.Rendering.BitsPerChannel;
			int id = doc.AddPage();
			Bitmap bitmap = null;
			try
			{
				doc.Page = id;
				// The page is sized to the pixel dimensions and rendered at 72 dpi, so one point
				// maps to one pixel and the output keeps the image's own width and height.
				doc.Rect.SetRect( 0.0, 0.0, Width, Height );
				doc.AddXObject( this );
				doc.Rendering.DotsPerInch = 72;
				ColorSpaceType type = ColorSpaceType;
				// For an ICC based image the profile's alternate color space decides the render
				// color space. Any type not matched below is rendered as RGB.
				if ( type == ColorSpaceType.ICCBased )
					type = ColorSpace.IccProfile.AlternateColorSpaceType;
                switch (type)
                {
                    case ColorSpaceType.DeviceGray:
                    case ColorSpaceType.CalGray:
                        doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Gray;
                        break;
                    case ColorSpaceType.Lab:
                        doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Lab;
                        break;
                    case ColorSpaceType.DeviceCMYK:
                        doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Cmyk;
                        break;
                    default:
                        doc.Rendering.ColorSpace = XRendering.ColorSpaceType.Rgb;
                        break;
                }

				// The image is rendered at the same bit depth as its components.
				doc.Rendering.BitsPerChannel = BitsPerComponent;
				doc.Rendering.SaveInternal( path, stream != null, stream, true );
			}
			catch ( Exception xaml )
			{
				try
				{
					bitmap = GetBitmap();
					ImageFormat imageFormat = ImageUtils.GetImageFormat( path );
					if ( stream == null )
						bitmap.Save( path, imageFormat );
					else
						bitmap.Save( stream, imageFormat );
				}
				catch ( Exception ex )
				{
					throw new AggregateException( T._( "Cannot transform requested PixMap." ), xaml, ex );
				}
				finally
				{
					bitmap?.Dispose();
				}
			}
			finally
			{
				// This runs on success and on failure, so the temporary page is always deleted and
				// the document settings are always put back.
				doc.Delete( id );
				doc.Rect.String = rect;
				doc.Page = page;
				doc.Rendering.DotsPerInchX = dpiX;
				doc.Rendering.DotsPerInchY = dpiY;
				doc.Rendering.ColorSpace = colorSpace;
				doc.Rendering.BitsPerChannel = bpc;
			}
		}

		internal static PixMap[] MakeArray( int[] inIDs, ObjectSoup inObjects )
		{
			return MakeArray<PixMap>( inIDs, inObjects );
		}

	}
}
