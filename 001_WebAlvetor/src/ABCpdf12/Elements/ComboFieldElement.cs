using System;
using System.Collections.Generic;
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
    /// Wrapper for a PDF Widget form field dictionary. You are not normally
    /// expected to instantiate this class yourself.
    /// </summary>
	public class ComboFieldElement : FieldElement
	{
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryI;
		/// <summary>
		/// Unlike the collection wrappers, this parameterless constructor sets Indirect to true, so
		/// the Default option in the relation constructor creates an indirect object.
		/// </summary>
		public ComboFieldElement() { Indirect = true; }
        public ComboFieldElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfComboField dictionary");
            }
        }
        public ComboFieldElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfComboField dictionary");
            }
        }
		public ComboFieldElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		#region Overrides
		public override object Clone()
		{
			return Clone<ComboFieldElement>(this, Indirect);
		}
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // V is appended to whatever entries the base field class already requires.
            entries.AddRange(new string[] { "V" });
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) { return version; }
            if (entry == "TI") { version = PDFVersion.PDF10; }
            if (entry == "V") { version = PDFVersion.PDF14; }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("TI");
                // TI is read but not range-checked; a failed read surfaces through the catch that
                // calls ReportException.
                int? ival = EntryTI;
                validation.Start("I");
                // The I entry is validated as an array of numbers through EntryI, which reads key
                // I.
                IList<int> vals = EntryI;
                if (vals != null)
                {
                    int countvals = vals.Count;
                    try
                    {
                        mEntryI.ValidationContext = ValidationContext;
                        for (int i = 0; i < countvals; i++) { int val = (int)vals[i]; }
                    }
                    finally { mEntryI.ValidationContext = null; }
                }
            }
            catch (Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
		#endregion
		#region Utility Methods
        public int? EntryTI
        {
            get { return GetNum("TI"); }
            set { SetNum("TI", value); }
        }
        public IList<int> EntryI
        {
            get
            {
                if (mEntryI == null)
                {
                    // Passing false rather than true as the sort element does changes how I is
                    // fetched; the cached wrapper must be cleared by ClearCache when the
                    // dictionary changes.
                    mEntryI = GetAtomicArrayElement<int>("I", false, AtomicTypes.Numbers);
                }
                return mEntryI;
            }
            // The setter passes the current cached wrapper in and caches the wrapper that
            // SetAtomicArrayElement returns.
            set { mEntryI = SetAtomicArrayElement<int>("I", AtomicTypes.Numbers, mEntryI, value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
			mEntryI = null;
        }
		#endregion
	}
}
