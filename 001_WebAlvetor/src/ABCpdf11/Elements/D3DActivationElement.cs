/*
 * Wraps a dictionary element with nine entries: five names, three nullable booleans and a nested
 * window element that is cached after its first read. When the base class returns Unknown,
 * GetEntryVersion sorts the keys into PDF10, PDF17 and PDF17Extension3 groups. Validate visits the
 * entries in that same order. It rejects name values outside each entry's allowed set, reads the
 * booleans without comparing them, and hands the window to its own Validate. This class adds no
 * required entries, so an absent entry is never reported here.
 */
using System;
using Strings = WebAlvetor.ABCpdf11.Internal.Strings;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Operations.Filters;


namespace WebAlvetor.ABCpdf11.Elements {
	public class D3DActivationElement : Element {
	    ///<summary>
	    ///Create new empty Element
	    ///</summary>
		public D3DActivationElement() {}
		///<summary>
		///Create Element subclass with given contents
		///</summary>
		public D3DActivationElement(Atom atom, IndirectObject host) : this() {
			// Throws when Assign fails, which includes an atom that is not a dictionary, because
			// of the Assign override below.
			if (!Assign(atom, host)) throw new ArgumentException(Strings.bkj(1512992882));
		}
		///<summary>
		///Create Element subclass, unbound.
		///</summary>
		public D3DActivationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException(Strings.bkj(1512992830));
		}
		///<summary>
		///Create Element subclass, using given Element as relation.
		///</summary>
		public D3DActivationElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			// Only the explicit Indirect and Direct options change Indirect; Default keeps the
			// existing value when Create runs on the related element's host.
			if (options == CreationOptions.Indirect) Indirect=true;
			if (options == CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		public override bool Assign(Atom atom, IndirectObject host) {
			// base.Assign must succeed before the dictionary check runs; either failure makes
			// Assign return false.
			return base.Assign(atom,host) && Atom is DictAtom;
		}
		///<summary>
		///return clone
		///</summary>
		public override object Clone() {
			return Element.Clone<D3DActivationElement>(this, Indirect);
		}
		///<summary>
		///Get version specific to entry
		///</summary>
		///<param name="entry">Entry name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// Base class versions win, and this table is used only for Unknown; any key not listed
			// stays Unknown.
			if (version != PDFVersion.Unknown) return version;
			// For example, the first four keys (those of EntryA, EntryAIS, EntryD and EntryDIS)
			// map to PDF10, the keys of EntryTB and EntryNP map to PDF17, and the last three map
			// to PDF17Extension3.
			if (entry == Strings.bkj(1512987307)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512998513)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512994389)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512998479)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512998469)) version=PDFVersion.PDF17;
			else if (entry == Strings.bkj(1512998482)) version=PDFVersion.PDF17;
			else if (entry == Strings.bkj(1512998443)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512998439)) version=PDFVersion.PDF17Extension3;
			else if (entry == Strings.bkj(1512998448)) version=PDFVersion.PDF17Extension3;
			return version;
		}
		///<summary>
		///Validation
		///</summary>
		public override void Validate(Validation validation) {
			try {
				// Returning here still runs finally, so ValidationContext is cleared and
				// Finish(this) is called on every exit path.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Strings.bkj(1512987307));
				{
					string value=EntryA;
                    // A null value passes; a present value must equal one of three allowed names,
                    // or it is reported.
                    if (value!=null && value!=Strings.bkj(1512994401) && value!=Strings.bkj(1512994423) && value!=Strings.bkj(1512998406)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998513));
				{
					string value=EntryAIS;
                    // AIS accepts two names, the constants 1512993850 and 1512998431, and DIS
                    // below accepts both of them too.
                    if (value!=null && value!=Strings.bkj(1512993850) && value!=Strings.bkj(1512998431)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512994389));
				{
					string value=EntryD;
                    // Three names are allowed here, checked the same way: null passes and any
                    // other present value is reported.
                    if (value!=null && value!=Strings.bkj(1512994430) && value!=Strings.bkj(1512994380) && value!=Strings.bkj(1512998423)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998479));
				{
					string value=EntryDIS;
                    // DIS allows the same two names as AIS plus one more, 1512994349.
                    if (value!=null && value!=Strings.bkj(1512994349) && value!=Strings.bkj(1512993850) && value!=Strings.bkj(1512998431)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998469));
				{
					// The booleans TB and NP are only read, with no value check; an exception from
					// the read still reaches ReportException through the catch.
					var value=EntryTB;
				}
				validation.Start(Strings.bkj(1512998482));
				{
					var value=EntryNP;
				}
				validation.Start(Strings.bkj(1512998443));
				{
					string value=EntryStyle;
                    // Style is checked like the other names: null passes, and a value other than
                    // the two allowed names is reported.
                    if (value!=null && value!=Strings.bkj(1512998892) && value!=Strings.bkj(1512998911)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998439));
				{
					// The window is validated only when present, through its own Validate on the
					// same Validation object; an absent window passes.
					RichMediaWindowElement value=EntryWindow;
					value?.Validate(validation);
				}
				validation.Start(Strings.bkj(1512998448));
				{
					// Read without a value check, like TB and NP; any true, false or null value
					// passes.
					var value=EntryTransparent;
				}
			} catch (Exception e) {
				// Exceptions from any entry are handed to ReportException against this element
				// instead of being rethrown here, and entries after the failing one are not
				// visited.
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
        ///<summary>
        ///Entry A
        ///</summary>
        public string EntryA {
			get { return GetName(Strings.bkj(1512987307)); }
			set { SetName(Strings.bkj(1512987307), value); }
		}
        ///<summary>
        ///Entry AIS
        ///</summary>
        public string EntryAIS {
			get { return GetName(Strings.bkj(1512998513)); }
			set { SetName(Strings.bkj(1512998513), value); }
		}
        ///<summary>
        ///Entry D
        ///</summary>
        public string EntryD {
			get { return GetName(Strings.bkj(1512994389)); }
			set { SetName(Strings.bkj(1512994389), value); }
		}
        ///<summary>
        ///Entry DIS
        ///</summary>
        public string EntryDIS {
			get { return GetName(Strings.bkj(1512998479)); }
			set { SetName(Strings.bkj(1512998479), value); }
		}
        ///<summary>
        ///Entry TB
        ///</summary>
        public bool? EntryTB {
			get { return GetBool(Strings.bkj(1512998469)); }
			set { SetBool(Strings.bkj(1512998469), value); }
		}
        ///<summary>
        ///Entry NP
        ///</summary>
        public bool? EntryNP {
			get { return GetBool(Strings.bkj(1512998482)); }
			set { SetBool(Strings.bkj(1512998482), value); }
		}
        ///<summary>
        ///Entry Style
        ///</summary>
        public string EntryStyle {
			get { return GetName(Strings.bkj(1512998443)); }
			set { SetName(Strings.bkj(1512998443), value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;
        ///<summary>
        ///Entry Window
        ///</summary>
        public RichMediaWindowElement EntryWindow {
			// Cached by ??=, but a null result is not stored, so an absent window is looked up
			// again on each read; a null factory is passed where EntryA in the cue point element
			// passes the autodetect factory.
			get { return mEntryWindow ??= GetElement<RichMediaWindowElement>(Strings.bkj(1512998439), false, null); }
			// The cache holds SetElement's return value rather than the passed-in value.
			set { mEntryWindow = SetElement<RichMediaWindowElement>(Strings.bkj(1512998439), false, null, value); }
		}
        ///<summary>
        ///Entry Transparent
        ///</summary>
        public bool? EntryTransparent {
			get { return GetBool(Strings.bkj(1512998448)); }
			set { SetBool(Strings.bkj(1512998448), value); }
		}
		///<summary>
		///Clear cached values of contents.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the field makes the next EntryWindow read fetch the window from the
			// dictionary again instead of returning the element cached earlier.
			mEntryWindow = null;
		}
	}
}
