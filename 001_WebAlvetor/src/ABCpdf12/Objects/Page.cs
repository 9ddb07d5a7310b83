using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using pdf = WebAlvetor.ABCpdf14;
using cms = WebAlvetor.ABCpdf14.Internal;
using ati = WebAlvetor.ABCpdf12.Atoms;
using wU = WebAlvetor.ABCpdf14.Internal.Utilities;

namespace WebAlvetor.ABCpdf12.Objects {

	/// <summary>
	/// This describes the page in detail.
	/// </summary>
	[CategoryAttribute("Component"), Description("A visible page within the document.")]

	public class Page : IndirectObject, IEquatable<Page> {

		#region Variables

		/// <summary>
		/// Cached box wrappers, created lazily by the box getters and disposed in Dispose; each is
		/// reused across calls so one XRect instance per box is handed out.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mMediaBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mCropBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mTrimBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mArtBox;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal XRect mBleedBox;

		#endregion
		#region Constructor

		/// <summary>
		/// A Page only wraps an existing native indirect object; it is never created directly by
		/// callers outside the assembly.
		/// </summary>
		internal Page(cms.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

		#endregion
		#region Overides

		/// <summary>
		///  Test whether the two Pages are the same.
		/// </summary>
		/// <param name="other">The other Page this one is being compared to.</param>
		[CategoryAttribute("Settings"), Description("Test whether the two Pages are the same.")]
		public bool Equals(Page other) { return base.Equals((IndirectObject)other); }
		#endregion
		#region Properties
		/// <summary>
		/// The parent of this page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("The parent of this page.")]
		public Pages Parent { 
			get {
				// The parent ID is read from the native object; when the page has no object soup
				// there is nothing to look it up in, so the result is null rather than an
				// exception.
				return mObjects == null ? null : mObjects[cms.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(cms.ObjectMethod.Parent, 0))] as Pages;
			}
		}
		/// <summary>
		/// The number of degrees to rotate the page before display. Should
		/// be a multiple of 90.
		/// </summary>
		[CategoryAttribute("Settings"), Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation { get { return cms.XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(cms.ObjectMethod.Rotate, 0)); }
			set { 
				// GC.KeepAlive stops the wrapper from being finalized while the native call is
				// still using mIndirectObject.
				mIndirectObject.set_PropInt32(cms.ObjectMethod.Rotate, 0, value); 
				GC.KeepAlive(this);
			}
		}
		/// <summary>
		/// The page number (one is the first page).
		/// </summary>
		[CategoryAttribute("Settings"), Description("The page number (one is the first page).")]
		public int PageNumber {
			get { 
				// A detached page has no Doc, so the page number is reported as zero rather than a
				// real one-based position.
				Doc d = Doc; return d == null ? 0 : cms.XUtils.KeepAlive(d, d.mDoc.GetPageNumberByID(ID));
			}
		}
		#endregion
		#region Methods

		/// <summary>
		/// Detaches a content stream from the page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer) { if(layer != null) Doc.SetInfo(ID, am.bkj(1512978031), layer.ID); }

