using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents a PDF TrueType font element
	/// </summary>
	public class TrueTypeFontElement : FontElement {
		
		/// <summary>
		/// Cached wrapper for Widths; null until first read, and ClearCache resets it so the next
		/// read goes back to the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected StreamElement mEntryToUnicode;

		/// <summary>
		/// Creates a new element to use with CreateElement.
		/// </summary>
		public TrueTypeFontElement() {
			// Font dictionaries default to indirect objects; only the relation constructor can
			// turn this off, via CreationOptions.Direct.
			Indirect=true;
		}
		/// <summary>
		/// Create an element based on a specified atom.
		/// </summary>
		/// <param name="atom">The atom to use to represent the element.</param>
		/// <param name="host">The indirect object containing this atom.</param>
		public TrueTypeFontElement(Atom atom,IndirectObject host):this() {
			// A failed assignment throws rather than leaving an element with no atom behind it.
			if (!Assign(atom,host)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element based on a specified indirect object.
		/// </summary>
		/// <param name="obj">The object to use to represent the element.</param>
		public TrueTypeFontElement(IndirectObject obj):this() {
			if (!Assign(obj)) throw new ArgumentException(SR.Element_Assignment_Failure);
		}
		/// <summary>
		/// Create an element within the same document as the supplied element.
		/// </summary>
		/// <param name="relation">The element used to select the document.</param>
		/// <param name="options">The creation options.</param>
		public TrueTypeFontElement(Element relation, CreationOptions options = CreationOptions.Default):this() {
			// CreationOptions.Default matches neither case, so it keeps the Indirect=true set by
			// the chained parameterless constructor.
			switch(options) {
				case CreationOptions.Indirect: Indirect=true; break;
				case CreationOptions.Direct: Indirect=false; break;
			}
			// Only the host of the relation is used, so the new element lives in the same document
			// but is not attached to the relation.
			Create(relation.Host);
		}

		/// <summary>
		/// Creates a deep copy of the element.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone() { return Element.Clone<TrueTypeFontElement>(this,Indirect); }

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These are the entries a validator treats as required for this font type; Encoding
			// and ToUnicode are optional and so are not listed.
			entries.AddRange(new string[] {"Type", "Subtype", "Name", "BaseFont", "FirstChar", "LastChar", "Widths", "FontDescriptor"});
		}
		
		/// <summary>
		/// Gets the PDFVersion(if any) associated with a particular entry.
		/// </summary>
		/// <param name="entry">The entry name.</param>
		/// <returns>The PDFVersion, 0 if not applicable.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// A version reported by the base class wins, so shared entries are answered once, in
			// FontElement.
			if (version!=0) return version;
			switch(entry) {
				case "Type": return PDFVersion.PDF10;
				case "Subtype": return PDFVersion.PDF10;
				case "Name": return PDFVersion.PDF10;
				case "BaseFont": return PDFVersion.PDF10;
				case "FirstChar": return PDFVersion.PDF10;
				case "LastChar": return PDFVersion.PDF10;
				case "Widths": return PDFVersion.PDF10;
				case "FontDescriptor": return PDFVersion.PDF10;
				case "Encoding": return PDFVersion.PDF10;
				// ToUnicode is the one entry here that needs a later version than PDF 1.0.
				case "ToUnicode": return PDFVersion.PDF12;
			}
			// Zero means the entry is unknown to this class, not that it needs no version.
			return 0;
		}

		/// <summary>
		/// Validation.
		/// </summary>
		/// <param name="validation">The validation object.</param>
		public override void Validate(Validation validation) {
			try {
				// Start returning false stops the walk, which keeps shared or cyclic objects from
				// being validated twice; the finally block still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the base call cannot clear it, and reset in finally
				// so cached child elements do not keep reporting into this run.
				ValidationContext=validation;

				//Type
				validation.Start("Type");
				switch(EntryType) {
					// A missing Type is reported and then treated as the correct value, so it
					// yields one report rather than two.
					case null: validation.ReportMissingRequiredEntry(); goto case "Font";
					case "Font": break;
					default: validation.ReportIncorrectEntryValue(EntryType); break;
				}

				//Subtype
				validation.Start("Subtype");
				switch(EntrySubtype) {
					case null: validation.ReportMissingRequiredEntry(); goto case "TrueType";
					case "TrueType": break;
					default: validation.ReportIncorrectEntryValue(EntrySubtype); break;
				}

				//Name
				validation.Start("Name");
				// Name, FirstChar and LastChar are only read, so any problem the getter reports
				// comes out under the right entry started just before.
				string entry_name=EntryName;

				//BaseFont
				validation.Start("BaseFont");
				if (EntryBaseFont==null) validation.ReportMissingRequiredEntry();

				//FirstChar
				validation.Start("FirstChar");
				int? first_char=EntryFirstChar;

				//LastChar
				validation.Start("LastChar");
				int? last_char=EntryLastChar;

				//Widths
				validation.Start("Widths");
				IList<double> widths=EntryWidths;
				if (widths!=null) {
					int n=widths.Count;
					try {
						// Reading each width with the context attached lets the array report items
						// that are not numbers; the values themselves are not checked.
						mEntryWidths.ValidationContext=ValidationContext;
						for(int i=0; i<n; i++) { double val=widths[i]; }
					} finally { mEntryWidths.ValidationContext=null; }
				}

				//FontDescriptor
				validation.Start("FontDescriptor");
				FontDescriptorElement descriptor=EntryFontDescriptor;
				if (descriptor!=null) {
					// FontDescriptor must be an indirect object; a direct dictionary is reported
					// but still validated.
					if (descriptor.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					descriptor.Validate(validation);
				}

				//Encoding
				validation.Start("Encoding");
				Element encoding=EntryEncoding;
				if (encoding!=null) {
					// Only a name encoding is checked against the three predefined encodings; a
					// dictionary encoding is left to its own Validate.
					if (encoding.Atom is NameAtom) {
						string name=((NameAtom)encoding.Atom).Text;
						switch(name) {
							case null: break;
							case "MacRomanEncoding": break;
							case "MacExpertEncoding": break;
							case "WinAnsiEncoding": break;
							default: validation.ReportIncorrectEntryValue(name); break;
						}
					}
				}
				if (encoding!=null) encoding.Validate(validation);

				//ToUnicode
				validation.Start("ToUnicode");
				// ToUnicode, like FontDescriptor, is expected to be an indirect stream.
				if (EntryToUnicode!=null) {
					if (EntryToUnicode.Ref==null && ValidationContext!=null) ValidationContext.ReportNotIndirectObject();
					EntryToUnicode.Validate(validation);
				}

			} catch(Exception exc) {
				// Any exception becomes a validation report, so one bad entry does not abort
				// validation of the whole document.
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
		/// Gets or sets the name by which this font is referenced in the Font resource dictionary of the current resource.
		/// </summary>
		/// <value>
		/// The name by which this font is referenced in the Font resource
		/// dictionary of the current resource.
		/// </value>
		public string EntryName {
			get { return GetName("Name"); }
			set { SetName("Name",value); }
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
		/// Gets or sets the first character code defined in the font's Widths array.
		/// </summary>
		/// <value>The first character code defined in the font's Widths array.</value>
		public int? EntryFirstChar {
			get { return GetNum("FirstChar"); }
			set { SetNum("FirstChar",value); }
		}
		
		/// <summary>
		/// Gets or sets the last character code defined in the font's Widths array.
		/// </summary>
		/// <value>The last character code defined in the font's Widths array.</value>
		public int? EntryLastChar {
			get { return GetNum("LastChar"); }
			set { SetNum("LastChar",value); }
		}
		
		/// <summary>
		/// Gets or sets the width, in glyph space units, of character codes FirstChar through LastChar.
		/// </summary>
		/// <value>The width, in glyph space units, of character codes FirstChar through LastChar.</value>
		public IList<double> EntryWidths {
			// Passing false means a missing Widths gives null rather than creating an empty array
			// in the dictionary.
			get { return mEntryWidths ?? (mEntryWidths=GetAtomicArrayElement<double>("Widths",false,AtomicTypes.Numbers)); }
			set { mEntryWidths=SetAtomicArrayElement<double>("Widths",AtomicTypes.Numbers,mEntryWidths,value); }
		}
		
		/// <summary>
		/// Gets or sets the font's descriptor.
		/// </summary>
		/// <value>The font's descriptor.</value>
		public FontDescriptorElement EntryFontDescriptor {
			get { return mEntryFontDescriptor ?? (mEntryFontDescriptor=GetElement<FontDescriptorElement>("FontDescriptor",true,null)); }
			set { mEntryFontDescriptor=SetElement<FontDescriptorElement>("FontDescriptor",true,null,value); }
		}
		
		/// <summary>
		/// Gets or sets the font's encoding.
		/// </summary>
		/// <value>The font's encoding.</value>
		public Element EntryEncoding {
			get {
				if (mEntryEncoding==null) {
					Atom atom=DictAtom["Encoding"];
					// The raw atom is resolved only to choose the wrapper type; a name, even one
					// reached through a reference, is wrapped from the unresolved atom.
					Atom resolved=Host.Resolve(atom);
					if (resolved!=null) {
						if (resolved is NameAtom) mEntryEncoding=new Element(atom,Host);
						else mEntryEncoding=GetElement<EncodingElement>("Encoding",false,null);
					}
				}
				return mEntryEncoding;
			}
			set {
				// Checks run in order: a name first, then a typed encoding dictionary, then any
				// other element; a null value removes the entry.
				if (value!=null && value.Atom is NameAtom) { mEntryEncoding=SetElement<Element>("Encoding",false,ElementFactories.AutodetectFactory,value); return; }
				if (value is EncodingElement) { mEntryEncoding=SetElement<EncodingElement>("Encoding",false,null,value as EncodingElement); return; }
				if (value!=null) { mEntryEncoding=SetElement<Element>("Encoding",false,ElementFactories.AutodetectFactory,value); return; }
				mEntryEncoding=SetElement<Element>("Encoding",false,null,null);
			}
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
			// Every cached wrapper must be reset here; a new cached field left out would go stale
			// after the dictionary changes.
			mEntryWidths=null;
			mEntryFontDescriptor=null;
			mEntryEncoding=null;
			mEntryToUnicode=null;
		}
	}
}
