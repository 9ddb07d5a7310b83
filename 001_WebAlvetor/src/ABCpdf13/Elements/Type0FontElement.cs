using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a PDF Type0 font element
	/// </summary>
	public class Type0FontElement : FontElement {
		
		/// <summary>
		/// Cached wrapper for Encoding, which may hold either a name or an embedded CMap stream.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ArrayElement<CIDFontElement> mEntryDescendantFonts;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryToUnicode;

		/// <summary>
		/// Creates a new element to use with CreateElement.
		/// </summary>
		public Type0FontElement() {
			// Type0 font dictionaries default to indirect objects; CreationOptions.Direct is the
			// only way to change that.
			Indirect=true;
		}
		/// <summary>
		/// Create an element based on a specified atom.
		/// </summary>
		/// <param name="atom">The atom to use to represent the element.</param>
		/// <param name="host">The indirect object containing this atom.</param>
		public Type0FontElement(Atom atom,IndirectObject host):this() {
			if (!Assign(atom,host)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element based on a specified indirect object.
		/// </summary>
		/// <param name="obj">The object to use to represent the element.</param>
		public Type0FontElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element within the same document as the supplied element.
		/// </summary>
		/// <param name="relation">The element used to select the document.</param>
		/// <param name="options">The creation options.</param>
		public Type0FontElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			switch(options) {
				case CreationOptions.Indirect: Indirect=true; break;
				case CreationOptions.Direct: Indirect=false; break;
			}
			// The new element shares the host document of the relation but is not linked into it.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a deep copy of the element.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone() { return Element.Clone<Type0FontElement>(this,Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Unlike a TrueType font, Encoding is required here, along with the DescendantFonts
			// array.
			entries.AddRange(new string[] {"Type", "Subtype", "BaseFont", "Encoding", "DescendantFonts"});
		}
		
		/// <summary>
		/// Gets the PDFVersion(if any) associated with a particular entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDFVersion, 0 if not applicable.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// The base class answers first for entries it shares; only entries it returns zero for
			// fall through to the switch below.
			if (version!=0) return version;
			switch(entry) {
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "BaseFont": return PDFVersion.PDF10;
				case "Encoding": return PDFVersion.PDF10;
				case "DescendantFonts": return PDFVersion.PDF10;
				// ToUnicode needs PDF 1.2, as in the TrueType font.
				case "ToUnicode": return PDFVersion.PDF12;
			}
			return 0;
		}

		/// <summary>
		/// Validation.
		/// </summary>
		/// <param name="validation">The validation object.</param>
		public override void Validate(Validation validation) {
			try {
				// A false return means this object is already being checked or was already
				// checked, so the walk stops early.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext=validation;

				//Type
				validation.Start("Type");
				switch(EntryType) {
					// A missing Type is reported once and then treated as "Font".
					case null: validation.ReportMissingRequiredEntry(); goto case "Font";
					case "Font": break;
					default: validation.ReportIncorrectEntryValue(EntryType); break;
				}

				//Subtype
				validation.Start("Subtype");
				switch(EntrySubtype) {
					case null: validation.ReportMissingRequiredEntry(); goto case "Type0";
					case "Type0": break;
					default: validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}

				//BaseFont
				validation.Start("BaseFont");
				if (EntryBaseFont==null) validation.ReportMissingRequiredEntry();

				//Encoding
				validation.Start("Encoding");
				Element encoding=EntryEncoding;
				// A name encoding is read but not matched against any list, so any CMap name
				// passes here.
				if (encoding!=null) {
					if (encoding.Atom is NameAtom) {
						string name=((NameAtom)encoding.Atom).Text;
					}
				}
				if (encoding!=null) encoding.Validate(validation);

				//DescendantFonts
				validation.Start("DescendantFonts");
				ArrayElement<CIDFontElement> desc_fonts=EntryDescendantFonts;
				// DescendantFonts is required; when it is missing, the loop below is skipped.
				if (desc_fonts==null) validation.ReportMissingRequiredEntry();
				if (desc_fonts!=null) {
					int n=desc_fonts.Count;
					try {
						// The array reports its own item-level problems only while this context is
						// set; finally clears it even if a child throws.
						mEntryDescendantFonts.ValidationContext=ValidationContext;
						for(int i=0; i<n; i++) {
							CIDFontElement val=desc_fonts[i];
							// Null items are skipped, so a slot that does not resolve to a
							// CIDFontElement adds no report of its own here.
							if (val!=null) val.Validate(validation);
						}
					} finally { mEntryDescendantFonts.ValidationContext=null; }
				}

				//ToUnicode
				validation.Start("ToUnicode");
				if (EntryToUnicode!=null) {
					// ToUnicode should be an indirect stream; a direct one is reported and then
					// validated anyway.
					if (EntryToUnicode.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					EntryToUnicode.Validate(validation);
				}

			} catch(Exception exc) {
				validation.ReportException(this,exc);
			} finally {
				ValidationContext=null;
				validation.Finish(this);
			}
		}
	
		/// <summary>
		/// Gets or sets the type of font.
		/// </summary>
		/// <value>The type of font.</value>
		public string EntrySubtype {
			get { return GetName("Subtype"); }
			set { SetName("Subtype",value); }
		}
		
		/// <summary>
		/// Gets or sets the PostScript name of the font.
		/// </summary>
		/// <value>The PostScript name of the font.</value>
		public string EntryBaseFont {
			get { return GetName("BaseFont"); }
			set { SetName("BaseFont",value); }
		}
		
		/// <summary>
		/// Gets or sets the font's encoding.
		/// </summary>
		/// <value>The font's encoding.</value>
		public Element EntryEncoding {
			get {
				if (mEntryEncoding==null) {
					Atom atom=DictAtom["Encoding"];
					Atom resolved=Host.Resolve(atom);
					if (resolved!=null) {
						// A name keeps the unresolved atom; anything else is wrapped as an
						// indirect stream.
						if (resolved is NameAtom) mEntryEncoding=new Element(atom,Host);
						else mEntryEncoding=GetElement<StreamElement>("Encoding",true,null);
					}
				}
				return mEntryEncoding;
			}
			set {
				if (value!=null && value.Atom is NameAtom) { mEntryEncoding=SetElement<Element>("Encoding",false,ElementFactories.AutodetectFactory,value); return; }
				// A stream encoding is stored indirectly, while a name is stored directly.
				if (value is StreamElement) { mEntryEncoding=SetElement<StreamElement>("Encoding",true,null,value as StreamElement); return; }
				if (value!=null) { mEntryEncoding=SetElement<Element>("Encoding",true,ElementFactories.AutodetectFactory,value); return; }
				mEntryEncoding=SetElement<Element>("Encoding",false,null,null);
			}
		}
		
		/// <summary>
		/// Gets or sets the font's descendant font.
		/// </summary>
		/// <value>The font's descendant font.</value>
		public ArrayElement<CIDFontElement> EntryDescendantFonts {
			// Passing false flags mean a missing DescendantFonts array gives null rather than
			// being created.
			get { return mEntryDescendantFonts ?? (mEntryDescendantFonts=GetArrayElement<CIDFontElement>("DescendantFonts",false,false,false,null)); }
			set { mEntryDescendantFonts=SetArrayElement<CIDFontElement>("DescendantFonts",false,false,false,null,value); }
		}
		
		/// <summary>
		/// Gets or sets the stream that maps character codes to Unicode values.
		/// </summary>
		/// <value>The stream that maps character codes to Unicode values.</value>
		public StreamElement EntryToUnicode {
			get { return mEntryToUnicode ?? (mEntryToUnicode=GetElement<StreamElement>("ToUnicode",true,null)); }
			set { mEntryToUnicode=SetElement<StreamElement>("ToUnicode",true,null,value); }
		}

		/// <summary>
		/// Clears the element's cache.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// Every cached wrapper is reset so the next read reflects the current dictionary.
			mEntryEncoding=null;
			mEntryDescendantFonts=null;
			mEntryToUnicode=null;
		}
	}
}
