namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

#if ABCPDF_PUBLIC
	/// <summary>Represents a CIDFont in a PDF.</summary>
	/// <remarks>Derives from <see cref="FontElement"/>. See "PDF 32000-1:2008 - 9.6.8" standard for documentation.</remarks>
#endif
    public class CIDFontElement : FontElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected CIDSystemInfoElement mEntryCIDSystemInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FontDescriptorElement mEntryFontDescriptor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryDW2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryW2;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCIDToGIDMap;
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance. An indirect object will be created on call to Add.</summary>
		/// <remarks>No default. Set document default by calling SetDefault on <see cref="Elements.CreationOptions"/>.</remarks>
#endif
        public CIDFontElement() { Indirect = true; }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from an atom already in a file.</summary>
#endif
        public CIDFontElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(XShared.b(1)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from a previous indirect object already in a file.</summary>
#endif
        public CIDFontElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(XShared.b(2)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance.</summary>
		/// <param name="relation">An element to establish the target file.</param>
		/// <param name="options">Defaults to <see cref="CreationOptions"/>.</param>
#endif
        public CIDFontElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
#if ABCPDF_PUBLIC
        ///<summary>Duplicates the object.</summary>
        ///<returns>A copy of the object.</returns>
#endif
        public override object Clone() { return Element.Clone(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { XShared.c(0), XShared.c(1), XShared.c(2), XShared.c(3), XShared.c(4) });
        }
#if ABCPDF_PUBLIC
		/// <summary>Returns the version of a key in an element.</summary>
		/// <param name="entry">The key name.</param>
#endif
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown) return ret;
            if (entry == XShared.c(0)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(1)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(2)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(3)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(4)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(5)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(6)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(7)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(8)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(10)) ret = PDFVersion.PDF10;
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
                validation.Start(XShared.c(0));
                {
                    string value = EntryType;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (!(value == XShared.C1) && value != null) validation.ReportIncorrectEntryValue(value);
                }
                validation.Start(XShared.c(1));
                {
                    string value = EntrySubtype;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (!(value == XShared.C2) && !(value == XShared.C3) && value != null) validation.ReportIncorrectEntryValue(value);
                }
                validation.Start(XShared.c(2)); if (EntryBaseFont == null) validation.ReportMissingRequiredEntry();
                validation.Start(XShared.c(3));
                {
                    CIDSystemInfoElement value = EntryCIDSystemInfo;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (value != null) value.Validate(validation);
                }
                validation.Start(XShared.c(4));
                {
                    FontDescriptorElement value = EntryFontDescriptor;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (value != null)
                    {
                        if (value.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                        value.Validate(validation);
                    }
                }
                validation.Start(XShared.c(5)); int? t1 = EntryDW;
                validation.Start(XShared.c(6));
                {
                    ArrayElement<Element> value = EntryW;
                    if (value != null)
                    {
                        int count = value.Count;
                        try
                        {
                            mEntryW.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                Element obj = value[i];
                                if (obj != null) obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryW.ValidationContext = null;
                        }
                    }
                }
                validation.Start(XShared.c(7));
                {
                    IList<double> value = EntryDW2;
                    if (value != null)
                    {
                        int count = value.Count;
                        if (count != 2) validation.ReportIncorrectNumberOfEntries(2, count);
                        try
                        {
                            mEntryDW2.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                double val = value[i];
                            }
                        }
                        finally
                        {
                            mEntryDW2.ValidationContext = null;
                        }
                    }
                }
                validation.Start(XShared.c(8));
                {
                    ArrayElement<Element> value = EntryW2;
                    if (value != null)
                    {
                        int count = value.Count;
                        try
                        {
                            mEntryW2.ValidationContext = ValidationContext;
                            for (int i = 0; i < count; i++)
                            {
                                Element obj = value[i];
                                if (obj != null) obj.Validate(validation);
                            }
                        }
                        finally
                        {
                            mEntryW2.ValidationContext = null;
                        }
                    }
                }
                validation.Start(XShared.c(10));
                {
                    Element value = EntryCIDToGIDMap;
                    if (value != null && value.Atom is NameAtom)
                    {
                        string nameValue = ((NameAtom)value.Atom).Text;
                        if (!(nameValue == XShared.F23C) && nameValue != null) validation.ReportIncorrectEntryValue(nameValue);
                    }
                    if (value != null && value != null) value.Validate(validation);
                }
            }
            catch (Exception e) { validation.ReportException(this, e); }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
