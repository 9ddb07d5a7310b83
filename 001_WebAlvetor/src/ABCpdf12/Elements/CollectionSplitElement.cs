/*
 * Wraps a collection split dictionary that holds a Type name, a D direction name and a V
 * real-number position. All three entries are read and written directly through the base name and
 * real accessors, with no cached wrappers. The constructors bind or create the dictionary in the
 * same way as the other element wrappers. Validate checks the names against fixed sets and reads
 * the position.
 */
using System;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for PDF dictionary valued element V. You are not expected to
    /// instantiate this class yourself.
    /// </summary>
	public class CollectionSplitElement : Element
	{
		public CollectionSplitElement() {}
        public CollectionSplitElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSplit dictionary");
            }
        }
        public CollectionSplitElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSplit dictionary");
            }
        }
		public CollectionSplitElement(Element relation,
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
			return Clone<CollectionSplitElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != default(PDFVersion)) { return version; }
            // When the base class gives nothing, Type maps to PDF 2.0, while D and V map to PDF
            // 1.7 extension level 3.
            if (entry == "Type") { version = PDFVersion.PDF20; }
            if (entry == "D") { version = PDFVersion.PDF17Extension3; }
            if (entry == "V") { version = PDFVersion.PDF17Extension3; }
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
                default: validation.ReportIncorrectEntryValue(EntryType); break;
                case null:
                case "CollectionSplit":
                    break;
                }
                validation.Start("D");
                // D must be absent or exactly H, V or N; for example, a lower-case h falls to the
                // default case and is reported as an incorrect value.
                switch (EntryDirection)
                {
                default: validation.ReportIncorrectEntryValue(EntryDirection); break;
                case null:
                case "H":
                case "V":
                case "N":
                    break;
                }
                validation.Start("V");
                // V is read but not range-checked; any exception from the read is caught below and
                // passed to ReportException.
                double? val = EntryPosition;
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
        public string EntryDirection
        {
            get { return GetName("D"); }
            set { SetName("D", value); }
        }
        public double? EntryPosition
        {
            get { return GetReal("V"); }
            set { SetReal("V", value); }
        }
        /// <summary>
        /// This class keeps no cached wrappers of its own, so ClearCache only defers to the base
        /// class.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
		#endregion
	}
}
