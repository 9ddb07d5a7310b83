/*
 * Wraps a collection subitem dictionary that holds a Type name, a P string and a D entry that may
 * be either a number or a string. D is exposed as a plain Element, cached in mEntryD, which is
 * built only when the resolved value is a number or string atom. ClearCache drops that cache.
 * Validate checks Type and then reads D and P, testing D's atom kind to pull out either its
 * numeric or its text value.
 */
using System;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for PDF dictionary valued element N. You are not expected to
    /// instantiate this class yourself.
    /// </summary>
	public class CollectionSubItemElement : Element
	{
		public CollectionSubItemElement() {}
        public CollectionSubItemElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSubItem dictionary");
            }
        }
        public CollectionSubItemElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSubItem dictionary");
            }
        }
		public CollectionSubItemElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		#region Overrides
		public override bool Assign(mq.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is mq.DictAtom;
		}
        public override object Clone()
        {
			return Clone<CollectionSubItemElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) { return version; }
            if (entry == "Type") { version = PDFVersion.PDF10; }
            if (entry == "D") { version = PDFVersion.PDF10; }
            if (entry == "P") { version = PDFVersion.PDF10; }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                switch (EntryType)
                {
                // The null and CollectionSubItem cases come before default here, but case order
                // does not change the outcome: only those two values pass.
                case null:
                case "CollectionSubItem":
                    break;
                default: validation.ReportIncorrectEntryValue(EntryType); break;
                }
                validation.Start("D");
                Element value = EntryD;
                // Each check reads D's value only when its atom is a number or a string; other
                // atom kinds are passed over without a report, and the values read are discarded.
                if (value != null && (value.Atom is mq.NumAtom)) { double dval = ((mq.NumAtom)value.Atom).Real; }
                if (value != null && (value.Atom is mq.StringAtom)) { string tval = ((mq.StringAtom)value.Atom).Text; }
                validation.Start("P");
                string val = EntryP;
            }
            catch (Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
		#endregion
		#region Utility Methods
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        /// <summary>
        /// Cache for the D wrapper; it stays null when D is absent or is neither a number nor a
        /// string, so such a D is looked up again on every read.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryD;
        public Element EntryD
        {
            get
            {
                if (mEntryD == null)
                {
                    // The unresolved atom from the dictionary becomes the wrapper's source, while
                    // only the resolved atom is tested for its kind.
                    Atom valuesource = DictAtom["D"];
                    Atom value = Host.Resolve(valuesource);
                    if (value is mq.NumAtom) { mEntryD = new Element(valuesource, Host); }
                    if (value is mq.StringAtom) { mEntryD = new Element(valuesource, Host); }
                }
                return mEntryD;
            }
            set
            {
                // All three non-null branches make the same SetElement call, so any element is
                // stored; a null value goes to SetElement with a null factory and value, and the
                // returned element is cached either way.
                if (value != null && value.Atom is mq.NumAtom) { mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value); }
                else if (value != null && value.Atom is mq.StringAtom) { mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value); }
                else if (value != null) { mEntryD = SetElement<Element>("D", false, ElementFactories.AutodetectFactory, value); }
                else { mEntryD = SetElement<Element>("D", false, null, null); }
            }
        }
        /// <summary>
        /// P is handled as a PDF string through GetString and SetString, unlike Type, which is a
        /// name.
        /// </summary>
        public string EntryP
        {
            get { return GetString("P"); }
            set { SetString("P", value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
			mEntryD = null;
        }
		#endregion
	}
}