		/// <summary>
		/// Gets all the named separations referenced by the page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations() {
			// The separation names come back as one escaped string and are split into an array
			// here; an empty string gives no names.
			var data = cms.XUtils.KeepAlive(this, mIndirectObject.get_PropString(cms.ObjectMethod.Separations, 0));
			return wU.UnescapeStringToStringArray(data, am.bkj(1512964991));
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			// Layers come back as a list of object IDs, which are resolved against this page's
			// object soup.
			var data = cms.XUtils.KeepAlive(this, mIndirectObject.get_PropString(cms.ObjectMethod.Layers, 0));
			return StreamObject.MakeArray(wU.StringToIntArray(data), mObjects);
		}
		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			var data = cms.XUtils.KeepAlive(this, mIndirectObject.get_PropString(cms.ObjectMethod.Annotations, 0));
			return Annotation.MakeArray(wU.StringToIntArray(data), mObjects);
		}

		/// <summary>
		/// Gets the decompressed content data from the page.
		/// </summary>
		[CategoryAttribute("Settings"), Description("Gets the decompressed content data from the page.")]
		public byte[] GetContentData() { return GetContentData(null); }
		/// <summary>
		/// Concatenates the decompressed data of the given streams, or of the page's own layers
		/// when contents is null, putting one space byte between neighbours so tokens at a stream
		/// boundary do not run together.
		/// </summary>
		internal byte[] GetContentData(StreamObject[] contents) {
			if(contents == null) contents = GetLayers();
			// With no streams the result is an empty array, which also keeps the size arithmetic
			// below from going negative.
			if(contents.Length == 0) return new byte[0];
			int pos, i, size = 0;
			byte[] buffer;
			for(i = 0; i < contents.Length; i++) {
				StreamObject stream = contents[i];
				// A null entry means a layer ID that did not resolve to a stream; that is treated
				// as an error rather than skipped, so the sizes stay in step with the copy pass.
				if(stream == null) throw new Exception(am.bkj(1513025042));
				// Passing a null buffer only measures the decompressed length, so the result array
				// can be sized exactly before copying.
				size += stream.CopyDecompressedData(null, 0, int.MaxValue);
			}
			pos = 0;
			// One separator per gap: three streams of 10, 20 and 5 bytes give 35 + 2 = 37 bytes.
			buffer = new byte[size + contents.Length - 1];
			for(i = 0; i < contents.Length; i++) {
				if(i > 0) buffer[pos++] = 32;
				pos += contents[i].CopyDecompressedData(buffer, pos, int.MaxValue);
			}
			return buffer;
		}
		
		// extract the lengths of the constituent streams that 'flatten up'
		internal int[] GetContentDataLengths(StreamObject[] contents) {
			// The lengths line up index for index with GetContentData's streams, but they leave
			// out the single space byte added between each pair.
			if(contents == null) contents = GetLayers();
			var length = new int[contents.Length];
			for(int i = 0; i < contents.Length; i++) {
				StreamObject stream = contents[i];
				if(stream == null) throw new Exception(am.bkj(1513025042));
				length[i] = stream.CopyDecompressedData(null, 0, int.MaxValue);
			}
			return length;
		}

		internal StreamObject SetContentData(byte[] buffer, bool compress) { return SetContentData(buffer, 0, buffer.Length, compress); }
		/// <summary>
		/// Replaces the page content with one stream holding the given bytes, and returns that
		/// stream.
		/// </summary>
		internal StreamObject SetContentData(byte[] buffer, int index, int count, bool compress) {
			Doc doc = Doc; if(doc == null) throw new NullReferenceException(am.bkj(1513025472));
			StreamObject stream = new StreamObject((ObjectSoup)null);
			// The new stream starts outside any object soup so that it can be thrown away cheaply
			// if it matches the existing content.
			stream.SetData(buffer, index, count, true);
			if(compress) stream.CompressFlate();
			var layers = GetLayers();
			// If the page already has a single layer with identical encoded bytes and the same
			// compression, the old stream is kept. This avoids adding an unused object and leaves
			// the page unchanged.
			if(layers.Length == 1 && layers[0].Length == stream.Length) {
				StreamObject old = layers[0];
				CompressionType[] compressions = old.Compressions;
				// The comparison is only valid when both streams were encoded the same way: Flate
				// alone when compressing, no filters otherwise.
				if(compress ? compressions.Length == 1 && compressions[0] == CompressionType.Flate : compressions.Length == 0) {
					byte[] a = stream.GetData(true), b = old.GetData(true);
					if(cms.ByteArrayComparer.StaticEquals(a, b)) {
						stream.Dispose();
						return old;
					}
				}
			}
			// The stream is added to the soup only once it is known to be needed, and only then is
			// it referenced from the page.
			doc.ObjectSoup.Add(stream);
			ati.ArrayAtom contents = ati.Atom.GetItem(Atom, am.bkj(1512994790)) as ati.ArrayAtom;
			if(contents == null) contents = (ati.ArrayAtom)ati.Atom.SetItem(Atom, am.bkj(1512994790), new ati.ArrayAtom());
			// Any earlier content references are dropped, so the page is left with exactly one
			// content stream.
			contents.Clear();
			contents.Add(new ati.RefAtom(stream));
			return stream;
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations){ // throws PDFException
			Recolor(newSpace, convertAnnotations, false, out var ids);
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) { // throws PDFException
			Recolor(newSpace, convertAnnotations, true, out var ids);
			recoloredPixMaps = PixMap.MakeArray(ids, mObjects);
		}

		/// <summary>
		/// A shared worker for both public Recolor overloads. The pixmap IDs are only asked for,
		/// and filled in, when getRecoloredPixMapIDs is set; otherwise the out value is null.
		/// </summary>
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) { // throws PDFException
			if(mObjects == null) throw pdf.PDFException.Create(am.bkj(1512978040));
			int id;
			// The target color space must belong to this document's object soup before the native
			// operation can refer to it by ID.
			if(!mObjects.Contains(newSpace)) id = mObjects.Add(newSpace);
			else id = newSpace.ID;
			int flags = pdf.Operations.RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			string pageRange = pdf.Operations.RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string res = mIndirectObject.InvokeMethod(cms.ObjectMethod.Recolor, id, flags, pageRange);
			GC.KeepAlive(this);
			// The non-short-circuit & is harmless here, because both operands are plain booleans
			// with no side effects.
			if(res != null & getRecoloredPixMapIDs) recoloredPixMapIDs = wU.StringToIntArray(res);
			else recoloredPixMapIDs = null;
		}
		/// <summary>
		/// Makes any inline images into external images.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations) { // throws PDFException
			DeInline(convertAnnotations, false, out int[] arr);
		}

		/// <summary>
		/// Makes any inline images into external images. Return the extracted images.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) { // throws PDFException
			DeInline(convertAnnotations, true, out int[] arr);
			detachedPixMaps = PixMap.MakeArray(arr, mObjects);
		}

		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) { // throws PDFException
			if(mObjects == null) throw pdf.PDFException.Create(am.bkj(1512978040));
			// Bit 0 selects annotation conversion. The high bit asks the native call to return the
			// IDs of the externalized images.
			int flags = (convertAnnotations ? 1 : 0) | (getExternalizedPixMapIDs ? 0x1000000 : 0);
			string res = mIndirectObject.InvokeMethod(cms.ObjectMethod.ExternalizeInlineImages, 0, flags, null);
			GC.KeepAlive(this);
			if(res != null & getExternalizedPixMapIDs) externalizedPixMapIDs = wU.StringToIntArray(res);
			else externalizedPixMapIDs = null;
		}
		/// <summary>
		/// Replaces the content stream of a page containing text
		/// to one containing glyph outlines.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText() {
			if(mObjects == null) throw pdf.PDFException.Create(am.bkj(1512978040));
			mIndirectObject.InvokeMethod(cms.ObjectMethod.VectorizeText, 0, 0x1, null);
			GC.KeepAlive(this);
		}

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}

		/// <summary>
		///  The format for a page text extraction
		/// </summary>
		public enum TextType {
			/// <summary>Convert to Text</summary>
			Text,
			/// <summary>Convert to Raw Text as it appears in the Content Stream</summary>
			RawText,
			/// <summary>Convert to SVG</summary>
			Svg,
			/// <summary>Convert to the Open Table SVG-style format</summary>
			SvgPlus,
			/// <summary>Convert to a version of the Open Table SVG-style format that differs from Svg+ in certain details </summary>
			SvgPlus2
		};

		/// <overloads>
		/// <summary>
		/// Gets text from a page (optionally including Annotations) in Plain Text,
		/// Raw Plain Text, Scaler Vector Graphics (SVG), Open Table PDF to SVG +
		/// or a variant of our format that we'll call SVG++.
		/// </summary>
		/// <include file='_AdditionalText.xml' path='body/element[@name="testdata"]/comments' />
		/// </overloads>
		[CategoryAttribute("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations) {
			return GetText(type, new cms.PageTextParams(includeAnnotations, true, true, true, true), null);
		}
		/// <summary>
		/// Gets text from a page (optionally including Annotations) in Plain Text,
		/// Raw Plain Text, Scaler Vector Graphics (SVG), Open Table PDF to SVG +
		/// or a variant of our format that we'll call SVG++.
		/// </summary>
		/// <param name="includePaths">When <b>true</b> vector art will be included in the output.</param>
		/// <param name="includeText">When <b>true</b>  text will be included in the output.</param>
		/// <param name="includeImages">When <b>true</b>  images will be included in the output.</param>
		/// <param name="includeColors">When <b>true</b>  color operators will be included in the output.</param>
		/// <include file='_AdditionalText.xml' path='body/element[@name="testdata"]/comments' />
		[CategoryAttribute("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) {
			return GetText(type, new cms.PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
		}
		/// <summary>
		/// Gets text from a page (optionally including Annotations) in Plain Text,
		/// Raw Plain Text, Scaler Vector Graphics (SVG), Open Table PDF to SVG +
		/// or a variant of our format that we'll call SVG++.
		/// </summary>
		/// <param name="includePaths">When <b>true</b> vector art will be included in the output.</param>
		/// <param name="includeText">When <b>true</b>  text will be included in the output.</param>
		/// <param name="includeImages">When <b>true</b>  images will be included in the output.</param>
		/// <param name="includeColors">When <b>true</b>  color operators will be included in the output.</param>
		/// <param name="useMinimumLineWidth">When <b>true</b> Lines with a thickness so small as to be invisible will be converted to a very thin line. </param> 
		/// <param name="autoRotate">When <b>true</b> content that is rotated so that it appears level will be rotated level rather than reflecting its original angle.</param> 
		/// <include file='_AdditionalText.xml' path='body/element[@name="testdata"]/comments' />
		[CategoryAttribute("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) {
			var pageTextOptions = new cms.PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate);
			return GetText(type, pageTextOptions, null);
		}
		/// <summary>
		/// Gets text from a selected Layer of a page (optionally including Annotations) in Plain Text,
		/// Raw Plain Text, Scaler Vector Graphics (SVG), Open Table PDF to SVG +
		/// or a variant of our format that we'll call SVG++.
		/// </summary>
		/// <param name="includePaths">When <b>true</b> vector art will be included in the output.</param>
		/// <param name="includeText">When <b>true</b>  text will be included in the output.</param>
		/// <param name="includeImages">When <b>true</b>  images will be included in the output.</param>
		/// <param name="includeColors">When <b>true</b>  color operators will be included in the output.</param>
		/// <include file='_AdditionalText.xml' path='body/element[@name="testdata"]/comments' />
		[CategoryAttribute("Operation"), Description("Extract content from selected layers of the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers){
			return GetText(type, new cms.PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}
		/// <summary>
		/// Builds a PDF array of references to the given layers, in the form stored in the page's
		/// content entry; a null layers array gives an empty array.
		/// </summary>
		internal static string LayersToContents(Layer[] layers) {
			using(var a = new ati.ArrayAtom()) {
				if(layers != null) foreach(Layer layer in layers) a.Add(new ati.RefAtom(layer));
                return a.ToString();
			}
		}
		/// <summary>
		/// When contents is supplied, the page's content entry is swapped temporarily so only those
		/// layers are extracted, and the original is put back in finally even if extraction throws.
		/// </summary>
		internal string GetText(TextType type, cms.PageTextParams textParams, string contents) {
			Doc d = Doc; if(d == null) throw new NullReferenceException(am.bkj(1512977960)); 
			string content = null;
			try {
				if(contents !=null) {
					content = d.GetInfo(ID, am.bkj(1512977936));
					d.SetInfo(ID, am.bkj(1512977936), contents);
				}
				int flags = textParams.Flags; string s = string.Empty;
				switch(type) {
					// Plain text extraction goes through the document's current page, so this page
					// is made current for it; only the annotation flag is passed on and the other
					// options are ignored.
					case TextType.Text: { int page = d.Page; d.Page = ID; try { s = Operations.TextOperation.GetPageText(d, textParams.IncludeAnnotations); } finally { d.Page = page; } break; }
					case TextType.RawText: s = mIndirectObject.get_PropString(cms.ObjectMethod.ContentAsText, flags); break;
					case TextType.Svg: s = mIndirectObject.get_PropString(cms.ObjectMethod.ContentAsSvg, flags); break;
					case TextType.SvgPlus: s = mIndirectObject.get_PropString(cms.ObjectMethod.ContentAsSvgPlus, flags); break;
					case TextType.SvgPlus2: s = mIndirectObject.get_PropString(cms.ObjectMethod.ContentAsSvgPlus2, flags); break;
				}
				GC.KeepAlive(this);
				return s;
			} finally {
				// Restoration only happens when an original value was read. With contents null,
				// nothing was swapped, so nothing is written back.
				if(content != null) d.SetInfo(ID, am.bkj(1512977936), content);
			}
		}
		internal string GetText(string type) {
			TextType textType = TextType.Text;
			GetTextType(type, ref textType);
			return GetText(textType, true);
		}
		/// <summary>
		/// Returns false and leaves textType unchanged for a null or empty name, so callers keep
		/// their default of TextType.Text.
		/// </summary>
		internal static bool GetTextType(string type, ref TextType textType) {
			if(string.IsNullOrEmpty(type)) return false;
			// The name is normalized before being parsed as a TextType member.
			type = type.Replace(am.bkj(1512978400), am.bkj(1512978424));
			return wU.TryParseEnum<TextType>(type, null, ref textType);
		}

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force) { return Flatten(force, true); }
		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress) {
			// The document's current page is saved and restored in finally, because the one-click
			// path moves it to this page.
			Doc doc = Doc;
			int current = doc.Page;
			try {

				// test if one click will do it
				if(!force) {
					// The non-forced path flattens through the document's current page; the forced
					// path merges the layers directly here.
					doc.Page = ID;
					doc.Flatten();
				}

				// if not, then try and do it here
				if(force) FlattenLayers(true, compress);
				
			} catch(Exception ex) {
				// Any failure is rethrown as a PDFException that names the page ID and keeps the
				// original as the inner exception.
				throw pdf.PDFException.Create(am.bkj(1513025461) + ID + am.bkj(1512971238), ex);
			} finally {
				doc.Page = current;
			}
			// Success means the page now reports at most one content stream.
			return doc.GetInfoInt(ID, am.bkj(1512978423)) <= 1;
		}

		/// <summary>
		/// Without force, flattening is abandoned, and null returned, if any layer of a multi-layer
		/// page carries a dictionary key outside a small accepted set. Only these known keys are
		/// judged safe to lose when streams are merged.
		/// </summary>
		private StreamObject FlattenLayers(bool force, bool compress) {
			Doc doc = Doc;
			StreamObject content = null;
			StreamObject[] contents = GetLayers();
			if(!force) {
				if(contents.Length > 1) {
					foreach(StreamObject layer in contents) {
						foreach(string s in ((ati.DictAtom)layer.Atom).Keys) {
							// A null key is treated like an unknown one, so the merge is refused.
							if(s == null) return null;
							switch(s.Length) {
								case 6:
									if(s[0] == 'F') { if(s == am.bkj(1513010856)) continue; }
									else if(s[0] == 'L') { if(s == am.bkj(1512997131)) continue; }
									return null;
								case 11: if(s == am.bkj(1513018863)) continue; return null;
								case 1: if(s == am.bkj(1512980394)) continue; return null;
								case 7: if(s == am.bkj(1513018877)) continue; return null;
								case 12: if(s == am.bkj(1513018831)) continue; return null;
								case 2: if(s == am.bkj(1513018834)) continue; return null;
								default: return null;
							}							
						}
					}						
				}
			}

			// flatten if forced or up for inspection
			if(contents.Length == 1) {
					// A single layer is reused as it is; only compression may be added below.
					content = contents[0];
			} else {
				// Several layers are merged through GetContentData, so the space separators keep
				// adjacent operators apart, and the page then points at the one new stream.
				byte[] buffer = GetContentData();
				content = new StreamObject(doc.ObjectSoup, buffer);
				ati.ArrayAtom arrayAtom = new ati.ArrayAtom();
				arrayAtom.Add(new ati.RefAtom(content));
				ati.Atom.SetItem(Atom, am.bkj(1512994790), arrayAtom);
			}
			// return the result
			if(compress && content != null && !content.Compressed) content.CompressFlate();
			return content;
		}

        /// <summary>
        /// Get all the resources of a named type, optionally including any used by referenced objects.
        /// </summary>
        [CategoryAttribute("Operation"), Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public ISet<ati.Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			// The skip set records visited object IDs so shared or cyclic resources are only
			// walked once; callers may pass their own set to carry this across calls.
			if(skip == null) skip = new SortedSet<int>();
			ISet<ati.Atom> set = new HashSet<ati.Atom>();
			GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set, null);
			return set;
		}

        /// <summary>
        /// Get all the resources of a named type, optionally including any used by referenced objects.
        /// </summary>
        [CategoryAttribute("Operation"), Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
        public IList<ati.DictAtom> GetResourceDictsByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			if(skip == null) skip = new SortedSet<int>();
			List<ati.DictAtom> set = new List<ati.DictAtom>();
			GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set);
			return set;
		}

        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [CategoryAttribute("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, ati.Atom> GetResourceMap(int id, string type){
			ISet<int> skip = new SortedSet<int>();
			IDictionary<string, ati.Atom> map = new Dictionary<string, ati.Atom>();
			// Only inherited parent resources are followed here, not annotations, XObjects or
			// patterns.
			GetResourcesByType(id, type, false, false, false, true, skip, null, map);
			return map;
		}

        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [CategoryAttribute("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, ati.Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<ati.Atom> set) {
			if(skip == null) skip = new SortedSet<int>();
			IDictionary<string, ati.Atom> map = new Dictionary<string, ati.Atom>();
			GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
			return map;
		}
		/// <summary>
		/// Makes a FormXObject out of the page.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject() {
			// The form's bounding box comes from the document's current crop box, not from this
			// page, so the current page should be this one when calling.
			var buffer = GetContentData();
			var sub = new FormXObject(Doc.ObjectSoup);
			sub.BBox = Doc.CropBox;
			var value = ati.Atom.GetItem(Atom, am.bkj(1512976504));
			// The resource entry is cloned so the form does not share a mutable atom with the
			// page.
			if(value != null) ati.Atom.SetItem(sub.Atom, am.bkj(1512976504), value.Clone());
			sub.SetData(buffer);
			sub.CompressFlate();
			return sub;
		}
		/// <summary>
		/// Removes all FormXObjects from the page by embedding them into the content.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force) { return StampFormXObjects(force, int.MaxValue); }
		/// <summary>
		/// Removes all FormXObjects from the page by embedding them into the content.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force, int levels) {
			// Each pass inlines the form XObjects drawn directly by the page, so nested forms come
			// up one level per pass; levels limits the passes and int.MaxValue runs until none are
			// left.
			Doc doc = Doc; Page page = this;
			bool strict = true;
			int oc = 0;
			ati.ArrayAtom content = null;
			StreamObject base_ = null;
			for(int i = 0; i < levels; i++) {
				// A hard stop after about a thousand passes guards against forms that refer to
				// each other in a cycle.
				if(i > 1000) { if(strict) throw new Exception(am.bkj(1512978293)); else return oc; }
				IDictionary<string, ati.Atom> set = page.GetResourceMap(page.ID, am.bkj(1512967730));
				IDictionary<string, FormXObject> dict = new Dictionary<string, FormXObject>();
				foreach(var pair in set) {
					FormXObject form = page.ResolveObj(pair.Value) as FormXObject;
					if(form == null) continue;
					// Forms with a particular info value are skipped unless force is set.
					if(doc.GetInfo(form.ID, am.bkj(1512978217)) != am.bkj(1512978233) || force) dict.Add(pair.Key, form);
				}
				if(dict.Count <= 0) break;
				Dictionary<string, ati.ArrayAtom> arrayAtoms = new Dictionary<string, ati.ArrayAtom>();
				var list = new List<string>();
				foreach(var pair in dict) {
					FormXObject form = pair.Value;
					string oldKey = pair.Key;
					if(!form.Decompress()) { if(strict) throw new Exception(am.bkj(1512978189)); else continue ; }
					var bbox = form.BBox;
					var transform = form.Matrix;
					// Each form's content is wrapped in a prefix and suffix built from its bbox
					// and, when it has one, its matrix, so the inlined operators keep the form's
					// clipping and coordinate space.
					string marker = string.Format(
						transform == null ? am.bkj(1512977629) : am.bkj(1512977658),
						ati.NumAtom.Encode(bbox.Left), ati.NumAtom.Encode(bbox.Bottom), 
						ati.NumAtom.Encode(bbox.Width), ati.NumAtom.Encode(bbox.Height), 
						transform == null ? string.Empty : transform.ToString()
					), endMarker = am.bkj(1512977597);
					int l1 = marker.Length, l3 = form.Length, l2 = endMarker.Length;
					var bytes = new byte[l1 + l3 + l2];
					cms.ObjectUtils.CopyContentStreamToBytes(marker, 0, bytes, 0, l1);
					form.CopyDataTo(0, bytes, l1, l3);
					cms.ObjectUtils.CopyContentStreamToBytes(endMarker, 0, bytes, l1 + l3, l2);
					// The form is compressed again after its decompressed bytes have been copied
					// out.
					form.CompressFlate();
					ati.ArrayAtom a = ati.ArrayAtom.FromContentStream(bytes);
					foreach(var type in new string[] { am.bkj(1512977546), am.bkj(1512977562), am.bkj(1512979390), am.bkj(1512977515), am.bkj(1512967730), am.bkj(1512967825) }) {
						var forms = form.GetResourceMap(type);
						foreach(var pairX in forms) {
							var key = am.bkj(1512977509) + type + am.bkj(1512976466);
							var from = pairX.Key;
							string to = null;
							int count = 0;
							while(true) {
								// Resource names that clash on the page are renamed by replacing
								// trailing digits with a counter: for example F12 becomes F1, then
								// F2 and so on, until a free name or one already bound to the same
								// object is found.
								var alpha = from.TrimEnd('1','2','3','4','5','6','7','8','9','0');
								to = count == 0 ? from : alpha + count.ToString();
								string value = doc.GetInfo(page.ID, key + to);
								if(value == pairX.Value.ToString()) break;
								if(value == string.Empty) {
									// A candidate that is free on the page but still used inside
									// this form would clash when renaming within the form, so it
									// is skipped.
									if(to != from && forms.ContainsKey(to)) {
										count++;
										continue;
									} else {
										doc.SetInfo(page.ID, key + to, pairX.Value.ToString());
										break;
									}
								}
								count++;
							}
							if(to != from) {
								IList<Tuple<string, int>> instances = null;
								// l is the offset of the name operand from its operator: one
								// before the operator for most operators, two before for the type
								// that sets it to -2.
								int l = -1;
								if(type == am.bkj(1512977562)) instances = ati.OpAtom.Find(a, am.bkj(1512966154), am.bkj(1512966147));
								else if(type == am.bkj(1512967730)) instances = ati.OpAtom.Find(a, am.bkj(1512966638));
								else if(type == am.bkj(1512977546)) instances = ati.OpAtom.Find(a, am.bkj(1512966168));
								else if(type == am.bkj(1512977515)) instances = ati.OpAtom.Find(a, am.bkj(1512966594));
								else if(type == am.bkj(1512967825)) { instances = ati.OpAtom.Find(a, am.bkj(1512966547)); l = -2; }
								else if(type == am.bkj(1512979390)) instances = ati.OpAtom.Find(a, am.bkj(1512967913), am.bkj(1512967911));
								foreach(var tuple in instances) {
									int index = tuple.Item2 + l;
									ati.NameAtom na = index < 0 ? null : a[index] as ati.NameAtom;
									if(na != null && na.Text == from) na.Text = to;
								}
							}
						}
					}
					list.Add(oldKey); 
					arrayAtoms[oldKey] = a;
				}
				// The page content is flattened and parsed only once, on the first pass that has
				// something to inline; later passes reuse the parsed array.
				if(content == null) {
					if(!page.Flatten(true, false)) { if(strict) throw new Exception(am.bkj(1512977480)); else return oc; }
					var contents = page.GetLayers();
					// Inlining needs a single base stream to splice into; more than one after
					// flattening is an error.
					if(contents.Length > 1) { if(strict) throw new Exception(am.bkj(1512977419)); else return oc; }
					base_ = contents.Length == 0 ? null : contents[0];
					if(base_ != null && !base_.Decompress()) { if(strict) throw new Exception(am.bkj(1512977908)); else return oc; }
					content = base_ != null ? ati.ArrayAtom.FromContentStream(base_.GetData()) : new ati.ArrayAtom();
				}
				bool contentChanged = false;
				var list1 = ati.OpAtom.Find(content, am.bkj(1512966638));
				// The matches are walked from last to first so that the indices of earlier ones
				// stay valid when each name-and-operator pair is replaced by a longer sequence.
				for(int j = list1.Count -1; j >= 0; j--) {
					int index = list1[j].Item2 - 1;
					ati.NameAtom na = index < 0 ? null : content[index] as ati.NameAtom;
					if(na != null) {
						ati.ArrayAtom replacement = null; arrayAtoms.TryGetValue(na.Text, out replacement);
						if(replacement != null) { content.RemoveRange(index, 2); content.InsertRange(index, replacement); contentChanged = true; }
					}
				}
				if(contentChanged) {
					var buffer = content.GetData();
					base_.ClearData();
					// The first and last bytes of the array's serialized form are dropped, because
					// they are the array delimiters and not content.
					base_.SetData(buffer, 1, buffer.Length - 2);
				}
				if(base_ != null) base_.CompressFlate();
				// The page's resource entries for the inlined forms are cleared so the forms are
				// no longer referenced from the page.
				foreach(var s in list) doc.SetInfo(page.ID, am.bkj(1512977829) + s + am.bkj(1512967593), string.Empty);
				oc += list.Count;
				foreach(var v in arrayAtoms.Values) v.Dispose();
				arrayAtoms = null;
			}
			content?.Dispose(); 
			content = null;
			return oc;
		}

		/// <summary>
		/// Add a particular type of resource.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) {
			return AddResourceInternal(this, resource, am.bkj(1512977173), type, name);
		}

		/// <summary>
		/// Add a content layer to the top of the page.
		/// </summary>
		[CategoryAttribute("Operation"), Description("Add a content layer to the top of the page.")]
		public void AddLayer(StreamObject layer) {
			// The current last layer is re-added first, then the new one, so the new layer ends up
			// above the existing content.
			int ix = Doc.GetInfoInt(ID, am.bkj(1512978329)); var last = ix != 0 ? Doc.ObjectSoup[ix] as StreamObject : null;
			if(last != null) Doc.SetInfo(ID, am.bkj(1512977793), last.ID.ToString());
			Doc.SetInfo(ID, am.bkj(1512977793), layer.ID.ToString());
		}
		/// <summary>
		/// Returns a bitmap of the page containing the specified <b>Layers</b> rendered at the current
		/// <b>Rendering.DotsPerInch</b>.
		/// </summary>
		public Bitmap GetBitmap(Layer[] layers) {
			Doc d = Doc; if(d == null) throw new NullReferenceException(am.bkj(1512977768));
			// With no layers there is nothing to draw, so null is returned.
			if(layers == null || layers.Length == 0) return null;
			// The document's rect, its auto-rotate setting and the page contents are saved,
			// because rendering is driven through document state that the finally block must put
			// back.
			string rectOld = d.Rect.String;
			bool autoRotateOld = d.Rendering.AutoRotate;
			string contents = d.GetInfo(ID, am.bkj(1512977936));
			try {
				XRect r = null; ati.ArrayAtom a = new ati.ArrayAtom();
				foreach(Layer l in layers) {
					if(r == null) r = l.Rect; else r.Union(l.Rect);
					a.Add(new ati.RefAtom(l));
				}
				// Size in pixels is points times DPI over 72: a 144 pt wide rect at 150 dpi is 300
				// px.
				double w = r.Width * d.Rendering.DotsPerInchX / 72, h = r.Height * d.Rendering.DotsPerInchY / 72;
				if(w <= 0 || h <= 0) return null;
				d.Rect.String = r.String; 
				d.SetInfo(ID, am.bkj(1512977936), a.ToString());
				return d.Rendering.GetBitmap();
			} finally {
				d.SetInfo(ID, am.bkj(1512977936), contents);
				d.Rect.String = rectOld;
				d.Rendering.AutoRotate = autoRotateOld;
			}
		}
		/// <summary>
		/// The two color space atoms are kept alive as well as the page, since only their native
		/// handles are passed to the pipe map.
		/// </summary>
		internal cms.NColorPipe GetColorPipe(cms.NColorPipeMap pipeMap, string inParams, ati.Atom srcColorSpace, ati.Atom destColorSpace) {
			var ret = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(srcColorSpace);
			GC.KeepAlive(destColorSpace);
			return ret;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The MediaBox for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The MediaBox for the page.")]
		public XRect MediaBox {
			get {
				// A page with no Doc reads its box straight from the native object into a private
				// XRect; null means the box is absent.
				if(Doc == null) {
					if(mMediaBox == null) mMediaBox = new XRect();
					if(!mIndirectObject.get_MediaBox(mMediaBox.mRect)) return null;
					GC.KeepAlive(this);
					return mMediaBox;
				}
				// With a Doc, the XRect is bound to the document through a synchronizer, so edits
				// to it are written back to the document.
				if(mMediaBox == null) mMediaBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977757), am.bkj(1512977709)));
				return mMediaBox.UpdateXRectFromDoc();
			}
			set {
				_ = value ?? throw new NullReferenceException();
				// Reading the getter first makes sure the synchronized mMediaBox exists before it
				// is updated.
				XRect rect = MediaBox; // guarantee setter
				mMediaBox.UpdateDocFromXRect(value);
			}
		}
		/// <summary>
		/// The CropBox for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The CropBox for the page.")]
		public XRect CropBox {
			get {
				if(Doc == null) {
					if(mCropBox == null) mCropBox = new XRect();
					if(!mIndirectObject.get_CropBox(mCropBox.mRect)) return null;
					GC.KeepAlive(this);
					return mCropBox;
				}
				if(mCropBox == null) mCropBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977727), am.bkj(1512977709)));
				return mCropBox.UpdateXRectFromDoc();
			}
			set {
				_ = value ?? throw new NullReferenceException();
				XRect rect = CropBox; // guarantee setter
				mCropBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The TrimBox for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The TrimBox for the page.")]
		public XRect TrimBox {
			get {
				if(Doc == null) {
					if(mTrimBox == null) mTrimBox = new XRect();
					if(!mIndirectObject.get_TrimBox(mTrimBox.mRect)) return null;
					GC.KeepAlive(this);
					return mTrimBox;
				}
				if(mTrimBox == null) mTrimBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977678), null));
				return mTrimBox.UpdateXRectFromDoc();
			}
			// Unlike MediaBox and CropBox there is no null check here, so a null value reaches
			// UpdateDocFromXRect.
			set { XRect rect = TrimBox; mTrimBox.UpdateDocFromXRect(value); }
		}
		/// <summary>
		/// The ArtBox for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The ArtBox for the page.")]
		public XRect ArtBox {
			get {
				if(Doc == null) {
					if(mArtBox == null) mArtBox = new XRect();
					if(!mIndirectObject.get_ArtBox(mArtBox.mRect)) return null;
					GC.KeepAlive(this);
					return mArtBox;
				}
				if(mArtBox == null) mArtBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977689), null));
				return mArtBox.UpdateXRectFromDoc();
			}
			set { XRect rect = ArtBox; mArtBox.UpdateDocFromXRect(value); }
		}
		/// <summary>
		/// The BleedBox for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The BleedBox for the page.")]
		public XRect BleedBox {
			get {
				if(Doc == null) {
					if(mBleedBox == null) mBleedBox = new XRect();
					if(!mIndirectObject.get_BleedBox(mBleedBox.mRect)) return null;
					GC.KeepAlive(this);
					return mBleedBox;
				}
				if(mBleedBox == null) mBleedBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512975083), null));
				return mBleedBox.UpdateXRectFromDoc();
			}
			set { XRect rect = BleedBox; mBleedBox.UpdateDocFromXRect(value); }
		}
		/// <summary>
		/// The Thumbnail for the page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Thumbnail for the page.")]
		public PixMap Thumbnail { 
			get { return GetIndirectObject(am.bkj(1512975099)) as PixMap; }
			set { SetIndirectObject(am.bkj(1512975099), value); }
		}

		public double UserUnit { get { return cms.XUtils.KeepAlive(this, mIndirectObject.UserUnit); } }

		#endregion

		#region Methods

		/// <overloads>
		/// Rotate the page by a multiple of ninety degrees.
		/// </overloads>
		/// <summary>
		/// Rotate the page by a multiple of ninety degrees.
		/// <param name="angle">The angle to rotate by. It must be a multiple of 90.</param>
		/// </summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Rotate the page by a multiple of ninety degrees.")]
		public void Rotate(int angle) {
			Doc doc = Doc;
			string rotation = string.Empty;
			// The angle is normalized to the range 0 to 359, so -90 becomes 270; anything that is
			// not a multiple of 90 is rejected.
			angle %= 360;
			if(angle < 0) angle = 360 + angle;
			switch(angle) {
				case 0: return; 
				// The translation terms use the document's current MediaBox, so the current page
				// must be this one.
				case 90: rotation = string.Format(am.bkj(1513015008), doc.MediaBox.Height); break;
				case 180: rotation = string.Format(am.bkj(1513014988), doc.MediaBox.Width, doc.MediaBox.Height); break;
				case 270: rotation = string.Format(am.bkj(1513014950), doc.MediaBox.Width); break;
				default: throw new ArgumentException(am.bkj(1513014914));
			}
			Transform(new XTransform(rotation));
			// The content is turned by angle, and the Rotate entry is increased by the same
			// amount, so the page looks the same on display: for example Rotation 90 with angle 90
			// gives 180.
			int newRotation = (Rotation + angle) % 360;
			if(newRotation < 0) newRotation = 360 + newRotation;
			Rotation = newRotation;
		}

		/// <summary>
		/// Transform the page contents and page bounding boxes.
		/// <param name="transform">The transform to use.</param>
		/// </summary>
		[CategoryAttribute("Operation"), DescriptionAttribute("Transform the page contents and page bounding boxes.")]
		public void Transform(XTransform transform) {
			Doc doc = Doc;
			// A wrapper is written as a new top layer and an opening one as layer 1, so all
			// existing content falls inside the transform; the order matters because of how the
			// layer index moves.
			doc.Layer = doc.LayerCount + 1;
			doc.SetInfo(doc.FillRect(), am.bkj(1513014857), am.bkj(1513014874) + transform.ToString() + am.bkj(1512992998));
			doc.Layer = 1;
			doc.SetInfo(doc.FillRect(), am.bkj(1513014857), am.bkj(1513014864));
			foreach(var key in new string[] { am.bkj(1513014830), am.bkj(1513014835), am.bkj(1513014791), am.bkj(1513015272), am.bkj(1513015292) }) {
				// Boxes may be inherited from parent page tree nodes, so the first value found up
				// the chain is transformed and then set directly on the page.
				string data = InheritedAttributeIncludingParent(doc, doc.Page, key);
				if(!string.IsNullOrEmpty(data)) {
					// All four corners are transformed and their bounds taken, so the result stays
					// a valid box after a rotation.
					XRect b = XRect.FromPoints(transform.TransformPoints(new XRect(data).GetCorners()));
					doc.SetInfo(doc.Page, key, b.String);
				}
			}
		}
		private static string InheritedAttributeIncludingParent(Doc doc, int id, string name) {
			string ret = string.Empty;
			// The walk up through parents is capped at 99 steps, which protects against cyclic
			// parent links; it returns an empty string if no value is found.
			for(int i = 1; i < 100; i++) {
				ret = doc.GetInfo(id, name);
				if(ret.Length > 0) break;
				id = doc.GetInfoInt(id, am.bkj(1512980114));
				if(id == 0) break;
			}
			return ret;
		}
		#endregion
		#region Overrides

		/// <summary>
		/// Dispose of the Page.
		/// </summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the Page.")]
		protected override void Dispose(bool disposing) {
			// The cached box wrappers are released before the base class frees the native object
			// that they are tied to.
			if(mMediaBox != null) {mMediaBox.Dispose(); mMediaBox = null;}
			if(mCropBox != null) {mCropBox.Dispose(); mCropBox = null;}
			if(mTrimBox != null) {mTrimBox.Dispose(); mTrimBox = null;}
			if(mArtBox != null) {mArtBox.Dispose(); mArtBox = null;}
			if(mBleedBox != null) {mBleedBox.Dispose(); mBleedBox = null;}
			base.Dispose(disposing);
		}

		#endregion
	}
}
