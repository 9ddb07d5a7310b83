using System;
using Strings = WebAlvetor.ABCpdf11.Internal.Strings;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operations;
using WebAlvetor.ABCpdf11.Operations.Filters;


namespace WebAlvetor.ABCpdf11.Elements {
	/// <summary>
	/// Typed view over a crypt filter parameters dictionary with Type and Name entries; it relies
	/// on the ParameterElement base class for binding, since it does not override Assign.
	/// </summary>
	public class CryptParametersElement : ParameterElement {
	    ///<summary>
	    ///Create new empty Element
	    ///</summary>
		public CryptParametersElement() {}
		///<summary>
		///Create Element subclass with given contents
		///</summary>
		public CryptParametersElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) throw new ArgumentException(Strings.bkj(1512992882));
		}
		///<summary>
		///Create Element subclass, unbound.
		///</summary>
		public CryptParametersElement(IndirectObject obj) : this() {
			// An unbound element is created from a whole indirect object; a failed bind throws so
			// no empty wrapper is returned.
			if (!Assign(obj)) throw new ArgumentException(Strings.bkj(1512992830));
		}
		///<summary>
		///Create Element subclass, using given Element as relation.
		///</summary>
		public CryptParametersElement(Element relation, CreationOptions options=CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect=true;
			if (options == CreationOptions.Direct) Indirect=false;
			Create(relation.Host);
		}
		///<summary>
		///return clone
		///</summary>
		public override object Clone() {
			return Element.Clone<CryptParametersElement>(this, Indirect);
		}
		///<summary>
		///Get version specific to entry
		///</summary>
		///<param name="entry">Entry name</param>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version=base.GetEntryVersion(entry);
			// The base class's answer takes priority, so the two entries below only fill in names
			// it leaves Unknown.
			if (version != PDFVersion.Unknown) return version;
			if (entry == Strings.bkj(1512978064)) version=PDFVersion.PDF10;
			else if (entry == Strings.bkj(1512998614)) version=PDFVersion.PDF10;
			return version;
		}
		///<summary>
		///Validation
		///</summary>
		public override void Validate(Validation validation) {
			try {
				// If the element is not started, the method returns at once, but Finish is still
				// called in the finally block.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Strings.bkj(1512978064));
				{
					string value=EntryType;
                    // Type is optional; it is checked only when present, against a single allowed
                    // name.
                    if (value!=null && value!=Strings.bkj(1512998573)) {
						validation.ReportIncorrectEntryValue(value);
					}
				}
				validation.Start(Strings.bkj(1512998614));
				{
					// Name has no allowed set; reading it only lets a failing getter be reported
					// through the catch block below.
					var value=EntryName;
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				// Cleared in finally so a later read of a getter does not report into a validation
				// that is over.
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
        ///Entry Name
        ///</summary>
        public string EntryName {
			get { return GetName(Strings.bkj(1512998614)); }
			set { SetName(Strings.bkj(1512998614), value); }
		}
		///<summary>
		///Clear cached values of contents.
		///</summary>
		public override void ClearCache() {
			base.ClearCache();
		}
	}
}
