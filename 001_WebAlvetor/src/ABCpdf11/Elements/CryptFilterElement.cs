/*
 * Wraps a PDF dictionary as a typed element with four entries, read and written as properties
 * through the base class's name and number accessors. An instance is bound to an existing atom or
 * object, or created in the host of a related element. GetEntryVersion maps each entry key to a
 * PDFVersion value. Validate walks the entries in a fixed order and reports name values outside
 * each entry's allowed set.
 */
using System;
using Strings = WebAlvetor.ABCpdf11.Internal.Strings;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Operations.Filters;


namespace WebAlvetor.ABCpdf11.Elements {
	public class CryptFilterElement : Element {
	    ///<summary>
	    ///Create new empty Element
	    ///</summary>
		public CryptFilterElement() {}
		///<summary>
		///Create Element subclass with given contents
		///</summary>
		public CryptFilterElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false, and the constructor throws, when the atom is not a dictionary,
			// because the override below adds that test to the base result.
			if (!Assign(atom, host)) throw new ArgumentException(Strings.bkj(1512992882));
		}
		///<summary>
		///Create Element subclass, unbound.
		///</summary>
		public CryptFilterElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(Strings.bkj(1512992830));
		}
		///<summary>
		///Create Element subclass, using given Element as relation.
		///</summary>
		public CryptFilterElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// With Default, Indirect keeps whatever value the parameterless constructor left; only
			// the explicit Indirect and Direct options change it before Create places the element
			// in the related element's host.
			if (options == CreationOptions.Indirect) Indirect=true;
			if (options == CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// The && short-circuits, so the dictionary test runs only after base.Assign succeeds;
			// a failed bind returns false without looking at Atom.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		///<summary>
		///return clone
		///</summary>
		public override object Clone() {
			return Element.Clone<CryptFilterElement>(this, Indirect);
		}
		///<summary>
		///Get version specific to entry
		///</summary>
		///<param name="entry">Entry name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// The base class answer takes precedence, and this table is used only when the base
			// returns Unknown; any key not listed below also stays Unknown.
			if (version != PDFVersion.Unknown) return version;
			// Versions are flag values: the last key combines PDF10 with PDF20Deprecated by
			// bitwise OR, so both flags are set on the one result.
			if (entry == Strings.bkj(1512978064)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512997165)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512997179)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512997131)) version=PDFVersion.PDF10|PDFVersion.PDF20Deprecated;
			return version;
		}
		///<summary>
		///Validation
		///</summary>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so ValidationContext is reset and
				// Finish(this) is called on every exit path, including after an exception.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// ValidationContext is set only after base validation and is reset in finally, so
				// it is non-null only while this element's own entries are checked.
				ValidationContext = validation;
				validation.Start(Strings.bkj(1512978064));
				{
					string value=EntryType;
                    // A null value, meaning the entry is absent, passes; any present value other
                    // than the single allowed name is reported.
                    if (value!=null && value!=Strings.bkj(1512997124)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512997165));
				{
					string value=EntryCFM;
                    // A present value must equal one of four allowed names; for example, a value
                    // matching none of the four constants is reported, while null passes.
                    if (value!=null && value!=Strings.bkj(1512991603) && value!=Strings.bkj(1512998634) && value!=Strings.bkj(1512998627) && value!=Strings.bkj(1512998655)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512997179));
				{
					string value=EntryAuthEvent;
                    if (value!=null && value!=Strings.bkj(1512998603) && value!=Strings.bkj(1512998597)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512997131));
				{
					// The value is read but not compared; because the read is inside the try, an
					// exception it throws reaches ReportException through the catch below.
					var value=EntryLength;
				}
			} catch (Exception e) {
				// Exceptions from any step are handed to ReportException against this element
				// instead of being rethrown here.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
        ///<summary>
        ///Entry Type
        ///</summary>
        public string EntryType {
			get { return GetName(Strings.bkj(1512978064)); }
			set { SetName(Strings.bkj(1512978064), value); }
		}
        ///<summary>
        ///Entry CFM
        ///</summary>
        public string EntryCFM {
			get { return GetName(Strings.bkj(1512997165)); }
			set { SetName(Strings.bkj(1512997165), value); }
		}
        ///<summary>
        ///Entry AuthEvent
        ///</summary>
        public string EntryAuthEvent {
			get { return GetName(Strings.bkj(1512997179)); }
			set { SetName(Strings.bkj(1512997179), value); }
		}
        ///<summary>
        ///Entry Length
        ///</summary>
        public int? EntryLength {
			get { return GetNum(Strings.bkj(1512997131)); }
			set { SetNum(Strings.bkj(1512997131), value); }
		}
		///<summary>
		///Clear cached values of contents.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
