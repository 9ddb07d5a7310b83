namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Diagnostics;
    using System.Collections.Generic;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

#if ABCPDF_PUBLIC
	/// <summary>Represents a CMap file in a PDF.</summary>
	/// <remarks>Derives from <see cref="Element"/>. See "PDF 32000-1:2008 - 9.7.5" standard for documentation.</remarks>
#endif
    public class CMapStreamElement : Element
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryCIDSystemInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryUseCMap;
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance. An indirect object will be created on call to Add.</summary>
		/// <remarks>No default. Set document default by calling SetDefault on <see cref="Elements.CreationOptions"/>.</remarks>
#endif
        public CMapStreamElement() { Indirect = true; }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from an atom already in a file.</summary>
#endif
        public CMapStreamElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(XShared.b(1)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an instance from a previous indirect object already in a file.</summary>
#endif
        public CMapStreamElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(XShared.b(2)); }
#if ABCPDF_PUBLIC
		/// <summary>Instantiates an empty instance.</summary>
		/// <param name="relation">An element to establish the target file.</param>
		/// <param name="options">Defaults to <see cref="CreationOptions"/>.</param>
#endif
        public CMapStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
        protected override void Create(IndirectObject host) { Assign(new StreamObject(host.Soup)); }
#if ABCPDF_PUBLIC
		/// <summary>Check the validity of an atom.</summary>
		/// <param name="atom">The atom in use.</param>
		/// <param name="host">The host in use.</param>
		/// <returns>True if the atom is valid, otherwise false. If an atom is not valid it should not be used with the object.</returns>
#endif
        public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && Object is StreamObject; }
#if ABCPDF_PUBLIC
        ///<summary>Duplicates the object.</summary>
        ///<returns>A copy of the object.</returns>
#endif
        public override object Clone() { return Element.Clone(this, Indirect); }
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { XShared.c(0), XShared.c(11), XShared.c(3) });
        }
#if ABCPDF_PUBLIC
		/// <summary>Returns the version of a key in an element.</summary>
		/// <param name="entry">The key name.</param>
#endif
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion ret = base.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown) return ret;
            var value = StreamElement;
            if (value != null) ret = value.GetEntryVersion(entry);
            if (ret != PDFVersion.Unknown) return ret;
            if (entry == XShared.c(0)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(11)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(3)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(12)) ret = PDFVersion.PDF10;
            else if (entry == XShared.c(13)) ret = PDFVersion.PDF10;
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
                var streamElement = StreamElement;
                if (streamElement != null) streamElement.Validate(validation);
                if (streamElement == null) validation.ReportMissingRequiredEntry();
                validation.Start(XShared.c(0));
                {
                    string value = EntryType;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (!(value == XShared.C4) && value != null) validation.ReportIncorrectEntryValue(value);
                }
                validation.Start(XShared.c(11)); if (EntryCMapName == null) validation.ReportMissingRequiredEntry();
                validation.Start(XShared.c(3));
                {
                    Element value = EntryCIDSystemInfo;
                    if (value == null) validation.ReportMissingRequiredEntry();
                    if (value != null) value.Validate(validation);
                }
                validation.Start(XShared.c(12)); { int? val = EntryWMode; }
                validation.Start(XShared.c(13));
                {
                    Element value = EntryUseCMap;
                    if (value != null && value.Atom is NameAtom)
                    {
                        string nameValue = ((NameAtom)value.Atom).Text;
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
		/// <summary>The StreamElement element. Accessing this object is optional as the element contains a StreamElement interface itself.</summary>
#endif
        public StreamElement StreamElement { get { return GetStreamElement(); } }
#if ABCPDF_PUBLIC
		/// <summary>The Type entry.</summary>
#endif
        public string EntryType { get { return GetName(XShared.c(0)); } set { SetName(XShared.c(0), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The CMapName entry.</summary>
#endif
        public string EntryCMapName { get { return GetName(XShared.c(11)); } set { SetName(XShared.c(11), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The CIDSystemInfo entry.</summary>
#endif
        public Element EntryCIDSystemInfo
        {
            get { if (mEntryCIDSystemInfo == null) mEntryCIDSystemInfo = GetElement<Element>(XShared.c(3), false, null); return mEntryCIDSystemInfo; }
            set { mEntryCIDSystemInfo = SetElement<Element>(XShared.c(3), false, null, value); }
        }
#if ABCPDF_PUBLIC
		/// <summary>The WMode entry.</summary>
#endif
        public int? EntryWMode { get { return GetNum(XShared.c(12)); } set { SetNum(XShared.c(12), value); } }
#if ABCPDF_PUBLIC
		/// <summary>The UseCMap entry.</summary>
#endif
        public Element EntryUseCMap
        {
            get
            {
                if (mEntryUseCMap == null)
                {
                    Atom atomResolved, atom = DictAtom[XShared.c(13)];
                    if ((atomResolved = Host.Resolve(atom)) != null)
                    {
                        if (atomResolved is NameAtom) mEntryUseCMap = new Element(atom, Host);
                        else mEntryUseCMap = GetElement<StreamElement>(XShared.c(13), true, null);
                    }
                }
                return mEntryUseCMap;
            }
            set
            {
                if (value != null && value.Atom is NameAtom)
                    mEntryUseCMap = SetElement<Element>(XShared.c(13), false, ElementFactories.AutodetectFactory, value);
                else if (value is StreamElement)
                    mEntryUseCMap = SetElement<StreamElement>(XShared.c(13), true, null, value as StreamElement);
                else if (value != null)
                    mEntryUseCMap = SetElement<Element>(XShared.c(13), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryUseCMap = SetElement<Element>(XShared.c(13), false, null, null);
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
            mEntryUseCMap = null;
        }
    }
}
