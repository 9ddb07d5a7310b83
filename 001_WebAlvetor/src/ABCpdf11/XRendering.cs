using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11 {
	/// <summary>
	/// XRendering Class.
	/// </summary>
	[Category("Component"), Description("XRendering Class.")]

	public class XRendering {
	
		/// <summary>
		/// Kept constant, so any code that checks it is fixed at compile time.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal const bool IncludeHeader = true;
	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Doc mDoc;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XPalette mPalette;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		XColor mBackdrop;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		NRenderOpts mOpts;

		/// <summary>
		/// mOpts is the document's own render options object, not a copy, so every setter here
		/// changes rendering for that document. The palette starts empty and lives only on this
		/// object.
		/// </summary>
		internal XRendering(Doc inDoc) {
			mDoc = inDoc;
			mOpts = mDoc.mDoc.RenderOpts;
			mPalette = new XPalette();
			// GC.KeepAlive keeps mDoc reachable until this point, so the document cannot be
			// collected or finalized while its native-backed options are still in use. Every
			// accessor below ends with the same call for the same reason.
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// The output resolution in dots per inch.
		/// </summary>
		[Category("Settings"), Description("The output resolution in dots per inch.")]

		public virtual double DotsPerInch {
			// XUtils.KeepAlive returns the value read, while also keeping mDoc reachable until the
			// read has finished.
			get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInch); }
			set { mOpts.DotsPerInch=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The horizontal output resolution in dots per inch.
		/// </summary>
		[Category("Settings"), Description("The horizontal output resolution in dots per inch.")]

		public virtual double DotsPerInchX {
			get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchX); }
			set { mOpts.DotsPerInchX=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The vertical output resolution in dots per inch.
		/// </summary>
		[Category("Settings"), Description("The vertical output resolution in dots per inch.")]

		public virtual double DotsPerInchY {
			get { return XUtils.KeepAlive(mDoc, mOpts.DotsPerInchY); }
			set { mOpts.DotsPerInchY=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// An output colorspace enumeration.
		/// </summary>
		public enum ColorSpaceType : int {
			/// <summary>
			/// An RGB colorspace.
			/// </summary>
			Rgb=0,
			/// <summary>
			/// A Gray colorspace.
			/// </summary>
			Gray=1,
			/// <summary>
			/// A CMYK colorspace.
			/// </summary>
			Cmyk=2,
			/// <summary>
			/// A Lab colorspace.
			/// </summary>
			Lab=3,
			/// <summary>
			/// An Indexed colorspace.
			/// </summary>
			Indexed=4
		}

		/// <summary>
		/// The output colorspace.
		/// </summary>
		[Category("Settings"), Description("The output colorspace.")]

		public virtual ColorSpaceType ColorSpace {
			// The parse ignores case but throws if the stored string is not the name of a
			// ColorSpaceType member.
			get {return (ColorSpaceType)Enum.Parse(typeof(ColorSpaceType), ColorSpaceString, true);}
			// The enum name is stored, for example "Cmyk", which is the form the getter parses
			// back.
			set {ColorSpaceString=value.ToString();} 
		}

		string ColorSpaceString {
			get { return XUtils.KeepAlive(mDoc, mOpts.ColorSpaceString); }
			set { mOpts.ColorSpaceString=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The output bits per color channel.
		/// </summary>
		[Category("Settings"), Description("The output bits per color channel.")]

		public virtual int BitsPerChannel {
			get { return XUtils.KeepAlive(mDoc, mOpts.BitsPerChannel); }
			set { mOpts.BitsPerChannel=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The number of colors in the palette for indexed color output.
		/// </summary>
		[Category("Settings"), Description("The number of colors in the palette for indexed color output."), Obsolete("Use \"doc.Palette = new XPalette(value);\" in preference to this property.")]

		public virtual int PaletteSize {
			get { return XUtils.KeepAlive(mDoc, mOpts.PaletteSize); }
			set { mOpts.PaletteSize=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The number of extra threads (outside the parent thread) the Renderer is allowed to create.
		/// </summary>
		[Category("Settings"), Description("The number of extra threads (outside the parent thread) the Renderer is allowed to create.")]

		public virtual int ExtraThreads {
			get { return XUtils.KeepAlive(mDoc, mOpts.ExtraThreads); }
			set { mOpts.ExtraThreads=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to anti-alias text.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias text.")]

		public virtual bool AntiAliasText {
			get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasText); }
			set { mOpts.AntiAliasText=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to anti-alias polygons.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias polygons.")]

		public virtual bool AntiAliasPolygons {
			get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasPolygons); }
			set { mOpts.AntiAliasPolygons=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to anti-alias images.
		/// </summary>
		[Category("Settings"), Description("Whether to anti-alias images.")]

		public virtual bool AntiAliasImages {
			get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasImages); }
			set { mOpts.AntiAliasImages=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to apply entire scene anti-aliasing.
		/// </summary>
		[Category("Settings"), Description("Whether to apply entire scene anti-aliasing.")]

		public virtual bool AntiAliasScene {
			get { return XUtils.KeepAlive(mDoc, mOpts.AntiAliasScene); }
			set { mOpts.AntiAliasScene=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Preserve Black in color transformations.
		/// </summary>
		[Category("Settings"), Description("Preserve Black in color transformations.")]

		public virtual bool PreserveK {
			get { return XUtils.KeepAlive(mDoc, mOpts.PreserveK); }
			set { mOpts.PreserveK=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to save the alpha channel.
		/// </summary>
		[Category("Settings"), Description("Whether to save the alpha channel.")]

		public virtual bool SaveAlpha {
			get { return XUtils.KeepAlive(mDoc, mOpts.SaveAlpha); }
			set { mOpts.SaveAlpha=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to resize images for vector (emf, ps, etc.) output.
		/// </summary>
		[Category("Settings"), Description("Whether to resize images for vector (emf, ps, etc.) output.")]

		public virtual bool ResizeImages {
			get { return XUtils.KeepAlive(mDoc, mOpts.ResizeImages); }
			set { mOpts.ResizeImages=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The output file quality factor for lossy compression (0 to 100).
		/// </summary>
		[Category("Settings"), Description("The output file quality factor for lossy compression (0 to 100).")]

		public virtual int SaveQuality {
			get { return XUtils.KeepAlive(mDoc, mOpts.SaveQuality); }
			set { mOpts.SaveQuality=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The type of compression to prefer when saving.
		/// </summary>
		[Category("Settings"), Description("The type of compression to prefer when saving.")]

		public virtual Compression SaveCompression {
			// Compression is stored on the document as an int rather than in mOpts. The cast does
			// not check the value, so an unlisted number comes back as an unnamed enum value.
			get { return (Compression)XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveCompression); }
			set { mDoc.mDoc.SaveCompression=(int)value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The minimum stroked line width for output.
		/// </summary>
		[Category("Settings"), Description("The minimum stroked line width for output.")]

		public virtual double MinimumLineWidth {
			get { return XUtils.KeepAlive(mDoc, mOpts.MinStrokedLineWidth); }
			set { mOpts.MinStrokedLineWidth=value;GC.KeepAlive(mDoc);}
		}
	
		/// <summary>
		/// The minimum stroked line width for output.
		/// </summary>
		[Category("Settings"), Description("The minimum stroked line width for output.")]
		[Obsolete("use MinimumLineWidth")]
		public virtual double MinStrokedLineWidth {
			// Uses the same backing value as MinimumLineWidth, so setting either one changes both.
			get { return XUtils.KeepAlive(mDoc, mOpts.MinStrokedLineWidth); }
			set { mOpts.MinStrokedLineWidth=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to append to (rather than overwrite) existing image files.
		/// </summary>
		[Category("Settings"), Description("Whether to append to (rather than overwrite) existing image files.")]

		public virtual bool SaveAppend {
			// Stored on the document rather than in mOpts.
			get { return XUtils.KeepAlive(mDoc, mDoc.mDoc.SaveAppend); }
			set { mDoc.mDoc.SaveAppend=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The path to the default Gray ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default Gray ICC color profile.")]

		public virtual string IccGray {
			get { return XUtils.KeepAlive(mDoc, mOpts.IccGray); }
			set { mOpts.IccGray=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The path to the default RGB ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default RGB ICC color profile.")]

		public virtual string IccRgb {
			get { return XUtils.KeepAlive(mDoc, mOpts.IccRgb); }
			set { mOpts.IccRgb=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The path to the default CMYK ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the default CMYK ICC color profile.")]

		public virtual string IccCmyk {
			get { return XUtils.KeepAlive(mDoc, mOpts.IccCmyk); }
			set { mOpts.IccCmyk=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The path to the Output ICC color profile.
		/// </summary>
		[Category("Settings"), Description("The path to the Output ICC color profile.")]

		public virtual string IccOutput {
			get { return XUtils.KeepAlive(mDoc, mOpts.IccOutput); }
			set { mOpts.IccOutput=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to apply overprint.
		/// </summary>
		[Category("Settings"), Description("Whether to apply overprint.")]

		public virtual bool Overprint {
			get { return XUtils.KeepAlive(mDoc, mOpts.Overprint); }
			set { mOpts.Overprint=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to render fields and annotations.
		/// </summary>
		[Category("Settings"), Description("Whether to render fields and annotations.")]

		public virtual bool DrawAnnotations {
			get { return XUtils.KeepAlive(mDoc, mOpts.DrawAnnotations); }
			set { mOpts.DrawAnnotations=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The named separation.
		/// </summary>
		[Category("Settings"), Description("The named separation.")]

		public virtual string NamedSeparation {
			get { return XUtils.KeepAlive(mDoc, mOpts.NamedSeparation); }
			set { mOpts.NamedSeparation=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Halftone type and options.
		/// </summary>
		[Category("Settings"), Description("Halftone type and options.")]

		public virtual string DefaultHalftone {
			get { return XUtils.KeepAlive(mDoc, mOpts.DefaultHalftone); }
			set { mOpts.DefaultHalftone=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether to use embedded halftones.
		/// </summary>
		[Category("Settings"), Description("Whether to use embedded halftones.")]

		public virtual bool UseEmbeddedHalftone {
			get { return XUtils.KeepAlive(mDoc, mOpts.UseEmbeddedHalftone); }
			set { mOpts.UseEmbeddedHalftone=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether pages should be automatically rotated.
		/// </summary>
		[Category("Settings"), Description("Whether pages should be automatically rotated.")]

		public virtual bool AutoRotate {
			get { return XUtils.KeepAlive(mDoc, mOpts.AutoRotate); }
			set { mOpts.AutoRotate=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Number of strips to generate when writing a tiff file.
		/// </summary>
		[Category("Settings"), Description("Number of strips to generate when writing a tiff file.")]

		public virtual int NumTiffStrips {
			get { return XUtils.KeepAlive(mDoc, mOpts.NumTiffStrips); }
			set { mOpts.NumTiffStrips=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The log for the last render.
		/// </summary>
		[Category("Settings"), Description("The log for the last render.")]

		public virtual string Log {
			get { return XUtils.KeepAlive(mDoc, mOpts.Log); }
		}

		/// <summary>
		/// A collection of TIFF tags that should be written to the output file
		/// </summary>
		[Category("Settings"), Description("A collection of TIFF tags that should be written to the output file")]

		public virtual IDictionary<string,string> Metadata {
			// Returns the dictionary that mOpts holds. Edits to it take effect only when
			// ApplyMetadata runs during GetData or Save.
			get {var var=mOpts.Metadata;GC.KeepAlive(mDoc);return var;}
			set {mOpts.Metadata=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// The palette used for reducing colors.
		/// </summary>
		[Category("Settings"), Description("The palette used for reducing colors.")]

		public XPalette Palette {
			// The palette is held locally and copied into mOpts only by ApplyPalette. Setting it
			// to null selects the black and white default at render time.
			get { return mPalette; }
			set { mPalette=value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal int Depth {
			get { return XUtils.KeepAlive(mDoc, mOpts.Depth); }
			set { mOpts.Depth=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Author {
			get { return XUtils.KeepAlive(mDoc, mOpts.Author); }
			set { mOpts.Author=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Title {
			get { return XUtils.KeepAlive(mDoc, mOpts.Title); }
			set { mOpts.Title=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string Comment {
			get { return XUtils.KeepAlive(mDoc, mOpts.Comment); }
			set { mOpts.Comment=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool Interlace {
			get { return XUtils.KeepAlive(mDoc, mOpts.Interlace); }
			set { mOpts.Interlace=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string TransparentColor {
			get { return XUtils.KeepAlive(mDoc, mOpts.TransparentColor); }
			set { mOpts.TransparentColor=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal string TiffCompression {
			get { return XUtils.KeepAlive(mDoc, mOpts.TiffCompression); }
			set { mOpts.TiffCompression=value;GC.KeepAlive(mDoc);}
		}

		/// <summary>
		/// Whether JPEG output should use progressive compression.
		/// </summary>
		[Category("Settings"), Description("Whether JPEG output should use progressive compression.")]
		public bool Progressive {
			get { return XUtils.KeepAlive(mDoc, mOpts.Progressive); }
			set { mOpts.Progressive=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double EmbedDotsPerInchX {
			get { return XUtils.KeepAlive(mDoc, mOpts.EmbedDotsPerInchX); }
			set { mOpts.EmbedDotsPerInchX=value;GC.KeepAlive(mDoc);}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal double EmbedDotsPerInchY {
			get { return XUtils.KeepAlive(mDoc, mOpts.EmbedDotsPerInchY); }
			set { mOpts.EmbedDotsPerInchY=value;GC.KeepAlive(mDoc);}
		}

		internal void ApplyMetadata() {
			mOpts.ApplyMetadata();
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// Copies the XPalette into the native options just before a render. Palette is only held
		/// on this object until then, so changes to it have no effect until the next render call.
		/// </summary>
		internal void ApplyPalette() {
			var var=Palette;
			// Dither and PaletteSize are copied only when a palette is set. With a null palette
			// they keep whatever values mOpts already holds, for example a value set through the
			// obsolete PaletteSize property.
			if (var!=null) {
				mOpts.Dither=var.Dither;
				mOpts.PaletteSize=var.Size;
			}
			// With no palette set, a two-entry fixed palette of black (0,0,0) and white
			// (255,255,255) is encoded in its place, so mOpts.Palette is always assigned.
			if (Palette==null) {
				var=new XPalette();
				var.FixedColors.Add(XColor.FromRgb(0,0,0));
				var.FixedColors.Add(XColor.FromRgb(255,255,255));
			}
			mOpts.Palette=var.Encode();
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// A null Backdrop does not leave the previous native value in place; it is replaced with
		/// the fixed default string.
		/// </summary>
		internal void ApplyBackdrop() {
			if (mBackdrop!=null)
				mOpts.Backdrop=mBackdrop.String;
			else
				mOpts.Backdrop="wr";
			GC.KeepAlive(mDoc);
		}
	
		/// <summary>
		/// Decides whether a name maps to a text output type that the document can produce without
		/// rendering. It returns false, with outText null, for any extension that GetTextType does
		/// not recognise, and those names go on to the image renderer.
		/// </summary>
		internal bool GetManaged(string name, out string outText) {
			string ext=Utilities.FindFileExtension(name);
			// ".tiff" is compared case-insensitively and swapped for the Tfx extension before the
			// lookup, so "page.TIFF" resolves the same way as a Tfx name.
			if (string.Compare(ext, MapExt.Tiff, StringComparison.OrdinalIgnoreCase)==0)
				ext=MapExt.Tfx;
			Page.TextType type=Page.TextType.Text;
			if (!Page.GetTextType(ext, ref type)) {
				outText=null;
				return false;
			}
			// The DrawAnnotations setting is passed to text extraction too, so fields and
			// annotations are included or left out consistently with rendered output.
			outText=mDoc.GetText(type, DrawAnnotations);
			return true;
		}

		/// <summary>
		/// Renders and saves the current area of the current page as data.
		/// </summary>
		[Category("Operation"), Description("Renders and saves the current area of the current page as data.")]

		public virtual byte[] GetData(string name) {
			// Text formats short-circuit here and return encoded text data without rendering.
			string text;
			if (GetManaged(name, out text))
				return Utilities.StringToData(text, true);
			ApplyPalette();
			ApplyMetadata();
			ApplyBackdrop();
			var result=XUtils.RenderGetData(mDoc.mDoc, name);
			GC.KeepAlive(mDoc);
			return result;
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a Bitmap.
		/// </summary>
		[Category("Operation"), Description("Renders and saves the current area of the current page to a Bitmap.")]

		public virtual Bitmap GetBitmap() {
			// Unlike GetData and Save, this path does not call ApplyMetadata, so whatever metadata
			// mOpts already holds is used as it stands.
			ApplyPalette();
			ApplyBackdrop();
			var result=XUtils.RenderGetBitmap(mDoc.mDoc);
			GC.KeepAlive(mDoc);
			return result;
		}

		/// <summary>
		/// Renders and saves the current area of the current page as a file.
		/// </summary>
		[Category("Operation"), Description("Renders and saves the current area of the current page as a file.")]

		public virtual void Save(string path) {
			// The extension of the path selects the output format.
			SaveInternal(path, false, null, false);
		}

		/// <summary>
		/// Renders and saves the current area of the current page to a stream.
		/// </summary>
		[Category("Operation"), Description("Renders and saves the current area of the current page to a stream.")]
	
		public virtual void Save(string name, Stream stream) {
			// name is used only for its extension, to choose the format. Nothing is written to a
			// file of that name.
			SaveInternal(name, true, stream, false);
		}

		/// <summary>
		/// Shared worker for both Save overloads. Text formats are written directly; all other
		/// formats push the palette, metadata and backdrop into the options first and then render.
		/// Public callers always pass false for adjustOpts.
		/// </summary>
		internal void SaveInternal(string path, bool hasStream, Stream stream, bool adjustOpts) {
			string text;
			// Text output never touches the renderer, so the palette, metadata and backdrop are
			// not applied on this branch.
			if (GetManaged(path, out text)) {
				// The caller's stream is written to but never closed here. It stays owned by the
				// caller.
				if (hasStream)
					Utilities.StringToStream(text, true, stream);
				else
					using (Stream stream2=File.Create(path))
						Utilities.StringToStream(text, true, stream2);
				// File.Create truncates an existing file, so text output always overwrites,
				// whatever SaveAppend says.
				return;
			}
			// The order matters only in that all three must run before the render call, because
			// the renderer reads them from mOpts at that moment.
			ApplyPalette();
			ApplyMetadata();
			ApplyBackdrop();
			if (hasStream)
 				XUtils.RenderSave(mDoc.mDoc, path, stream, adjustOpts);
			else
				XUtils.RenderSave(mDoc.mDoc, path, adjustOpts);
			GC.KeepAlive(mDoc);
		}

		/// <summary>
		/// The background color against which content is rendered.
		/// </summary>
		[Category("Operation"), Description("The background color against which content is rendered.")]

		public XColor Backdrop {
			// May be null, which ApplyBackdrop treats as a request for the default backdrop.
			get { return mBackdrop; }
			set { mBackdrop=value;}
		}

		/// <summary>
		/// A file compression type enumeration.
		/// </summary>
		public enum Compression  : int {
			/// <summary>
			/// No file compression.
			/// </summary>
			None=0,
			/// <summary>
			/// CCITT G3 file compression.
			/// </summary>
			G3=3,
			/// <summary>
			/// CCITT G4 file compression.
			/// </summary>
			G4=4,
			/// <summary>
			/// Lempel-Ziv-Welch file compression (used by standard GIF, TIFF).
			/// </summary>
			LZW=5,
			/// <summary>
			/// JPEG file compression.
			/// </summary>
			Jpeg=7,
			/// <summary>
			/// Adobe style Flate file compression.
			/// </summary>
			AdobeFlate=8,
			/// <summary>
			/// Adobe style Flate file compression.
			/// </summary>
			Flate=32946,
			/// <summary>
			/// Packbits file compression.
			/// </summary>
			PackBits=32773
		}
	}
}
