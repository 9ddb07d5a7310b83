using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Legacy;
using WebAlvetor.ABCpdf14.Operations;
using NRenderingParams = WebAlvetor.ABCpdf14.NDoc.RenderingParams;
using NColor = WebAlvetor.ABCpdf14.NDoc.Color;

namespace WebAlvetor.ABCpdf11.Objects {
	/// <summary>
	/// Represents a visible page within the document.
	/// </summary>
	[Category("Component")]
	[Description("A visible page within the document.")]
	public class Page : IndirectObject, System.IEquatable<Page> {
		/// <summary>
		/// The Page text type.
		/// </summary>
		public enum TextType {
			/// <summary>Extract plain text</summary>
			Text		= 0,
			/// <summary>Extract the raw text instructions (Tj, Td, etc.)</summary>
			RawText		= 1,
			/// <summary>Extract the Scalable Vector Graphics (SVG).</summary>
			Svg			= 2,
			/// <summary>Extract Scalable Vector Graphics (SVG+), a superset of SVG.</summary>
			SvgPlus		= 3,
			/// <summary>Extract Scalable Vector Graphics (SVG+2), an anti-aliasing friendly superset of SVG.</summary>
			SvgPlus2	= 4
		}

		#region coimplements System.IEquatable<Page>

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="other">The object to compare with the current object.</param>
		/// <returns><c>true</c> if the specified object  is equal to the current object; otherwise, <c>false</c>.</returns>
		[Category("Settings")]
		[Description("Test whether the two Pages are the same.")]
		public bool Equals(Page other) {
			// Equality is whatever IndirectObject defines. Nothing page-specific is compared.
			return base.Equals(other);
		}
		#endregion
			
		#region internal implementation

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

		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}		
		#endregion

		#region Properties

