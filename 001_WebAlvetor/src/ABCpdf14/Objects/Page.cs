/*
 * Wraps one PDF page held in native memory. It exposes the page's properties, content layers and
 * page boxes, and runs page-level operations: text and SVG extraction, recoloring, image
 * de-inlining, flattening, FormXObject creation and stamping, rotation and rendering. Most members
 * forward to the native object through mIndirectObject and then call GC.KeepAlive, so this wrapper
 * stays reachable until the native call returns. Several operations borrow shared Doc state (the
 * current page, the drawing rect, the page's Contents entry) and put it back in finally blocks.
 * Content is handled as a list of StreamObject layers referenced from the page's Contents array,
 * which SetContentData, AddLayer, Flatten, MakeFormXObject and StampFormXObjects rewrite.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Objects {
///<summary>
///A visible page within the document.
///</summary>
[Category("Component")]
[Description("A visible page within the document.")]
public partial class Page : IndirectObject, IEquatable<Page> {
	///<summary>MediaBox.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect mMediaBox;
	///<summary>CropBox.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect mCropBox;
	///<summary>TrimBox.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect mTrimBox;
	///<summary>ArtBox.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect mArtBox;
	///<summary>BleedBox.</summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal XRect mBleedBox;

		#region Constructor
		/// <summary>
		/// Binds the wrapper to an existing native page and the object soup that owns it. The five
		/// box caches start null; the box getters create them on first use.
		/// </summary>
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
		}
		#endregion

		#region Public Methods

		///<summary>
		///Test whether the two Pages are the same.
		///</summary>
		[Category("Settings")]
		[Description("Test whether the two Pages are the same.")]
		public bool Equals(Page other) {
			// Equality is whatever IndirectObject defines; Page adds no criteria of its own.
			return base.Equals(other);
		}

		///<summary>
		///The parent of this page.
		///</summary>
		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent {
			get {
				// A page with no object soup has nowhere to look up a parent, so it returns null.
				// Otherwise the native Parent value is read as an object ID and looked up in the
				// soup, and the as-cast gives null when that object is not a Pages node.
				if (mObjects != null)
					return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
				return null;
			}
		}

		///<summary>
		///The number of degrees to rotate the page before display. Should be a multiple of 90.
		///</summary>
		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation {
			get {
				// Returns the stored Rotate value unchanged. Neither accessor normalises it;
				// Rotate() is the member that keeps the value within 0 to 359.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
			}
			set {
				// The GC.KeepAlive after the native write keeps this wrapper, and so its native
				// object, reachable until the write has finished.
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}

		///<summary>
		///The page number (one is the first page).
		///</summary>
		[Category("Settings")]
		[Description("The page number (one is the first page).")]
		public int PageNumber {
			get {
				// Without an owning Doc the page number is reported as 0, which lies outside the
				// one-based numbering.
				Doc doc = this.Doc;
				if (doc == null)
					return 0;
				return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(this.ID));
			}
		}

		///<summary>
		///Detaches a content stream from the page.
		///</summary>
		[Category("Settings")]
		[Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer) {
			// A null layer is ignored. Otherwise the detach is requested through the Doc info
			// interface under kDetachID, so the page must belong to a Doc.
			if (layer != null)
				this.Doc.SetInfo(this.ID, kDetachID, layer.ID);
		}
		
		///<summary>
		///Gets all the named separations referenced by the page.
		///</summary>
		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations() {
			// The native property packs every separation name into one escaped string, which
			// UnescapeStringToStringArray splits on kSeparationsSeparator.
			string ret = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(ret, kSeparationsSeparator);
		}

		///<summary>
		///Gets all the content Layers for the page.
		///</summary>
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			// The native side returns the layer IDs as text. StringToIntArray parses them, and
			// MakeArray resolves each ID to a StreamObject in this page's soup.
			string layersString = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(layersString), mObjects);
		}

		///<summary>
		///Gets all the Annotations on the page.
		///</summary>
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			// Same ID-string pattern as GetLayers, resolved to Annotation wrappers.
			string annotationsString = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(annotationsString), mObjects);
		}

		///<summary>
		///Gets the next available MCID available for use on the page.
		///</summary>
		[Category("Settings")]
		[Description("Gets the next available MCID available for use on the page.")]
		public int GetNextMcid() {
			// Only reads the counter; nothing in this method advances it.
			int nextMcidCount = mIndirectObject.get_PropInt32(ObjectMethod.NextMcid, 0);
			GC.KeepAlive(this);
			return nextMcidCount;
		}

		///<summary>
		///Gets the decompressed content data from the page.
		///</summary>
		[Category("Settings")]
		[Description("Gets the decompressed content data from the page.")]
		public byte[] GetContentData() {
			// Null means all of the page's layers.
			return GetContentData(null);
		}

		///<summary>
		///Gets the decompressed content data from the subset of layers passed in.
		///</summary>
		public byte[] GetContentData(StreamObject[] contents) {
			// Works in two passes. The first sums each layer's decompressed length by calling
			// CopyDecompressedData with a null buffer, and the second copies the data into one
			// array. Layers are joined by a single space byte (32), which keeps the last token of
			// one stream apart from the first token of the next. Example: layers of 10 and 5 bytes
			// give a 16-byte result with the space at index 10.
			if (contents == null)
				contents = GetLayers();
			if (contents.Length == 0)
				return new byte[0];
			int total = 0;
			for (int idx = 0; idx < contents.Length; idx++) {
				StreamObject soe = contents[idx];
				// Any null entry throws before the output buffer is allocated.
				if (soe == null)
					throw new Exception(kNoContentStream);
				total += soe.CopyDecompressedData(null, 0, int.MaxValue);
			}
			int targetIdx = 0;
			// The size is the summed data plus Length - 1 separators. Length is at least 1 here,
			// because the empty case returned above.
			byte[] ret = new byte[total + contents.Length - 1];
			for (int idx = 0; idx < contents.Length; idx++) {
				if (idx > 0)
					ret[targetIdx++] = 32;
				targetIdx += contents[idx].CopyDecompressedData(ret, targetIdx, int.MaxValue);
			}
			return ret;
		}
		
		/// <summary>
		/// Gives the per-layer decompressed sizes that the first pass of GetContentData sums, in
		/// the same order, without copying data. A null entry throws in the same way.
		/// </summary>
		internal int[] GetContentDataLengths(StreamObject[] contents) {
			if (contents == null)
				contents = GetLayers();
			int[] ret = new int[contents.Length];
			for (int idx = 0; idx < contents.Length; idx++) {
				StreamObject soe = contents[idx];
				if (soe == null)
					throw new Exception(kNoContentStream);
				ret[idx] = soe.CopyDecompressedData(null, 0, int.MaxValue);
			}
			return ret;
		}

		///<summary>
		///Sets the contents of the page to a previously compressed or uncompressed data stream.
		///</summary>
		public StreamObject SetContentData(byte[] buffer, bool compress) {
			// Writes the whole buffer.
			return SetContentData(buffer, 0, buffer.Length, compress);
		}

		///<summary>
		///Sets the contents of the page to a previously compressed or uncompressed data stream.
		///</summary>
		public StreamObject SetContentData(byte[] buffer, int index, int count, bool compress) {
			// The page must belong to a Doc, because the private overload registers the new stream
			// in the Doc's object soup. The stream is created without a soup and filled with the
			// given byte range first.
			if (Doc == null)
				throw new System.NullReferenceException(kDocRequired);
			StreamObject so = new StreamObject((ObjectSoup)null);
			so.SetData(buffer, index, count, true);
			return SetContentData(so, compress);
		}

		///<summary>
		///Sets the contents of the page to a previously compressed or uncompressed data stream.
		///</summary>
		internal StreamObject SetContentData(ByteSpan buffer, bool compress) {
			// Same as the byte[] overload, but takes its bytes from a ByteSpan.
			if (Doc == null)
				throw new System.NullReferenceException(kDocRequired);
			StreamObject so = new StreamObject((ObjectSoup)null);
			so.SetData(buffer, true);
			return SetContentData(so, compress);
		}

		/// <summary>
		/// Registers the stream and Flate-compresses it if asked. It then checks whether the page
		/// already has exactly one layer with the same length, the same compression (one Flate
		/// filter when compressing, none otherwise) and identical stored bytes. If so, the new
		/// stream is removed and disposed, the existing layer is returned, and Contents is left
		/// untouched.
		/// </summary>
		private StreamObject SetContentData(StreamObject so, bool compress) {
			Doc doc = this.Doc;
			doc.ObjectSoup.Add(so);
			if (compress)
				so.CompressFlate();
			StreamObject[] contents = GetLayers();
			// Length is compared after compression, so this cheap test screens candidates before
			// the byte-by-byte comparison.
			if (contents.Length == 1 && contents[0].Length == so.Length) {
				StreamObject contentsCur = contents[0];
				CompressionType[] compressionsCur = contentsCur.Compressions;
				if ((compress && compressionsCur.Length == 1 && compressionsCur[0] == CompressionType.Flate) || (!compress && compressionsCur.Length == 0)) {
					byte[] dataNew = so.GetData(true);
					byte[] dataCur = contentsCur.GetData(true);
					if (ByteArrayComparer.StaticEquals(dataNew, dataCur)) {
						doc.ObjectSoup.Remove(so);
						so.Dispose();
						return contentsCur;
					}
				}
			}
			// If Contents is missing or is not an array, a new array is stored. Clearing it then
			// drops every earlier layer reference, so the page keeps only the new stream.
			ArrayAtom a = Atom.GetItem(Atom, kContents) as ArrayAtom;
			if (a == null)
				a = (ArrayAtom)Atom.SetItem(Atom, kContents, new ArrayAtom());
			a.Clear();
			a.Add(new RefAtom(so));
			return so;
		}
		
		///<summary>
		///Converts the page from one color space to another.
		///</summary>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			// Passes false for the ID request, so no PixMap list is asked of the native call.
			int[] recoloredPixMapIDs;
			Recolor(newSpace, convertAnnotations, false, out recoloredPixMapIDs);
		}

		///<summary>
		///Converts the page from one color space to another.
		///</summary>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			int[] recoloredPixMapIDs;
			Recolor(newSpace, convertAnnotations, true, out recoloredPixMapIDs);
			// The IDs returned by the native recolor are resolved into PixMap wrappers in this
			// page's soup.
			recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
		}
		
		/// <summary>
		/// Throws a PDFException when the page no longer has an object soup. The target colour
		/// space is added to the soup unless it is already there, and its object ID goes to the
		/// native Recolor method. The parameters encode convertAnnotations, with every other
		/// encoded parameter left null, zero or false.
		/// </summary>
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
			if (mObjects == null)
				throw PDFException.Create(kRecolorZombie);
			int space;
			if (!mObjects.Contains(newSpace))
				space = mObjects.Add(newSpace);
			else
				space = newSpace.ID;
			int flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			string parametersString = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string ret = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, space, flags, parametersString);
			GC.KeepAlive(this);
			// The native result is parsed as an ID list only when IDs were requested; otherwise
			// the out value is null.
			if (ret != null && getRecoloredPixMapIDs)
				recoloredPixMapIDs = Utilities.StringToIntArray(ret);
			else
				recoloredPixMapIDs = null;
		}
		
		///<summary>
		///Makes any inline images into external images.
		///</summary>
		[Category("Operation")]
		[Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations) {
			int[] externalizedPixMapIDs;
			// Passes false for the ID request, so externalized images are not reported.
			DeInline(convertAnnotations, false, out externalizedPixMapIDs);
		}

		///<summary>
		///Makes any inline images into external images. Return the extracted images.
		///</summary>
		[Category("Operation")]
		[Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) {
			int[] externalizedPixMapIDs;
			// The returned IDs are resolved into PixMap wrappers in this page's soup.
			DeInline(convertAnnotations, true, out externalizedPixMapIDs);
			detachedPixMaps = PixMap.MakeArray(externalizedPixMapIDs, mObjects);
		}
		
		/// <summary>
		/// Uses the same soup check and error as Recolor.
		/// </summary>
		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) {
			if (mObjects == null)
				throw PDFException.Create(kRecolorZombie);
			// convertAnnotations sets the lowest bit and the ID request sets a separate high bit.
			// Example: both true give 1 | 16777216 = 16777217.
			int flags = (convertAnnotations ? 1 : 0)|(getExternalizedPixMapIDs ? 16777216 : 0);
			string ret = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
			GC.KeepAlive(this);
			// Parses the result only when IDs were requested; otherwise the out value is null.
			if (ret != null && getExternalizedPixMapIDs)
				externalizedPixMapIDs = Utilities.StringToIntArray(ret);
			else
				externalizedPixMapIDs = null;
		}

		///<summary>
		///Replaces the content stream of a page containing text to one containing glyph outlines.
		///</summary>
		[Category("Operation")]
		[Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText() {
			// Uses the same soup requirement and error as Recolor. The native method's return
			// value is ignored.
			if (mObjects == null)
				throw PDFException.Create(kRecolorZombie);
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Turns object IDs into Page wrappers in the given soup using the generic helper.
		/// </summary>
		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return MakeArray<Page>(inIDs, inObjects);
		}

		#endregion

		#region Interactive Methods
		/// <summary>
		/// The type of text to get.
		/// </summary>
		public enum TextType {
			///<summary>
			///Character stream in HTML format.
			///</summary>
			Text,
			/// <summary>
			/// Character stream with no extraneous information.
			/// </summary>
			RawText,
			/// <summary>
			/// Scalable Vector Graphics.
			/// </summary>
			Svg,
			/// <summary>
			/// Scalable Vector Graphics with additional page information.
			/// </summary>
			SvgPlus,
			/// <summary>
			/// Scalable Vector Graphics with additional page information, second variant.
			/// </summary>
			SvgPlus2
		}

		///<summary>
		///Extract content from the current page in a specified format.
		///</summary>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations) {
			// Includes every content category (paths, text, images, colours); only annotations are
			// left to the caller.
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
		}

		///<summary>
		///Extract content from the current page in a specified format.
		///</summary>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
		}

		///<summary>
		///Extract content from the current page in a specified format.
		///</summary>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) {
			// Also passes the minimum-line-width and auto-rotate switches to PageTextParams.
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate), null);
		}
		
		///<summary>
		///Extract content from selected layers of the current page in a specified format.
		///</summary>
		[Category("Operation")]
		[Description("Extract content from selected layers of the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers) {
			// Serializes the chosen layers into a Contents array string, which the core overload
			// swaps in for the duration of the extraction.
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}
		
		/// <summary>
		/// Builds a temporary array of references to the given layers and returns its text form; a
		/// null array gives the text of an empty array. The ArrayAtom is disposed at the end of the
		/// using block, so only the string is returned.
		/// </summary>
		internal static string LayersToContents(Layer[] layers) {
			using (ArrayAtom contents = new ArrayAtom()) {
				if (layers != null) {
					foreach (Layer l in layers)
						contents.Add(new RefAtom(l));
				}
				return contents.ToString();
			}
		}

		/// <summary>
		/// Requires an owning Doc.
		/// </summary>
		internal string GetText(TextType type, PageTextParams textParams, string contents) {
			Doc doc = this.Doc;
			if (doc == null)
				throw new System.NullReferenceException(kDocRequiredForText);
			string save = null;
			try {
				// The page's current Contents value is saved through the Doc info interface before
				// being replaced. The finally block writes the saved value back even if extraction
				// throws.
				if (contents != null) {
					// Temporarily replace contents with contents
					save = doc.GetInfo(this.ID, kContentsID);
					doc.SetInfo(this.ID, kContentsID, contents);
				}
				int flags = textParams.Flags;
				// A TextType value outside the switch returns this empty string.
				string ret = string.Empty;
				switch (type) {
					case TextType.Text: {
						// Plain text is read from the document's current page, so this page is made
						// current for the extraction.
						int page = doc.Page;
						doc.Page = this.ID;
						try {
							ret = TextOperation.GetPageText(doc, textParams.IncludeAnnotations);
						}
						finally {
							// Restoring in finally keeps an exception during extraction from
							// leaving the Doc pointed at this page.
							doc.Page = page;
						}
						break;
					}
					case TextType.RawText:
						// The non-HTML formats come straight from native properties, each given
						// the flags built by textParams.
						ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags);
						break;
					case TextType.Svg:
						ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags);
						break;
					case TextType.SvgPlus:
						ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags);
						break;
					case TextType.SvgPlus2:
						ret = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags);
						break;
				}
				GC.KeepAlive(this);
				return ret;
			}
			finally {
				if (save != null) {
					// Restore contents
					doc.SetInfo(this.ID, kContentsID, save);
				}
			}
		}

		/// <summary>
		/// An unrecognised or empty type string leaves tt at TextType.Text, and annotations are
		/// always included.
		/// </summary>
		internal string GetText(string type) {
			TextType tt = TextType.Text;
			GetTextType(type, ref tt);
			return GetText(tt, true);
		}
		
		/// <summary>
		/// Returns false for null or empty input without touching textType. Otherwise every kDotSvg
		/// occurrence is rewritten to kPlusDotSvg before the enum parse.
		/// </summary>
		internal static bool GetTextType(string type, ref TextType textType) {
			if (string.IsNullOrEmpty(type))
				return false;
			type = type.Replace(kDotSvg, kPlusDotSvg);
			return Utilities.TryParseEnum<TextType>(type, null, ref textType);
		}
		
		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force) {
#pragma warning disable CA1062 // Validate arguments of public methods
			// Compresses by default and passes compression level -1 on unchanged.
			return Flatten(force, true, -1);
#pragma warning restore CA1062 // Validate arguments of public methods
		}

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress) {
			return Flatten(force, compress, -1);
		}

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress, int compressionLevel) {
			// Without force, the Doc's own Flatten runs on this page, which means making it the
			// Doc's current page first. With force, the layers are merged here by
			// MakeContentsAndCompress. The current page is restored in finally, and any failure is
			// rethrown as a PDFException carrying the page ID.
			Doc doc = this.Doc;
			int pageSav = doc.Page;
			try {
				if (!force) {
					doc.Page = this.ID;
					doc.Flatten(compressionLevel);
				}
				if (force)
					MakeContentsAndCompress(force, compress, compressionLevel);
			}
			catch (Exception x) {
				throw PDFException.Create("Error whilst flattening content stream. ID=" + this.ID, x);
			}
			finally {
				doc.Page = pageSav;
			}
			// Reports success as the page now having at most one layer. StampFormXObjects depends
			// on this result.
			return doc.GetInfoInt(this.ID, kLayerCount) <= 1;
		}

		/// <summary>
		/// Returns the stream that now holds the page content, or null when the merge is refused.
		/// Without force, several layers are merged only if every layer dictionary holds nothing
		/// but the listed stream keys (length, filters, decode parameters, D and file). Any other
		/// key makes the method give up. With force this check is skipped.
		/// </summary>
		private StreamObject MakeContentsAndCompress(bool force, bool compress, int compressionLevel) {
			Doc doc = this.Doc;
			StreamObject[] contents = GetLayers();
			if (!force && contents.Length > 1) {
				// check for unflattenable types
				foreach (StreamObject so in contents) {
					DictAtom da = (DictAtom)so.Atom;
					foreach (string key in da.Keys) {
						switch (key) {
							case LengthID:
							case FFilterID:
							case DecodeParmsID:
							case FDecodeParmsID:
							case FilterID:
							case DID:
							case FileID:
								continue;
						}
						return null;//no can do
					}
				}
			}
			StreamObject ret = null;
			// A single layer is reused as it is. Otherwise the joined data from GetContentData
			// becomes a new stream, and Contents is replaced by a one-entry array referencing it.
			// With zero layers GetContentData returns an empty array, so an empty stream is
			// created.
			if (contents.Length == 1)
				ret = contents[0];
			else {
				byte[] data = GetContentData();
				ret = new StreamObject(doc.ObjectSoup, data);
				ArrayAtom a = new ArrayAtom();
				a.Add(new RefAtom(ret));
				Atom.SetItem(Atom, kContents, a);
			}
			// Streams that are already compressed are left as they are.
			if (compress && ret != null && !ret.Compressed)
				ret.CompressFlate(force, compressionLevel);
			return ret;
		}
		
		///<summary>
		///Get all the resources of a named type, optionally including any used by referenced objects.
		///</summary>
		[Category("Operation")]
		[Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			// A null skip set is replaced by an empty SortedSet before the shared helper runs, and
			// the matches are collected in a HashSet.
			if (skip == null)
				skip = new SortedSet<int>();
			HashSet<Atom> set = new HashSet<Atom>();
			GetResourcesByType(this.ID, type, annotations, xobjects, patterns, parents, skip, set, (IDictionary<string, Atom>)null);
			return set;
		}

		///<summary>
		///Get all the resources of a named type, optionally including any used by referenced objects.
		///</summary>
		[Category("Operation")]
		[Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public IList<DictAtom> GetResourceDictsByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			if (skip == null)
				skip = new SortedSet<int>();
			List<DictAtom> list = new List<DictAtom>();
			// Runs the same walk but collects the matching resource dictionaries in a list instead
			// of the individual resources.
			GetResourcesByType(this.ID, type, annotations, xobjects, patterns, parents, skip, list);
			return list;
		}

		///<summary>
		///Get a dictionary mapping the names of a particular type of resource to Atoms.
		///</summary>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type) {
			// Searches the object and its parents only; annotations, XObjects and patterns are
			// left out. The helper fills only the returned name map, not a resource set.
			ISet<int> skip = new SortedSet<int>();
			IDictionary<string, Atom> ret = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, false, false, false, true, skip, null, ret);
			return ret;
		}

		///<summary>
		///Get a dictionary mapping the names of a particular type of resource to Atoms.
		///</summary>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set) {
			// Full-control variant: the caller chooses the walk options and may supply a set that
			// receives the resources alongside the returned name map.
			if (skip == null)
				skip = new SortedSet<int>();
			IDictionary<string, Atom> ret = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, ret);
			return ret;
		}

		///<summary>
		///Makes a FormXObject out of the page.
		///</summary>
		[Category("Operation")]
		[Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject() {
			// Uses the default active graphics-state argument and the default prefix constant.
			return MakeFormXObject(Constants.ActiveGStateArg, kFormXObjectPrefix);
		}

		///<summary>
		///Makes a FormXObject out of the page.
		///</summary>
		[Category("Operation")]
		[Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject(string gstate, string prefix) {
			// Builds a FormXObject carrying the page content, merged resources, bounding box and
			// group. A non-blank gstate is added as a document object; it must be typed ExtGState,
			// and it is registered in the copied resources under kActiveGState.
			FormXObject fx = null;
			int layerID = 0;
			DictAtom resources = CopyResources();
			prefix = prefix == null ? string.Empty : prefix.Trim();
			int gstateID = string.IsNullOrWhiteSpace(gstate) ? 0 : this.Doc.AddObject(gstate);
			if (gstateID != 0) {
				if (Atom.GetName((Atom.GetItem(this.Doc.ObjectSoup[gstateID].Atom, kTypeID))) != kExtGState)
					throw new ArgumentException(kNotGState);
				// if resources doesn't have an ExtGState then add it
				if (!resources.Contains(kExtGState))
					resources[kExtGState] = new DictAtom();
				((DictAtom)resources[kExtGState])[kActiveGState] = new RefAtom(this.Doc.ObjectSoup[gstateID]);
				// When a graphics state is used, the prefix gets kExtGStatePrefix appended.
				prefix += kExtGStatePrefix;
			}
			// A non-blank prefix is inserted as a temporary layer at index 0, so it comes before
			// the page content in GetContentData. The finally block takes it out again, leaving
			// the page's Contents as they were.
			if (!string.IsNullOrWhiteSpace(prefix))
				layerID = AddLayer(prefix + kBraceClose, 0);
			try {
				// Nested FormXObjects reachable from the page are made independent against the
				// copied resources before the content is captured.
				IEnumerable<Atom> xobjects = this.GetResourcesByType(kXObject, false, true, true, true, null);
				foreach (Atom atom in xobjects) {
					FormXObject xo = this.ResolveObj(atom) as FormXObject;
					if (xo != null)
						xo.MakeIndependent(this, resources);
				}
				byte[] data = GetContentData();
				fx = new FormXObject(this.Doc.ObjectSoup);
				// The CropBox is preferred; the MediaBox is used when the page has none.
				XRect bbox = this.CropBox;
				if (bbox == null)
					bbox = this.MediaBox;
				fx.BBox = bbox;
				// Resources
				Atom.SetItem(fx.Atom, kResourcesID, resources);
				// Group
				DictAtom group = Resolve(Atom.GetItem(this.Atom, kGroup)) as DictAtom;
				// The page's group dictionary is cloned rather than shared, and only the copy gets
				// the kTransparencyGroup entry set to true.
				if (group != null) {
					DictAtom groupCopy = (DictAtom)group.Clone();
					groupCopy[kTransparencyGroup] = new BoolAtom(true);
					Atom.SetItem(fx.Atom, kGroup, groupCopy);
				}
				// Set content/streams
				fx.SetData(data);
				// Compress
				fx.CompressFlate();
			}
			finally {
				// Finds the temporary layer by its object ID and removes only the first match.
				if (layerID != 0) {
					ArrayAtom a = (ArrayAtom)Resolve(Atom.GetItem(this.Atom, kContents));
					for (int i = 0; i < a.Count; i++) {
						if (Atom.GetID(Atom.GetItem(a, i)) == layerID) {
							a.RemoveAt(i);
							break;
						}
					}
				}
			}
			return fx;
		}

		///<summary>
		///Copy the resources of this Page and its parents into a new resource dictionary.
		///</summary>
		private DictAtom CopyResources() {
			// Starts with an empty dictionary for each copied category, so the result has them
			// even when neither the page nor its parents define any.
			IndirectObject parent;
			DictAtom resources = new DictAtom();
			// we need to create something here, because composite/uninited FormXObjects don't have Resources
			HashSet<string> keys = new HashSet<string>(new string[] { Constants.kExtGState, Constants.kColorSpace, kPattern, Constants.kShading, Constants.kXObject, kFont, kProperties});
			foreach (string key in keys)
				resources[key] = new DictAtom();
			// copy resources from parents
			HashSet<int> visited = new HashSet<int>();
			// Walks this page and then each Parent in turn; the visited set ends the walk on a
			// cycle. An entry is cloned only when its name is not yet present, so the nearest
			// definition wins. Example: if both the page and its parent define Font F1, the page's
			// F1 is kept.
			for (parent = this; parent != null && !visited.Contains(parent.ID); parent = parent.ResolveObj(Atom.GetItem(parent.Atom, kParentID))) {
				visited.Add(parent.ID);
				DictAtom r = Resolve(Atom.GetItem(parent.Atom, kResourcesID)) as DictAtom;
				if (r != null) {
					foreach (string key in r.GetKeys()) {
						if (keys.Contains(key)) {
							DictAtom dictAtom = (DictAtom)Resolve(r[key]);
							DictAtom other = (DictAtom)resources[key];
							foreach (string kx in dictAtom.GetKeys()) {
								if (!other.Contains(kx)) {
									Atom a = dictAtom[kx];
									if (a != null)
										other[kx] = a.Clone();
								}
							}
						}
					}
				}
			}
			// ProcSet
			ArrayAtom procan = new ArrayAtom();
			// ProcSet is always replaced by a fresh array of the names in Constants.kProcSet, not
			// copied from the page.
			foreach (string proc in Constants.kProcSet)
				procan.Add(new NameAtom(proc));
			resources[kProcSet] = procan;
			return resources;
		}
		
		///<summary>
		///Removes all FormXObjects from the page by embedding them into the content.
		///</summary>
		[Category("Operation")]
		[Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force) {
			// int.MaxValue sets no caller limit; the pass cap inside the loop still applies.
			return StampFormXObjects(force, int.MaxValue);
		}

		///<summary>
		///Removes all FormXObjects from the page by embedding them into the content.
		///</summary>
		[Category("Operation")]
		[Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force, int levels) {
			// Each pass inlines the FormXObjects that the page content calls with Do, putting each
			// form's stream between the begin and end templates. Passes repeat so that forms
			// nested inside stamped forms are stamped too. The return value counts the XObject
			// names removed from the page resources over all passes. When first is set, failures
			// throw; otherwise the count so far is returned.
			Page a = this;
			Doc doc = this.Doc;
			bool first = true;
			bool firstContentSet = true;
			int totalCount = 0;
			ArrayAtom contentData = null;
			StreamObject singleStream = null;
			for (int i = 0; i < levels; i++) {
				// Once the pass index exceeds 1000, the forms are treated as referring to each
				// other endlessly.
				if (i > 1000) {
					if (first)
						throw new Exception(kFormXObjectLoop);
					return totalCount;
				}
				// Resources are made self-contained before the XObject map is read; the same call
				// is repeated before names are removed later in the pass.
				IndirectObject.MakeResourcesSelfContained(a);
				IDictionary<string, Atom> xObjects = a.GetResourceMap(a.ID, Constants.kXObject);
				Dictionary<string, FormXObject> formXObjects = new Dictionary<string, FormXObject>();
				foreach (KeyValuePair<string, Atom> kv in xObjects) {
					FormXObject fx = a.ResolveObj(kv.Value) as FormXObject;
					if (fx != null) {
						// A form whose optimize-content setting is off is skipped unless force is
						// set.
						if (doc.GetInfo(fx.ID, kOptimizeContent) != kOptimizeContentOff || force)
							formXObjects.Add(kv.Key, fx);
					}
				}
				if (formXObjects.Count <= 0)
					break;
				// The page content is parsed into tokens only once. The page is force-flattened
				// without compression, its single stream is decompressed, and the data is
				// tokenized. Later passes edit this same contentData in place.
				if (contentData == null) {
					if (!a.Flatten(true, false)) {
						if (first)
							throw new Exception(kFormXObjectHasMultipleStreams);
						return totalCount;
					}
					StreamObject[] contents = a.GetLayers();
					if (contents.Length > 1) {
						if (first)
							throw new Exception(kFormXObjectHasUnmergeableTypes);
						return totalCount;
					}
					StreamObject so = contents.Length == 0 ? null : contents[0];
					if (so != null && !so.Decompress()) {
						if (first)
							throw new Exception(kFormXObjectFailedDecompress);
						return totalCount;
					}
					singleStream = so;
					// A page without a content stream gets an empty token list, so no Do calls are
					// found and the loop ends.
					contentData = so == null ? new ArrayAtom() : ArrayAtom.FromContentStream(so.GetData());
				}
				// Find returns each Do operator with its token index; the operand before it is the
				// XObject name.
				IList<Tuple<string, int>> formXObjectCalls = OpAtom.Find(contentData, kDo);
				HashSet<string> formXObjectsUsed = new HashSet<string>();
				foreach (Tuple<string, int> t in formXObjectCalls) {
					NameAtom xname = (NameAtom)OpAtom.GetParameter(contentData, t.Item2);
					if (xname != null)
						formXObjectsUsed.Add(xname.Text);
				}
				if (formXObjectsUsed.Count <= 0)
					break;
				Dictionary<string, ArrayAtom> contentDataUpdated = new Dictionary<string, ArrayAtom>();
				List<string> usedFormXObjects = new List<string>();
				foreach (KeyValuePair<string, FormXObject> kv in formXObjects) {
					// Forms present in the resources but never called from the content go onto the
					// removal list without being stamped.
					if (!formXObjectsUsed.Contains(kv.Key)) {
						usedFormXObjects.Add(kv.Key);
						continue;
					}
					FormXObject fx = kv.Value;
					// A form whose stream cannot be decompressed is skipped and stays in the
					// resources.
					if (!fx.Decompress()) {
						if (first)
							throw new Exception(kFormXObjectFailedDecompressToStamp);
						continue;
					}
					XRect bbox = fx.BBox;
					XTransform forceMatrix = fx.Matrix;
					// The begin text is built from the form's BBox as left, bottom, width and
					// height, plus its Matrix when it has one; a form without a Matrix uses the
					// no-matrix template. The bytes are then the begin text, the form's data and
					// kFormXObjectEnd.
					string pre = string.Format(forceMatrix == null ? kFormXObjectBeginNoMatrix : kFormXObjectBegin, NumAtom.Encode(bbox.Left), NumAtom.Encode(bbox.Bottom), NumAtom.Encode(bbox.Width), NumAtom.Encode(bbox.Height), forceMatrix == null ? string.Empty : forceMatrix.ToString());
					string post = kFormXObjectEnd;
					int len = fx.Length;
					byte[] contentAppend = new byte[pre.Length + len + post.Length];
					ObjectUtils.CopyContentStreamToBytes(pre, 0, contentAppend, 0, pre.Length);
					fx.CopyDataTo(0, contentAppend, pre.Length, len);
					ObjectUtils.CopyContentStreamToBytes(post, 0, contentAppend, pre.Length + len, post.Length);
					// The form's stream is compressed again once its data has been copied out.
					fx.CompressFlate();
					ArrayAtom nstream = ArrayAtom.FromContentStream(contentAppend);
					// The form's resources merge into the page, so clashing names are renamed. A
					// Doc info entry keyed checkPrefix plus a name records which resource that
					// name is bound to on this page.
					foreach (string s in new string[] { Constants.kExtGState, Constants.kColorSpace, Constants.kPattern, Constants.kShading, Constants.kXObject, Constants.kFont }) {
						IDictionary<string, Atom> imap = fx.GetResourceMap(s);
						// Rename to prevent clashes.
						foreach (KeyValuePair<string, Atom> kvv in imap) {
							// Scan from the base name to first empty slot location.
							string checkPrefix = kPrinceXmlRenamTag + s + kPrinceXmlRenamMid;
							string orig = kvv.Key;
							string mod = null;
							for (int m = 0; ; m++) {
								// Candidates strip trailing digits and append the counter.
								// Example: orig F1, already bound to something else, tries F1 at
								// m=0, F1 again at m=1 and F2 at m=2. F2 is claimed if its slot is
								// empty and the form itself has no F2.
								string trimmed = orig.TrimEnd(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' });
								mod = m == 0 ? orig : trimmed + m.ToString();
								string check = doc.GetInfo(a.ID, checkPrefix + mod);
								if (check == kvv.Value.ToString())
									break;// we've already renamed to another entry in this same FormXObject
								if (check == string.Empty)
									if (mod == orig || !imap.ContainsKey(mod)) {//orig already indexed from resource string OR a clash doesn't exist
										// only on the first loop do we check if the resource needs to be renamed i.e. m == 0
										// if it does then set it up for this and all future references
										// if it doesn't then we need to reset on the next nesting
										doc.SetInfo(a.ID, checkPrefix + mod, kvv.Value.ToString());
										break;
									}
							}
							// Runs only when a new name was chosen. Operator positions are found
							// for each resource kind, and the name is read at the operator index
							// plus offset. The offset is -1 for the operand just before the
							// operator, and -2 for set-font-and-size, whose name comes before the
							// size. A name is changed only if it still holds the original name.
							if (mod != orig) {
								// rename in content stream
								// do this by collecting all the references to this resource in the content stream, then update the name only for those references which did reference this resource, first checking it still has this name in case it has been overwritten since
								IList<Tuple<string, int>> pos = null;
								int offset = -1;
								switch (s) {
									case kColorSpace:
										pos = OpAtom.Find(nstream, kSetColorSpace, kSetColorSpaceStroke);
										break;
									case kFont:
										pos = OpAtom.Find(nstream, kSetFontAndSize);
										offset = -2;
										break;
									case kPattern:
										pos = OpAtom.Find(nstream, kSetColorPattern, kSetColorPatternStroke);
										break;
									case kXObject:
										pos = OpAtom.Find(nstream, kDo);
										break;
									case kShading:
										pos = OpAtom.Find(nstream, kSetShading);
										break;
									case kExtGState:
										pos = OpAtom.Find(nstream, kSetExtGState);
										break;
								}
								foreach (Tuple<string, int> ix in pos) {
									int off = ix.Item2 + offset;
									NameAtom name = off < 0 ? null : nstream[off] as NameAtom;
									if (name != null && name.Text == orig)
										name.Text = mod;
								}
							}
						}
					}
					// Stamped forms go onto the removal list, and their replacement token lists
					// are stored under their resource names.
					usedFormXObjects.Add(kv.Key);
					contentDataUpdated[kv.Key] = nstream;
				}
				if (usedFormXObjects.Count <= 0)
					break;
				IndirectObject.MakeResourcesSelfContained(a);
				bool cchg = false;
				// Replaces Do calls from the last to the first, so earlier indices stay valid
				// after each two-token name-and-Do pair is swapped for a longer sequence.
				for (int j = formXObjectCalls.Count - 1; j >= 0; j--) {
					int xIdx = formXObjectCalls[j].Item2 - 1;
					NameAtom xName = xIdx < 0 ? null : contentData[xIdx] as NameAtom;
					if (xName != null) {
						ArrayAtom us = null;
						contentDataUpdated.TryGetValue(xName.Text, out us);
						if (us != null) {
							contentData.RemoveRange(xIdx, 2);
							contentData.InsertRange(xIdx, us);
							cchg = true;
						}
					}
				}
				if (cchg) {
					// The serialized token list, minus its first and last byte, becomes the page
					// content. The first time, SetContentData creates the stream and replaces
					// Contents; later passes overwrite that same stream's data.
					byte[] d = contentData.GetData();
					if (firstContentSet) {
						singleStream = a.SetContentData(d, 1, d.Length - 2, false);
						firstContentSet = false;
					} else {
						singleStream.ClearData();
						singleStream.SetData(d, 1, d.Length - 2);
					}
				}
				singleStream.CompressFlate();
				// Stamped and unused forms are removed from the page's XObject resources and
				// counted, and the per-form token lists are disposed.
				Atom rsrc = a.Resolve(Atom.GetItem(a.Atom, kResourcesID));
				DictAtom xobj = a.Resolve(Atom.GetItem(rsrc, Constants.kXObject)) as DictAtom;
				foreach (string kv in usedFormXObjects)
					xobj.Remove(kv);
				totalCount += usedFormXObjects.Count;
				foreach (KeyValuePair<string, ArrayAtom> kv in contentDataUpdated)
					kv.Value.Dispose();
				// If nothing was stamped in this pass (only unused forms were removed), there is
				// nothing new to expand and the loop stops.
				if (contentDataUpdated.Count <= 0)
					break;
			}
			// The shared token list lives across passes and is released once here.
			if (contentData != null) {
				contentData.Dispose();
				contentData = null;
			}
			return totalCount;
		}

		///<summary>
		///Add a particular type of resource.
		///</summary>
		[Category("Operation")]
		[Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) {
			// Registers the resource in this page's kResources dictionary through the shared
			// helper and returns that helper's result.
			return AddResourceInternal(this, resource, kResources, type, name);
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(string text) {
			// Encoding.ASCII turns each non-ASCII character into '?' in the layer data.
			return AddLayer(Encoding.ASCII.GetBytes(text));
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(string text, int index) {
			return AddLayer(Encoding.ASCII.GetBytes(text), index);
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(byte[] data) {
			// The new stream is created in this page's soup before it is inserted.
			return AddLayer(new StreamObject(Soup, data));
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(byte[] data, int index) {
			return AddLayer(new StreamObject(Soup, data), index);
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(StreamObject stream) {
			// int.MaxValue is clamped to the array length, which appends the layer last in
			// Contents.
			return AddLayer(stream, int.MaxValue);
		}

		///<summary>
		///Add a content layer to the top of the page.
		///</summary>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public int AddLayer(StreamObject stream, int index) {
			// Contents may hold a single stream reference rather than an array. In that case a new
			// array replaces it and keeps the old entry as its first element, so existing content
			// is preserved.
			Atom c = Atom.GetItem(this.Atom, kContents);
			ArrayAtom a = stream.Resolve(c) as ArrayAtom;
			if (a == null) {
				a = (ArrayAtom)Atom.SetItem(this.Atom, kContents, new ArrayAtom());
				if (c != null)
					a.Add(c);
			}
			// An index past the end appends the layer; index 0 puts it first. The stream's object
			// ID is returned.
			if (index > a.Count)
				index = a.Count;
			a.Insert(index, new RefAtom(stream));
			return stream.ID;
		}

		/// <summary>
		/// Get a bitmap representation of the page from an array of layers.
		/// The size of the bitmap is calculated from the union of the layers' rectangles.
		/// </summary>
		public Bitmap GetBitmap(Layer[] layers) {
			// Renders only the given layers. Contents is temporarily set to references to them,
			// the Doc rect is set to the union of their rectangles, and the Doc renderer draws the
			// page. Contents, the rect and AutoRotate are restored in finally.
			Doc doc = this.Doc;
			if (doc == null)
				throw new System.NullReferenceException(kDocRequiredForBitmap);
			if (layers == null || layers.Length == 0)
				return null;
			string doc_rectString = doc.Rect.String;
			bool doc_renderAutoRotateTemp = doc.Rendering.AutoRotate;
			string page_ContentsSave = doc.GetInfo(ID, kContentsID);
			try {
				XRect max = null;
				ArrayAtom contents = new ArrayAtom();
				foreach (Layer l in layers) {
					if (max == null)
						max = l.Rect;
					else
						max.Union(l.Rect);
					contents.Add(new RefAtom(l));
				}
				// Pixel size is points times dpi divided by 72. Example: a union 144 points wide
				// at 150 dpi is 300 pixels. A zero or negative size returns null without
				// rendering.
				double w = max.Width * doc.Rendering.DotsPerInchX / 72.0;
				double h = max.Height * doc.Rendering.DotsPerInchY / 72.0;
				if (w <= 0.0 || h <= 0.0)
					return null;
				else {
					doc.Rect.String = max.String;
					doc.SetInfo(this.ID, kContentsID, contents.ToString());
					return doc.Rendering.GetBitmap();
				}
			}
			finally {
				doc.SetInfo(ID, kContentsID, page_ContentsSave);
				doc.Rect.String = doc_rectString;
				doc.Rendering.AutoRotate = doc_renderAutoRotateTemp;
			}
		}
		#endregion

		#region Interactive Props
		/// <summary>
		/// The MediaBox for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The MediaBox for the page.")]
		public XRect MediaBox {
			get {
				// Without a Doc, the box is read straight from the native object into a cached
				// XRect, and a false result means the page has no such box. With a Doc, the cache
				// is linked to the Doc info entry through a synchronizer and refreshed on every
				// get.
				if (this.Doc == null) {
					if (mMediaBox == null)
						mMediaBox = new XRect();
					if (!mIndirectObject.get_MediaBox(mMediaBox.mRect))
						return null;
					GC.KeepAlive(this);
					return mMediaBox;
				}
				else {
					if (mMediaBox == null)
						mMediaBox = new XRect(new DocToXRectSynchonizer(this, kMediaBox, kGetInfoBox));
					return mMediaBox.UpdateXRectFromDoc();
				}
			}
			set {
				if (value == null)
					throw new System.NullReferenceException();
				// Reading the property first makes sure mMediaBox exists before the new value is
				// written through it.
				XRect a = this.MediaBox;
				mMediaBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The CropBox for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The CropBox for the page.")]
		public XRect CropBox {
			get {
				if (this.Doc == null) {
					if (mCropBox == null)
						mCropBox = new XRect();
					if (!mIndirectObject.get_CropBox(mCropBox.mRect))
						return null;
					GC.KeepAlive(this);
					return mCropBox;
				}
				else {
					// Only MediaBox and CropBox pass kGetInfoBox to the synchronizer; the other
					// three boxes pass null.
					if (mCropBox == null)
						mCropBox = new XRect(new DocToXRectSynchonizer(this, kCropBox, kGetInfoBox));
					return mCropBox.UpdateXRectFromDoc();
				}
			}
			set {
				if (value == null)
					throw new System.NullReferenceException();
				// Same getter-first pattern as MediaBox.
				XRect a = this.CropBox;
				mCropBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The TrimBox for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The TrimBox for the page.")]
		public XRect TrimBox {
			get {
				if (this.Doc == null) {
					if (mTrimBox == null)
						mTrimBox = new XRect();
					if (!mIndirectObject.get_TrimBox(mTrimBox.mRect))
						return null;
					GC.KeepAlive(this);
					return mTrimBox;
				}
				else {
					if (mTrimBox == null)
						mTrimBox = new XRect(new DocToXRectSynchonizer(this, kTrimBox, null));
					return mTrimBox.UpdateXRectFromDoc();
				}
			}
			set {
				// Same getter-first pattern as MediaBox.
				XRect a = this.TrimBox;
				mTrimBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The ArtBox for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The ArtBox for the page.")]
		public XRect ArtBox {
			get {
				if (this.Doc == null) {
					if (mArtBox == null)
						mArtBox = new XRect();
					if (!mIndirectObject.get_ArtBox(mArtBox.mRect))
						return null;
					GC.KeepAlive(this);
					return mArtBox;
				}
				else {
					if (mArtBox == null)
						mArtBox = new XRect(new DocToXRectSynchonizer(this, kArtBox, null));
					return mArtBox.UpdateXRectFromDoc();
				}
			}
			set {
				XRect a = this.ArtBox;
				mArtBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The BleedBox for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The BleedBox for the page.")]
		public XRect BleedBox {
			get {
				if (this.Doc == null) {
					if (mBleedBox == null)
						mBleedBox = new XRect();
					if (!mIndirectObject.get_BleedBox(mBleedBox.mRect))
						return null;
					GC.KeepAlive(this);
					return mBleedBox;
				}
				else {
					if (mBleedBox == null)
						mBleedBox = new XRect(new DocToXRectSynchonizer(this, kBleedBox, null));
					return mBleedBox.UpdateXRectFromDoc();
				}
			}
			set {
				XRect a = this.BleedBox;
				mBleedBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The Thumbnail for the page.
		/// </summary>
		[Category("Settings")]
		[Description("The Thumbnail for the page.")]
		public PixMap Thumbnail {
			get {
				// Reads and writes the page's kThumb entry; an object that is not a PixMap reads
				// as null.
				return GetIndirectObject(kThumb) as PixMap;
			}
			set {
				SetIndirectObject(kThumb, value);
			}
		}

		/// <summary>
		/// The size of default user space units in multiples of a point. This value must be positive. Default 1.0.
		/// </summary>
		[Category("Settings")]
		[Description("The size of default user space units in multiples of a point. This value must be positive. Default 1.0.")]
		public double UserUnit {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.UserUnit);
			}
			set {
				// Stores value as a NumAtom under kUserUnit in the page dictionary; the getter
				// reads it back through the native object.
				Atom.SetItem(Atom, kUserUnit, new NumAtom(value));
			}
		}

		/// <summary>
		/// Rotate the page by a multiple of ninety degrees.
		/// </summary>
		/// <param name="angle">The angle of rotation clockwise from the current rotation of the page.</param>
		[Category("Operation")]
		[Description("Rotate the page by a multiple of ninety degrees.")]
		public void Rotate(int angle) {
			// Normalises angle into 0 to 359 first, so -90 becomes 270 and 450 becomes 90. Only
			// multiples of 90 are accepted: 0 returns without changes and anything else throws
			// ArgumentException. The matching template is formatted with the Doc's MediaBox size
			// and applied through Transform.
			Doc doc = this.Doc;
			string xformString = string.Empty;
			angle %= 360;
			if (angle < 0)
				angle = 360 + angle;
			switch (angle) {
				case 0:
				return;
				case 90:
				xformString = string.Format(kRotate90, doc.MediaBox.Height);
				break;
				case 180:
				xformString = string.Format(kRotate180, doc.MediaBox.Width, doc.MediaBox.Height);
				break;
				case 270:
				xformString = string.Format(kRotate270, doc.MediaBox.Width);
				break;
				default:
#pragma warning disable ERP022
				throw new ArgumentException(kRotateError);
#pragma warning restore ERP022
			}
			Transform(new XTransform(xformString));
			// The stored Rotation has the angle added, because the content has already been
			// turned the other way by the transform. For example, Rotation 0 and angle 90 give 90.
			int degrees = (this.Rotation + angle) % 360;
			// A negative stored Rotation could leave a negative sum, so it is wrapped the same
			// way; for example, stored -90 and angle 0 give 270.
			if (degrees < 0)
				degrees = 360 + degrees;
			Rotation = degrees;
		}

		/// <summary>
		/// Transform the page contents and page bounding boxes.
		/// </summary>
		/// <param name="transform">The transform to apply.</param>
		[Category("Operation")]
		[Description("Transform the page contents and page bounding boxes.")]
		public void Transform(XTransform transform) {
			// Wraps the existing content between two pieces. A layer numbered above the current
			// count gets the transform text between kRestorePushBefore and kRestorePushAfter, and
			// layer 1 gets kRestorePop.
			Doc doc = this.Doc;
			doc.Layer = doc.LayerCount + 1;
			doc.SetInfo(doc.FillRect(), kLayerContents, kRestorePushBefore + transform.ToString() + kRestorePushAfter);
			doc.Layer = 1;
			doc.SetInfo(doc.FillRect(), kLayerContents, kRestorePop);
			// Each box of the Doc's current page is replaced by the bounding box of its four
			// corners after the transform. Boxes are found through the clone chain when the page
			// itself has none.
			foreach (string name in new string[] { kMediaBoxInfo, kCropBoxInfo, kTrimBoxInfo, kArtBoxInfo, kBleedBoxInfo }) {
				// find ultimate PDF box
				string s = CalcUltimateBoxSPDF(doc, doc.Page, name);
				if (!string.IsNullOrEmpty(s)) {
					XRect trasnformedbox = XRect.FromPoints(transform.TransformPoints(new XRect(s).GetCorners()));
					doc.SetInfo(doc.Page, name, trasnformedbox.String);
				}
			}
		}

		/// <summary>
		/// Follows the kClonedFromID chain until some page has a non-empty value for the box. It
		/// stops at ID 0 or after 99 steps and returns empty when no value is found.
		/// </summary>
		private static string CalcUltimateBoxSPDF(Doc doc, int pageID, string name) {
			string s = string.Empty;
			for (int j = 1; j < 100; j++) {
				s = doc.GetInfo(pageID, name);
				if (s.Length > 0)
					break;
				pageID = doc.GetInfoInt(pageID, kClonedFromID);
				if (pageID == 0)
					break;
			}
			return s;
		}
		
		internal PixMap TryGetPageAsPixMap(bool allowFlipsAndRotations) {
			// Uses the MediaBox as the region to convert.
			return XUtils.TryGetPageAsPixMap(this, this.MediaBox, allowFlipsAndRotations);
		}

		///<summary>
		///Dispose of the Page.
		///</summary>
		[Category("Settings")]
		[Description("Dispose of the Page.")]
		protected override void Dispose(bool disposing) {
			// Releases the cached box wrappers before the base object is disposed. The fields are
			// set to null, so a later getter would create new ones.
			if (mMediaBox != null) {
				mMediaBox.Dispose();
				mMediaBox = null;
			}
			if (mCropBox != null) {
				mCropBox.Dispose();
				mCropBox = null;
			}
			if (mTrimBox != null) {
				mTrimBox.Dispose();
				mTrimBox = null;
			}
			if (mArtBox != null) {
				mArtBox.Dispose();
				mArtBox = null;
			}
			if (mBleedBox != null) {
				mBleedBox.Dispose();
				mBleedBox = null;
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Non Interactive Methods
		internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace) {
			// The native wrappers below share one pattern. Optional managed arguments that are
			// null are replaced by empty NAtom or NIndirectObject values. Each managed wrapper
			// passed in is kept alive with GC.KeepAlive until the native call returns, so it
			// cannot be finalized while its native memory is in use.
			NColorPipe ret = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(srcColorSpace);
			GC.KeepAlive(destColorSpace);
			return ret;
		}

		internal string RenderPatternRGB8(int flags, DictAtom resourceDict, RenderingIntent intent, Atom colorSpace, double[] color, IndirectObject patternObj, Atom patternAtom, double dpiX, double dpiY, XRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable) {
			// Image size, alpha, pixel data and colour table come back through out parameters; the
			// string return is passed on unchanged.
			string ret = ObjectUtils.RenderPatternRGB8(mIndirectObject, flags, resourceDict != null ? resourceDict.mAtom : new NAtom(), (int)intent, colorSpace != null ? colorSpace.mAtom : new NAtom(), color, patternObj != null ? patternObj.mIndirectObject : new NIndirectObject(), patternAtom != null ? patternAtom.mAtom : new NAtom(), dpiX, dpiY, rect.mRect, out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
			GC.KeepAlive(this);
			GC.KeepAlive(resourceDict);
			GC.KeepAlive(colorSpace);
			GC.KeepAlive(patternObj);
			GC.KeepAlive(patternAtom);
			GC.KeepAlive(rect);
			return ret;
		}

		internal string RenderShadingRGB8(int flags, DictAtom resourceDict, RenderingIntent intent, IndirectObject shadingObj, Atom shadingAtom, double dpiX, double dpiY, XRect rect, out int outWidth, out int outHeight, out bool outHasAlpha, out IntPtr outData, out IntPtr outTable, out int outTableMax, out bool outDeleteTable) {
			// Same as the pattern renderer, but takes a shading object or atom instead of a colour
			// space, colour and pattern.
			string ret = ObjectUtils.RenderShadingRGB8(mIndirectObject, flags, resourceDict != null ? resourceDict.mAtom : new NAtom(), (int)intent, shadingObj != null ? shadingObj.mIndirectObject : new NIndirectObject(), shadingAtom != null ? shadingAtom.mAtom : new NAtom(), dpiX, dpiY, rect.mRect, out outWidth, out outHeight, out outHasAlpha, out outData, out outTable, out outTableMax, out outDeleteTable);
			GC.KeepAlive(this);
			GC.KeepAlive(resourceDict);
			GC.KeepAlive(shadingObj);
			GC.KeepAlive(shadingAtom);
			GC.KeepAlive(rect);
			return ret;
		}

		internal void GetFontInfo(IndirectObject fontObj, Atom fontAtom, int flags, out int outFlags, out int outWeight, out string outName) {
			// Returns the font's flags, weight and name through out parameters.
			mIndirectObject.GetFontInfo(fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), flags, out outFlags, out outWeight, out outName);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
		}

		internal bool GetFontPropInt32(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, int type, int index, int flags, out int outV) {
			// Looks up one integer property of the font, selected by type and index; the bool
			// reports whether a value was produced.
			bool ret = fontDecoder.GetFontPropInt32(mIndirectObject, fontName, fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), type, index, flags, out outV);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return ret;
		}

		internal void ToFontChar(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, string text, out IntPtr outFontText, out int outLen) {
			// Converts text into font character codes; the result is a native buffer and its
			// length, returned through the out parameters.
			fontDecoder.ToFontChar(mIndirectObject, fontName, fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), text, text.Length, out outFontText, out outLen);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
		}

		internal int GetGlyph(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, uint fontCh, out char outCh, out string outStr, out bool outIsSpace, out IntPtr outPath) {
			// Looks up one font character code, returning its Unicode character, string, space
			// flag and outline path pointer.
			int ret = fontDecoder.GetGlyph(mIndirectObject, fontName, fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), fontCh, out outCh, out outStr, out outIsSpace, out outPath);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return ret;
		}

		internal int GetEmbeddedGlyphWidths(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, int flags, uint[] fontChIntervals, int intervalCount, ManagedDelegate callback) {
			// Widths for the given character intervals are delivered through the callback.
			int ret = fontDecoder.GetEmbeddedGlyphWidths(mIndirectObject, fontName, fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), flags, fontChIntervals, intervalCount, callback);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return ret;
		}

		internal int GetGlyphNames(NFontDecoder fontDecoder, byte[] fontName, IndirectObject fontObj, Atom fontAtom, uint firstCh, uint lastCh, ManagedDelegate callback) {
			// Glyph names for the character range firstCh to lastCh are delivered through the
			// callback.
			int ret = fontDecoder.GetGlyphNames(mIndirectObject, fontName, fontObj != null ? fontObj.mIndirectObject : new NIndirectObject(), fontAtom != null ? fontAtom.mAtom : new NAtom(), firstCh, lastCh, callback);
			GC.KeepAlive(this);
			GC.KeepAlive(fontObj);
			GC.KeepAlive(fontAtom);
			return ret;
		}
		internal string ReadDictAtom(PdfValidator validator, IntPtr data, uint length, ref uint pos, out DictAtom outDict)
		{
			IntPtr atom;
			// Parses one dictionary from raw bytes starting at pos, which is passed by reference
			// to the reader. The error string is returned; on error or a zero atom pointer outDict
			// is null, otherwise it wraps the native atom.
			string err = ObjectUtils.ReadFromStream(validator, kDict, mIndirectObject, ObjectMethod.ReadAtom, 0, data, length, ref pos, out atom);
			GC.KeepAlive(this);
			if (err != null || atom == IntPtr.Zero) {
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(atom)) as DictAtom;
			return null;
		}
		internal string ReadDictAtom(PdfValidator validator, IndirectObject[] objList, ref uint pos, out DictAtom outDict, out int outObjIndex) {
			// Same as the byte-buffer reader, but hands over the native pointers of the given
			// objects; outObjIndex comes back from the reader.
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; i++)
				ptrs[i] = objList[i].mIndirectObject.P;
			IntPtr atom;
			string err = ObjectUtils.ReadFromStream(validator, kDict, mIndirectObject, ObjectMethod.ReadAtom, 1, ptrs, ref pos, out atom, out outObjIndex);
			GC.KeepAlive(this);
			if (err != null || atom == IntPtr.Zero) {
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(atom)) as DictAtom;
			return null;
		}
		/// <summary>
		/// Adds 4 for passEI and 8 for skipOnly to the base mode. Example: base 2 with both set
		/// gives 2 | 4 | 8 = 14.
		/// </summary>
		private static int MakeReadImageFlags(int flags, bool passEI, bool skipOnly) {
			if (passEI)
				flags |= 4;
			if (skipOnly)
				flags |= 8;
			return flags;
		}
		internal string ReadPixMapOnProcessBI(PdfValidator validator, bool passEI, bool skipOnly, IntPtr data, uint length, ref uint pos, out PixMap outPixMap)
		{
			IntPtr ptr;
			// Reads an inline image from raw bytes using base mode 0; on success the native object
			// is wrapped as a PixMap with no soup.
			string err = ObjectUtils.ReadFromStream(validator, kBeginImage, mIndirectObject, ObjectMethod.ReadImageOnProcessBI, MakeReadImageFlags(0, passEI, skipOnly), data, length, ref pos, out ptr);
			GC.KeepAlive(this);
			if (err != null || ptr == IntPtr.Zero) {
				outPixMap = null;
				return err;
			}
			outPixMap = IndirectObjectFactory.Create(new NIndirectObject(ptr), null) as PixMap;
			return null;
		}
		internal string ReadDictOnProcessBI(PdfValidator validator, bool passEI, IntPtr data, uint length, ref uint pos, out DictAtom outDict)
		{
			IntPtr atom;
			// Reads the inline image's dictionary instead of the image, using base mode 1 with
			// skipOnly always off.
			string err = ObjectUtils.ReadFromStream(validator, kBeginImageOpMap, mIndirectObject, ObjectMethod.ReadImageOnProcessBI, MakeReadImageFlags(1, passEI, false), data, length, ref pos, out atom);
			GC.KeepAlive(this);
			if (err != null || atom == IntPtr.Zero) {
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(atom)) as DictAtom;
			return null;
		}
		internal string ReadPixMapOnProcessBI(PdfValidator validator, bool passEI, bool skipOnly, IndirectObject[] objList, ref uint pos, out PixMap outPixMap, out int outObjIndex) {
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; i++)
				ptrs[i] = objList[i].mIndirectObject.P;
			IntPtr ptr;
			// Object-list form of the image reader, using base mode 2.
			string err = ObjectUtils.ReadFromStream(validator, kBeginImage, mIndirectObject, ObjectMethod.ReadImageOnProcessBI, MakeReadImageFlags(2, passEI, skipOnly), ptrs, ref pos, out ptr, out outObjIndex);
			if (err != null || ptr == IntPtr.Zero) {
				outPixMap = null;
				return err;
			}
			outPixMap = IndirectObjectFactory.Create(new NIndirectObject(ptr), null) as PixMap;
			return null;
		}
		internal string ReadDictOnProcessBI(PdfValidator validator, bool passEI, IndirectObject[] objList, ref uint pos, out DictAtom outDict, out int outObjIndex) {
			IntPtr[] ptrs = new IntPtr[objList.Length];
			for (int i = 0; i < objList.Length; i++)
				ptrs[i] = objList[i].mIndirectObject.P;
			IntPtr atom;
			// Object-list form of the dictionary reader, using base mode 3.
			string err = ObjectUtils.ReadFromStream(validator, kBeginImageOpMap, mIndirectObject, ObjectMethod.ReadImageOnProcessBI, MakeReadImageFlags(3, passEI, false), ptrs, ref pos, out atom, out outObjIndex);
			if (err != null || atom == IntPtr.Zero) {
				outDict = null;
				return err;
			}
			outDict = Atom.CreateFromIntPtr(new NAtom(atom)) as DictAtom;
			return null;
		}
		#endregion
	}
}
