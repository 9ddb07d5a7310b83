/*
 * Wraps a Doc and its ObjectSoup to create, look up and cache the PDF objects the drawing code
 * needs. Graphics-state dictionaries for fill alpha, stroke alpha and blend mode are each built
 * once per value and kept in small arrays, so repeated requests return the same object. New
 * objects are made from dictionary text and added to the soup at once; fonts go through the Doc
 * and are then fetched from the soup by id. SetDoc swaps the target document and leaves the caches
 * as they are.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Render;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	abstract class PdfObjectManager {
		Doc m_doc;
		protected ObjectSoup _soup;
		bool m_compressContent;

		/// <summary>
		/// There is one slot per alpha byte (0 to 255) for each kind and 16 for the blend modes the
		/// switch below names; an empty slot means the object is not built yet.
		/// </summary>
		IndirectObject[] m_fillAlphaObjects;
		IndirectObject[] m_strokeAlphaObjects;
		IndirectObject[] m_blendObjects;

		public PdfObjectManager(Doc doc) {
			m_doc = doc;
			_soup = doc.ObjectSoup;
			m_fillAlphaObjects = new IndirectObject[256];
			m_strokeAlphaObjects = new IndirectObject[256];
			m_blendObjects = new IndirectObject[16];
		}

		public bool CompressExternalContent { get { return m_compressContent; } set { m_compressContent = value; } }

		/// <summary>
		/// Passing null also clears the soup reference.
		/// </summary>
		public void SetDoc(Doc v) {
			m_doc = v;
			_soup = v == null ? null : v.ObjectSoup;
		}

		/// <summary>
		/// Returns the cached object for this alpha if there is one. Otherwise it builds an
		/// ExtGState whose ca entry is alpha / 255, so 128 gives about 0.502, raises the object's
		/// Version to at least 4 and stores it. GetStrokeAlphaExtGState does the same with CA.
		/// </summary>
		public IndirectObject GetFillAlphaExtGState(byte alpha) {
			if (m_fillAlphaObjects[alpha] != null)
				return m_fillAlphaObjects[alpha];

			IndirectObject obj = NewObject("<</Type/ExtGState>>");
			if (obj == null)
				return null;

			DictAtom dictAtom = obj.Atom as DictAtom;
			if (dictAtom == null)
				return null;

			dictAtom[Names.Type] = new NameAtom(Names.N);
			dictAtom[Names.ca, double.MaxValue] = alpha / 255.0;
			if (obj.Version < 4)
				obj.Version = 4;

			return m_fillAlphaObjects[alpha] = obj;
		}

		public IndirectObject GetStrokeAlphaExtGState(byte alpha) {
			if (m_strokeAlphaObjects[alpha] != null)
				return m_strokeAlphaObjects[alpha];

			IndirectObject obj = NewObject("<</Type/ExtGState>>");
			if (obj == null)
				return null;

			DictAtom dictAtom = obj.Atom as DictAtom;
			if (dictAtom == null)
				return null;

			dictAtom[Names.Type] = new NameAtom(Names.N);
			dictAtom[Names.CA, double.MaxValue] = alpha / 255.0;
			if (obj.Version < 4)
				obj.Version = 4;

			return m_strokeAlphaObjects[alpha] = obj;
		}

		/// <summary>
		/// Maps each listed mode to its PDF blend-mode name and caches the result by the mode's
		/// numeric value; a mode that reaches the default returns null without building anything.
		/// </summary>
		public IndirectObject GetBlendModeExtGState(BlendMode mode) {
			uint index = (uint)mode;
			if (m_blendObjects[index] != null)
				return m_blendObjects[index];

			string value;
			switch (mode) {
				case BlendMode.Normal: value = Names.Normal; break;
				case BlendMode.Multiply: value = Names.Multiply; break;
				case BlendMode.Screen: value = Names.Screen; break;
				case BlendMode.Overlay: value = Names.Overlay; break;
				case BlendMode.Darken: value = Names.Darken; break;
				case BlendMode.Lighten: value = Names.Lighten; break;
				case BlendMode.ColorDodge: value = Names.ColorDodge; break;
				case BlendMode.ColorBurn: value = Names.ColorBurn; break;
				case BlendMode.HardLight: value = Names.HardLight; break;
				case BlendMode.SoftLight: value = Names.SoftLight; break;
				case BlendMode.Difference: value = Names.Difference; break;
				case BlendMode.Exclusion: value = Names.Exclusion; break;
				case BlendMode.Hue: value = Names.Hue; break;
				case BlendMode.Saturation: value = Names.Saturation; break;
				case BlendMode.Color: value = Names.Color; break;
				case BlendMode.Luminosity: value = Names.Luminosity; break;
				default: return null;
			}

			IndirectObject obj = NewObject("<</Type/ExtGState>>");
			if (obj == null)
				return null;

			DictAtom dictAtom = obj.Atom as DictAtom;
			if (dictAtom == null)
				return null;

			dictAtom[Names.BM] = new NameAtom(value);
			if (obj.Version < 4)
				obj.Version = 4;

			return m_blendObjects[index] = obj;
		}

		public string GetInfo(int id, string type) {
			return m_doc.GetInfo(id, type);
		}

		public void SetInfo(int id, string type, string info) {
			m_doc.SetInfo(id, type, info);
		}

		public void SetInfo(int id, string type, int info) {
			m_doc.SetInfo(id, type, info);
		}

		/// <summary>
		/// A negative id from the Doc gives null, as does an id whose soup entry is not a
		/// FontObject.
		/// </summary>
		public FontObject AddFont(string fontName, LanguageType language) {
			int id = m_doc.AddFont(fontName, language);
			return id < 0 ? null : _soup[id] as FontObject;
		}

		public FontObject EmbedFont(string fontName, LanguageType language) {
			int id = m_doc.EmbedFont(fontName, language, false, true);
			return id < 0 ? null : _soup[id] as FontObject;
		}

		/// <summary>
		/// Builds the object from the given text and adds it to the soup, then returns it as a
		/// StreamObject, or null if the factory made another kind; the object stays in the soup
		/// either way.
		/// </summary>
		public StreamObject NewStreamObject(string value) {
			IndirectObject obj = IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
			_soup.Add(obj);
			return obj as StreamObject;
		}

		public PixMap NewPixMap() {
			IndirectObject obj = IndirectObjectFactory.Create(NIndirectObject.NewFromString("<<>>"), null);
			_soup.Add(obj);
			return (PixMap)obj;
		}

		public IndirectObject NewObject(string value) {
			IndirectObject obj = IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
			_soup.Add(obj);
			return obj;
		}

		/// <summary>
		/// Follows reference atoms from object to object until it reaches one that is not a
		/// reference. Up to ten references are followed; meeting an eleventh returns null, as does
		/// a lookup that yields null.
		/// </summary>
		public IndirectObject ResolveObject(int id) {
			const int RefDepth = 11;
			int depth = 0;

			IndirectObject obj = _soup[id];
			while (obj != null) {
				RefAtom refAtom = obj.Atom as RefAtom;
				if (refAtom == null)
					return obj;

				if (++depth >= RefDepth)
					return null;

				obj = _soup[refAtom.ID];
			}
			return null;
		}
	}

}
