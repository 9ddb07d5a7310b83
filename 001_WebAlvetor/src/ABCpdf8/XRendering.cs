/*
 * Exposes a document's native render settings and runs rendering of the current area of the
 * current page to bytes, a Bitmap, a file or a stream. The options handle is taken from the
 * document once, at construction. Most properties read and write that handle directly, while
 * SaveCompression and SaveAppend go to the document's own native object instead. After every
 * native access the parent document is kept alive, so neither native object can be finalized in
 * the middle of a call. GetData and both Save overloads first push the Metadata tags to the native
 * side with ApplyMetadata and then call the XUtils render helpers.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;
using Atom=WebAlvetor.ABCpdf14.Atoms;
namespace WebAlvetor.ABCpdf8 {
	[Description("XRendering Class."),Category ("Component")]
	public class XRendering {
		/// <summary>
		/// Member names matter because ColorSpace converts to and from the native string form by
		/// name, ignoring case.
		/// </summary>
		public enum ColorSpaceType {
			Rgb,
			Gray,
			Cmyk,
			Lab,
			Indexed
		}
		/// <summary>
		/// Each value is cast to int and stored as is on the document's SaveCompression, so these
		/// numbers are exactly what the native side receives.
		/// </summary>
		public enum Compression {
			None=0,
			G3=3,
			G4=4,
			LZW=5,
			AdobeFlate=8,
			Flate=32946,
			PackBits=32773
		}
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private Doc mParentDoc;
		[DebuggerBrowsable (DebuggerBrowsableState.Never)]
		private NRenderOpts mRenderOpts;
		internal XRendering (Doc inDoc) {
			mParentDoc=inDoc;
			// The options handle must be read after mParentDoc is assigned, since it comes from
			// that document's native object.
			mRenderOpts=mParentDoc.mDoc.RenderOpts;
			GC.KeepAlive(mParentDoc);
		}
		[Description("The output resolution in dots per inch."),Category ("Settings")]
		public virtual double DotsPerInch {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.DotsPerInch);
			}
			set {
				mRenderOpts.DotsPerInch=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The horizontal output resolution in dots per inch."),Category ("Settings")]
		public virtual double DotsPerInchX {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.DotsPerInchX);
			}
			set {
				mRenderOpts.DotsPerInchX=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The vertical output resolution in dots per inch."),Category ("Settings")]
		public virtual double DotsPerInchY {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.DotsPerInchY);
			}
			set {
				mRenderOpts.DotsPerInchY=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The output colorspace."),Category ("Settings")]
		public virtual ColorSpaceType ColorSpace {
			get {
				// Enum.Parse with ignoreCase true maps a native string such as "cmyk" to Cmyk. It
				// throws ArgumentException if the string names no member.
				return (ColorSpaceType)System.Enum.Parse(typeof(ColorSpaceType),GetColorSpaceString(),true);
			}
			set {
				// Writes the member name, for example "Indexed", which is the form the getter
				// parses back.
				SetColorSpaceString(value.ToString());
			}
		}
		private string GetColorSpaceString() {
			return XUtils.KeepAlive(mParentDoc,mRenderOpts.ColorSpaceString);
		}
		private void SetColorSpaceString(string value) {
			mRenderOpts.ColorSpaceString=value;
			GC.KeepAlive(mParentDoc);
		}
		[Description("The output bits per color channel."),Category ("Settings")]
		public virtual int BitsPerChannel {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.BitsPerChannel);
			}
			set {
				mRenderOpts.BitsPerChannel=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The number of colors in the palette for indexed color output."),Category ("Settings")]
		public virtual int PaletteSize {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.PaletteSize);
			}
			set {
				mRenderOpts.PaletteSize=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to anti-alias text."),Category ("Settings")]
		public virtual bool AntiAliasText {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.AntiAliasText);
			}
			set {
				mRenderOpts.AntiAliasText=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to anti-alias polygons."),Category ("Settings")]
		public virtual bool AntiAliasPolygons {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.AntiAliasPolygons);
			}
			set {
				mRenderOpts.AntiAliasPolygons=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to anti-alias images."),Category ("Settings")]
		public virtual bool AntiAliasImages {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.AntiAliasImages);
			}
			set {
				mRenderOpts.AntiAliasImages=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to apply entire scene anti-aliasing."),Category ("Settings")]
		public virtual bool AntiAliasScene {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.AntiAliasScene);
			}
			set {
				mRenderOpts.AntiAliasScene=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to save the alpha channel."),Category ("Settings")]
		public virtual bool SaveAlpha {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.SaveAlpha);
			}
			set {
				mRenderOpts.SaveAlpha=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to resize images for vector (emf, ps, etc.) output."),Category ("Settings")]
		public virtual bool ResizeImages {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.ResizeImages);
			}
			set {
				mRenderOpts.ResizeImages=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The output file quality factor for lossy compression (0 to 100)."),Category ("Settings")]
		public virtual int SaveQuality {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.SaveQuality);
			}
			set {
				mRenderOpts.SaveQuality=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The type of compression to prefer when saving."),Category ("Settings")]
		public virtual Compression SaveCompression {
			get {
				// Lives on the document rather than on the render options; the native int is cast
				// back to Compression by value.
				return (Compression)XUtils.KeepAlive(mParentDoc,mParentDoc.mDoc.SaveCompression);
			}
			set {
				mParentDoc.mDoc.SaveCompression=(int)value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The minimum stroked line width for output."),Category ("Settings")]
		public virtual double MinStrokedLineWidth {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.MinStrokedLineWidth);
			}
			set {
				mRenderOpts.MinStrokedLineWidth=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to append to (rather than overwrite) existing image files."),Category ("Settings")]
		public virtual bool SaveAppend {
			get {
				// Also stored on the document rather than on the render options.
				return XUtils.KeepAlive(mParentDoc,mParentDoc.mDoc.SaveAppend);
			}
			set {
				mParentDoc.mDoc.SaveAppend=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The path to the default Gray ICC color profile."),Category ("Settings")]
		public virtual string IccGray {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.IccGray);
			}
			set {
				mRenderOpts.IccGray=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The path to the default RGB ICC color profile."),Category ("Settings")]
		public virtual string IccRgb {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.IccRgb);
			}
			set {
				mRenderOpts.IccRgb=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The path to the default CMYK ICC color profile."),Category ("Settings")]
		public virtual string IccCmyk {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.IccCmyk);
			}
			set {
				mRenderOpts.IccCmyk=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The path to the Output ICC color profile."),Category ("Settings")]
		public virtual string IccOutput {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.IccOutput);
			}
			set {
				mRenderOpts.IccOutput=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to apply overprint."),Category ("Settings")]
		public virtual bool Overprint {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.Overprint);
			}
			set {
				mRenderOpts.Overprint=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to render fields and annotations."),Category ("Settings")]
		public virtual bool DrawAnnotations {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.DrawAnnotations);
			}
			set {
				mRenderOpts.DrawAnnotations=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The named separation."),Category ("Settings")]
		public virtual string NamedSeparation {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.NamedSeparation);
			}
			set {
				mRenderOpts.NamedSeparation=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Halftone type and options."),Category ("Settings")]
		public virtual string DefaultHalftone {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.DefaultHalftone);
			}
			set {
				mRenderOpts.DefaultHalftone=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether to use embedded halftones."),Category ("Settings")]
		public virtual bool UseEmbeddedHalftone {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.UseEmbeddedHalftone);
			}
			set {
				mRenderOpts.UseEmbeddedHalftone=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Whether pages should be automatically rotated."),Category ("Settings")]
		public virtual bool AutoRotate {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.AutoRotate);
			}
			set {
				mRenderOpts.AutoRotate=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("Number of strips to generate when writing a tiff file."),Category ("Settings")]
		public virtual int NumTiffStrips {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.NumTiffStrips);
			}
			set {
				mRenderOpts.NumTiffStrips=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		[Description("The log for the last render."),Category ("Settings")]
		public virtual string Log {
			get {
				return XUtils.KeepAlive(mParentDoc,mRenderOpts.Log);
			}
		}
		[Description("A collection of TIFF tags that should be written to the output file"),Category ("Settings")]
		public virtual IDictionary<string,string> Metadata {
			get {
				// Returns the native options' dictionary as held there. The tags reach an output
				// only when ApplyMetadata runs.
				IDictionary<string,string> metadata=mRenderOpts.Metadata;
				GC.KeepAlive(mParentDoc);
				return metadata;
			}
			set {
				mRenderOpts.Metadata=value;
				GC.KeepAlive(mParentDoc);
			}
		}
		/// <summary>
		/// Pushes the current Metadata into the native options; GetData and both Save overloads
		/// call it before rendering.
		/// </summary>
		internal void ApplyMetadata() {
			mRenderOpts.ApplyMetadata();
			GC.KeepAlive(mParentDoc);
		}
		[Description("Renders and saves the current area of the current page as data."),Category ("Operation")]
		public virtual byte[] GetData(string name) {
			// Metadata is applied first so the rendered data carries the current tags; name is
			// passed unchanged to XUtils.RenderGetData.
			ApplyMetadata();
			byte[] data=XUtils.RenderGetData(mParentDoc.mDoc,name);
			GC.KeepAlive(mParentDoc);
			return data;
		}
		[Description("Renders and saves the current area of the current page to a Bitmap."),Category ("Operation")]
		public virtual Bitmap GetBitmap() {
			// Renders straight to a Bitmap through XUtils, without calling ApplyMetadata first.
			Bitmap bitmap=XUtils.RenderGetBitmap(mParentDoc.mDoc);
			GC.KeepAlive(mParentDoc);
			return bitmap;
		}
		[Description("Renders and saves the current area of the current page as a file."),Category ("Operation")]
		public virtual void Save(string path) {
			ApplyMetadata();
			// Metadata is applied before rendering to the path; the final false is passed
			// unchanged to XUtils.RenderSave.
			XUtils.RenderSave(mParentDoc.mDoc,path,false);
			GC.KeepAlive(mParentDoc);
		}
		[Description("Renders and saves the current area of the current page to a stream."),Category ("Operation")]
		public virtual void Save(string name,Stream stream) {
			ApplyMetadata();
			// Same as the path overload, except the output goes to the given stream and name is
			// passed with it.
			XUtils.RenderSave(mParentDoc.mDoc,name,stream,false);
			GC.KeepAlive(mParentDoc);
		}
	}
}
