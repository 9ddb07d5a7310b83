/*
 * Resource dictionary for a content stream, holding an optional /ProcSet entry and four lazily
 * made subdictionaries for XObjects, ExtGStates, patterns and fonts. Each kind keeps its own
 * counter, which is passed by ref to its subdictionary, together with a prefix for that kind,
 * whenever a resource is added or looked up. The HasKey and FindReference delegates let outside
 * code answer key and reference questions for each subdictionary. Each child reads them from the
 * parent on every call, so setting them after the children exist still takes effect.
 */
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.FlashEngine {
	sealed class PdfResourceDictionary : PdfDictionary {
		public delegate bool HasKeyMethod(string dictKey, string key);
		public delegate string FindReferenceMethod(string dictKey, IndirectObject obj);

		PdfDictionary m_xObject;
		int m_xObjectCount;
		PdfDictionary m_extGState;
		int m_extGStateCount;
		PdfDictionary m_pattern;
		int m_patternCount;
		PdfDictionary m_font;
		int m_fontCount;
		HasKeyMethod _hasKey;
		FindReferenceMethod _findReference;

		public PdfResourceDictionary(PdfGraphicsOptions options) {
			// The five procedure sets are listed only when the options ask for them.
			if (options.AddsProcSet) {
				List<PdfData> list = new List<PdfData>(5);
				list.Add(new PdfName("/PDF"));
				list.Add(new PdfName("/Text"));
				list.Add(new PdfName("/ImageB"));
				list.Add(new PdfName("/ImageC"));
				list.Add(new PdfName("/ImageI"));

				Add("/ProcSet", new PdfArray(list));
			}
		}

		public HasKeyMethod HasKey { get { return _hasKey; } set { _hasKey = value; } }

		public FindReferenceMethod FindReference { get { return _findReference; } set { _findReference = value; } }

		/// <summary>
		/// Drops the subdictionaries and sets every counter back to zero, so the next add starts a
		/// fresh subdictionary.
		/// </summary>
		public override void Clear() {
			base.Clear();
			m_xObject = null;
			m_xObjectCount = 0;
			m_extGState = null;
			m_extGStateCount = 0;
			m_pattern = null;
			m_patternCount = 0;
			m_font = null;
			m_fontCount = 0;
		}

		/// <summary>
		/// Creates the subdictionary on first use under dictName, naming the child with dictName
		/// minus its first character, then hands off to it; the counter is updated in place through
		/// the ref.
		/// </summary>
		PdfName AddReference(string dictName, ref PdfDictionary container, ref int containerCount, string prefix, IndirectObject obj) {
			if (container == null) {
				var parent = new PdfChildDictionary(this, dictName.Substring(1));
				Add(dictName, parent);
				container = parent;
			}
			return container.AddReference(prefix, ref containerCount, obj);
		}

		/// <summary>
		/// Uses the same set-up as AddReference but calls GetReferenceName, so even a lookup
		/// creates and adds the subdictionary if it is missing.
		/// </summary>
		PdfName GetReferenceName(string dictName, ref PdfDictionary container, ref int containerCount, string prefix, IndirectObject obj) {
			if (container == null) {
				var parent = new PdfChildDictionary(this, dictName.Substring(1));
				Add(dictName, parent);
				container = parent;
			}
			return container.GetReferenceName(prefix, ref containerCount, obj);
		}

		public PdfName AddXObject(StreamObject obj) {
			return AddReference(Names.XObject, ref m_xObject, ref m_xObjectCount, Names._PFlash_XObject, obj);
		}

		public PdfName GetXObjectName(StreamObject obj) {
			return GetReferenceName(Names.XObject, ref m_xObject, ref m_xObjectCount, Names._PFlash_XObject, obj);
		}

		public PdfName AddExtGState(IndirectObject obj) {
			return AddReference(Names.ExtGState, ref m_extGState, ref m_extGStateCount, Names._PFlash_GS, obj);
		}

		public PdfName GetExtGStateName(IndirectObject obj) {
			return GetReferenceName(Names.ExtGState, ref m_extGState, ref m_extGStateCount, Names._PFlash_GS, obj);
		}

		public PdfName AddPattern(IndirectObject obj) {
			return AddReference(Names.Pattern, ref m_pattern, ref m_patternCount, Names._PFlash_Pattern, obj);
		}

		public PdfName GetPatternName(IndirectObject obj) {
			return GetReferenceName(Names.Pattern, ref m_pattern, ref m_patternCount, Names._PFlash_Pattern, obj);
		}

		public PdfName AddFont(FontObject obj) {
			return AddReference(Names.Font, ref m_font, ref m_fontCount, Names._PFlash_Font, obj);
		}

		public Resource<FontObject> GetFont(FontObject obj) {
			Resource<FontObject> resource = new Resource<FontObject>();
			resource.Name = GetReferenceName(Names.Font, ref m_font, ref m_fontCount, Names._PFlash_Font, obj);
			// Value is set only when a name came back, so a null name yields a resource with no
			// font.
			resource.Value = resource.Name == null ? null : obj;
			return resource;
		}

		sealed class PdfChildDictionary : PdfDictionary {
			PdfResourceDictionary _parent;
			string _name;

			public PdfChildDictionary(PdfResourceDictionary parent, string name) {
				this._parent = parent;
				this._name = name;
			}

			/// <summary>
			/// Uses the parent's HasKey delegate with this child's name when one is set, otherwise
			/// the base behaviour; FindExternalReference follows the same rule.
			/// </summary>
			protected override bool HasExternalKey(string key) {
				return _parent._hasKey == null ? base.HasExternalKey(key) : _parent._hasKey(_name, key);
			}

			protected override string FindExternalReference(IndirectObject obj) {
				return _parent._findReference == null ? base.FindExternalReference(obj) : _parent._findReference(_name, obj);
			}
		}
	}

}
