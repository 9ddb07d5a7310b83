/*
 * Wraps five kinds of PDF objects as typed elements: four are backed by a dictionary atom and one
 * by a stream object. Each element exposes its entries as properties, reports the PDF version each
 * entry needs, and checks its entries during validation. The constructors attach to existing
 * content or create new content, and they throw if Assign rejects it. Where a class holds child
 * elements, the property getters cache them lazily in protected fields that ClearCache empties.
 * Validate brackets its work between validation.Start(this) and a finally block that clears
 * ValidationContext and calls validation.Finish(this), so the nested child validations all share
 * one Validation object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Collections;
using System.CodeDom.Compiler;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Dictionary-backed element with a required fixed-value type, an optional page element and a
    /// required target element.
    /// </summary>
    public class ObjectReferenceElement : Element
    {
        #region Fields
        /// <summary>
        /// Lazily filled cache for EntryPg. While it is null, every read repeats the lookup, so an
        /// absent entry is looked up again on each access. ClearCache resets it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected PageObjectElement mEntryPg;
        /// <summary>
        /// Cache for EntryObj, following the same null-means-look-up-again rule as mEntryPg.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryObj;
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves the element unattached; the other constructors chain here before they assign or
        /// create content.
        /// </summary>
        public ObjectReferenceElement()
        {
        }
        /// <summary>
        /// Attaches to an existing atom within host. Because the Assign override also demands a
        /// DictAtom, any other kind of atom makes this throw ArgumentException.
        /// </summary>
        public ObjectReferenceElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Attaches to an existing indirect object and throws ArgumentException when Assign(obj)
        /// reports failure.
        /// </summary>
        public ObjectReferenceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Creates new content in the same host as relation; relation supplies only its Host.
        /// Indirect and Direct set the Indirect flag before Create runs, while Default keeps
        /// whatever the parameterless constructor left.
        /// </summary>
        public ObjectReferenceElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
        {
            // Both tests are needed because Default matches neither, and the flag must be settled
            // before Create uses the host.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Assign

        /// <summary>
        /// Succeeds only if base.Assign succeeds and the resulting Atom is a dictionary. The
        /// &amp;&amp; short-circuits, so the type test runs only after base.Assign has done its
        /// work.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region Clone

        /// <summary>
        /// Copies through the generic helper, passing this element and its current Indirect flag.
        /// </summary>
        public override object Clone()
        {
            return Clone<ObjectReferenceElement>(this, Indirect);
        }

        #endregion
        #region Entries
        /// <summary>
        /// Appends this class's required keys after the base list. These are the keys read by
        /// EntryType and EntryObj; the EntryPg key is optional and is left out.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {am.bkj(1512978064), am.bkj(1513006903)});
        }
        /// <summary>
        /// The base class answers first. Only when it returns PDFNone are the three local keys
        /// matched, each mapping to PDF10. A key matching none of them falls through with the
        /// version still PDFNone.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFNone) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513005823)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006903)) version = PDFVersion.PDF10;
            return version;
        }
        #endregion
        #region Validation

        /// <summary>
        /// Checks the base entries, then the type, page and target entries, in that order. The
        /// early return when Start(this) refuses still runs the finally block. So on every path,
        /// including an exception passed to ReportException, Finish(this) is called and
        /// ValidationContext is cleared.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Stored so the indirect-object check and Seen call below can report through it;
                // the finally block clears it again.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // A missing type is reported only as missing, because the null guard on the next
                // line stops a second report. For example, null gives one missing report, a
                // different name gives one incorrect-value report, and the expected name gives
                // none.
                if (entryType == null) validation.ReportMissingRequiredEntry();
                if (entryType != am.bkj(1513012412) && entryType != null) validation.ReportIncorrectEntryValue(entryType); // Fixed Value
                validation.Start(am.bkj(1513005823));
                PageObjectElement entryPg = EntryPg;
                if (entryPg != null)
                {
                    // The page must be held by reference. A page element whose Ref is null is
                    // reported, but it is still validated on the next line.
                    if (entryPg.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryPg.Validate(validation);
                }
                validation.Start(am.bkj(1513006903));
                Element EntryObj = this.EntryObj;
                // The target is required. When it is present, its Ref is recorded with Seen
                // instead of the target being validated here.
                if (EntryObj == null) validation.ReportMissingRequiredEntry();
                if (EntryObj != null && ValidationContext != null) ValidationContext.Seen(EntryObj.Ref);
            }
            catch (System.Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
        #region Type

        // Required
        public new string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        #endregion
        // Optional
        public PageObjectElement EntryPg
        {
            get
            {
                // The lookup runs only while the cache is null; a successful result is kept until
                // ClearCache or the setter replaces it.
                if (mEntryPg == null) mEntryPg = GetElement<PageObjectElement>(am.bkj(1513005823), true, null);
                return mEntryPg;
            }
            set
            {
                // The cache takes the value returned by SetElement, not value itself.
                mEntryPg = SetElement<PageObjectElement>(am.bkj(1513005823), true, null, value);
            }
        }
        // Required
        public Element EntryObj
        {
            get
            {
                // Unlike EntryPg, this passes false as the second flag and asks for a plain
                // Element.
                if (mEntryObj == null) mEntryObj = GetElement<Element>(am.bkj(1513006903), false, null);
                return mEntryObj;
            }
            set
            {
                mEntryObj = SetElement<Element>(am.bkj(1513006903), false, null, value);
            }
        }
        #region ClearCache

        /// <summary>
        /// Runs the base reset first, then drops both cached children so the next property read
        /// looks them up again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryPg = null;
            mEntryObj = null;
        }

        #endregion
    }
    /// <summary>
    /// Element backed by a stream object. Its dictionary carries a fixed-value type, two required
    /// integers read through EntryN and EntryFirst, and an optional link through EntryExtends to
    /// another element of this same class.
    /// </summary>
    public class ObjectStreamElement : Element
    {
        #region Fields
        /// <summary>
        /// Cache for EntryExtends. Because it holds another ObjectStreamElement, validating a
        /// linked element recurses into its own EntryExtends in turn.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ObjectStreamElement mEntryExtends;
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults to indirect, unlike the other four classes here; only CreationOptions.Direct in
        /// the relation constructor turns this off.
        /// </summary>
        public ObjectStreamElement()
        {
            Indirect = true;
        }
        /// <summary>
        /// Throws ArgumentException unless base.Assign succeeds and Object is a StreamObject.
        /// </summary>
        public ObjectStreamElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
        }
        public ObjectStreamElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Runs after the parameterless constructor has set Indirect to true, so Default keeps the
        /// element indirect; Create then builds a new stream in relation's host.
        /// </summary>
        public ObjectStreamElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Create

        /// <summary>
        /// Replaces the base creation with a fresh StreamObject built from the host's Soup, so
        /// newly created instances wrap a stream rather than a plain dictionary.
        /// </summary>
        protected override void Create(IndirectObject host)
        {
            Assign(new WebAlvetor.ABCpdf12.Objects.StreamObject(host.Soup));
        }

        #endregion
        #region Assign

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Tests Object rather than Atom, because this class requires a stream object; the test
            // runs only if base.Assign succeeded.
            return base.Assign(atom, host) && Object is StreamObject;
        }

        #endregion
        #region Clone

        public override object Clone()
        {
            return Clone<ObjectStreamElement>(this, Indirect);
        }

        #endregion
        #region Entries
        /// <summary>
        /// The required keys are those read by EntryType, EntryN and EntryFirst; the EntryExtends
        /// key is optional and omitted.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {am.bkj(1512978064), am.bkj(1512993842), am.bkj(1513006861)});
        }
        /// <summary>
        /// Resolves in this order: the base class, then the stream element's own table, then the
        /// four local keys, each mapping to PDF10. For example, a key the stream element recognises
        /// returns its answer before the local chain is reached.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFNone) return version;
            StreamElement stream = StreamElement;
            if (stream != null)
            {
                version = stream.GetEntryVersion(entry);
                if (version != PDFVersion.PDFNone) return version;
            }
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993842)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006861)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006873)) version = PDFVersion.PDF10;
            return version;
        }
        #endregion
        #region Validation

        /// <summary>
        /// Validates the stream part first, then the type, the two required integers and the
        /// optional extension, in that order.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                StreamElement stream = StreamElement;
                if (stream != null) stream.Validate(validation);
                // Both conditions test the same local, so exactly one of the stream lines acts:
                // validate when present, report missing when absent.
                if (stream == null) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                if (entryType == null) validation.ReportMissingRequiredEntry();
                if (entryType != am.bkj(1513013015) && entryType != null) validation.ReportIncorrectEntryValue(entryType); // Fixed Value
                validation.Start(am.bkj(1512993842));
                int? entryN = EntryN;
                // Only presence is checked for EntryN and EntryFirst; no range is enforced, so
                // zero or a negative value passes.
                if (!entryN.HasValue) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513006861));
                int? entryFirst = EntryFirst;
                if (!entryFirst.HasValue) validation.ReportMissingRequiredEntry();
                validation.Start(am.bkj(1513006873));
                ObjectStreamElement entryExtends = EntryExtends;
                if (entryExtends != null)
                {
                    // The extension must be held by reference. A null Ref is reported, but the
                    // element is still validated.
                    if (entryExtends.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
                    entryExtends.Validate(validation);
                }
            }
            catch (System.Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        // Required
        public StreamElement StreamElement { get { return GetStreamElement(); } }
        #region Type

        // Required
        public new string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        #endregion
        // Required
        public int? EntryN
        {
            get { return GetNum(am.bkj(1512993842)); }
            set { SetNum(am.bkj(1512993842), value); }
        }
        // Required
        public int? EntryFirst
        {
            get { return GetNum(am.bkj(1513006861)); }
            set { SetNum(am.bkj(1513006861), value); }
        }
        // Optional
        public ObjectStreamElement EntryExtends
        {
            get
            {
                // Passes true as the second flag, as EntryPg does in ObjectReferenceElement; both
                // are entries whose validation also requires a Ref.
                if (mEntryExtends == null) mEntryExtends = GetElement<ObjectStreamElement>(am.bkj(1513006873), true, null);
                return mEntryExtends;
            }
            set
            {
                mEntryExtends = SetElement<ObjectStreamElement>(am.bkj(1513006873), true, null, value);
            }
        }
        #region ClearCache

        /// <summary>
        /// Clears only the EntryExtends cache. EntryN, EntryFirst and EntryType are not cached and
        /// are read straight through on every access.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryExtends = null;
        }

        #endregion
    }
    /// <summary>
    /// Dictionary element with an optional fixed-value type and a required real-number version; it
    /// has no cached child fields.
    /// </summary>
    public class OpiElement : Element
    {
        #region Constructors
        public OpiElement()
        {
        }
        public OpiElement(Atom atom, IndirectObject host) : this()
        {
            // Throws ArgumentException when the atom is not a dictionary or base.Assign fails.
            if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
        }
        public OpiElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
        }
        public OpiElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Assign

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region Clone

        public override object Clone()
        {
            return Clone<OpiElement>(this, Indirect);
        }

        #endregion
        #region Entries
        /// <summary>
        /// Only the EntryVersion key is required because the type is optional here, yet
        /// GetEntryVersion still maps both keys to PDF10.
        /// </summary>
        internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] {am.bkj(1512991578)});
        }
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFNone) return version;
            if (entry == am.bkj(1512978064)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991578)) version = PDFVersion.PDF10;
            return version;
        }
        #endregion
        #region Validation

        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string entryType = EntryType;
                // Unlike the type checks in the other classes, a null type raises no report here.
                // Only a non-null name that differs from the fixed value triggers
                // ReportIncorrectEntryValue.
                if (entryType != am.bkj(1513007999) && entryType != null) validation.ReportIncorrectEntryValue(entryType); // Fixed Value
                validation.Start(am.bkj(1512991578));
                double? entryVersion = EntryVersion;
                // The version is read as double?, so only its presence is checked and any numeric
                // value passes.
                if (!entryVersion.HasValue) validation.ReportMissingRequiredEntry();
            }
            catch (System.Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
        #region Type

        // Optional
        public new string EntryType
        {
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }

        #endregion
        // Required
        public double? EntryVersion
        {
            get { return GetReal(am.bkj(1512991578)); }
            set { SetReal(am.bkj(1512991578), value); }
        }
        #region ClearCache

        /// <summary>
        /// Has nothing to clear beyond the base cache, since this class keeps no cached fields.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }

        #endregion
    }
    /// <summary>
    /// Dictionary element holding two optional child elements, one per version class. Neither is
    /// required, so an element with both absent validates with no reports.
    /// </summary>
    public class OpiVersionElement : Element
    {
        #region Fields
        /// <summary>
        /// Caches for the two version children. Both are read with false as the second flag and
        /// reset together in ClearCache.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Version13OpiElement mEntry13;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Version20OpiElement mEntry20;
        #endregion

        #region Constructors
        public OpiVersionElement()
        {
        }
        public OpiVersionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
        }
        public OpiVersionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
        }
        public OpiVersionElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Assign

        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region Clone

        public override object Clone()
        {
            return Clone<OpiVersionElement>(this, Indirect);
        }

        #endregion
        #region Entries

        /// <summary>
        /// This class does not override GetRequiredEntries. When the base returns PDFNone, both of
        /// its keys map to PDF12.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFNone) return version;
            if (entry == am.bkj(1513010935)) version = PDFVersion.PDF12;
            else if (entry == am.bkj(1513010893)) version = PDFVersion.PDF12;
            return version;
        }
        #endregion
        #region Validation

        /// <summary>
        /// Validates each child only when present; neither absence is reported.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1513010935));
                Version13OpiElement entry13 = Entry13;
                if (entry13 != null) entry13.Validate(validation);
                validation.Start(am.bkj(1513010893));
                Version20OpiElement entry20 = Entry20;
                if (entry20 != null) entry20.Validate(validation);
            }
            catch (System.Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
        // Optional
        public Version13OpiElement Entry13
        {
            get
            {
                if (mEntry13 == null) mEntry13 = GetElement<Version13OpiElement>(am.bkj(1513010935), false, null);
                return mEntry13;
            }
            set
            {
                mEntry13 = SetElement<Version13OpiElement>(am.bkj(1513010935), false, null, value);
            }
        }
        // Optional
        public Version20OpiElement Entry20
        {
            get
            {
                if (mEntry20 == null) mEntry20 = GetElement<Version20OpiElement>(am.bkj(1513010893), false, null);
                return mEntry20;
            }
            set
            {
                mEntry20 = SetElement<Version20OpiElement>(am.bkj(1513010893), false, null, value);
            }
        }
        #region ClearCache

        public override void ClearCache()
        {
            base.ClearCache();
            mEntry13 = null;
            mEntry20 = null;
        }

        #endregion
    }
    /// <summary>
    /// Dictionary element of optional entries: name and creator strings, two names checked against
    /// fixed sets (EntryBaseState and EntryListMode), and several arrays whose members are
    /// validated one by one.
    /// </summary>
    public class OptionalContentConfigElement : Element
    {
        #region Fields
        /// <summary>
        /// Lazily filled array cache. Validate sets and clears this field's ValidationContext
        /// directly, relying on the EntryON getter having stored the same array here just before.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryON;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryOFF;
        /// <summary>
        /// Cache for the names list that EntryIntent exposes as IList&lt;string&gt;.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryIntent;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<UsageApplicationElement> mEntryAS;
        /// <summary>
        /// Order and RBGroups hold plain Element items read through the autodetect factory rather
        /// than a fixed element type.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryOrder;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryRBGroups;
        /// <summary>
        /// Cache for the array under the key that GetEntryVersion maps to PDF16, the only such key
        /// in this class.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ArrayElement<OptionalContentGroupElement> mEntryLocked;
        #endregion

        #region Constructors
        public OptionalContentConfigElement()
        {
        }
        public OptionalContentConfigElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
        }
        public OptionalContentConfigElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
        }
        public OptionalContentConfigElement(Element relation, CreationOptions options=CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion
        #region Assign

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Succeeds only when base.Assign works and the resulting Atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        #endregion
        #region Clone

        public override object Clone()
        {
            return Clone<OptionalContentConfigElement>(this, Indirect);
        }

        #endregion
        #region Entries

        /// <summary>
        /// Every recognised key maps to PDF10 except the EntryLocked key, which maps to PDF16. Any
        /// other key keeps the base result of PDFNone.
        /// </summary>
        public override PDFVersion GetEntryVersion(String entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.PDFNone) return version;
            if (entry == am.bkj(1512998614)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513011538)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006315)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008748)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008741)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513008678)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994352)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006324)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006272)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006291)) version = PDFVersion.PDF10;
            else if (entry == am.bkj(1513006331)) version = PDFVersion.PDF16;
            return version;
        }
        #endregion
        #region Validation

        /// <summary>
        /// Walks the entries in declaration order. Each array is checked by setting its context,
        /// validating every non-null member, and clearing the context in a finally block.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(am.bkj(1512998614));
                string entryName = EntryName;
                validation.Start(am.bkj(1513011538));
                string entryCreator = EntryCreator;
                validation.Start(am.bkj(1513006315));
                string entryBaseState = EntryBaseState;
                // BaseState accepts three names or absence. Two of the allowed values use the same
                // am.bkj arguments as the EntryON and EntryOFF keys. For example, null passes and
                // any other name is reported as an incorrect value.
                if (entryBaseState != am.bkj(1513008748) && entryBaseState != am.bkj(1513008741) && entryBaseState != am.bkj(1513006242) && entryBaseState != null) validation.ReportIncorrectEntryValue(entryBaseState);
                validation.Start(am.bkj(1513008748));
                ArrayElement<OptionalContentGroupElement> entryON = this.EntryON;
                if (entryON != null)
                {
                    // The count is taken once before the loop. Null members are skipped rather
                    // than reported.
                    int entryONcount = entryON.Count;
                    // The field is used instead of the local because the getter has just cached
                    // the same array in it. The finally block clears the array's context even if a
                    // member's validation throws.
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryON.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryONcount; i++)
                        {
                            OptionalContentGroupElement element = entryON[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryON.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513008741));
                ArrayElement<OptionalContentGroupElement> entryOFF = this.EntryOFF;
                if (entryOFF != null)
                {
                    int entryOFFcount = entryOFF.Count;
                    // Same pattern as the ON array: set the context, validate each non-null
                    // member, then clear the context in finally.
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryOFF.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryOFFcount; i++)
                        {
                            OptionalContentGroupElement element = entryOFF[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryOFF.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512994352));
                ArrayElement<UsageApplicationElement> entryAS = this.EntryAS;
                if (entryAS != null)
                {
                    int entryAScount = entryAS.Count;
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryAS.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryAScount; i++)
                        {
                            UsageApplicationElement element = entryAS[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryAS.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513006324));
                ArrayElement<Element> entryOrder = this.EntryOrder;
                // Order members are plain Element values. Each is validated through the element
                // that the autodetect factory produced for it.
                if (entryOrder != null)
                {
                    int entryOrdercount = entryOrder.Count;
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryOrder.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryOrdercount; i++)
                        {
                            Element element = entryOrder[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryOrder.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513006272));
                string entryListMode = EntryListMode;
                // ListMode accepts either of two names or absence; any other name is reported.
                if (entryListMode != am.bkj(1513006223) && entryListMode != am.bkj(1513006238) && entryListMode != null) validation.ReportIncorrectEntryValue(entryListMode);
                validation.Start(am.bkj(1513006291));
                ArrayElement<Element> entryRBGroups = this.EntryRBGroups;
                if (entryRBGroups != null)
                {
                    int entryRBGroupscount = entryRBGroups.Count;
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryRBGroups.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryRBGroupscount; i++)
                        {
                            Element element = entryRBGroups[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryRBGroups.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513006331));
                // Locked groups are validated the same way as the ON and OFF arrays.
                ArrayElement<OptionalContentGroupElement> entryLocked = this.EntryLocked;
                if (entryLocked != null)
                {
                    int entryLockedcount = entryLocked.Count;
                    try
                    {
                        // Make ValidationContext available for this array
                        mEntryLocked.ValidationContext = ValidationContext;
                        for (int i = 0; i < entryLockedcount; i++)
                        {
                            OptionalContentGroupElement element = entryLocked[i];
                            if (element != null) element.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryLocked.ValidationContext = null;
                    }
                }
            }
            catch (System.Exception x)
            {
                validation.ReportException(this, x);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion
        // Optional
        public string EntryName
        {
            get { return GetString(am.bkj(1512998614)); }
            set { SetString(am.bkj(1512998614), value); }
        }
        // Optional
        public string EntryCreator
        {
            get { return GetString(am.bkj(1513011538)); }
            set { SetString(am.bkj(1513011538), value); }
        }
        // Optional
        public string EntryBaseState
        {
            get { return GetName(am.bkj(1513006315)); }
            set { SetName(am.bkj(1513006315), value); }
        }
        // Optional
        public ArrayElement<OptionalContentGroupElement> EntryON
        {
            get
            {
                // Object-array getters pass three false flags and no factory, so members are read
                // as the declared item type. The lookup runs again while the cache stays null.
                if (mEntryON == null) mEntryON = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513008748), false, false, false, null);
                return mEntryON;
            }
            set
            {
                mEntryON = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513008748), false, false, false, null, value);
            }
        }
        // Optional
        public ArrayElement<OptionalContentGroupElement> EntryOFF
        {
            get
            {
                if (mEntryOFF == null) mEntryOFF = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513008741), false, false, false, null);
                return mEntryOFF;
            }
            set
            {
                mEntryOFF = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513008741), false, false, false, null, value);
            }
        }
        // Optional
        public IList<string> EntryIntent
        {
            get
            {
                // Intent is read as an atomic array of names with true as the second argument,
                // unlike the object arrays.
                if (mEntryIntent == null) mEntryIntent = GetAtomicArrayElement<string>(am.bkj(1513008678), true, AtomicTypes.Names);
                return mEntryIntent;
            }
            set
            {
                // Unlike the other setters, this one passes the current cache mEntryIntent into
                // SetAtomicArrayElement together with the new value.
                mEntryIntent = SetAtomicArrayElement<string>(am.bkj(1513008678), AtomicTypes.Names, mEntryIntent, value);
            }
        }
        // Optional
        public ArrayElement<UsageApplicationElement> EntryAS
        {
            get
            {
                if (mEntryAS == null) mEntryAS = GetArrayElement<UsageApplicationElement>(am.bkj(1512994352), false, false, false, null);
                return mEntryAS;
            }
            set
            {
                mEntryAS = SetArrayElement<UsageApplicationElement>(am.bkj(1512994352), false, false, false, null, value);
            }
        }
        // Optional
        public ArrayElement<Element> EntryOrder
        {
            get
            {
                // Supplies ElementFactories.AutodetectFactory instead of null, matching the plain
                // Element item type of this array.
                if (mEntryOrder == null) mEntryOrder = GetArrayElement<Element>(am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryOrder;
            }
            set
            {
                mEntryOrder = SetArrayElement<Element>(am.bkj(1513006324), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        // Optional
        public string EntryListMode
        {
            get { return GetName(am.bkj(1513006272)); }
            set { SetName(am.bkj(1513006272), value); }
        }
        // Optional
        public ArrayElement<Element> EntryRBGroups
        {
            get
            {
                if (mEntryRBGroups == null) mEntryRBGroups = GetArrayElement<Element>(am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory);
                return mEntryRBGroups;
            }
            set
            {
                mEntryRBGroups = SetArrayElement<Element>(am.bkj(1513006291), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }
        // Optional
        public ArrayElement<OptionalContentGroupElement> EntryLocked
        {
            get
            {
                if (mEntryLocked == null) mEntryLocked = GetArrayElement<OptionalContentGroupElement>(am.bkj(1513006331), false, false, false, null);
                return mEntryLocked;
            }
            set
            {
                mEntryLocked = SetArrayElement<OptionalContentGroupElement>(am.bkj(1513006331), false, false, false, null, value);
            }
        }
        #region ClearCache

        /// <summary>
        /// Resets every array cache, including Intent, so the next property read performs a fresh
        /// lookup.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryON = null;
            mEntryOFF = null;
            mEntryIntent = null;
            mEntryAS = null;
            mEntryOrder = null;
            mEntryRBGroups = null;
            mEntryLocked = null;
        }

        #endregion
    }
}
