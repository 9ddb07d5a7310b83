/*
 * Wraps one page object held in an object collection, reading and writing its settings through the
 * native indirect object and running page-level operations on it. Getters for the parent,
 * separations, layers and annotations read encoded strings from the native object and turn them
 * into names or typed object arrays. Recolor, DeInline and VectorizeText pass a request to the
 * native object and throw when the page belongs to no collection. Text extraction and flattening
 * point the owning Doc's current page at this page and restore the earlier value in a finally
 * block. Forced flattening merges several content streams into one new stream.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using am = WebAlvetor.ABCpdf14.Internal.Strings9;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf9.Atoms;
using WebAlvetor.ABCpdf9.Operations;
using WebAlvetor.ABCpdf9.Objects;

namespace WebAlvetor.ABCpdf9.Objects
{
	[Category("Component")]
	[Description("A visible page within the document.")]
	public partial class Page : IndirectObject
	{
		internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		[Category("Settings")]
		[Description("The parent of this page.")]
		public Pages Parent
		{
			get 
			{
				// Without a collection there is nothing to resolve the parent ID against, so null
				// is returned; otherwise the stored ID is resolved and cast, giving null if it is
				// not a Pages node.
				if(mObjects != null)
					return mObjects[mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0)] as Pages;
				return null;
			}
		}

		[Category("Settings")]
		[Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
		public int Rotation
		{
			// The value is stored and returned as given, with no check here that it is a multiple
			// of 90.
			get { return mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0); }
			set { mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value); }
		}

		[Category("Settings")]
		[Description("The page number (one is the first page).")]
		public int PageNumber
		{
			get 
			{ 
				Doc doc = Doc;
				// A page with no Doc reports 0, which lies outside the one-based numbering.
				if(doc == null)
					return 0;
				return doc.mDoc.GetPageNumberByID(ID);
			}
		}

		[Category("Settings")]
		[Description("Detaches a content stream from the page.")]
		public void Detach(StreamObject layer)
		{
			// A null layer is ignored; otherwise the detach is requested through the Doc's info
			// setter using the layer's ID.
			if(layer != null)
				Doc.SetInfo(ID, "DetachLayer", layer.ID);
		}

		[Category("Settings")]
		[Description("Gets all the named separations referenced by the page.")]
		public string[] GetNamedSeparations()
		{
			// Separation names come back as one escaped string and are split on the separator into
			// an array.
			string separations = mIndirectObject.get_PropString(ObjectMethod.Separations, 0);
			return Utilities.UnescapeStringToStringArray(separations, am.Pages_separator);
		}

		[Category("Settings")]
		[Description("Gets all the content Layers for the page.")]
		public StreamObject[] GetLayers()
		{
			string layerIDs = mIndirectObject.get_PropString(ObjectMethod.Layers, 0);
			// Layer IDs come back as a string of numbers, which are parsed to integers and then
			// resolved to stream objects in this page's collection.
			return StreamObject.MakeArray(Utilities.StringToIntArray(layerIDs), mObjects);
		}

		[Category("Settings")]
		[Description("Gets all the Annotations on the page.")]
		public Annotation[] GetAnnotations()
		{
			string annotationIDs = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0);
			return Annotation.MakeArray(Utilities.StringToIntArray(annotationIDs), mObjects);
		}

		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations)
		{
			// Calls the internal overload without asking for the recolored image IDs, and discards
			// its out value.
			Recolor(newSpace, convertAnnotations, false, out _);
		}

		[Category("Operation")]
		[Description("Converts the page from one color space to another.")]
		public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps)
		{
			Recolor(newSpace, convertAnnotations, true, out var recoloredPixMapIDs);
			recoloredPixMaps = PixMap.MakeArray(recoloredPixMapIDs, mObjects);
		}

		internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs)
		{
			// A page outside any collection cannot be recolored, so an exception is thrown before
			// any work is done.
			if(mObjects == null)
				throw PDFException.Create(am.Loose_error);
			int colorSpaceID;
			// The target color space is added to the collection first if it is not already there,
			// so the native call always receives an ID that exists.
			if(!mObjects.Contains(newSpace))
				colorSpaceID = mObjects.Add(newSpace);
			else
				colorSpaceID = newSpace.ID;
			// The flags only say whether recolored image IDs should be returned; the parameter
			// string passes nulls and zeros for every setting except the annotation switch.
			var getOptions = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
			string paramsString = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false);
			string recoloredIDsString = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, colorSpaceID, getOptions, paramsString);
			// IDs are parsed only when they were both requested and returned; in every other case
			// the out value is null.
			if(recoloredIDsString != null && getRecoloredPixMapIDs)
				recoloredPixMapIDs = Utilities.StringToIntArray(recoloredIDsString);
			else
				recoloredPixMapIDs = null;
		}

		[Category("Operation")]
		[Description("Makes any inline images into external images.")]
		public void DeInline(bool convertAnnotations)
		{
			DeInline(convertAnnotations, false, out _);
		}

		[Category("Operation")]
		[Description("Makes any inline images into external images. Return the extracted images.")]
		public void DeInline(bool convertAnnotations, out PixMap[] detachedPixMaps)
		{
			DeInline(convertAnnotations, true, out var externalizedPixMapIDs);
			detachedPixMaps = PixMap.MakeArray(externalizedPixMapIDs, mObjects);
		}

		internal void DeInline(bool convertAnnotations, bool getExternalizedPixMapIDs, out int[] externalizedPixMapIDs)
		{
			if(mObjects == null)
				throw PDFException.Create(am.Loose_error);
			// Bit 0 asks for annotations to be converted as well and 0x1000000 asks for the
			// externalized image IDs; for example, true and true give 0x1000001.
			int flags = (convertAnnotations ? 1 : 0) | (getExternalizedPixMapIDs ? 0x1000000 : 0);
			string externalizedIDsString = mIndirectObject.InvokeMethod(ObjectMethod.ExternalizeInlineImages, 0, flags, null);
			if(externalizedIDsString != null && getExternalizedPixMapIDs)
				externalizedPixMapIDs = Utilities.StringToIntArray(externalizedIDsString);
			else
				externalizedPixMapIDs = null;
		}

		[Category("Operation")]
		[Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
		public void VectorizeText()
		{
			// A page outside any collection cannot be vectorized, so an exception is thrown first.
			if(mObjects == null)
				throw PDFException.Create(am.Loose_error);
			mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
		}

		internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return IndirectObject.MakeArray<Page>(inIDs, inObjects);
		}

		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations)
		{
			// This shortcut turns on paths, text, images and colors, leaving only annotations up
			// to the caller.
			return GetText(type, new PageTextParams(includeAnnotations, true, true, true, true));
		}

		[Category("Operation")]
		[Description("Extract content from the current page in a specified format.")]
		public string GetText(TextType type, bool includeAnnotations, bool includePaths, bool includeText, bool includeImages, bool includeColors)
		{
			return GetText(type, new PageTextParams(includeAnnotations, includePaths, includeText, includeImages, includeColors));
		}

		internal string GetText(TextType type, PageTextParams textParams)
		{
			// The flag word is used only by the raw text and SVG branches; the Text branch uses
			// only the annotation switch.
			int options = textParams.Flags;

			// A type not handled by the switch falls through and yields an empty string.
			string txt = string.Empty;
			switch(type)
			{
				case TextType.Text:
					{
						Doc doc = Doc;
						// The Doc's current page is shared state, so it is saved, pointed at this
						// page's ID for extraction, and restored in finally even if extraction
						// throws.
						int originalPage = doc.Page;
						try
						{
							doc.Page = ID;
							txt = TextOperation.GetPageText(doc, textParams.IncludeAnnotations);
						}
						finally
						{
							doc.Page = originalPage;
						}
					}
					break;
				case TextType.RawText:
					txt = mIndirectObject.get_PropString(ObjectMethod.ContentAsText, options);
					break;
				case TextType.Svg:
					txt = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvg, options);
					break;
				case TextType.SvgPlus:
					txt = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus, options);
					break;
				case TextType.SvgPlus2:
					txt = mIndirectObject.get_PropString(ObjectMethod.ContentAsSvgPlus2, options);
					break;
			}
			return txt;
		}

		internal string GetText(string type)
		{
			// If the name is null, empty or does not parse, t stays Text, so page text is the
			// default; annotations are always included.
			TextType t = TextType.Text;
			GetTextType(type, ref t);
			return GetText(t, true);
		}

		internal static bool GetTextType(string type, ref TextType textType)
		{
			if(string.IsNullOrEmpty(type))
				return false;
			// The name is rewritten with a fixed substitution before being parsed as an enum
			// member name.
			type = type.Replace(am.TextType_specified, am.TextType_inserted);
			return Utilities.TryParseEnum<TextType>(type, null, ref textType);
		}

		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force)
		{
			return Flatten(force, true);
		}

		[Category("Operation")]
		[Description("Flatten and compress the page content stream.")]
		public bool Flatten(bool force, bool compress)
		{
			Doc doc = Doc;
			int originalPage = doc.Page;
			try
			{
				// Without force the Doc's own flatten runs on this page; with force the content
				// streams are merged here instead, and compress is honored only on that path.
				if(!force)
				{
					doc.Page = ID;
					doc.Flatten();
				}
				if(force)
					FlattenContentStream(compress);
			}
			catch(Exception)
			{
			}
			finally
			{
				doc.Page = originalPage;
			}
			// Success is judged only by the page having at most one content item afterward,
			// whatever exception may have been swallowed above.
			return doc.GetInfoInt(ID, "ItemCount") <= 1;
		}

		private StreamObject FlattenContentStream(bool compress)
		{
			Doc doc = Doc;
			StreamObject stm = null;
			// Only pages with more than one content item are merged; with zero or one, the
			// existing contents stream is at most compressed.
			int itemCount = doc.GetInfoInt(ID, "ItemCount");
			if(itemCount > 1)
			{
				int length = 0;
				List<byte[]> bytes = new List<byte[]>();
				byte[] spaceBytes = null;
				for(int i = 0; i < itemCount; i++)
				{
					int sid = doc.GetInfoInt(ID, "Item[" + i.ToString() + "]");
					var obj = (StreamObject)doc.ObjectSoup[sid];
					// Each part must decompress before its bytes are read, and one that cannot
					// aborts the merge with an exception.
					if(!obj.Decompress())
						throw PDFException.Create(am.invalid_stream);
					var b = obj.GetData();
					if(b.Length > 0)
					{
						// A single space is inserted when the previous part ends and the next part
						// begins with non-whitespace, so tokens at the join do not run together;
						// for example, "Q" followed by "q" becomes "Q q". Empty parts are skipped
						// entirely.
						if(bytes.Count > 0 && !char.IsWhiteSpace((char)b[0]))
						{
							var prev = bytes[bytes.Count - 1];
							if(!char.IsWhiteSpace((char)prev[prev.Length - 1]))
							{
								// One shared one-byte array serves every inserted separator.
								if(spaceBytes == null)
									spaceBytes = new byte[] { 0x20 };
								bytes.Add(spaceBytes);
								length += spaceBytes.Length;
							}
						}
						bytes.Add(b);
						length += b.Length;
					}
				}
				// The running length gives the exact buffer size, and the parts are copied back to
				// back in list order.
				var flat = new byte[length];
				int j = 0;
				for(int i = 0; i < bytes.Count; i++)
				{
					bytes[i].CopyTo(flat, j);
					j += bytes[i].Length;
				}
				// The merged stream replaces the page's contents, and it is compressed only after
				// being attached.
				stm = new StreamObject(doc.ObjectSoup, flat);
				doc.SetInfo(ID, "Contents", stm.ID);
				if(compress)
					stm.CompressFlate();
			}
			// When nothing was merged, the current contents object is used; if it is not a stream,
			// null is returned.
			if(stm == null)
			{
				int sid = doc.GetInfoInt(ID, "Contents");
				if(sid == 0)
					sid = doc.GetInfoInt(ID, "Contents");
				stm = doc.ObjectSoup[sid] as StreamObject;
				if(stm != null && compress && !stm.Compressed)
					stm.CompressFlate();
			}
			return stm;
		}

		/// <summary>
		/// Text extracts through the Doc's page text operation, while every other value reads a
		/// matching native content property.
		/// </summary>
		public enum TextType
		{
			Text,
			RawText,
			Svg,
			SvgPlus,
			SvgPlus2
		};

		[Category("Operation")]
		[Description("Get all the resources of a named type, optionally including any used by referenced objects.")]
		public ISet<Atom> GetResourcesByType(string type, bool annotations, bool xobjects, bool patterns, bool parents, ISet<int> skip)
		{
			// A null skip set is replaced with an empty one, and matches are gathered into a new
			// hash set by the wider overload.
			if(skip == null)
				skip = new SortedSet<int>();
			var resources = new HashSet<Atom>();
			GetResourcesByType(ID, type, annotations, xobjects, patterns, parents, skip, resources, null);
			return resources;
		}

		[Category("Operation")]
		[Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
		public IDictionary<string, Atom> GetResourceMap(int id, string type)
		{
			// Starts from the given object ID rather than this page, follows only parents, and
			// collects results into a name-to-atom map.
			ISet<int> skip = new SortedSet<int>();
			var map = new Dictionary<string, Atom>();
			GetResourcesByType(id, type, false, false, false, true, skip, null, map);
			return map;
		}
	}
}