#if ABCPDF_PUBLIC
		/// <summary>The Subtype entry.</summary>
#endif
        public string EntrySubtype { get { return GetName(XShared.c(1)); } set { SetName(XShared.c(1), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The BaseFont entry.</summary>
#endif
        public string EntryBaseFont { get { return GetName(XShared.c(2)); } set { SetName(XShared.c(2), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The CIDSystemInfo entry.</summary>
#endif
        public CIDSystemInfoElement EntryCIDSystemInfo
        {
            get { if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<CIDSystemInfoElement>(XShared.c(3), false, null); return mEntryCIDSystemInfo; }
            set { mEntryCIDSystemInfo = SetElement<CIDSystemInfoElement>(XShared.c(3), false, null, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The FontDescriptor entry.</summary>
#endif
        public FontDescriptorElement EntryFontDescriptor
        {
            get { if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(XShared.c(4), true, null); return mEntryFontDescriptor; }
            set { mEntryFontDescriptor = SetElement<FontDescriptorElement>(XShared.c(4), true, null, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The DW entry.</summary>
#endif
        public int? EntryDW { get { return GetNum(XShared.c(5)); } set { SetNum(XShared.c(5), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The W entry.</summary>
#endif
        public ArrayElement<Element> EntryW
        {
            get { return mEntryW = GetArrayElement<Element>(XShared.c(6), false, false, false, ElementFactories.AutodetectFactory); }
            set { mEntryW = SetArrayElement<Element>(XShared.c(6), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The DW2 entry.</summary>
#endif
        public IList<double> EntryDW2
        {
            get { if (mEntryDW2 == null) mEntryDW2 = GetAtomicArrayElement<double>(XShared.c(7), false, AtomicTypes.Numbers); return mEntryDW2; }
            set { mEntryDW2 = SetAtomicArrayElement<double>(XShared.c(7), AtomicTypes.Numbers, mEntryDW2, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The W2 entry.</summary>
#endif
        public ArrayElement<Element> EntryW2
        {
            get { return mEntryW2 = GetArrayElement<Element>(XShared.c(8), false, false, false, ElementFactories.AutodetectFactory); }
            set { mEntryW2 = SetArrayElement<Element>(XShared.c(8), false, false, false, ElementFactories.AutodetectFactory, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The CIDToGIDMap entry.</summary>
#endif
        public Element EntryCIDToGIDMap
        {
            get
            {
                if (mEntryCIDToGIDMap == null)
                {
                    Atom atomResolved, atom = DictAtom[XShared.c(10)];
                    if ((atomResolved = Host.Resolve(atom)) != null)
                    {
                        if (atomResolved is NameAtom) mEntryCIDToGIDMap = new Element(atom, Host);
                        else mEntryCIDToGIDMap = GetElement<StreamElement>(XShared.c(10), true, null);
                    }
                }
                return mEntryCIDToGIDMap;
            }
            set
            {
                if (value != null && value.Atom is NameAtom)
                    mEntryCIDToGIDMap = SetElement<Element>(XShared.c(10), false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement)
                    mEntryCIDToGIDMap = SetElement<StreamElement>(XShared.c(10), true, null, value as StreamElement);
                else if (value != null)
                    mEntryCIDToGIDMap = SetElement<Element>(XShared.c(10), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryCIDToGIDMap = SetElement<Element>(XShared.c(10), false, null, null);
            }
        }
#if ABCPDF_PUBLIC
		/// <summary>Clears the internal element cache.</summary>
		/// <remarks>Calling this may adversely affect performance.</remarks>
#endif
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryCIDSystemInfo = null;
            mEntryFontDescriptor = null;
            mEntryW = null;
            mEntryDW2 = null;
            mEntryW2 = null;
            mEntryCIDToGIDMap = null;
        }
    }
}