		/// <summary>
		/// Gets the parent of this page.
		/// </summary>
		/// <value>
		/// This is usually the default id of the root Pages object.
		/// When a page is moved using <see cref="Pages.AddPage(int)"/>
		/// this value is updated automatically.
		/// <note type="note">
		/// Setting this to -1 will remove the page from the page tree. In general, it's preferred to remove a page
		/// using <see cref="Pages.RemovePage(int)"/> as this method will deal properly with any pages which inherit
		/// the value of the removed page.
		/// </note>
		/// </value>
		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent {
			get {
				// The parent id is read as an int. If the id does not resolve to a Pages object,
				// the result is null.
				return (mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))]) as Pages;
			}
		}

		/// <summary>
		/// Gets or sets the number of degrees to rotate the page before display. Should be a multiple of 90.
		/// </summary>
		/// <value>The number of degrees to rotate the page before display.</value>
		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0));
			}
			set {
				mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Gets the page number (one is the first page).
		/// </summary>
		/// <value>The page number of the page if it is attached to the current
		/// document (one is the first page) otherwise <c>0</c>.</value>
		[Category("Settings")]
		[Description("The page number (one is the first page).")]
		public int PageNumber {
			get {
				Doc doc = Doc;
				// The page number is 0 when the page is not attached to a document.
				return (doc == null ? 0 : XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID)));
			}
		}

		/// <summary>
		/// Detaches a content stream from the page.
		/// </summary>
		/// <param name="layer">The layer to detach.</param>
		/// <overloads>Detaches a content stream from the page.</overloads>
		[Category("Settings")]
		[Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer) {
			if (layer != null) Doc.SetInfo(ID, am.bkj(1512978031), layer.ID);
		}

		/// <summary>
		/// Gets all the named separations referenced by the page.
		/// </summary>
		/// <returns>string[] all the named separations.</returns>
		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations() {
			string list = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			GC.KeepAlive(this);
			return Utilities.UnescapeStringToStringArray(list, am.bkj(1512964991));
		}

		/// <summary>
		/// Gets all the content Layers for the page.
		/// </summary>
		/// <returns>StreamObject[] all the content layers.</returns>
		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers() {
			string layers = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			GC.KeepAlive(this);
			return StreamObject.MakeArray(Utilities.StringToIntArray(layers), mObjects);
		}

		/// <summary>
		/// Gets all the Annotations on the page.
		/// </summary>
		/// <returns>Annotation[] all the annotations.</returns>
		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations() {
			string annotations = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			GC.KeepAlive(this);
			return Annotation.MakeArray(Utilities.StringToIntArray(annotations), mObjects);
		}

		/// <summary>
		/// Gets the decompressed content data from the page.
		/// </summary>
		/// <returns>byte[] the data.</returns>
		[Category("Settings")]
		[Description("Gets the decompressed content data from the page.")]
		public byte[] GetContentData() {
			StreamObject[] layers = GetLayers();
			if (layers.Length == 0) return new byte[0];
			int lSize = 0;
			for (int i = 0; i < layers.Length; i++) {
				// Summing many large layers into an int can overflow. The same lengths must come
				// back from the second copy, or pos will not match the buffer.
				lSize += layers[i].CopyDecompressedData(null, 0, int.MaxValue);
			}
			int pos = 0;
			// One separator byte is reserved between each pair of layers. For example, layers of
			// 10, 0 and 5 bytes give a buffer of 15 + 3 - 1 = 17 bytes. The first loop only sizes
			// the buffer, using a null target.
			byte[] data = new byte[lSize + layers.Length - 1];
			for (int i = 0; i < layers.Length; i++ ) {
				if (i > 0) data[pos++] = ObjectDefaults.ceSpace;
				pos += layers[i].CopyDecompressedData(data, pos, int.MaxValue);
			}
			return data;
		}

		#endregion

		#region Operations

		/// <summary>
		/// Converts the page from one color space to
		/// another. The method returns no extracted images.
		/// </summary>
		/// <param name="newSpace">The color space to convert to.</param>
		/// <param name="convertAnnotations">Convert the colors of any annotations.</param>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
			int[] recoloredPixMapIDs;
			Recolor(newSpace, convertAnnotations, false, out recoloredPixMapIDs);
		}

		/// <summary>
		/// Converts the page from one color space to
		/// another.
		/// </summary>
		/// <param name="newSpace">The color space to convert to.</param>
		/// <param name="convertAnnotations">Convert the colors of any annotations.</param>
		/// <param name="recoloredPixMaps">Recolored images.</param>
		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
			int[] idList;
			Recolor(newSpace, convertAnnotations, true, out idList);
			recoloredPixMaps = PixMap.MakeArray(idList, mObjects);
		}

		/// <summary>
		/// A color space from another document is added to this one first, because the page method
		/// takes an object id.
		/// </summary>
		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
			if (mObjects == null) throw PDFException.Create(am.bkj(1512978040));

			//check colorspace is in this doc
			int colorSpaceID;
			if (!mObjects.Contains(newSpace)) {
				colorSpaceID = mObjects.Add(newSpace);
			} else {
				colorSpaceID = newSpace.ID;
			}

			//pass to underlying page
			int recolorFlags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			string recolorParams = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string idStr = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, colorSpaceID, recolorFlags, recolorParams);
			GC.KeepAlive(this);

			// The id list is parsed only when the caller asked for it. Otherwise the out value is
			// null, which MakeArray then receives.
			if (idStr != null && getRecoloredPixMapIDs) {
				recoloredPixMapIDs = Utilities.StringToIntArray(idStr);
				return;
			}
			recoloredPixMapIDs = null;
		}

		/// <summary>
		/// Makes any inline images into external images.
		/// </summary>
		/// <param name="convertAnnotations">Convert the colors of any annotations.</param>
		[Category("Operation")]
		[Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations) {
			int[] detachedPixMapIDs;
			DeInline(convertAnnotations, false, out detachedPixMapIDs);
		}

		/// <summary>
		/// Makes any inline images into external images. Return the extracted images.
		/// </summary>
		/// <param name="convertAnnotations">If set to <c>true</c> convert the annotations.</param>
		/// <param name="detachedPixMaps">The detached pix maps.</param>
		[Category("Operation")]
		[Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps) {
			int[] list;
			DeInline(convertAnnotations, true, out list);
			detachedPixMaps = PixMap.MakeArray(list, mObjects);
		}

		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs) {
			if (mObjects == null) throw PDFException.Create(am.bkj(1512978040));

			//pass to underlying page
			int flags = (convertAnnotations ? 1 : 0) | (getExternalizedPixMapIDs ? 1 << 24 : 0);
			string detachedPixMapIDs = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
			GC.KeepAlive(this);

			if (detachedPixMapIDs != null && getExternalizedPixMapIDs) {
				externalizedPixMapIDs = Utilities.StringToIntArray(detachedPixMapIDs);
				return;
			}
			externalizedPixMapIDs = null;
		}

		/// <summary>
		/// Replaces the content stream of a page containing text to one containing glyph outlines.
		/// </summary>
		[Category("Operation")]
		[Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText() {
			if (mObjects == null) throw PDFException.Create(am.bkj(1512978040));
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
			GC.KeepAlive(this);
		}		

		#endregion

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
			return (Page []) IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}

		#region Text Extraction Methods

		/// <summary>
		/// Extract content from the current page in a specified format. All layers are extracted.
		/// </summary>
		/// <param name="type">The type of text required.</param>
		/// <param name="includeAnnotations">Should annotations be included.</param>
		/// <returns>A string representation of the current page.</returns>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations) {
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true), null);
		}

		/// <summary>
		/// Extract content from the current page in a specified format. All layers are extracted. 
		/// </summary>
		/// <param name="type">The type of text required.</param>
		/// <param name="includeAnnotations">Should annotations be included.</param>
		/// <param name="includePaths">Should paths be included.</param>
		/// <param name="includeText">Should text be included.</param>
		/// <param name="includeImages">Should images be included.</param>
		/// <param name="includeColors">Should fill, stroke, and image colors be included.</param>
		/// <returns>A string representation of the current page.</returns>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), null);
		}

		/// <summary>
		/// Extract content from the current page in a specified format. All layers are extracted. 
		/// </summary>
		/// <param name="type">The type of text required.</param>
		/// <param name="includeAnnotations">Should annotations be included.</param>
		/// <param name="includePaths">Should paths be included.</param>
		/// <param name="includeText">Should text be included.</param>
		/// <param name="includeImages">Should images be included.</param>
		/// <param name="includeColors">Should fill, stroke, and image colors be included.</param>
		/// <param name="useMinimumLineWidth">Should the minimum line width be applied.</param>
		/// <param name="autoRotate">Should the page rotation be accounted for in the returned coordinates.</param>
		/// <returns>A string representation of the current page.</returns>
		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, bool useMinimumLineWidth, bool autoRotate) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors, useMinimumLineWidth, autoRotate), null);
		}

		/// <summary>
		/// Extract content from the current page in a specified format.
		/// </summary>
		/// <param name="type">The type of text required.</param>
		/// <param name="includeAnnotations">Should annotations be included.</param>
		/// <param name="includePaths">Should paths be included.</param>
		/// <param name="includeText">Should text be included.</param>
		/// <param name="includeImages">Should images be included.</param>
		/// <param name="includeColors">Should fill, stroke, and image colors be included.</param>
		/// <param name="layers">The layers to extract content from.</param>
		/// <returns>A string representation of the current page.</returns>
		[Category("Operation")]
		[Description("Extract content from selected layers of the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors, Layer [] layers) {
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors), LayersToContents(layers));
		}
		
		internal static string LayersToContents(Layer[] layers) {
			using (ArrayAtom contents = new ArrayAtom()) {
				if (layers != null) {
					foreach (Layer layer in layers) {
						contents.Add(new RefAtom(layer));
					}
				}
				return contents.ToString();
			}
		}

		internal string GetText(TextType type, PageTextParams textParams, string contents) {
			Doc doc = Doc;
			if (doc == null) throw new NullReferenceException(am.bkj(1512977960));
			string workingContents = null;
			try {
				// When specific layers are passed, the page's content entry is swapped in
				// temporarily and put back in finally, so extraction sees only those layers.
				if (contents != null) {
					workingContents = doc.GetInfo(ID, am.bkj(1512977936));
					doc.SetInfo(ID, am.bkj(1512977936), contents);
				}
				int flags = textParams.Flags;
				string output = String.Empty;
				switch (type) {
					// Plain text goes through the document-level operation and ignores the flags.
					// It reads the document's current page, so this page is made current for it.
					case TextType.Text: {
						int page = doc.Page;
						doc.Page = ID;
						try { output = WebAlvetor.ABCpdf11.Operations.TextOperation.GetPageText(doc, textParams.IncludeAnnotations); }
						finally { doc.Page = page; }
						break;
					}
					case TextType.RawText: output = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, flags); break;
					case TextType.Svg: output = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, flags); break;
					case TextType.SvgPlus: output = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, flags); break;
					case TextType.SvgPlus2: output = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, flags); break;
				}
				GC.KeepAlive(this);
				return output;
			} finally {
				// The original value is restored only if it was non-null, so a page whose lookup
				// returned null keeps the temporary contents.
				if (workingContents != null) doc.SetInfo(ID, am.bkj(1512977936), workingContents);
			}
		}

		internal string GetText(string type) {
			TextType typeEnum = TextType.Text;
			GetTextType(type, ref typeEnum);
			return GetText(typeEnum, true);
		}

		internal static bool GetTextType(string type, ref TextType textType) {
			if (string.IsNullOrEmpty(type)) return false;
			// The characters replaced here let the string match an enum member name. An empty or
			// null type leaves the Text default.
			type = type.Replace(am.bkj(1512978400), am.bkj(1512978424));
			return Utilities.TryParseEnum(type, null, ref textType);
		}
		#endregion

		#region Flatten methods

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		/// <param name="force">Force flattening to happend even if the content stream is complex.
		/// When forced, the method always returns <c>true</c>. Any non-stream flattenable content,
		/// such as annotations and links are not affected.</param>
		/// <returns><c>true</c> if the page contents was successfully flattened, otherwise <c>false</c>.</returns>
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force) {
			return Flatten(force, true);
		}

		/// <summary>
		/// Flatten and compress the page content stream.
		/// </summary>
		/// <param name="force">Force flattening to happend even if the content stream is complex.
		/// When forced, the method always returns <c>true</c>. Any non-stream flattenable content,
		/// such as annotations and links are not affected.</param>
		/// <param name="compress">Compress the flattened content.</param>
		/// <returns><c>true</c> if the page contents was successfully flattened, otherwise <c>false</c>.</returns>
		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress) {
			Doc doc = Doc;
			// doc.Page is the document's current page, which non-forced flatten acts on. It is
			// always restored in finally, including when an exception is swallowed.
			int pageStore = doc.Page;
			try {
				// Non-forced flatten runs through the document-level operation on this page.
				// Forced flatten merges the streams directly and does not move the current page.
				if (!force) {
					doc.Page = ID;
					doc.Flatten();
				}
				if (force) {
					FlattenStream(compress);
				}
			} catch (Exception xx) {
				System.Diagnostics.Debug.WriteLine(xx.ToString());
			}
			finally {
				doc.Page = pageStore;
			}
			// The result reports whether at most one layer remains, even if the flatten threw. Any
			// exception is only written to debug output.
			return doc.GetInfoInt(ID, am.bkj(1512978423)) <= 1;
		}

		private StreamObject FlattenStream(bool compress) {
			Doc doc = Doc;
			StreamObject layer = null;

			//attempt to flatten
			int layers = doc.GetInfoInt(ID, am.bkj(1512978423));
			if (layers > 1) {
				//prepare for flatten
				int pos = 0;
				List<byte[]> datas = new List<byte[]>();

				byte[] spaceArray = null;
				//extract the data of each layer
				for (int i = 0; i < layers; i++) {
					int layerID = doc.GetInfoInt(ID, am.bkj(1512978398) + i.ToString() + am.bkj(1512978348));
					StreamObject stream = (StreamObject)doc.ObjectSoup[layerID];
					if (!stream.Decompress()) {
						throw PDFException.Create(am.bkj(1512978360));
					}

					byte[] d = stream.GetData();
					if (d.Length > 0) {
						//get last character of any previous stream
						if (datas.Count > 0 && !char.IsWhiteSpace((char)d[0])) {
							byte[] last = datas[datas.Count - 1];
							if (!char.IsWhiteSpace((char)last[last.Length - 1])) {
								// The single-space array is created once and the same instance is
								// added to the list each time it is needed.
								if (spaceArray == null) spaceArray = new byte[] { ObjectDefaults.ceSpace };
								datas.Add(spaceArray);
								pos += spaceArray.Length;
							}
						}

						datas.Add(d);
						pos += d.Length;
					}
				}

				//copy all the stream data in
				byte[] data = new byte[pos];
				int j = 0;
				for (int i = 0; i < datas.Count; i++) {
					datas[i].CopyTo(data, j);
					j += datas[i].Length;
				}
				//build a new layer, and add it on the end
				layer = new StreamObject(doc.ObjectSoup, data);
				// The merged stream is registered on the page as one content layer. Compression
				// runs after it is attached.
				doc.SetInfo(ID, am.bkj(1512978329), layer.ID);
				//compress it to make sure we don't add a bunch of streams to the file
				if (compress) layer.CompressFlate();
			}

			// This branch covers a page with zero or one layer. One info key is tried first, and
			// the second is used as the fallback when the first returns id 0.
			if (layer == null) {
				//flatten with a single layer, so just compress it
				int layerID = doc.GetInfoInt(ID, am.bkj(1512978285));
				if (layerID == 0) layerID = doc.GetInfoInt(ID, am.bkj(1512978329));
				layer = doc.ObjectSoup[layerID] as StreamObject;
				if (layer != null && compress && !layer.Compressed) {
					layer.CompressFlate();
				}
			}

			return layer;
		}
		#endregion

		#region resources

		/// <summary>
		/// Get all the resources of a named type, optionally including any used by referenced objects.
		/// </summary>
		/// <param name="type">The resource type.</param>
		/// <param name="annotations">If set to <c>true</c> include all sub-resources used in annotations.</param>
		/// <param name="xobjects">If set to <c>true</c> include all sub-resources used in xobjects.</param>
		/// <param name="patterns">If set to <c>true</c> include all sub-resources used in patterns.</param>
		/// <param name="parents">If set to <c>true</c> look for resources in parent page tree nodes.</param>
		/// <param name="skip">A set of object ids to skip.</param>
		/// <seealso cref="Atom.Dispose" />
		[Category("Operation")]
		[Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip) {
			// skip is shared across the recursive walk, so each object id is visited once and
			// cycles terminate. The caller's set is mutated if one is passed.
			if (skip == null) skip = new SortedSet<int>(); //stop us returning the same array multiple times
			HashSet<Atom> set = new HashSet<Atom>();
			GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, set, null);
			return set;
		}

		/// <summary>
		/// Get a dictionary mapping the resource names of a particular type to Atoms.
		/// </summary>
		/// <param name="id">The id of the object being enumerated.</param>
		/// <param name="type">The resource type.</param>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type) {
			ISet<int> skip = new SortedSet<int>();
			IDictionary<string, Atom> map = new Dictionary<string, Atom>();
			// This overload always looks in parent page tree nodes but never in annotations,
			// xobjects or patterns.
			GetResourcesByType(id, type, false, false, false, true, skip, null, map);
			return map;
		}

		/// <summary>
		/// Get a dictionary mapping the resource names of a particular type to Atoms.
		/// </summary>
		/// <param name="id">The id of the object being enumerated.</param>
		/// <param name="type">The resource type.</param>
		/// <param name="includeAnnots">If set to <c>true</c> include direct annotation resources.</param>
		/// <param name="includeXObj">if set to <c>true</c> include direct xObject resources.</param>
		/// <param name="includePatterns">if set to <c>true</c> include direct pattern resources.</param>
		/// <param name="includeParents">If set to <c>true</c> look for resources in parent page tree nodes.</param>
		/// <param name="skip">A set of object ids to skip.</param>
		/// <param name="set">A set of atoms.</param>
		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set) {
			if (skip == null) skip = new SortedSet<int>(); //stop us returning the same array multiple times
			IDictionary<string, Atom> map = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, set, map);
			return map;
		}
		#endregion

		#region GetLayer & StampFormXObjects
		/// <summary>
		/// Makes a <see cref="FormXObject"/> out of the page.
		/// </summary>
		/// <returns>FormXObject derived from the page.</returns>
		[Category("Operation")]
		[Description("Makes a FormXObject out of the page.")]
		public FormXObject MakeFormXObject() {
			// Flattening here is forced and compressed, so it changes the page's own content
			// streams as a side effect.
			StreamObject layer = FlattenStream(true);

			FormXObject formXObject = new FormXObject(Doc.ObjectSoup);
			// BBox comes from the document's CropBox on its current page, not from this page's
			// CropBox property.
			formXObject.BBox = Doc.CropBox;
			Atom resources = Atom.GetItem(Atom, am.bkj(1512976504));
			// The resources are cloned, so later edits to the page's resources do not reach the
			// form.
			if (resources != null) Atom.SetItem(formXObject.Atom, am.bkj(1512976504), resources.Clone());
			if (layer != null) {
				layer.Decompress(); 
				formXObject.SetData(layer.GetData());
				// The layer was decompressed to read it and is compressed again, leaving the page
				// stream compressed.
				layer.CompressFlate();
				formXObject.CompressFlate();
			}
			return formXObject;
		}

		/// <summary>
		/// Removes all <see cref="FormXObject"/>s from the page by embedding them into the content.
		/// </summary>
		/// <returns>The number of <see cref="FormXObject"/>s restamped.</returns>
		[Category("Operation")]
		[Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force) {
			return StampFormXObjects(force, int.MaxValue);
		}

		/// <summary>
		/// Removes <see cref="FormXObject"/>s from the page by embedding them into the content.
		/// </summary>
		/// <param name="force">if set to <c>true</c> [force].</param>
		/// <param name="levels">The number of nested levels of <see cref="FormXObject"/> to flatten.</param>
		/// <returns>The number of <see cref="FormXObject"/>s restamped.</returns>
		[Category("Operation")]
		[Description("Removes all FormXObjects from the page by embedding them into the content.")]
		public int StampFormXObjects(bool force, int levels) {
			ArrayAtom flattened = null;
			Page page = this;
			StreamObject pageLayer = null;
			Doc doc = Doc;
			bool strict = true;
			int count = 0;
			for (int cycle = 0; cycle < levels; cycle++) {
				if (cycle > 1000) {
					if (strict) throw new Exception(am.bkj(1512978293));
					return count;
				}
				IDictionary<string, Atom> map = page.GetResourceMap(page.ID, am.bkj(1512967730));
				Dictionary<string, ArrayAtom> atomsByResName = new Dictionary<string, ArrayAtom>();
				List<string> resNames = new List<string>();
				Dictionary<string, FormXObject> resObjects = new Dictionary<string, FormXObject>();
				foreach (KeyValuePair<string, Atom> res in map) {
					FormXObject xObject = page.ResolveObj(res.Value) as FormXObject;
					if (xObject == null) continue;
					// Unless force is set, a FormXObject is skipped when this info lookup returns
					// that one value, so force widens the set that gets stamped.
					if (doc.GetInfo(xObject.ID, am.bkj(1512978217)) == am.bkj(1512978233) && !force) continue;
					resObjects.Add(res.Key, xObject);
				}
				// Nothing left to stamp on this page, so any deeper levels are already done.
				if (resObjects.Count <= 0) break;

				//try and flatten each of the FormXObjects
				foreach (KeyValuePair<string, FormXObject> res in resObjects) {
					FormXObject xObject = res.Value;
					if (!xObject.Decompress()) {
						if (strict) throw new Exception(am.bkj(1512978189));
						continue;
					}

					XRect bbox = xObject.BBox;
					XTransform matrix = xObject.Matrix;

					//add Q and q around the resource
					string pre = string.Format(matrix == null ? am.bkj(1512977629) : am.bkj(1512977658),
						NumAtom.Encode(bbox.Left), NumAtom.Encode(bbox.Bottom),
						NumAtom.Encode(bbox.Width), NumAtom.Encode(bbox.Height),
						matrix == null ? string.Empty : matrix.ToString());
					string post = am.bkj(1512977597);
					// The buffer is sized as prefix bytes plus stream length plus suffix bytes.
					// This assumes one byte per character in pre and post.
					int resLength = xObject.Length;
					byte[] workingStream = new byte[pre.Length + resLength + post.Length];
					ObjectUtils.CopyContentStreamToBytes(pre, 0, workingStream, 0, pre.Length);
					xObject.CopyDataTo(0, workingStream, pre.Length, resLength);
					ObjectUtils.CopyContentStreamToBytes(post, 0, workingStream, pre.Length + resLength, post.Length);
					// The form's data is compressed again right after its bytes are copied out, so
					// the stored object stays compressed after this read.
					xObject.CompressFlate();

					ArrayAtom flattenedResource = ArrayAtom.FromContentStream(workingStream);
					// Each resource kind the form uses is merged into the page. Where a name would
					// clash, it is renamed in the copied content only.
					string[] resNames2 = new string[] { am.bkj(1512977546), am.bkj(1512977562), am.bkj(1512979390), am.bkj(1512977515), am.bkj(1512967730), am.bkj(1512967825) };
					foreach (string name in resNames2) {
						IDictionary<string, Atom> xObjMap = xObject.GetResourceMap(name);
						foreach (KeyValuePair<string, Atom> kvp in xObjMap) {
							//check if the new resource is already defined in the old page
							//if so, make a new name and update the resource and contents
							string prefix = am.bkj(1512977509) + name + am.bkj(1512976466);
							string finalName = kvp.Key;
							string finalValue = null;
							int nameSuffix = 0;
							// A suffix is tried until the name on the page maps to this exact
							// value, or is free and not already used inside the form. Trailing
							// digits are stripped before the suffix is appended, so "F1" retried
							// with suffix 2 becomes "F2", not "F12".
							while (true) {
								string prefixlessName = finalName.TrimEnd('1', '2', '3', '4', '5', '6', '7', '8', '9', '0');
								finalName = nameSuffix == 0 ? finalName : prefixlessName + nameSuffix;
								finalValue = doc.GetInfo(page.ID, prefix + finalName);
								if (finalValue == kvp.Value.ToString()) break;
								if (string.IsNullOrEmpty(finalValue))
									if (finalName == kvp.Key || !xObjMap.ContainsKey(finalName)) {
										doc.SetInfo(page.ID, prefix + finalName, kvp.Value.ToString());
										break;
									}
								nameSuffix++;
							}
							// The original name was kept, either because it already pointed at the
							// same resource or because it was free, so the copied operators need
							// no rewrite.
							if (finalName == kvp.Key) continue; //resources consistent with the page already existed so nothing to do

							//update the flattened content so it refers to the xobject with the correct name
							IList<Tuple<string, int>> found = null;
							int offset = -1;
							if (name == am.bkj(1512977562) /*FONT*/) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512966154), am.bkj(1512966147));
								offset = -2;
							}
							else if( name == am.bkj(1512967730) /*XOBJECT*/) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512966638));
								offset = -1;
							}
							else if( name == am.bkj(1512977546) /*COLOR_SPACE*/) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512966168));
								offset = -1;
							}
							else if( name == am.bkj(1512977515) /*GRAPHICS_STATE*/) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512966594));
								offset = -1;
							}
							else if (name == am.bkj(1512967825) /*SHADING*/) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512966547));
								// The operand index is counted back from the operator's position:
								// one step for most operators, two for the font kind.
								offset = -1;
							}
							else if( name == am.bkj(1512979390) /*PATTERN*/ ) {
								found = OpAtom.Find(flattenedResource, am.bkj(1512967913), am.bkj(1512967911));
								offset = -1;
							}
							// Only operands that are a NameAtom whose text is still the old key
							// are renamed. Other operands at that position are left as they are.
							foreach (Tuple<string, int> loc in found) {
								int targetOffset = loc.Item2 + offset;
								NameAtom na = targetOffset >= 0 ? flattenedResource[targetOffset] as NameAtom : null;
								if (na != null && na.Text == kvp.Key) na.Text = finalName;
							}
						}
					}

					resNames.Add(res.Key);
					atomsByResName[res.Key] = flattenedResource;
				}
				// The page is flattened only on the first pass, forced and uncompressed, so that
				// later passes keep editing the same single layer and parsed array.
				if (flattened == null) {
					if (!page.Flatten(true, false)) {
						if (strict) throw new Exception(am.bkj(1512977480));
						return count;
					}
					StreamObject[] layers = page.GetLayers();
					// Stamping needs exactly one content layer. If flattening left more than one,
					// the call throws, because strict is always true here.
					if (layers.Length > 1) {
						if (strict) throw new Exception(am.bkj(1512977419));
						return count;
					}
					pageLayer = layers.Length == 0 ? null : layers[0];
					if (pageLayer != null && !pageLayer.Decompress()) {
						if (strict) throw new Exception(am.bkj(1512977908));
						return count;
					}
					flattened = pageLayer == null ? new ArrayAtom() : ArrayAtom.FromContentStream(pageLayer.GetData());
				}

				bool cDirty = false;
				IList<Tuple<string, int>> invokes = OpAtom.Find(flattened, am.bkj(1512966638));
				// The invocations are walked from last to first, so replacing the two atoms (name
				// and operator) with a longer stamp does not shift the offsets still to be
				// visited.
				for (int i = invokes.Count - 1; i >= 0; i--) {
					int resOffset = invokes[i].Item2 - 1;
					NameAtom na = resOffset < 0 ? null : flattened[resOffset] as NameAtom;
					if (na == null) continue;	//ignore inline images
					ArrayAtom stamp = null;
					atomsByResName.TryGetValue(na.Text, out stamp);
					if (stamp == null) continue;
					flattened.RemoveRange(resOffset, 2);
					flattened.InsertRange(resOffset, stamp);
					cDirty = true;
				}

				if (cDirty) {
					byte[] contents = flattened.GetData();
					pageLayer.ClearData();
					// One byte is trimmed from each end of GetData output before it is stored.
					// This assumes the serialized array is wrapped in a one-byte delimiter at each
					// end.
					pageLayer.SetData(contents, 1, contents.Length - 2);
				}
				// This line is reached even when pageLayer was left null by a page with no layers,
				// which happens whenever some form was selected for stamping.
				if (pageLayer != null) pageLayer.CompressFlate();

				foreach (string resName in resNames) {
					// Each stamped form's resource entry is cleared by setting it to an empty
					// string, so the next pass's resource map no longer lists it.
					doc.SetInfo(page.ID, am.bkj(1512977829) + resName + am.bkj(1512967593), string.Empty);
				}
				count += resNames.Count;
				// The parsed stamp arrays are disposed each pass. The page's own flattened array
				// is disposed only once, after the loop.
				foreach (KeyValuePair<string, ArrayAtom> atom in atomsByResName) atom.Value.Dispose();
				atomsByResName = null;
			}
			if (flattened != null) {
				flattened.Dispose();
				// Each pass inlines one nesting level, because stamped content can itself invoke
				// further FormXObjects. The loop stops when a pass finds none left, after levels
				// passes, or past 1000 passes, which throws because strict is always true here.
				flattened = null;
			}

			return count;
		}
		#endregion

		#region modifies resource trees
		/// <summary>
		/// Add a particular type of resource.
		/// </summary>
		/// <param name="resource">The resource.</param>
		/// <param name="type">The type.</param>
		/// <param name="name">The name.</param>
		/// <returns>The name of the added resource. This may differ from the <paramref name="name"/> parameter 
		/// if that name already exists.</returns>
		[Category("Operation")]
		[Description("Add a particular type of resource.")]
		public string AddResource(IndirectObject resource, string type, string name) {
			return AddResourceInternal(this, resource, am.bkj(1512977173), type, name);
		}

		/// <summary>
		/// Add a content layer to the top of the page.
		/// </summary>
		/// <param name="layer">The layer.</param>
		[Category("Operation")]
		[Description("Add a content layer to the top of the page.")]
		public void AddLayer(StreamObject layer) {
			Doc doc = Doc;
			// If the page already has a layer under this key, that layer's id is set first and the
			// new layer after it, so the new layer ends up on top.
			int txtId = doc.GetInfoInt(ID, am.bkj(1512978329));
			StreamObject txtLayer = txtId == 0 ? null : doc.ObjectSoup[txtId] as StreamObject;
			if (txtLayer != null) doc.SetInfo(ID, am.bkj(1512977793), txtLayer.ID.ToString());
			doc.SetInfo(ID, am.bkj(1512977793), layer.ID.ToString());
		}
		#endregion

		/// <summary>
		/// Gets a bitmap containing the page with only specific layers.
		/// </summary>
		/// <param name="layers">The layers to include.</param>
		/// <returns>The rendered bitmap.</returns>
		public Bitmap GetBitmap(Layer[] layers) {
			Doc doc = Doc;
			if (doc == null) throw new NullReferenceException(am.bkj(1512977768));
			if (layers == null || layers.Length == 0) return null;
			// The document rect, the page's content entry and AutoRotate are saved first, because
			// rendering is driven through document-wide state that must be restored afterwards.
			string origContent = doc.Rect.String;
			bool origAuto = doc.Rendering.AutoRotate;
			string origString = doc.GetInfo(ID, am.bkj(1512977936));
			try {
				XRect unionRect = null;
				ArrayAtom contents = new ArrayAtom();
				foreach (Layer layer in layers) {
					// The first layer's Rect object itself is taken and then enlarged by Union,
					// which may alter that layer's rect if the property returns a shared instance.
					if (unionRect == null) unionRect = layer.Rect;
					else unionRect.Union(layer.Rect);
					contents.Add(new RefAtom(layer));
				}
				// Layer rect sizes are in points, 72 to the inch. For example, a 144-point-wide
				// union at 150 dpi gives 144 * 150 / 72 = 300 pixels.
				double width = unionRect.Width * doc.Rendering.DotsPerInchX / 72;
				double height = unionRect.Height * doc.Rendering.DotsPerInchY / 72;
				// A degenerate union returns null instead of rendering. The finally block still
				// restores the saved state.
				if (width <= 0 || height <= 0) return null;
				doc.Rect.String = unionRect.String;
				doc.SetInfo(ID, am.bkj(1512977936), contents.ToString());
				return doc.Rendering.GetBitmap();
			} finally {
				doc.SetInfo(ID, am.bkj(1512977936), origString);
				doc.Rect.String = origContent;
				doc.Rendering.AutoRotate = origAuto;
			}
		}

		#region internal routines

		internal NColorPipe GetColorPipe(NColorPipeMap pipeMap, string inParams, Atom srcColorSpace, Atom destColorSpace) {
			// The wrappers are kept alive until the native call returns, because only their inner
			// handles are passed.
			NColorPipe setup = pipeMap.GetColorPipe(mIndirectObject, inParams, srcColorSpace.mAtom, destColorSpace.mAtom);
			GC.KeepAlive(this);
			GC.KeepAlive(srcColorSpace);
			GC.KeepAlive(destColorSpace);
			return setup;
		}

		#endregion

		#region Accessor Properties

		/// <summary>
		/// Gets or sets the MediaBox for the page.
		/// </summary>
		/// <value>The MediaBox for the page.</value>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.MediaBox"/>
		[Category("Settings")]
		[Description("The MediaBox for the page.")]
		public XRect MediaBox {
			get {
				// A page not attached to a document reads its box straight from the object into a
				// cached XRect, and returns null when the box cannot be read. An attached page
				// instead syncs through the document each time it is read.
				if (Doc == null) {
					// init
					if (mMediaBox == null) mMediaBox = new XRect();
		
					// get from page
					if (!mIndirectObject.get_MediaBox(mMediaBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mMediaBox;
				} else {
					// init
					if (mMediaBox == null) mMediaBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977757), am.bkj(1512977709)));

					// get update from doc
					return mMediaBox.UpdateXRectFromDoc();
				}
			}
			set {
				if (value == null) throw new NullReferenceException();
		
				// make sure we're initialized
				XRect dummy = MediaBox;
		
				// update from value
				mMediaBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// Gets or sets the CropBox for the page.
		/// </summary>
		/// <value>The CropBox for the page.</value>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.CropBox"/>
		[Category("Settings")]
		[Description("The CropBox for the page.")]
		public XRect CropBox {
			get {
				if (Doc == null) {
					if (mCropBox == null) mCropBox = new XRect();
					if (!mIndirectObject.get_CropBox(mCropBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mCropBox;
				} else {
					// init
					if (mCropBox == null) mCropBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977727), am.bkj(1512977709)));

					// get update from doc
					return mCropBox.UpdateXRectFromDoc();
				}
			}
			set {
				if (value == null) throw new NullReferenceException();
				// make sure we're initialized
				XRect dummy = CropBox;
				// update from value
				mCropBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// Gets or sets the TrimBox for the page.
		/// </summary>
		/// <value>The TrimBox for the page.</value>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.CropBox"/>
		[Category("Settings")]
		[Description("The TrimBox for the page.")]
		public XRect TrimBox {
			get {
				if (Doc == null) {
					if (mTrimBox == null) mTrimBox = new XRect();
					if (!mIndirectObject.get_TrimBox(mTrimBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mTrimBox;
				} else {
					// init
					if (mTrimBox == null) mTrimBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977678), null));

					// get update from doc
					return mTrimBox.UpdateXRectFromDoc();
				}
			}
			// Unlike MediaBox and CropBox, a null value is not rejected here.
			set {
				// make sure we're initialized
				XRect dummy = TrimBox;
				// update from value
				mTrimBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// Gets or sets the ArtBox for the page.
		/// </summary>
		/// <value>The ArtBox for the page.</value>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.CropBox"/>
		[Category("Settings")]
		[Description("The ArtBox for the page.")]
		public XRect ArtBox {
			get {
				if (Doc == null) {
					if (mArtBox == null) mArtBox = new XRect();
					if (!mIndirectObject.get_ArtBox(mArtBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mArtBox;
				} else {
					// init
					if (mArtBox == null) mArtBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512977689), null));

					// get update from doc
					return mArtBox.UpdateXRectFromDoc();
				}
			}
			set {
				// make sure we're initialized
				XRect dummy = ArtBox;
				// update from value
				mArtBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// Gets or sets the BleedBox for the page.
		/// </summary>
		/// <value>The BleedBox for the page.</value>
		/// <seealso cref="WebAlvetor.ABCpdf11.Doc.CropBox"/>
		[Category("Settings")]
		[Description("The BleedBox for the page.")]
		public XRect BleedBox {
			get {
				if (Doc == null) {
					if (mBleedBox == null) mBleedBox = new XRect();
					if (!mIndirectObject.get_BleedBox(mBleedBox.mRect)) {
						return null;
					}
					GC.KeepAlive(this);
					return mBleedBox;
				} else {
					// init
					if (mBleedBox == null) mBleedBox = new XRect(new DocToXRectSynchonizer(this, am.bkj(1512975083), null));

					// get update from doc
					return mBleedBox.UpdateXRectFromDoc();
				}
			}
			set {
				// make sure we're initialized
				XRect dummy = BleedBox;
				// update from value
				mBleedBox.UpdateDocFromXRect(value);
			}
		}

		/// <summary>
		/// Gets or sets the Thumbnail for the page.
		/// </summary>
		/// <value>The Thumbnail for the page.</value>
		[Category("Settings")]
		[Description("The Thumbnail for the page.")]
		public PixMap Thumbnail {
			get {
				return GetIndirectObject(am.bkj(1512975099)) as PixMap;
			}
			set {
				SetIndirectObject(am.bkj(1512975099), value);
			}
		}

		/// <summary>
		/// The page's UserUnit.
		/// </summary>
		public double UserUnit {
			get {
				return XUtils.KeepAlive(this, mIndirectObject.UserUnit);
			}
		}
		#endregion

		#region Methods
		/// <summary>
		/// Rotate the page by a multiple of ninety degrees.
		/// </summary>
		/// <param name="angle">The angle in multiples of 90.</param>
		[Category("Operation")]
		[Description("Rotate the page by a multiple of ninety degrees.")]
		public void Rotate(int angle) {
			Doc doc = Doc;
			string matrix = string.Empty;
			// The angle is normalized into [0, 360). For example, -90 % 360 is -90, which becomes
			// 270. Values that are not multiples of 90 throw.
			angle = angle % 360;
			if (angle < 0) angle = 360 + angle;
			switch (angle) {
				case 0:
					return;
				case 90:
					// The translation uses the document's MediaBox, which is read from the
					// document's current page. That may not be this page unless the two match.
					matrix = string.Format(am.bkj(1513015008), doc.MediaBox.Height);
					break;
				case 180:
					matrix = string.Format(am.bkj(1513014988), doc.MediaBox.Width, doc.MediaBox.Height);
					break;
				case 270:
					matrix = string.Format(am.bkj(1513014950), doc.MediaBox.Width);
					break;
				default:
					throw new ArgumentException(am.bkj(1513014914));
			}

			//transform contents
			Transform(new XTransform(matrix));

			//update rotation
			int newRotation = (Rotation + angle) % 360;
			if (newRotation < 0) newRotation = 360 + newRotation;
			Rotation = newRotation;
		}

		/// <summary>
		/// Transform the page contents and page bounding boxes.
		/// </summary>
		/// <param name="transform">The transformation to apply.</param>
		[Category("Operation")]
		[Description("Transform the page contents and page bounding boxes.")]
		public void Transform(XTransform transform) {
			//add a background to the top, so that if things like Read
			//are done on this object they return the correct results
			Doc doc = Doc;
			// A new top layer carries the transform text and a bottom layer carries the opening
			// text, so the pair wraps all existing content. The layer number must be set before
			// each FillRect.
			doc.Layer = doc.LayerCount + 1;
			doc.SetInfo(doc.FillRect(), am.bkj(1513014857),
				am.bkj(1513014874) + transform.ToString() + am.bkj(1512992998));
			doc.Layer = 1;
			doc.SetInfo(doc.FillRect(), am.bkj(1513014857), am.bkj(1513014864));

			//see what boxes were used for this page
			string[] boxNames = new string[] { am.bkj(1513014830), am.bkj(1513014835), am.bkj(1513014791), 
				am.bkj(1513015272), am.bkj(1513015292)};
			foreach (string boxName in boxNames) {
				// A box may be inherited from an ancestor node. The resolved value is then written
				// directly onto the current page, so it is no longer inherited.
				string box = GetInheritedInfo(doc, doc.Page, boxName);

				//adjust it
				if (!string.IsNullOrEmpty(box)) {
					// All four corners are transformed and their bounding rect is taken, so a
					// 90-degree rotation swaps the box's width and height.
					XRect workingBox = XRect.FromPoints(transform.TransformPoints(new XRect(box).GetCorners()));
					doc.SetInfo(doc.Page, boxName, workingBox.String);
				}
			}
		}

		private static string GetInheritedInfo(Doc doc, int page, string info) {
			string rval = string.Empty;
			// The parent chain is walked at most 99 levels, which stops a cyclic page tree from
			// looping forever. An id of 0 ends the walk.
			for (int ii = 1; ii < 100; ii++) {
				rval = doc.GetInfo(page, info);
				if (rval.Length > 0) break;
				page = doc.GetInfoInt(page, am.bkj(1512980114));
				if (page == 0) break;
			}
			return rval;
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Dispose of the Page.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the Page.")]
		protected override void Dispose(bool disposing) {
			// Box wrappers are disposed and nulled before the base, so later reads recreate them
			// instead of using disposed instances.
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
	}
}
