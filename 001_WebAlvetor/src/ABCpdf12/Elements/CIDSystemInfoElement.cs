namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

#if ABCPDF_PUBLIC
	/// <summary>Represents a CIDSystemInfo dictionary in a PDF.</summary>
	/// <remarks>Derives from <see cref="Element"/>. See "PDF 32000-1:2008 - 9.7.3" standard for documentation.</remarks>
#endif
    public class CIDSystemInfoElement : Element
    {
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance.</summary>
		/// <remarks>No default. Set document default by calling SetDefault on <see cref="Elements.CreationOptions"/>.</remarks>
#endif
        public CIDSystemInfoElement() { }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from an atom already in a file.</summary>
#endif
        public CIDSystemInfoElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(XShared.b(1)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from a previous indirect object already in a file.</summary>
#endif
        public CIDSystemInfoElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(XShared.b(2)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance.</summary>
		/// <param name="relation">An element to establish the target file.</param>
		/// <param name="options">Defaults to <see cref="CreationOptions"/>.</param>
#endif
        public CIDSystemInfoElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
#if ABCPDF_PUBLIC
		/// <summary>Check the validity of an atom.</summary>
		/// <param name="atom">The atom in use.</param>
		/// <param name="host">The host in use.</param>
		/// <returns>True if the atom is valid, otherwise false. If an atom is not valid it should not be used with the object.</returns>
#endif
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Atom is DictAtom; }
#if ABCPDF_PUBLIC
        ///<summary>Duplicates the object.</summary>
        ///<returns>A copy of the object.</returns>
#endif
        public override object Clone() { return Element.Clone(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { XShared.c(14), XShared.c(15), XShared.c(16) });
        }
#if ABCPDF_PUBLIC
		/// <summary>Returns the version of a key in an element.</summary>
		/// <param name="entry">The key name.</param>
#endif
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown) return ret;
            if (entry == XShared.c(14)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(15)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(16)) ret = PDFVersion.PDF10;
            return ret;
        }
#if ABCPDF_PUBLIC
		/// <summary>Validates an element object against the PDF specification.</summary>
#endif
        public override void Validate(Validation validation)
        {
            try
            {
                if (validation.Start(this) == false) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(XShared.c(14)); if (EntryRegistry == null) validation.ReportMissingRequiredEntry();
                validation.Start(XShared.c(15)); if (EntryOrdering == null) validation.ReportMissingRequiredEntry();
                validation.Start(XShared.c(16)); if (!EntrySupplement.HasValue) validation.ReportMissingRequiredEntry();
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
#if ABCPDF_PUBLIC
		/// <summary>The Registry entry.</summary>
#endif
        public string EntryRegistry { get { return GetString(XShared.c(14)); } set { SetString(XShared.c(14), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The Ordering entry.</summary>
#endif
        public string EntryOrdering { get { return GetString(XShared.c(15)); } set { SetString(XShared.c(15), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The Supplement entry.</summary>
#endif
        public int? EntrySupplement { get { return GetNum(XShared.c(16)); } set { SetNum(XShared.c(16), value); } }
#if ABCPDF_PUBLIC
		/// <summary>Clears the internal element cache.</summary>
		/// <remarks>Calling this may adversely affect performance.</remarks>
#endif
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
