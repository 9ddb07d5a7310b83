/*
 * Wraps PDF dictionary objects in typed Element subclasses that read and write their keys through
 * the inherited helpers, such as GetName, GetReal, GetBool and GetElement, on an underlying
 * DictAtom. Every class has the same shape: constructors that attach to an existing atom or create
 * a new dictionary in a related element's host, an Assign that accepts only dictionaries, per-key
 * version reporting, and a Validate pass over its keys in a fixed order. Nested dictionaries are
 * held in lazily filled cache fields, which the properties fill and ClearCache empties. Validate
 * descends into the child elements it reaches, so validating one element also checks its nested
 * dictionaries.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf12.Elements
{
        #region RichMediaInstanceElement

        /// <summary>
        /// Dictionary wrapper whose EntrySubtype must hold one of four names and whose EntryAsset
        /// must be present and stored as an indirect object. It is the only class here whose
        /// parameterless constructor marks it Indirect.
        /// </summary>
        public class RichMediaInstanceElement : Element
        {
            /// <summary>
            /// Every other constructor of this class chains here, so Indirect starts as true. The
            /// relation constructor changes it only when options is Indirect or Direct.
            /// </summary>
            public RichMediaInstanceElement() : base()
            {
                Indirect = true;
            }

            /// <summary>
            /// Attaches to an existing atom within host. Assign fails unless the base accepts the
            /// atom and it is a DictAtom, and the constructor then throws ArgumentException.
            /// </summary>
            public RichMediaInstanceElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
            {
                if (! Assign(atom, host))
                {
                    throw new ArgumentException(am.bkj(1512992882));
                }
            }

            /// <summary>
            /// Attaches to a whole indirect object through the single-argument Assign inherited
            /// from Element. It throws ArgumentException when that call returns false.
            /// </summary>
            public RichMediaInstanceElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
            {
                if (! Assign(obj))
                {
                    throw new ArgumentException(am.bkj(1512992830));
                }
            }

            /// <summary>
            /// Creates a new dictionary in the host of relation, so relation must not be null. The
            /// Indirect choice is made before Create is called, and CreationOptions.Default leaves
            /// the true value set by the parameterless constructor in place.
            /// </summary>
            public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
            {
                if (options == CreationOptions.Indirect)
                    Indirect = true;
                if (options == CreationOptions.Direct)
                    Indirect = false;

                Create(relation.Host);
            }

            /// <summary>
            /// Cache for the nested parameters wrapper. EntryParams fills it on first read and
            /// ClearCache resets it.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected RichMediaParamsElement mEntryParams;

            /// <summary>
            /// Cache for the asset wrapper, with the same life cycle as mEntryParams.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected FileSpecificationElement mEntryAsset;

            /// <summary>
            /// A non-dictionary atom makes this return false even when the base accepts it. For
            /// example, an array atom fails here.
            /// </summary>
            public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
            {
                return base.Assign(atom, host)
                        && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
            }

            /// <summary>
            /// Passes the current Indirect setting to Element.Clone, so the copy is made with the
            /// same setting.
            /// </summary>
            public override object Clone()
            {
                return Element.Clone<RichMediaInstanceElement>(this, Indirect);
            }

            /// <summary>
            /// Appends, after the base keys, the two keys that EntrySubtype and EntryAsset read.
            /// Validate reports each of them as missing when it is absent.
            /// </summary>
            internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
            {
                base.GetRequiredEntries(entries);

                entries.AddRange(new string[] { am.bkj(1512964490),am.bkj(1513020578) });
            }

            /// <summary>
            /// A base answer other than AllVersions wins outright. Otherwise the four keys this
            /// class reads map to PDF17Extension3, and any other key stays AllVersions. For
            /// example, the EntryParams key yields PDF17Extension3 unless the base already ties it
            /// to a version.
            /// </summary>
            public override PDFVersion GetEntryVersion(string entry)
            {
                PDFVersion v = base.GetEntryVersion(entry);
                if (v != PDFVersion.AllVersions)
                {
                    return v;
                }
                else if (entry == am.bkj(1512978064))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1512964490))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513011805))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020578))
                    v = PDFVersion.PDF17Extension3;

                return v;
            }

            /// <summary>
            /// Each key check begins with validation.Start for that key. An exception in any check
            /// is reported against this element and skips the remaining checks. The finally block
            /// still clears ValidationContext and calls Finish, including after the early return
            /// when Start(this) is false.
            /// </summary>
            public override void Validate(Validation validation)
            {
                try
                {
                    if (! validation.Start(this))
                        return;

                    base.Validate(validation);

                    // Set after base.Validate, so the nested checks below, such as the
                    // indirect-object check on the asset, can report through it.
                    ValidationContext = validation;

                    {
                        validation.Start(am.bkj(1512978064));
                        String p = EntryType;
                        // An absent type passes. Only a present value that differs from the one
                        // accepted name is reported.
                        if (p != am.bkj(1513012599))
                        {
                            if (p != null)
                            {
                                validation.ReportIncorrectEntryValue(p);
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1512964490));
                        String p = EntrySubtype;
                        // A null subtype is reported as missing here. It then fails every
                        // comparison below and stops at the p != null test, so it is not also
                        // reported as an incorrect value.
                        if (p == null)
                        {
                            validation.ReportMissingRequiredEntry();
                        }
                        // The string != operator compares by value. A name outside the four
                        // accepted ones fails every test and is reported with its own text.
                        if (p != am.bkj(1512998092))
                        {
                            if (p != am.bkj(1513021202))
                            {
                                if (p != am.bkj(1512993207))
                                {
                                    if (p != am.bkj(1513020654))
                                    {
                                        if (p != null)
                                        {
                                            validation.ReportIncorrectEntryValue(p);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513011805));
                        // This entry is optional. When present, its own Validate runs against the
                        // same validation object.
                        RichMediaParamsElement e = EntryParams;
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020578));
                        FileSpecificationElement e = EntryAsset;
                        // This entry is required, so null is reported as missing and nothing
                        // further is checked.
                        if (e == null)
                        {
                            validation.ReportMissingRequiredEntry();
                        }
                        if (e != null)
                        {
                            // A present asset without a Ref is reported as not being an indirect
                            // object. Its contents are still validated after that.
                            if (e.Ref == null)
                            {
                                if (ValidationContext != null)
                                    ValidationContext.ReportNotIndirectObject();
                            }
                            e.Validate(validation);
                        }
                    }
                }
                catch (Exception ep)
                {
                    validation.ReportException(this, ep);
                }
                finally
                {
                    ValidationContext = null;
                    validation.Finish(this);
                }
            }

            /// <summary>
            /// Name value under the key checked first in Validate. Validate treats a null result as
            /// an absent entry.
            /// </summary>
            public String EntryType
            {
                get
                {
                    return GetName(am.bkj(1512978064));
                }
                set
                {
                    SetName(am.bkj(1512978064), value);
                }
            }

            public String EntrySubtype
            {
                get
                {
                    return GetName(am.bkj(1512964490));
                }
                set
                {
                    SetName(am.bkj(1512964490), value);
                }
            }

            /// <summary>
            /// The dictionary is consulted only while the cache is null, so an absent entry is
            /// looked up again on every read. The setter caches whatever SetElement returns.
            /// </summary>
            public RichMediaParamsElement EntryParams
            {
                get
                {
                    if (mEntryParams == null)
                    {
                        mEntryParams = GetElement<RichMediaParamsElement>(am.bkj(1513011805), false, null);
                    }
                    return mEntryParams;
                }
                set
                {
                    mEntryParams = SetElement<RichMediaParamsElement>(am.bkj(1513011805), false, null, value);
                }
            }

            /// <summary>
            /// Uses the same caching as EntryParams, but passes true and
            /// ElementFactories.FileSpecificationFactory to both GetElement and SetElement.
            /// </summary>
            public FileSpecificationElement EntryAsset
            {
                get
                {
                    if (mEntryAsset == null)
                    {
                        mEntryAsset = GetElement<FileSpecificationElement>(am.bkj(1513020578), true, ElementFactories.FileSpecificationFactory);
                    }
                    return mEntryAsset;
                }
                set
                {
                    mEntryAsset = SetElement<FileSpecificationElement>(am.bkj(1513020578), true, ElementFactories.FileSpecificationFactory, value);
                }
            }

            /// <summary>
            /// Clears the base cache, then both wrapper caches. Call this after the dictionary
            /// changes outside these properties; otherwise the getters keep returning the old
            /// wrappers.
            /// </summary>
            public override void ClearCache()
            {
                base.ClearCache();
                mEntryParams = null;
                mEntryAsset = null;
            }
        }

        #endregion
        #region RichMediaParamsElement

        /// <summary>
        /// Dictionary wrapper with a name-valued binding, an optional cue point array, and two
        /// entries that may each hold either a string or a stream.
        /// </summary>
        public class RichMediaParamsElement : Element
        {
            /// <summary>
            /// Leaves Indirect at the base default, unlike RichMediaInstanceElement.
            /// </summary>
            public RichMediaParamsElement() : base()
            {
            }

            /// <summary>
            /// Throws ArgumentException unless the base accepts the atom and it is a DictAtom.
            /// </summary>
            public RichMediaParamsElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
            {
                if (! Assign(atom, host))
                {
                    throw new ArgumentException(am.bkj(1512992882));
                }
            }

            /// <summary>
            /// Throws ArgumentException when the single-argument Assign fails for obj.
            /// </summary>
            public RichMediaParamsElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
            {
                if (! Assign(obj))
                {
                    throw new ArgumentException(am.bkj(1512992830));
                }
            }

            /// <summary>
            /// Creates the dictionary in relation's host after applying any explicit Indirect or
            /// Direct choice. CreationOptions.Default keeps the base setting.
            /// </summary>
            public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
            {
                if (options == CreationOptions.Indirect)
                    Indirect = true;
                if (options == CreationOptions.Direct)
                    Indirect = false;

                Create(relation.Host);
            }

            /// <summary>
            /// Cache holding a plain Element when the entry resolves to a string, or a
            /// StreamElement otherwise.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected Element mEntryFlashVars;

            /// <summary>
            /// Cache for the cue point array. Validate sets and clears this field's
            /// ValidationContext directly.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected ArrayElement<CuePointElement> mEntryCuePoints;

            /// <summary>
            /// Cache for the second string-or-stream entry, built the same way as mEntryFlashVars.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected Element mEntrySettings;

            /// <summary>
            /// Accepts only DictAtom values once the base has accepted the atom.
            /// </summary>
            public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
            {
                return base.Assign(atom, host)
                        && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
            }

            /// <summary>
            /// Clones with the current Indirect setting.
            /// </summary>
            public override object Clone()
            {
                return Element.Clone<RichMediaParamsElement>(this, Indirect);
            }

            /// <summary>
            /// Appends the keys behind EntryBindingMaterialName and EntrySettings to the base list.
            /// </summary>
            internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
            {
                base.GetRequiredEntries(entries);

                entries.AddRange(new string[] { am.bkj(1513020606),am.bkj(1513020548) });
            }

            /// <summary>
            /// The base answer wins unless it is AllVersions. Otherwise six keys, including the
            /// type key shared with the other classes here, map to PDF17Extension3.
            /// </summary>
            public override PDFVersion GetEntryVersion(string entry)
            {
                PDFVersion v = base.GetEntryVersion(entry);
                if (v != PDFVersion.AllVersions)
                {
                    return v;
                }
                else if (entry == am.bkj(1512978064))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020567))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020519))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020606))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020529))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020548))
                    v = PDFVersion.PDF17Extension3;

                return v;
            }

            /// <summary>
            /// Uses the same try, finally and early-return pattern as the other Validate methods.
            /// Keys are visited in order: type, FlashVars, binding, binding material name, cue
            /// points, settings.
            /// </summary>
            public override void Validate(Validation validation)
            {
                try
                {
                    if (! validation.Start(this))
                        return;

                    base.Validate(validation);

                    ValidationContext = validation;

                    {
                        validation.Start(am.bkj(1512978064));
                        String p = EntryType;
                        // Only a present type that differs from the single accepted name is
                        // reported.
                        if (p != am.bkj(1513009820))
                        {
                            if (p != null)
                            {
                                validation.ReportIncorrectEntryValue(p);
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020567));
                        // Whether the entry was wrapped as a string or as a stream, the wrapper's
                        // own Validate runs when the entry exists.
                        Element e = EntryFlashVars;
                        if (e != null)
                            if (e.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            {
                                String p = ((WebAlvetor.ABCpdf12.Atoms.StringAtom)(e.Atom)).Text;
                            }
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020519));
                        // Four binding names are accepted, and null passes because nothing here
                        // reports the entry as missing.
                        String p = EntryBinding;
                        if (p != am.bkj(1512991603))
                        {
                            if (p != am.bkj(1513020481))
                            {
                                if (p != am.bkj(1512992560))
                                {
                                    if (p != am.bkj(1513020502))
                                    {
                                        if (p != null)
                                        {
                                            validation.ReportIncorrectEntryValue(p);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020606));
                        String p = EntryBindingMaterialName;
                    }
                    {
                        validation.Start(am.bkj(1513020529));
                        // Reading EntryCuePoints fills mEntryCuePoints, so the field is the same
                        // array as ab when its context is set below. Non-null items are validated
                        // in index order. The finally block clears the array's context before the
                        // outer catch reports any item exception.
                        ArrayElement<CuePointElement> ab = EntryCuePoints;
                        if (ab != null)
                        {
                            // The count is read once, so the loop runs over the items present when
                            // it starts.
                            int c = ab.Count;
                            try
                            {
                                mEntryCuePoints.ValidationContext = ValidationContext;

                                for (int i = 0; i < c; i++)
                                {
                                    CuePointElement e = ab[i];
                                    if (e != null)
                                    {
                                        e.Validate(validation);
                                    }
                                }
                            }
                            finally
                            {
                                mEntryCuePoints.ValidationContext = null;
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020548));
                        // Validates the settings entry the same way as the FlashVars entry, as a
                        // string or stream wrapper.
                        Element e = EntrySettings;
                        if (e != null)
                            if (e.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            {
                                String p = ((WebAlvetor.ABCpdf12.Atoms.StringAtom)(e.Atom)).Text;
                            }
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                }
                catch (Exception ep)
                {
                    validation.ReportException(this, ep);
                }
                finally
                {
                    ValidationContext = null;
                    validation.Finish(this);
                }
            }

            public String EntryType
            {
                get
                {
                    return GetName(am.bkj(1512978064));
                }
                set
                {
                    SetName(am.bkj(1512978064), value);
                }
            }

            /// <summary>
            /// Resolution of the raw atom a1 decides the wrapper type. A string result wraps a1
            /// itself, not the resolved a2, so the Element keeps whatever form the dictionary
            /// holds. When a2 is null the cache stays empty and the lookup repeats on the next
            /// read.
            /// </summary>
            public Element EntryFlashVars
            {
                get
                {
                    if (mEntryFlashVars == null)
                    {
                        WebAlvetor.ABCpdf12.Atoms.Atom a1 = DictAtom[am.bkj(1513020567)];
                        WebAlvetor.ABCpdf12.Atoms.Atom a2 = Host.Resolve(a1);
                        if (a2 != null)
                        {
                            if (a2 is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            {
                                mEntryFlashVars = new Element(a1, Host);
                            }
                            else
                            {
                                mEntryFlashVars = GetElement<StreamElement>(am.bkj(1513020567), true, null);
                            }
                        }
                    }
                    return mEntryFlashVars;
                }
                // Branch order matters. A string-valued element is stored with false and the
                // autodetect factory. A StreamElement is stored with true and no factory. Any
                // other element is stored with true and the autodetect factory. Null goes to
                // SetElement with null. The cache always takes SetElement's result.
                set
                {
                    if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                    {
                        mEntryFlashVars = SetElement<Element>(am.bkj(1513020567), false, ElementFactories.AutodetectFactory, value);
                    }
                    else if (value is StreamElement)
                    {
                        mEntryFlashVars = SetElement<StreamElement>(am.bkj(1513020567), true, null, value as StreamElement);
                    }
                    else if (value != null)
                    {
                        mEntryFlashVars = SetElement<Element>(am.bkj(1513020567), true, ElementFactories.AutodetectFactory, value);
                    }
                    else
                    {
                        mEntryFlashVars = SetElement<Element>(am.bkj(1513020567), false, null, null);
                    }
                }
            }

            public String EntryBinding
            {
                get
                {
                    return GetName(am.bkj(1513020519));
                }
                set
                {
                    SetName(am.bkj(1513020519), value);
                }
            }

            /// <summary>
            /// The only text property in this file stored through GetString and SetString rather
            /// than as a name.
            /// </summary>
            public String EntryBindingMaterialName
            {
                get
                {
                    return GetString(am.bkj(1513020606));
                }
                set
                {
                    SetString(am.bkj(1513020606), value);
                }
            }

            /// <summary>
            /// Passes three false flags and no factory, and caches the array wrapper the same way
            /// as the single elements.
            /// </summary>
            public ArrayElement<CuePointElement> EntryCuePoints
            {
                get
                {
                    if (mEntryCuePoints == null)
                    {
                        mEntryCuePoints = GetArrayElement<CuePointElement>(am.bkj(1513020529), false, false, false, null);
                    }
                    return mEntryCuePoints;
                }
                set
                {
                    mEntryCuePoints = SetArrayElement<CuePointElement>(am.bkj(1513020529), false, false, false, null, value);
                }
            }

            /// <summary>
            /// Same resolution and caching as EntryFlashVars, under this entry's own key.
            /// </summary>
            public Element EntrySettings
            {
                get
                {
                    if (mEntrySettings == null)
                    {
                        WebAlvetor.ABCpdf12.Atoms.Atom a1 = DictAtom[am.bkj(1513020548)];
                        WebAlvetor.ABCpdf12.Atoms.Atom a2 = Host.Resolve(a1);
                        if (a2 != null)
                        {
                            if (a2 is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                            {
                                mEntrySettings = new Element(a1, Host);
                            }
                            else
                            {
                                mEntrySettings = GetElement<StreamElement>(am.bkj(1513020548), true, null);
                            }
                        }
                    }
                    return mEntrySettings;
                }
                // Same four-branch storage as the EntryFlashVars setter, under this entry's key.
                set
                {
                    if (value != null && value.Atom is WebAlvetor.ABCpdf12.Atoms.StringAtom)
                    {
                        mEntrySettings = SetElement<Element>(am.bkj(1513020548), false, ElementFactories.AutodetectFactory, value);
                    }
                    else if (value is StreamElement)
                    {
                        mEntrySettings = SetElement<StreamElement>(am.bkj(1513020548), true, null, value as StreamElement);
                    }
                    else if (value != null)
                    {
                        mEntrySettings = SetElement<Element>(am.bkj(1513020548), true, ElementFactories.AutodetectFactory, value);
                    }
                    else
                    {
                        mEntrySettings = SetElement<Element>(am.bkj(1513020548), false, null, null);
                    }
                }
            }

            /// <summary>
            /// Empties all three caches after the base cache, so the next reads rebuild them from
            /// the dictionary.
            /// </summary>
            public override void ClearCache()
            {
                base.ClearCache();
                mEntryFlashVars = null;
                mEntryCuePoints = null;
                mEntrySettings = null;
            }
        }

        #endregion
        #region RichMediaPositionElement

        /// <summary>
        /// Dictionary wrapper holding two alignment names and two real offsets. It has no nested
        /// elements, so it keeps no cache fields.
        /// </summary>
        public class RichMediaPositionElement : Element
        {
            public RichMediaPositionElement() : base()
            {
            }

            public RichMediaPositionElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
            {
                if (! Assign(atom, host))
                {
                    throw new ArgumentException(am.bkj(1512992882));
                }
            }

            public RichMediaPositionElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
            {
                if (! Assign(obj))
                {
                    throw new ArgumentException(am.bkj(1512992830));
                }
            }

            /// <summary>
            /// Creates the dictionary in relation's host. Indirect changes only for an explicit
            /// Indirect or Direct option.
            /// </summary>
            public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
            {
                if (options == CreationOptions.Indirect)
                    Indirect = true;
                if (options == CreationOptions.Direct)
                    Indirect = false;

                Create(relation.Host);
            }

            /// <summary>
            /// Returns false for any atom that is not a DictAtom.
            /// </summary>
            public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
            {
                return base.Assign(atom, host)
                        && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
            }

            public override object Clone()
            {
                return Element.Clone<RichMediaPositionElement>(this, Indirect);
            }

            /// <summary>
            /// The base answer wins unless it is AllVersions. Otherwise the type key, both
            /// alignment keys and both offset keys map to PDF17Extension3.
            /// </summary>
            public override PDFVersion GetEntryVersion(string entry)
            {
                PDFVersion v = base.GetEntryVersion(entry);
                if (v != PDFVersion.AllVersions)
                {
                    return v;
                }
                else if (entry == am.bkj(1512978064))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020449))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020466))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020431))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020441))
                    v = PDFVersion.PDF17Extension3;

                return v;
            }

            /// <summary>
            /// Checks the type, then the horizontal and vertical alignment, then both offsets,
            /// under the shared try, finally and early-return pattern.
            /// </summary>
            public override void Validate(Validation validation)
            {
                try
                {
                    if (! validation.Start(this))
                        return;

                    base.Validate(validation);

                    ValidationContext = validation;

                    {
                        validation.Start(am.bkj(1512978064));
                        String p = EntryType;
                        // Only a present type that differs from the single accepted name is
                        // reported.
                        if (p != am.bkj(1513012591))
                        {
                            if (p != null)
                            {
                                validation.ReportIncorrectEntryValue(p);
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020449));
                        String p = EntryHAlign;
                        // Both alignments accept the same three names, compared against the same
                        // three strings. Null passes.
                        if (p != am.bkj(1513020907))
                        {
                            if (p != am.bkj(1513020902))
                            {
                                if (p != am.bkj(1513020915))
                                {
                                    if (p != null)
                                    {
                                        validation.ReportIncorrectEntryValue(p);
                                    }
                                }
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020466));
                        String p = EntryVAlign;
                        if (p != am.bkj(1513020907))
                        {
                            if (p != am.bkj(1513020902))
                            {
                                if (p != am.bkj(1513020915))
                                {
                                    if (p != null)
                                    {
                                        validation.ReportIncorrectEntryValue(p);
                                    }
                                }
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020431));
                        double? d = EntryHOffset;
                        // This is a lifted comparison on double?, so null makes d <= 0d false and
                        // an absent offset passes. A value of 0 or any negative number is
                        // reported, using the text from d.ToString().
                        if (d <= 0d)
                        {
                            validation.ReportIncorrectEntryValue(d.ToString());
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020441));
                        // Same rule as the horizontal offset: only present values of zero or less
                        // are reported.
                        double? d = EntryVOffset;
                        if (d <= 0d)
                        {
                            validation.ReportIncorrectEntryValue(d.ToString());
                        }
                    }
                }
                catch (Exception ep)
                {
                    validation.ReportException(this, ep);
                }
                finally
                {
                    ValidationContext = null;
                    validation.Finish(this);
                }
            }

            public String EntryType
            {
                get
                {
                    return GetName(am.bkj(1512978064));
                }
                set
                {
                    SetName(am.bkj(1512978064), value);
                }
            }

            public String EntryHAlign
            {
                get
                {
                    return GetName(am.bkj(1513020449));
                }
                set
                {
                    SetName(am.bkj(1513020449), value);
                }
            }

            public String EntryVAlign
            {
                get
                {
                    return GetName(am.bkj(1513020466));
                }
                set
                {
                    SetName(am.bkj(1513020466), value);
                }
            }

            /// <summary>
            /// Nullable real read through GetReal and written through SetReal. Null stands for an
            /// absent entry in the Validate check.
            /// </summary>
            public double? EntryHOffset
            {
                get
                {
                    return GetReal(am.bkj(1513020431));
                }
                set
                {
                    SetReal(am.bkj(1513020431), value);
                }
            }

            public double? EntryVOffset
            {
                get
                {
                    return GetReal(am.bkj(1513020441));
                }
                set
                {
                    SetReal(am.bkj(1513020441), value);
                }
            }

            /// <summary>
            /// Only the base cache is cleared, because this class keeps no wrapper fields.
            /// </summary>
            public override void ClearCache()
            {
                base.ClearCache();
            }
        }

        #endregion
        #region RichMediaPresentationElement

        /// <summary>
        /// Dictionary wrapper with a style name, an optional nested window dictionary and four
        /// nullable boolean entries.
        /// </summary>
        public class RichMediaPresentationElement : Element
        {
            public RichMediaPresentationElement() : base()
            {
            }

            public RichMediaPresentationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
            {
                if (! Assign(atom, host))
                {
                    throw new ArgumentException(am.bkj(1512992882));
                }
            }

            public RichMediaPresentationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
            {
                if (! Assign(obj))
                {
                    throw new ArgumentException(am.bkj(1512992830));
                }
            }

            /// <summary>
            /// Creates the dictionary in relation's host. CreationOptions.Default keeps the base
            /// Indirect setting.
            /// </summary>
            public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
            {
                if (options == CreationOptions.Indirect)
                    Indirect = true;
                if (options == CreationOptions.Direct)
                    Indirect = false;

                Create(relation.Host);
            }

            /// <summary>
            /// Cache for the window wrapper. EntryWindow fills it and ClearCache resets it.
            /// </summary>
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected RichMediaWindowElement mEntryWindow;

            /// <summary>
            /// Accepts only DictAtom values once the base has accepted the atom.
            /// </summary>
            public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
            {
                return base.Assign(atom, host)
                        && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
            }

            public override object Clone()
            {
                return Element.Clone<RichMediaPresentationElement>(this, Indirect);
            }

            /// <summary>
            /// The base answer wins unless it is AllVersions. Otherwise seven keys map to
            /// PDF17Extension3: the type, style and window keys and the four boolean keys.
            /// </summary>
            public override PDFVersion GetEntryVersion(string entry)
            {
                PDFVersion v = base.GetEntryVersion(entry);
                if (v != PDFVersion.AllVersions)
                {
                    return v;
                }
                else if (entry == am.bkj(1512978064))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1512998443))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1512998439))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1512998448))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020873))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020882))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020844))
                    v = PDFVersion.PDF17Extension3;

                return v;
            }

            /// <summary>
            /// Checks the type, then the style, then the window, then reads the four booleans,
            /// under the shared try, finally and early-return pattern.
            /// </summary>
            public override void Validate(Validation validation)
            {
                try
                {
                    if (! validation.Start(this))
                        return;

                    base.Validate(validation);

                    ValidationContext = validation;

                    {
                        validation.Start(am.bkj(1512978064));
                        String p = EntryType;
                        // Only a present type that differs from the single accepted name is
                        // reported.
                        if (p != am.bkj(1513009726))
                        {
                            if (p != null)
                            {
                                validation.ReportIncorrectEntryValue(p);
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1512998443));
                        String p = EntryStyle;
                        // Style accepts two names. Null passes, and any other name is reported
                        // with its text.
                        if (p != am.bkj(1512998892))
                        {
                            if (p != am.bkj(1512998911))
                            {
                                if (p != null)
                                {
                                    validation.ReportIncorrectEntryValue(p);
                                }
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1512998439));
                        // The window is optional. When present, its Validate runs with the same
                        // validation object.
                        RichMediaWindowElement e = EntryWindow;
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                    {
                        validation.Start(am.bkj(1512998448));
                        // The four boolean entries are only read, so any value, including null,
                        // passes.
                        Boolean? b = EntryTransparent;
                    }
                    {
                        validation.Start(am.bkj(1513020873));
                        Boolean? b = EntryNavigationPane;
                    }
                    {
                        validation.Start(am.bkj(1513020882));
                        Boolean? b = EntryToolbar;
                    }
                    {
                        validation.Start(am.bkj(1513020844));
                        Boolean? b = EntryPassContextClick;
                    }
                }
                catch (Exception ep)
                {
                    validation.ReportException(this, ep);
                }
                finally
                {
                    ValidationContext = null;
                    validation.Finish(this);
                }
            }

            public String EntryType
            {
                get
                {
                    return GetName(am.bkj(1512978064));
                }
                set
                {
                    SetName(am.bkj(1512978064), value);
                }
            }

            public String EntryStyle
            {
                get
                {
                    return GetName(am.bkj(1512998443));
                }
                set
                {
                    SetName(am.bkj(1512998443), value);
                }
            }

            /// <summary>
            /// The dictionary is read only while the cache is null. The setter caches SetElement's
            /// result.
            /// </summary>
            public RichMediaWindowElement EntryWindow
            {
                get
                {
                    if (mEntryWindow == null)
                    {
                        mEntryWindow = GetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null);
                    }
                    return mEntryWindow;
                }
                set
                {
                    mEntryWindow = SetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null, value);
                }
            }

            /// <summary>
            /// Null when the key is absent. Assigning null hands null to SetBool.
            /// </summary>
            public Boolean? EntryTransparent
            {
                get
                {
                    return GetBool(am.bkj(1512998448));
                }
                set
                {
                    SetBool(am.bkj(1512998448), value);
                }
            }

            public Boolean? EntryNavigationPane
            {
                get
                {
                    return GetBool(am.bkj(1513020873));
                }
                set
                {
                    SetBool(am.bkj(1513020873), value);
                }
            }

            public Boolean? EntryToolbar
            {
                get
                {
                    return GetBool(am.bkj(1513020882));
                }
                set
                {
                    SetBool(am.bkj(1513020882), value);
                }
            }

            public Boolean? EntryPassContextClick
            {
                get
                {
                    return GetBool(am.bkj(1513020844));
                }
                set
                {
                    SetBool(am.bkj(1513020844), value);
                }
            }

            /// <summary>
            /// Drops the cached window wrapper so the next EntryWindow read goes back to the
            /// dictionary.
            /// </summary>
            public override void ClearCache()
            {
                base.ClearCache();
                mEntryWindow = null;
            }
        }

        #endregion
        #region RichMediaSettingsElement

        /// <summary>
        /// Dictionary wrapper with a type name and optional activation and deactivation
        /// dictionaries, each cached and validated when present.
        /// </summary>
        public class RichMediaSettingsElement : Element
        {
            public RichMediaSettingsElement() : base()
            {
            }

            public RichMediaSettingsElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host) : this()
            {
                if (! Assign(atom, host))
                {
                    throw new ArgumentException(am.bkj(1512992882));
                }
            }

            public RichMediaSettingsElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj) : this()
            {
                if (! Assign(obj))
                {
                    throw new ArgumentException(am.bkj(1512992830));
                }
            }

            /// <summary>
            /// Creates the dictionary in relation's host. Indirect changes only for an explicit
            /// Indirect or Direct option.
            /// </summary>
            public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
            {
                if (options == CreationOptions.Indirect)
                    Indirect = true;
                if (options == CreationOptions.Direct)
                    Indirect = false;

                Create(relation.Host);
            }

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected RichMediaActivationElement mEntryActivation;

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            protected RichMediaDeactivationElement mEntryDeactivation;

            /// <summary>
            /// Returns false for any atom that is not a DictAtom.
            /// </summary>
            public override bool Assign(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
            {
                return base.Assign(atom, host)
                        && Atom is WebAlvetor.ABCpdf12.Atoms.DictAtom;
            }

            public override object Clone()
            {
                return Element.Clone<RichMediaSettingsElement>(this, Indirect);
            }

            /// <summary>
            /// The base answer wins unless it is AllVersions. Otherwise the type, activation and
            /// deactivation keys map to PDF17Extension3.
            /// </summary>
            public override PDFVersion GetEntryVersion(string entry)
            {
                PDFVersion v = base.GetEntryVersion(entry);
                if (v != PDFVersion.AllVersions)
                {
                    return v;
                }
                else if (entry == am.bkj(1512978064))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020855))
                    v = PDFVersion.PDF17Extension3;
                else if (entry == am.bkj(1513020804))
                    v = PDFVersion.PDF17Extension3;

                return v;
            }

            /// <summary>
            /// Checks the type, then activation, then deactivation. An exception ends the checks
            /// early, but Finish still runs in finally.
            /// </summary>
            public override void Validate(Validation validation)
            {
                try
                {
                    if (! validation.Start(this))
                        return;

                    base.Validate(validation);

                    ValidationContext = validation;

                    {
                        validation.Start(am.bkj(1512978064));
                        String p = EntryType;
                        // Only a present type that differs from the single accepted name is
                        // reported.
                        if (p != am.bkj(1513012615))
                        {
                            if (p != null)
                            {
                                validation.ReportIncorrectEntryValue(p);
                            }
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020855));
                        // Activation is optional and validated only when present.
                        RichMediaActivationElement e = EntryActivation;
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                    {
                        validation.Start(am.bkj(1513020804));
                        // Deactivation is optional and validated only when present.
                        RichMediaDeactivationElement e = EntryDeactivation;
                        if (e != null)
                        {
                            e.Validate(validation);
                        }
                    }
                }
                catch (Exception ep)
                {
                    validation.ReportException(this, ep);
                }
                finally
                {
                    ValidationContext = null;
                    validation.Finish(this);
                }
            }

            public String EntryType
            {
                get
                {
                    return GetName(am.bkj(1512978064));
                }
                set
                {
                    SetName(am.bkj(1512978064), value);
                }
            }

            /// <summary>
            /// The dictionary is read only while the cache is null, so an absent entry is looked up
            /// again on each read.
            /// </summary>
            public RichMediaActivationElement EntryActivation
            {
                get
                {
                    if (mEntryActivation == null)
                    {
                        mEntryActivation = GetElement<RichMediaActivationElement>(am.bkj(1513020855), false, null);
                    }
                    return mEntryActivation;
                }
                set
                {
                    mEntryActivation = SetElement<RichMediaActivationElement>(am.bkj(1513020855), false, null, value);
                }
            }

            /// <summary>
            /// Uses the same caching as EntryActivation, under the deactivation key.
            /// </summary>
            public RichMediaDeactivationElement EntryDeactivation
            {
                get
                {
                    if (mEntryDeactivation == null)
                    {
                        mEntryDeactivation = GetElement<RichMediaDeactivationElement>(am.bkj(1513020804), false, null);
                    }
                    return mEntryDeactivation;
                }
                set
                {
                    mEntryDeactivation = SetElement<RichMediaDeactivationElement>(am.bkj(1513020804), false, null, value);
                }
            }

            /// <summary>
            /// Drops both cached wrappers so the next reads rebuild them from the dictionary.
            /// </summary>
            public override void ClearCache()
            {
                base.ClearCache();
                mEntryActivation = null;
                mEntryDeactivation = null;
            }
        }

        #endregion
}
