/*
 * Wraps one page of a PDF document: a native indirect object plus the object soup it lives in, so
 * that page settings, content layers, annotations and resources can be read and edited through
 * managed calls. Simple properties read and write native page entries directly, while the five
 * page boxes are cached as XRect objects that are refilled from the document on each read. Content
 * editing follows one path: GetLayers resolves the page's content stream IDs, GetContentData joins
 * their decompressed bytes, and SetContentData, AddLayer or FlattenLayers rewrite the Contents
 * entry. Several operations (GetText, GetBitmap, Flatten, Transform) temporarily change
 * document-wide state such as the current page, Rect or the page's Contents, and restore it in
 * finally blocks. StampFormXObjects builds on Flatten, GetResourceMap, SetContentData and resource
 * renaming to inline form XObjects into the single content stream.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// A page object.
	/// </summary>
	[Category("Component"), Description("A visible page within the document.")]
	public class Page : IndirectObject, IEquatable<Page>
	{
		/// <summary>
		/// The native object and the soup are passed to the base class; the soup is what later lets
		/// IDs returned by the native side be resolved into managed objects.
		/// </summary>
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		/// <summary>
		/// Test whether the two Pages are the same.
		/// </summary>
		/// <param name="other">The object to test against.</param>
		[Category("Settings"), Description("Test whether the two Pages are the same.")]
		public bool Equals(Page other) {
			// Equality is decided by the IndirectObject comparison, so two Page wrappers count as
			// equal when the base class treats them as the same indirect object.
			return base.Equals((IndirectObject)other);
		}

		/// <summary>
		/// The parent Pages object.
		/// </summary>
		[Category("Settings"), Description("The parent of this page.")]
		public Pages Parent {
			get {
				// The Parent entry is read as an object ID and looked up in the soup; the as-cast
				// gives null when that object is not a Pages node, and a page without a soup has
				// no parent at all.
				if (mObjects != null) return mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages;
				return null;
			}
		}

		/// <summary>
		/// The clockwise rotation for the page.
		/// </summary>
		[Category("Settings"), Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation {
			get {
				// The stored Rotate value is returned as is; the setter does not normalize, so
				// only Rotate keeps it within 0 to 359.
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				// Keeps this page reachable until the native write has returned, so the wrapper
				// cannot be collected while its native object is still in use.
				GC.KeepAlive(this);
			}
		}


		/// <summary>
		/// The page number.
		/// </summary>
		[Category("Settings"), Description("The page number (one is the first page).")]
		public int PageNumber {
			get {
				Doc doc = Doc;
				// A page that is not attached to a document reports page number zero rather than
				// throwing.
				if (doc == null) return 0;
				return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(this.ID));
			}
		}

		/// <summary>
		/// A rectangle that specifies where of the physical medium to display the page.
		/// </summary>
		[Category("Settings"), Description("The MediaBox for the page.")]
		public XRect MediaBox {
			get {
				// Without a document, a plain XRect is filled straight from the native object and
				// null is returned when the page has no MediaBox; the same cached instance is
				// refilled on every read.
				if (Doc == null) {
					if (mMediaBox == null) mMediaBox = new XRect();
					if (!mIndirectObject.get_MediaBox(mMediaBox.mRect)) return null;
					GC.KeepAlive(this);
					return mMediaBox;
				}
				// With a document, the cached XRect is tied to the document through a synchronizer
				// and refreshed from the document on each read.
				if (mMediaBox == null) mMediaBox = new XRect(new DocToXRectSynchonizer(this, ObjectProperty.MediaBox, ObjectProperty.Rect));
				return mMediaBox.UpdateXRectFromDoc();
			}
			set {
				// A null rectangle is rejected before any state changes.
				if (value == null) throw new NullReferenceException();
				// The discarded read makes sure mMediaBox exists and holds current values before
				// the new rectangle is pushed into the document.
				XRect _ = MediaBox;
				mMediaBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// A rectangle that defines the region that should be clipped as the page is displayed.
		/// </summary>
		[Category("Settings"), Description("The CropBox for the page.")]
		public XRect CropBox {
			get {
				// Same pattern as MediaBox: a native read without a document, a synchronized
				// cached XRect with one.
				if (Doc == null) {
					if (mCropBox == null) mCropBox = new XRect();
					if (!mIndirectObject.get_CropBox(mCropBox.mRect)) return null;
					GC.KeepAlive(this);
					return mCropBox;
				}
				if (mCropBox == null) mCropBox = new XRect(new DocToXRectSynchonizer(this, ObjectProperty.CropBox, ObjectProperty.Rect));
				return mCropBox.UpdateXRectFromDoc();
			}
			set {
				if (value == null) throw new NullReferenceException();
				XRect _ = CropBox;
				mCropBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// A rectangle specifying where to clip the page when production-ready. 
		/// </summary>
		[Category("Settings"), Description("The TrimBox for the page.")]
		public XRect TrimBox {
			get {
				// TrimBox follows the MediaBox pattern, but its synchronizer is built with null as
				// the last argument instead of ObjectProperty.Rect.
				if (Doc == null) {
					if (mTrimBox == null) mTrimBox = new XRect();
					if (!mIndirectObject.get_TrimBox(mTrimBox.mRect)) return null;
					GC.KeepAlive(this);
					return mTrimBox;
				}
				if (mTrimBox == null) mTrimBox = new XRect(new DocToXRectSynchonizer(this, ObjectProperty.TrimBox, null));
				return mTrimBox.UpdateXRectFromDoc();
			}
			set {
				// The read only ensures mTrimBox is created before the update is applied.
				XRect _ = TrimBox;
				mTrimBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// A rectangle that defines the extents of the meaningful content on the page.
		/// </summary>
		[Category("Settings"), Description("The ArtBox for the page.")]
		public XRect ArtBox {
			get {
				if (Doc == null) {
					if (mArtBox == null) mArtBox = new XRect();
					if (!mIndirectObject.get_ArtBox(mArtBox.mRect)) return null;
					GC.KeepAlive(this);
					return mArtBox;
				}
				// ArtBox, like TrimBox, uses a synchronizer with null as its last argument.
				if (mArtBox == null) mArtBox = new XRect(new DocToXRectSynchonizer(this, ObjectProperty.ArtBox, null));
				return mArtBox.UpdateXRectFromDoc();
			}
			set {
				XRect _ = ArtBox;
				mArtBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// A rectangle that defines a region of the page containing meaningful content that is part of the page's content but extends beyond its trim box.
		/// </summary>
		[Category("Settings"), Description("The BleedBox for the page.")]
		public XRect BleedBox {
			get {
				if (Doc == null) {
					if (mBleedBox == null) mBleedBox = new XRect();
					if (!mIndirectObject.get_BleedBox(mBleedBox.mRect)) return null;
					GC.KeepAlive(this);
					return mBleedBox;
				}
				// BleedBox is cached and synchronized in the same way as TrimBox and ArtBox.
				if (mBleedBox == null) mBleedBox = new XRect(new DocToXRectSynchonizer(this, ObjectProperty.BleedBox, null));
				return mBleedBox.UpdateXRectFromDoc();
			}
			set {
				XRect _ = BleedBox;
				mBleedBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// The thumbnail image for this page.
		/// </summary>
		[Category("Settings"), Description("The Thumbnail for the page.")]
		public PixMap Thumbnail {
			get {
				// Yields null when no thumbnail is set or the referenced object is not a PixMap.
				return GetIndirectObject(ObjectProperty.Thumbnail) as PixMap;
			}
			set {
				SetIndirectObject(ObjectProperty.Thumbnail, value);
			}
		}

		public double UserUnit {
			get {
				// Read-only; this class offers no setter for the user unit.
				return XUtils.KeepAlive(this, mIndirectObject.UserUnit);
			}
		}

		/// <summary>
		/// Detaches a content stream from the page.
		/// </summary>
		/// <param name="layer">The content stream to remove from the page.</param>
		[Category("Settings"), Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer) {
			// A null layer is ignored; otherwise the document is told to detach that stream ID
			// from this page.
			if (layer != null) {
				Doc.SetInfo(ID, "Detach", layer.ID);
			}
		}

		/// <summary>
		/// Gets all the named separations referenced by the page.
		/// </summary>
		/// <returns>A string array containing the separations.</returns>
		[Category("Settings"), Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations() {
			// The native side returns one string with the names escaped and separated by spaces,
			// which is split back into an array.
			string propString = mIndirectObject.get_PropString(ObjectMethod.Separations, 0); GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(propString, " ");
		}

		/// <summary>
		/// The content stream layers for the page.
		/// </summary>
		/// <returns>An array of content stream objects.</returns>
		[Category("Settings"), Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			string propString = mIndirectObject.get_PropString(ObjectMethod.Layers, 0); GC.KeepAlive(this);
			// The native side returns the content stream IDs as text; they are parsed into
			// integers and resolved against the soup.
			return StreamObject.MakeArray(Utilities.StringToIntArray(propString), mObjects);
		}

		/// <summary>
		/// The annotations for this page.
		/// </summary>
		/// <returns>An array of annotations.</returns>
		[Category("Settings"), Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			string propString = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0); GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(propString), mObjects);
		}

		public int GetNextMcid() {
			// Reads the next free marked-content ID from the native page.
			int r = this.mIndirectObject.get_PropInt32(ObjectMethod.NextMcid, 0); GC.KeepAlive(this);
			return r;
		}

		/// <summary>
		/// The decompressed data from all layers for the page.
		/// </summary>
		[Category("Settings"), Description("Gets the decompressed content data from the page.")]
		public byte[] GetContentData() {
			// Uses the page's own layers.
			return GetContentData(null);
		}
		public byte[] GetContentData(StreamObject[] contents) {
			// Passing null means the page's current layers; an empty layer list gives an empty
			// array.
			if (contents == null) contents = GetLayers();
			if (contents.Length == 0) return new byte[0];
			// First pass: calling CopyDecompressedData with a null buffer is used only to add up
			// the decompressed size of each layer.
			int ll = 0;
			for (int l = 0; l < contents.Length; ++l) {
				StreamObject layer = contents[l];
				// A null entry, as produced when an ID does not resolve to a stream, stops the
				// whole read.
				if (layer == null) throw new Exception("Page does not contain a valid layer object.");
				ll += layer.CopyDecompressedData(null, 0, int.MaxValue);
			}
			int j = 0;
			// One extra byte per gap between layers. Example: layers of 10 and 5 bytes give a
			// 16-byte buffer, with a space at index 10 and the second layer starting at index 11.
			byte[] buffer = new byte[ll + contents.Length - 1];
			for (int l = 0; l < contents.Length; ++l) {
				// A space (byte 32) separates consecutive layers so tokens at the end of one
				// stream and the start of the next do not run together.
				if (l > 0) buffer[j++] = 32;
				j += contents[l].CopyDecompressedData(buffer, j, int.MaxValue);
			}
			return buffer;
		}
		/// <summary>
		/// Gives the per-layer decompressed sizes from the same first pass as GetContentData, with
		/// no separator bytes counted; an empty layer list gives an empty array.
		/// </summary>
		internal int[] GetContentDataLengths(StreamObject[] contents) {
			if (contents == null) contents = GetLayers();
			int[] ll = new int[contents.Length];
			for (int l = 0; l < contents.Length; ++l) {
				StreamObject layer = contents[l];
				if (layer == null) throw new Exception("Page does not contain a valid layer object.");
				ll[l] = layer.CopyDecompressedData(null, 0, int.MaxValue);
			}
			return ll;
		}

		public StreamObject SetContentData(byte[] buffer, bool compress) {
			return SetContentData(buffer, 0, buffer.Length, compress);
		}
		public StreamObject SetContentData(byte[] buffer, int index, int count, bool compress) {
			Doc doc = Doc;
			if (doc == null) throw new NullReferenceException("Invalid document.");
			// The new stream is built without a soup, filled, then added to the document's soup,
			// and only then compressed if asked.
			StreamObject res = new StreamObject(null);
			res.SetData(buffer, index, count, true);

			doc.ObjectSoup.Add(res);
			if (compress) res.CompressFlate();

			StreamObject[] existing = GetLayers();
			// With exactly one existing layer of the same stored length, the new stream may be a
			// duplicate of it.
			if (existing.Length == 1 && existing[0].Length == res.Length) {  // don't waste an object
				StreamObject back = existing[0];
				CompressionType[] oldComp = back.Compressions;
				// The encodings must match too: a single Flate filter when compressing, no filter
				// at all otherwise, so the stored bytes can be compared directly.
				if (compress ? (oldComp.Length == 1 && oldComp[0] == CompressionType.Flate) : oldComp.Length == 0) {
					byte[] newData = res.GetData(true);
					byte[] oldData = back.GetData(true);
					// Identical stored bytes mean the page already has this content, so the new
					// stream is taken back out of the soup, disposed, and the existing layer is
					// returned unchanged.
					if (ByteArrayComparer.StaticEquals(newData, oldData)) {
						doc.ObjectSoup.Remove(res);
						res.Dispose();
						return back;
					}
				}
			}

			// A missing or non-array Contents entry is replaced by a new empty array.
			ArrayAtom layers = Atom.GetItem(Atom, ObjectProperty.Contents) as ArrayAtom;
			if (layers == null) {
				layers = (ArrayAtom)Atom.SetItem(Atom, ObjectProperty.Contents, new ArrayAtom());
			}
			// All previous layers are dropped from Contents and the new stream becomes the only
			// one; the old stream objects themselves are not removed from the soup here.
			layers.Clear();
			layers.Add(new RefAtom(res));
			return res;
		}

		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		/// <param name="newSpace">The new colorspace to use.</param>
		/// <param name="convertAnnotations">Whether or not to convert the colors of the page annotations.</param>
		[Category("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			int[] dummy;
			Recolor(newSpace, convertAnnotations, false, out dummy);
		}
		/// <summary>
		/// Converts the page from one color space to another.
		/// </summary>
		/// <param name="newSpace">The new colorspace to use.</param>
		/// <param name="convertAnnotations">Whether or not to convert the colors of the page annotations.</param>
		/// <param name="recoloredPixMaps">Output array of new Softmasks.</param>
		[Category("Operation"), Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			int[] ls;
			Recolor(newSpace, convertAnnotations, true, out ls);
			recoloredPixMaps = PixMap.MakeArray(ls, mObjects);
		}
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
			if (mObjects == null) throw ABCpdf14.PDFException.Create(ErrorID.NoDoc);
			int newSpaceID;
			// The color space is added to the soup first when it is not already there, because the
			// native call needs its object ID.
			if (!mObjects.Contains(newSpace)) newSpaceID = mObjects.Add(newSpace); else newSpaceID = newSpace.ID;
			int flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			// Only the annotation setting is passed; every other recolor parameter is left empty
			// or zero.
			string parameters = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string result = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, newSpaceID, flags, parameters);
			GC.KeepAlive(this);
			// The result string is parsed into PixMap IDs only when they were requested; otherwise
			// the output stays null.
			if (result != null && getRecoloredPixMapIDs) recoloredPixMapIDs = Utilities.StringToIntArray(result);
			else recoloredPixMapIDs = null;
		}

		/// <summary>
		/// Makes any inline images into external images.
		/// </summary>
		/// <param name="convertAnnotations">Whether or not to also extern annotation resources.</param>
		[Category("Operation"), Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations) {
			int[] dummy;
			DeInline(convertAnnotations, false, out dummy);
		}
		/// <summary>
		/// Makes any inline images into external images. Return the extracted images.
		/// </summary>
		/// <param name="convertAnnotations">Whether or not to also extern annotation resources.</param>
		/// <param name="detachedPixMaps">An array of the extracted PixMaps.</param>
		[Category("Operation"), Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) {
			int[] externalizedPixMapIDs;
			DeInline(convertAnnotations, true, out externalizedPixMapIDs);
			detachedPixMaps = PixMap.MakeArray(externalizedPixMapIDs, mObjects);
		}
		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) {
			if (mObjects == null) throw ABCpdf14.PDFException.Create(ErrorID.NoDoc);
			// Bit 1 asks for annotation resources to be converted as well, and bit 0x1000000 asks
			// the native call to return the IDs of the images it made external.
			int dummy = (convertAnnotations ? 1 : 0) | (getExternalizedPixMapIDs ? 0x1000000 : 0);
			string result = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, dummy, null);
			GC.KeepAlive(this);
			if (result != null && getExternalizedPixMapIDs) externalizedPixMapIDs = Utilities.StringToIntArray(result);
			else externalizedPixMapIDs = null;
		}

		/// <summary>
		/// Replaces the content stream of a page containing text to one containing glyph outlines.
		/// </summary>
		[Category("Operation"), Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText() {
			if (mObjects == null) throw ABCpdf14.PDFException.Create(ErrorID.NoDoc);
			// The page is converted in place by the native call; nothing is returned.
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
			GC.KeepAlive(this);
		}

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			// Each ID is resolved against the soup into a Page.
			return IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}

		/// <summary>
		/// Page text format type.
		/// </summary>
		public enum TextType {
			/// <summary>
			/// Text is extracted through the document-level text operation; every other value maps
			/// to a native content property in GetText.
			/// </summary>
			Text,
			RawText,
			Svg,
			SvgPlus,
			SvgPlus2,
		}

		/// <summary>
		/// Get the text of the current page.
		/// </summary>
		/// <param name="type">The format for the text.</param>
		[Category("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations) {
			// Paths, text, images and colors are all included by default.
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
		}

		/// <summary>
		/// Get the text of the current page.
		/// </summary>
		/// <param name="type">The format for the text.</param>
		[Category("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
		}

		[Category("Operation"), Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate), null);
		}

		/// <summary>
		/// Get the text of the current page.
		/// </summary>
		/// <param name="type">The format for the text.</param>
		[Category("Operation"), Description("Extract content from selected layers of the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer[] layers) {
			// The chosen layers are turned into a Contents array string, which GetText swaps in
			// for the duration of the extraction.
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}
		internal static string LayersToContents(Layer[] layers) {
			using (ArrayAtom array = new ArrayAtom()) {
				// A null layer list yields the text of an empty array, so extraction then runs
				// over no content.
				if (layers != null) {
					foreach (Layer layer in layers) {
						array.Add(new RefAtom(layer));
					}
				}
				return array.ToString();
			}
		}

		/// <summary>
		/// Every format reads the page's Contents entry, so restricting output to chosen layers
		/// works by rewriting that entry and putting it back afterwards.
		/// </summary>
		internal string GetText(TextType type, PageTextParams textParams, string contents) {
			Doc doc = Doc;
			if (doc == null) throw new NullReferenceException();
			string oldContents = null;
			try {
				// The original Contents value is captured before being overwritten, so the finally
				// block can restore it even when extraction throws.
				if (contents != null) {
					oldContents = doc.GetInfo(this.ID, ObjectProperty.Contents);
					doc.SetInfo(this.ID, ObjectProperty.Contents, contents);
				}
				int flags = textParams.Flags;
				string result = string.Empty;
				switch (type) {
					case TextType.Text: {
						// Plain text is read from the document's current page, so this page is made
						// current for the extraction.
						int page = doc.Page;
						doc.Page = ID;
						try { result = ABCpdf13.Operations.TextOperation.GetPageText(doc, textParams.IncludeAnnotations); }
						finally { doc.Page = page; }
						break;
					}
					// The raw and SVG formats come from native page properties, with the include
					// options encoded as flags.
					case TextType.RawText: result = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags); break;
					case TextType.Svg: result = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags); break;
					case TextType.SvgPlus: result = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags); break;
					case TextType.SvgPlus2: result = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags); break;
				}
				GC.KeepAlive(this);
				return result;
			} finally {
				// Restores only when something was saved; with no contents override the page is
				// never touched.
				if (oldContents != null) doc.SetInfo(this.ID, ObjectProperty.Contents, oldContents);
			}
		}

		internal string GetText(string type) {
			TextType tmpType = TextType.Text;
			// When the string does not parse, the type stays Text; annotations are always included
			// here.
			GetTextType(type, ref tmpType);
			return GetText(tmpType, true);
		}

		internal static bool GetTextType(string type, ref TextType textType) {
			if (string.IsNullOrEmpty(type)) return false;
			// Names spelled with HTML in capitals are rewritten to Html before being matched
			// against the enum names.
			type = type.Replace("HTML", "Html");
			return Utilities.TryParseEnum<Page.TextType>(type, null, ref textType);
		}

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[Category("Operation"), Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force) { return Flatten(force, true, -1); }

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		[Category("Operation"), Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress) { return Flatten(force, compress, -1); }

		/// <summary>
		/// Without force, the document-level Flatten runs with this page made current; with force,
		/// the layers are merged by FlattenLayers. Either way the previous current page is
		/// restored.
		/// </summary>
		internal bool Flatten(bool force, bool compress, int compressionLevelPercentage) {
			Doc doc = Doc;
			int previousPage = doc.Page;
			try {
				if (!force) {
					doc.Page = this.ID;
					doc.Flatten();
				}
				if (force) {
					FlattenLayers(true, compress);
				}
			} catch (Exception error) {
				// Any failure is rethrown as a PDF exception that names the page ID, with the
				// original error kept as the inner exception.
				throw ABCpdf14.PDFException.Create("Page " + ID + " could not be flattened", error);
			} finally {
				doc.Page = previousPage;
			}
			// Success means the page now reports at most one content layer through the oldCount
			// info.
			return doc.GetInfoInt(this.ID, ObjectProperty.oldCount) <= 1;
		}

		private StreamObject FlattenLayers(bool justTest, bool compress) {
			Doc doc = Doc;
			StreamObject[] layers = GetLayers();
			// When not just testing, merging is refused if any layer's dictionary holds a key
			// other than the length, type, subtype and filter entries, since those other entries
			// would be lost in a merged stream.
			if (!justTest && layers.Length > 1) {
				foreach (StreamObject layer in layers) {
					foreach (string key in ((DictAtom)layer.Atom).Keys) {
						switch (key) {
							case "Length":
							case "Length1":
							case "Length2":
							case "Length3":
							case "Subtype":
							case "Type":
							case "Filter": continue;
						}
						return null;
					}
				}
			}

			StreamObject result = null;
			// Zero layers and several layers both lead to a new stream holding the joined content;
			// with zero layers that stream is empty. A single layer is reused as is.
			if (layers.Length != 1) {
				byte[] contentData = this.GetContentData();
				result = new StreamObject(doc.ObjectSoup, contentData);
				ArrayAtom arrayAtom = new ArrayAtom();
				arrayAtom.Add(new RefAtom(result));
				Atom.SetItem(Atom, ObjectProperty.Contents, arrayAtom);
			} else {
				result = layers[0];
			}
			// Already compressed streams are not compressed again.
			if (compress && result != null && !result.Compressed) result.CompressFlate();
			return result;
		}

		/// <summary>
		/// Get all the resources of a named type, optionally including any used by referenced objects.
		/// </summary>
		[Category("Operation"), Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			// A fresh skip set is made when none is given; callers can pass their own to share
			// visited IDs across calls.
			if (skip == null) skip = new SortedSet<int>();
			HashSet<Atom> set = new HashSet<Atom>();
			GetResourcesByType(this.ID, type, annotations, xobjects, patterns, parents, skip, set, null);
			return set;
		}

		/// <summary>
		/// Get all the resources of a named type, optionally including any used by referenced objects.
		/// </summary>
		[Category("Operation"), Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public IList<DictAtom> GetResourceDictsByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			if (skip == null) skip = new SortedSet<int>();
			List<DictAtom> res = new List<DictAtom>();
			GetResourcesByType(this.ID, type, annotations, xobjects, patterns, parents, skip, res);
			return res;
		}
		/// <summary>
		/// Get a dictionary mapping the names of a particular type of resource to Atoms.
		/// </summary>
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type) {
			ISet<int> skip = new SortedSet<int>();
			IDictionary<string, Atom> map = new Dictionary<string, Atom>();
			// Only the page's own resources and those inherited from parents are searched;
			// annotations, XObjects and patterns are not followed.
			GetResourcesByType(id, type, false, false, false, true, skip, null, map);
			return map;
		}
		/// <summary>
		/// Get a dictionary mapping the names of a particular type of resource to Atoms.
		/// </summary>
		[Category("Operation"), Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set) {
			if (skip == null) skip = new SortedSet<int>();
			IDictionary<string, Atom> map = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
			return map;
		}


		/// <summary>
		/// Makes a form XObject out of the page.
		/// </summary>
		[Category("Operation"), Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject() {
			// The form gets the page's joined content, a copy of its resource dictionary and the
			// document's CropBox as its bounding box, then is Flate compressed; it is created in
			// the document's soup.
			byte[] data = this.GetContentData();
			FormXObject xobj = new FormXObject(this.Doc.ObjectSoup);
			xobj.BBox = this.Doc.CropBox;
			Atom resources = Atom.GetItem(this.Atom, ObjectProperty.Resources);
			if (resources != null) Atom.SetItem(xobj.Atom, ObjectProperty.Resources, resources.Clone());
			xobj.SetData(data);
			xobj.CompressFlate();
			return xobj;
		}

		/// <summary>
		/// Removes all FormXObjects referenced by the page resource dictionary, and embeds them in the page content.
		/// </summary>
		[Category("Operation"), Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force) { return StampFormXObjects(force, int.MaxValue); }
		/// <summary>
		/// Replaces each use of a form XObject in the page content with the form's own content,
		/// wrapped in save/restore, transform and clip operators. Each pass handles one level of
		/// nesting, since a stamped form may itself use XObjects that the next pass finds in the
		/// page resources. Returns how many XObject names were removed from the page resources.
		/// </summary>
		[Category("Operation"), Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force, int levels) {
			Doc doc = Doc;
			Page page = this;
			bool throwOnError = true;
			bool firstWrite = true;
			ArrayAtom content = null;
			StreamObject stream = null;
			int count = 0;
			for (int level = 0; level < levels; ++level) {
				// A hard cap of 1001 passes applies even when levels is int.MaxValue.
				if (level > 1000) {
					if (throwOnError) throw new Exception("FormXObject stamping limit exceeded");
					else return count;
				}
				IDictionary<string, Atom> xobjs = page.GetResourceMap(page.ID, ObjectProperty.XObject);
				Dictionary<string, FormXObject> forms = new Dictionary<string, FormXObject>();
				foreach (KeyValuePair<string, Atom> kvp in xobjs) {
					FormXObject form = page.ResolveObj(kvp.Value) as FormXObject;
					// Forms are stamped when their reported object type is not XObject, or always
					// when force is set.
					if (form != null && (doc.GetInfo(form.ID, ObjectProperty.ObjectType) != ABCpdf13.Atoms.ObjectType.XObject || force)) {
						forms.Add(kvp.Key, form);
					}
				}
				// Stops as soon as the page has no eligible forms left.
				if (forms.Count <= 0) break;

				if (content == null) {
					// On the first pass the page is merged into one uncompressed layer and parsed
					// into atoms; later passes keep working on this same atom array.
					if (!page.Flatten(true, false)) {
						if (throwOnError) throw new Exception("Failed to flatten page");
						else return count;
					}
					StreamObject[] layers = page.GetLayers();
					if (layers.Length > 1) {
						if (throwOnError) throw new Exception("Page has multiple layers, and could not be flattened to a single layer.");
						else return count;
					}
					stream = layers.Length > 0 ? layers[0] : null;
					if (stream != null && !stream.Decompress()) {
						if (throwOnError) throw new Exception("Failed to decompress page layer.");
						else return count;
					}
					content = stream != null ? ArrayAtom.FromContentStream(stream.GetData()) : new ArrayAtom();
				}

				// Collects the XObject names actually drawn with Do; the name atom sits just
				// before each operator.
				IList<Tuple<string, int>> usesXObj = OpAtom.Find(content, "Do");
				ISet<string> usesSet = new HashSet<string>();
				foreach (Tuple<string, int> tup in usesXObj) {
					NameAtom atom = (NameAtom)OpAtom.GetParameter(content, tup.Item2);
					if (atom != null) usesSet.Add(atom.Text);
				}
				// If the content draws no XObjects there is nothing to stamp, and the loop ends
				// before anything is changed.
				if (usesSet.Count <= 0) break;

				Dictionary<string, ArrayAtom> mappings = new Dictionary<string, ArrayAtom>();
				List<string> stampedXObjNames = new List<string>();
				foreach (KeyValuePair<string, FormXObject> kvp in forms) {
					// Eligible forms that the content never draws are still listed, so their names
					// are removed from the resources without being stamped.
					if (!usesSet.Contains(kvp.Key)) {
						stampedXObjNames.Add(kvp.Key);
						continue;
					}
					FormXObject form = kvp.Value;
					if (!form.Decompress()) {
						if (throwOnError) throw new Exception("Failed to stamp FormXObject.");
						else continue;
					}
					XRect bbox = form.BBox;
					XTransform matrix = form.Matrix;
					// Wraps the form in q, an optional cm with its matrix, and a clip to its
					// bounding box. Example: a box at 0 0 of 100 by 50 with no matrix gives "q 0 0
					// 100 50 re W n ", and the content ends with " Q".
					string str = string.Format(matrix == null ? "q {0} {1} {2} {3} re W n " : "q {4} cm {0} {1} {2} {3} re W n ",
						NumAtom.Encode(bbox.Left), NumAtom.Encode(bbox.Bottom), NumAtom.Encode(bbox.Width), NumAtom.Encode(bbox.Height), matrix == null ? string.Empty : matrix.ToString());

					string aft = " Q";
					int fln = form.Length;
					byte[] buffer = new byte[str.Length + fln + aft.Length];
					ObjectUtils.CopyContentStreamToBytes(str, 0, buffer, 0, str.Length);
					form.CopyDataTo(0, buffer, str.Length, fln);
					ObjectUtils.CopyContentStreamToBytes(aft, 0, buffer, str.Length + fln, aft.Length);

					// The form is compressed again after its raw bytes have been copied into the
					// wrapper.
					form.CompressFlate();
					ArrayAtom replacement = ArrayAtom.FromContentStream(buffer);

					// Each resource category of the form is merged into the page, renaming entries
					// whose names clash.
					string[] keys = new string[] {ObjectProperty.ColorSpace, ObjectProperty.ExtGState, ObjectProperty.Font, ObjectProperty.Pattern, ObjectProperty.Shading, ObjectProperty.XObject};
					foreach (string res in keys) {
						string uniquePrefix = ObjectProperty.VectoredRes + ".FormXObjForm.";

						IDictionary<string, Atom> resources = form.GetResourceMap(res);
						foreach (KeyValuePair<string, Atom> item in resources) {
							string objKey = uniquePrefix + res + '.';
							string resName = item.Key, newName = null;
							int newAdd = 0;
							// Finds a free name under the page's per-category info key. Example:
							// for F1 already used by another resource, F1 is tried again with
							// newAdd 1, then F2; F2 is skipped if the form itself has an F2,
							// leaving F3.
							while (true) {
								string nonDigit = resName.TrimEnd(new char[] { '1', '2', '3', '4', '5', '6', '7', '8', '9', '0' });
								newName = (newAdd == 0 ? resName : (nonDigit + newAdd.ToString()));
								string docInfo = doc.GetInfo(page.ID, objKey + newName);
								// The name already maps to this very resource, so it can be shared
								// without a new entry.
								if (docInfo == item.Value.ToString()) break;
								if (docInfo != string.Empty) { newAdd++; continue; } // taken by another resource
								if (newName != resName && resources.ContainsKey(newName)) { newAdd++; continue; } // already in use
								doc.SetInfo(page.ID, objKey + newName, item.Value.ToString());
								break;
							}
							// When renamed, every operator that refers to this category of
							// resource in the replacement content is updated to the new name.
							if (newName != resName) { // rename resource usage in content stream
								IList<Tuple<string, int>> oprIndexes = null;
								int offset = -1;
								if (res == ObjectProperty.ColorSpace) {
									oprIndexes = OpAtom.Find(replacement, "CS", "cs");
								} else if (res == ObjectProperty.Font) {
									oprIndexes = OpAtom.Find(replacement, "Tf");
									// For Tf the font name sits two atoms before the operator,
									// with the size between.
									offset = -2;
								} else if (res == ObjectProperty.ExtGState) {
									oprIndexes = OpAtom.Find(replacement, "gs");
								} else if (res == ObjectProperty.Shading) {
									oprIndexes = OpAtom.Find(replacement, "sh");
								} else if (res == ObjectProperty.Pattern) {
									oprIndexes = OpAtom.Find(replacement, "scn");
								} else if (res == ObjectProperty.XObject) {
									oprIndexes = OpAtom.Find(replacement, "Do");
								}
								// The name atom sits one place before the operator by default
								// (offset -1), so Tf is the only case with a different offset.
								foreach (Tuple<string, int> indexes in oprIndexes) {
									int idx = indexes.Item2 + offset;
									NameAtom atm = idx < 0 ? null : replacement[idx] as NameAtom;
									if (atm != null && atm.Text == resName) atm.Text = newName;
								}
							}
						}
					}
					stampedXObjNames.Add(kvp.Key);
					mappings[kvp.Key] = replacement;
				}
				// Nothing was stamped or dropped, so the loop ends.
				if (stampedXObjNames.Count <= 0) break;
				// Inherited resources are copied into the page's own dictionary so the removals
				// below change only this page.
				IndirectObject.MakeResourcesSelfContained(page);
				bool foundOne = false;
				// Walking from the last Do to the first keeps earlier indexes valid while name and
				// operator pairs are swapped for longer replacement sequences.
				for (int i = usesXObj.Count - 1; i >= 0; --i) {
					int index = usesXObj[i].Item2 - 1;
					NameAtom atom = index < 0 ? null : content[index] as NameAtom;
					if (atom != null) {
						ArrayAtom repArray = null;
						mappings.TryGetValue(atom.Text, out repArray);
						if (repArray != null) {
							// Removes the name and the Do operator, two atoms, before inserting
							// the form's content.
							content.RemoveRange(index, 2);
							content.InsertRange(index, repArray);
							foundOne = true;
						}
					}
				}
				if (foundOne) {
					byte[] bytes = content.GetData();
					if (firstWrite) {
						// The first write replaces the page's content with a new stream, dropping
						// the first and last byte of the serialized array; later passes overwrite
						// that same stream.
						stream = page.SetContentData(bytes, 1, bytes.Length - 2, false);
						firstWrite = false;
					} else {
						stream.ClearData();
						stream.SetData(bytes, 1, bytes.Length - 2);
					}
				}
				stream.CompressFlate();
				Atom resDict1 = page.Resolve(Atom.GetItem(page.Atom, ObjectProperty.Resources));
				DictAtom xobjDict1 = page.Resolve(Atom.GetItem(resDict1, ObjectProperty.XObject)) as DictAtom;
				// Stamped and unused form names are deleted from the page's XObject dictionary.
				foreach (string xobjName in stampedXObjNames) xobjDict1.Remove(xobjName);
				count += stampedXObjNames.Count;
				foreach (KeyValuePair<string, ArrayAtom> kvp in mappings) {
					kvp.Value.Dispose();
				}
				// A pass that only dropped unused names has nothing left to expand, so the loop
				// ends.
				if (mappings.Count <= 0) break;
			}
			if (content != null) {
				content.Dispose();
				content = null;
			}
			return count;
		}

		/// <summary>
		/// Add a resource to a particular section. Generates a unique name if required.
		/// </summary>
		/// <param name="resource">IndirectObject to add</param>
		/// <param name="type">String, the section type key.</param>
		/// <param name="name">Name String to use. May be modified to ensure it is unique.</param>
		[Category("Operation"), Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) {
			return AddResourceInternal(this, resource, ObjectProperty.Resources, type, name);
		}

		/// <summary>
		/// Add a content layer to the page.
		/// </summary>
		/// <param name="text">The content for the new layer.</param>
		/// <returns>The ID of the new layer.</returns>
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(string text) { return AddLayer(Encoding.ASCII.GetBytes(text)); }
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(string text, int index) { return AddLayer(Encoding.ASCII.GetBytes(text), index); }
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(byte[] data) { return AddLayer(new StreamObject(Soup, data)); }
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(byte[] data, int index) { return AddLayer(new StreamObject(Soup, data), index); }
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(StreamObject stream) { return AddLayer(stream, int.MaxValue); }
		[Category("Operation"), Description("Add a content layer to the top of the page.")]
		public int AddLayer(StreamObject stream, int index) {
			// A Contents entry that does not resolve to an array, such as a single stream
			// reference, is replaced by a new array that keeps the old entry as its first element.
			Atom ao = Atom.GetItem(this.Atom, ObjectProperty.Contents);
			ArrayAtom ar = stream.Resolve(ao) as ArrayAtom;
			if (ar == null) {
				ar = (ArrayAtom)Atom.SetItem(this.Atom, ObjectProperty.Contents, new ArrayAtom());
				if (ao != null) ar.Add(ao);
			}

			// Indexes past the end are clamped, so the int.MaxValue default appends the stream
			// after all existing layers.
			if (index > ar.Count) index = ar.Count;
			ar.Insert(index, new RefAtom(stream));
			return stream.ID;
		}

		/// <summary>
		/// Rotates the page by a multiple of ninety degrees.
		/// </summary>
		[Category("Operation"), Description("Rotate the page by a multiple of ninety degrees.")]
		public void Rotate(int angle) {
			Doc doc = Doc;
			string matrixStr = string.Empty;
			// The angle is brought into the range 0 to 359. Example: -90 gives -90 after the
			// remainder and then 270; 450 gives 90.
			angle %= 360;
			if (angle < 0) angle = 360 + angle;
			switch (angle) {
				case 0: return;
				// Each matrix rotates about the origin and then shifts by the document's MediaBox
				// size, so the rotated content lands back in positive coordinates. Example: at 90
				// degrees a point (x, y) goes to (H - y, x).
				case 90: matrixStr = string.Format("0 1 -1 0 {0:F4} 0", doc.MediaBox.Height); break;
				case 180: matrixStr = string.Format("-1 0 0 -1 {0:F4} {1:F4}", doc.MediaBox.Width, doc.MediaBox.Height); break;
				case 270: matrixStr = string.Format("0 -1 1 0 0 {0:F4}", doc.MediaBox.Width); break;
				default: throw new ArgumentException("Angle must be a multiple of ninety degrees.");
			}
			this.Transform(new XTransform(matrixStr));
			// The Rotate entry is increased by the same angle, so the displayed orientation is
			// unchanged while content and boxes move.
			int addAngle = (this.Rotation + angle) % 360;
			if (addAngle < 0) addAngle = 360 + addAngle;
			this.Rotation = addAngle;
		}

		/// <summary>
		/// Transform the page contents and page bounding boxes.
		/// </summary>
		[Category("Operation"), Description("Transform the page contents and page bounding boxes.")]
		public void Transform(XTransform transform) {
			Doc doc = Doc;
			// A new layer at LayerCount + 1 gets "q" and the matrix, and layer 1 gets the closing
			// "Q", so the two added streams wrap all existing content in one transformed graphics
			// state.
			doc.Layer = doc.LayerCount + 1;
			doc.SetInfo(doc.FillRect(), ObjectProperty.XStreamContents, "q " + transform.ToString() + " cm ");
			doc.Layer = 1;
			doc.SetInfo(doc.FillRect(), ObjectProperty.XStreamContents, "Q ");

			string[] keys = new string[] { ObjectProperty.MediaBox, ObjectProperty.CropBox, ObjectProperty.TrimBox, ObjectProperty.ArtBox, ObjectProperty.BleedBox };
			foreach (string key in keys) { // Ignore UserUnit as it's a scaling factor, so unaffected by transform
				// Each box is read from the page or, failing that, from the nearest ancestor that
				// defines it.
				string str = GetInheritedInfo(doc, doc.Page, key);
				if (!string.IsNullOrEmpty(str)) {
					// The box's four corners are transformed and the smallest rectangle holding
					// them is written back. Example: a 90 degree turn of a 612 by 792 box gives a
					// 792 by 612 box.
					XRect xr = XRect.FromPoints(transform.TransformPoints(new XRect(str).GetCorners()));
					doc.SetInfo(doc.Page, key, xr.String);
				}
			}
		}
		/// <summary>
		/// Walks up the Parent chain for at most 99 lookups; an empty string is returned when no
		/// node defines the key.
		/// </summary>
		private static string GetInheritedInfo(Doc doc, int page, string key) {
			string str = string.Empty;
			for (int i = 1; i < 100; ++i) { // understands "inheritance" of bounding box vars.
				str = doc.GetInfo(page, key);
				if (str.Length > 0) break;
				page = doc.GetInfoInt(page, ObjectProperty.Parent);
				if (page == 0) break;
			}
			return str;
		}

		/// <summary>
		/// Render a region of the document
		/// </summary>
		public System.Drawing.Bitmap GetBitmap(Layer[] layers) {
			Doc doc = Doc;
			if (doc == null) throw new NullReferenceException("Invalid document.");
			// No layers means nothing to render, so null is returned.
			if (layers == null || layers.Length == 0) return null;
			// The document Rect, AutoRotate and the page's Contents are saved here and restored in
			// the finally block whatever happens.
			string oldRect = doc.Rect.String;
			bool oldAutoRotate = doc.Rendering.AutoRotate;
			string oldContents = doc.GetInfo(this.ID, ObjectProperty.Contents);
			try {
				XRect unionRect = null;
				ArrayAtom contents = new ArrayAtom();
				foreach (Layer layer in layers) {
					if (unionRect == null) unionRect = layer.Rect; else unionRect.Union(layer.Rect);
					contents.Add(new RefAtom(layer));
				}

				// Pixel size is points times dots per inch over 72. Example: a 144 point wide
				// union at 150 dpi gives 300 pixels.
				double w = unionRect.Width * doc.Rendering.DotsPerInchX / 72.0;
				double h = unionRect.Height * doc.Rendering.DotsPerInchY / 72.0;
				// An empty or inverted union area gives null instead of a bitmap.
				if (w <= 0.0 || h <= 0.0) { return null; }

				doc.Rect.String = unionRect.String;
				// Only the chosen layers are left in Contents during rendering, and the render
				// area is their union rectangle.
				doc.SetInfo(this.ID, ObjectProperty.Contents, contents.ToString());
				return doc.Rendering.GetBitmap();
			} finally {
				doc.SetInfo(this.ID, ObjectProperty.Contents, oldContents);
				doc.Rect.String = oldRect;
				doc.Rendering.AutoRotate = oldAutoRotate;
			}
		}

		internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace) {
			// The page and both color space atoms are kept reachable until the native call has
			// returned, so their native objects stay valid while it runs.
			NColorPipe result = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom); GC.KeepAlive(this); GC.KeepAlive(srcColorSpace); GC.KeepAlive(destColorSpace);
			return result;
		}

		/// <summary>
		/// Dispose of the page
		/// </summary>
		[Category("Settings"), Description("Dispose of the Page.")]
		protected override void Dispose(bool disposing) {
			// Each cached box XRect is disposed and cleared before the base class releases the
			// page itself.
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

		/// <summary>
		/// The five cached box rectangles are created lazily by their properties and released in
		/// Dispose.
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
	}
}
