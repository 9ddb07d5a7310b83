/*
 * Wraps a dictionary element with five entries: two names, a string, a real number and a nested
 * action element that is cached in a field after its first read. GetRequiredEntries adds three of
 * the keys to the required list, and Validate reports those same three when absent. The two name
 * entries are checked against allowed values. GetEntryVersion gives all five keys PDF17Extension3
 * when the base class has no answer. ClearCache drops the cached action so the next read fetches
 * it from the dictionary again.
 */
using System;
using System.Collections.Generic;
using Strings = WebAlvetor.ABCpdf11.Internal.Strings;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Operations.Filters;


namespace WebAlvetor.ABCpdf11.Elements {
	public class CuePointElement : Element {
	    ///<summary>
	    ///Create new empty Element
	    ///</summary>
		public CuePointElement() {}
		///<summary>
		///Create Element subclass with given contents
		///</summary>
		public CuePointElement(Atom atom, IndirectObject host) : this() {
			// Throws when Assign rejects the atom, which includes any atom that is not a
			// dictionary, because of the Assign override below.
			if (!Assign(atom, host)) throw new ArgumentException(Strings.bkj(1512992882));
		}
		///<summary>
		///Create Element subclass, unbound.
		///</summary>
		public CuePointElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(Strings.bkj(1512992830));
		}
		///<summary>
		///Create Element subclass, using given Element as relation.
		///</summary>
		public CuePointElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect=true;
			if (options == CreationOptions.Direct) Indirect=false;
			// Indirect is changed only for the explicit Indirect and Direct options; Default
			// leaves it as set before Create runs on the related element's host.
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// The dictionary test runs only when base.Assign succeeds, so a failed bind returns
			// false without inspecting Atom.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		///<summary>
		///return clone
		///</summary>
		public override object Clone() {
			return Element.Clone<CuePointElement>(this, Indirect);
		}
		///<summary>
		///Get required entries.
		///</summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Appends after the base entries, so the list holds the base's required keys followed
			// by these three; Validate reports exactly these three keys as missing when their
			// values are null.
			entries.AddRange(new string[] {Strings.bkj(1512998614), Strings.bkj(1512998542), Strings.bkj(1512987307)});
		}
		///<summary>
		///Get version specific to entry
		///</summary>
		///<param name="entry">Entry name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// Only when the base class returns Unknown does this class's table apply; keys not
			// listed stay Unknown.
			if (version != PDFVersion.Unknown) return version;
			// All five keys listed map to the same PDF17Extension3 value.
			if (entry == Strings.bkj(1512978064)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512964490)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512998614)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512998542)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512987307)) version=PDFVersion.PDF17Extension3;
			return version;
		}
		///<summary>
		///Validation
		///</summary>
		public override void Validate(Validation validation) {
			try {
				// An early return still passes through finally, so Finish(this) is called and
				// ValidationContext is cleared on every exit path.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Strings.bkj(1512978064));
				{
					string value=EntryType;
                    if (value!=null && value!=Strings.bkj(1512998533)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512964490));
				{
					var value=EntrySubtype;
                    // Subtype may be absent or equal one of two allowed names; any other present
                    // value is reported.
                    if (value!=null && value!=Strings.bkj(1512998548) && value!=Strings.bkj(1512998501)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998614));
				{
					// Only presence is checked: a null EntryName is reported as missing, and any
					// non-null string is accepted.
					if (EntryName == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(Strings.bkj(1512998542));
				{
					// EntryTime is a nullable double, so null marks the entry as absent and is
					// reported; any number, including zero or a negative one, passes.
					if (EntryTime == null) validation.ReportMissingRequiredEntry();
				}
				validation.Start(Strings.bkj(1512987307));
				{
					var value=EntryA;
					// A missing action is reported, while a present one validates its own contents
					// against the same Validation object, so nested problems are collected
					// alongside this element's.
					if (value == null) validation.ReportMissingRequiredEntry();
					value?.Validate(validation);
				}
			} catch (Exception e) {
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
        ///Entry Subtype
        ///</summary>
        public string EntrySubtype {
			get { return GetName(Strings.bkj(1512964490)); }
			set { SetName(Strings.bkj(1512964490), value); }
		}
        ///<summary>
        ///Entry Name
        ///</summary>
        public string EntryName {
			get { return GetString(Strings.bkj(1512998614)); }
			set { SetString(Strings.bkj(1512998614), value); }
		}
        ///<summary>
        ///Entry Time
        ///</summary>
        public double? EntryTime {
			get { return GetReal(Strings.bkj(1512998542)); }
			set { SetReal(Strings.bkj(1512998542), value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
        ///<summary>
        ///Entry A
        ///</summary>
        public ActionElement EntryA {
			// The ActionElement is built once through the autodetect factory and cached by ??=; a
			// null result is not cached, so an absent entry is looked up again on every read.
			get { return mEntryA ??= GetElement<ActionElement>(Strings.bkj(1512987307), false, ElementFactories.AutodetectFactory); }
			// The cache holds SetElement's return value rather than the passed-in value, so later
			// reads return what SetElement produced.
			set { mEntryA = SetElement<ActionElement>(Strings.bkj(1512987307), false, ElementFactories.AutodetectFactory, value); }
		}
		///<summary>
		///Clear cached values of contents.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Without this reset, EntryA would keep returning the element read before the cache
			// was cleared.
			mEntryA = null;
		}
	}
}
