/*
 * Wraps a markup annotation dictionary and exposes its entries as typed properties that read from
 * and write to the underlying atom through the base Element helpers. Array-valued and
 * element-valued entries are fetched on first get and cached in protected fields. Setters replace
 * those fields and ClearCache resets them, so they must be cleared whenever the underlying data
 * may have changed. GetRequiredEntries and GetEntryVersion describe the entries to the base
 * machinery. Validate walks the entries in a fixed order and reports problems to a Validation
 * object instead of throwing.
 */
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Fonts;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Vectors;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Derives from MarkupAnnotationElement, so the base Validate, GetRequiredEntries and
    /// GetEntryVersion apply the markup-level rules before the entries added here are handled.
    /// </summary>
    public class PolylineAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will be independent of the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PolylineAnnotationElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign binds this instance to the given atom within the host. When it returns false,
            // the constructor throws rather than hand back an instance that Assign rejected.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Create a new instance on an existing data structure. The new instance will reference the original. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PolylineAnnotationElement(IndirectObject obj)
            : this()
        {
            // Same rule as the atom-based constructor, but the binding is to a whole indirect
            // object.
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Create a new instance initialized for a context. The new instance will be added automatically. Use <paramref name="options"/> to change the creation rules for new objects. See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public PolylineAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Only the two explicit options change Indirect. Any other value, including the
            // default, keeps the true set by the chained parameterless constructor.
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            // Create runs only after Indirect is settled, so the chosen storage mode is already in
            // place. A null relation throws here when Host is read.
            Create(relation.Host);
        }

        /// <summary>
        /// New instances default to indirect storage. The other constructors chain here first and
        /// may then override this.
        /// </summary>
        public PolylineAnnotationElement()
        {
            Indirect = true;
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base entries are added first. Then come the two keys that Validate treats as
            // required, the ones checked through EntrySubtype and EntryVertices; each is reported
            // as missing when absent.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { am.bkj(1512964490), am.bkj(1513019449) });
        }

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // The base type answers first. This class looks the key up among its own entries only
            // when the base returns NA, so a key the base already versions can't be given a
            // different version here.
            PDFVersion result = base.GetEntryVersion(entry);
            if (result != PDFVersion.NA)
            {
                return result;
            }
            if (entry == am.bkj(1512964490))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513019449))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513007938))
            {
                // The version for the EntryLE key depends on the names currently stored in
                // EntryLE. PDF10 is passed to AnnotationElement.GetLineEndingVersion as the
                // starting version.
                result = AnnotationElement.GetLineEndingVersion(EntryLE, PDFVersion.PDF10);
            }
            else if (entry == am.bkj(1512992600))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512992593))
            {
                result = PDFVersion.PDF14;
            }
            else if (entry == am.bkj(1512992558))
            {
                result = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991598))
            {
                result = PDFVersion.PDF16;
            }
            else if (entry == am.bkj(1513008052))
            {
                result = PDFVersion.PDF17;
            }
            else if (entry == am.bkj(1513009071))
            {
                result = PDFVersion.PDF20;
            }
            // A key that matches none of the branches returns the NA value the base gave.
            return result;
        }

        #region Class_Validate

        /// <summary>
        /// See <see cref="WebAlvetor.ABCpdf12.Elements.Element"/>.
        /// </summary>
        public override void Validate(Validation validation)
        {
            // Each entry is checked in a fixed sequence: validation.Start names the entry so that
            // later reports attach to it, and then the value is read and tested. Any exception
            // goes to ReportException instead of escaping.
            try
            {
                // When Start refuses the element, the checks are skipped, but the finally block
                // still clears ValidationContext and calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // This context is shared with the cached array wrappers while their items are
                // read. The outer finally resets it to null, so no context outlives the call.
                ValidationContext = validation;
                validation.Start(am.bkj(1512964490));
                var _entrysubtype = EntrySubtype;
                // A null subtype is reported as missing. The following value test excludes null,
                // so one absent entry is never reported twice.
                if (_entrysubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (!(_entrysubtype == am.bkj(1513009956)) && _entrysubtype != null)
                {
                    validation.ReportIncorrectEntryValue(_entrysubtype);
                }
                validation.Start(am.bkj(1513019449));
                var _entryvertices = EntryVertices;
                if (_entryvertices == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (_entryvertices != null)
                {
                    try
                    {
                        // The wrapper holds the context only while its items are read. The inner
                        // finally clears it even if reading throws.
                        mEntryVertices.ValidationContext = ValidationContext;
                        var innercount = _entryvertices.Count;
                        for (var i = 0; i < innercount; i++)
                        {
                            var _entryvertices_i = _entryvertices[i];
                        }
                    }
                    finally
                    {
                        mEntryVertices.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513007938));
                var _entryle = EntryLE;
                // EntryLE is optional, so nothing is reported when it is absent.
                if (_entryle != null)
                {
                    // A present array must hold exactly two names. A three-name array, for
                    // example, is reported with expected 2 and actual 3, and its names are still
                    // checked one by one.
                    var validcount = 2;
                    if (_entryle.Count != validcount)
                    {
                        validation.ReportIncorrectNumberOfEntries(validcount, _entryle.Count);
                    }
                    try
                    {
                        mEntryLE.ValidationContext = ValidationContext;
                        var innercount = _entryle.Count;
                        for (var i = 0; i < innercount; i++)
                        {
                            var _entryle_i = _entryle[i];
                            // A name equal to any of the ten accepted values moves straight on to
                            // the next item.
                            if (_entryle_i == am.bkj(1513009366)
                                || _entryle_i == am.bkj(1512992551)
                                || _entryle_i == am.bkj(1512991603)
                                || _entryle_i == am.bkj(1513007354)
                                || _entryle_i == am.bkj(1513007882)
                                || _entryle_i == am.bkj(1513007876)
                                || _entryle_i == am.bkj(1513007892)
                                || _entryle_i == am.bkj(1513007345)
                                || _entryle_i == am.bkj(1513007302)
                                || _entryle_i == am.bkj(1513007317))
                            {
                                continue;
                            }
                            // Null items pass without a report. Any other unmatched name is
                            // reported as an incorrect value.
                            if (_entryle_i != null)
                            {
                                validation.ReportIncorrectEntryValue(_entryle_i);
                            }
                        }
                    }
                    finally
                    {
                        mEntryLE.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992600));
                // EntryBS and EntryBE validate themselves through their own element types when
                // present. Absence is not reported for either.
                var entrybs = EntryBS;
                if (entrybs != null)
                {
                    entrybs.Validate(validation);
                }
                validation.Start(am.bkj(1512992593));
                var _entryic = EntryIC;
                if (_entryic != null)
                {
                    try
                    {
                        mEntryIC.ValidationContext = ValidationContext;
                        var innercount = _entryic.Count;
                        for (var i = 0; i < innercount; i++)
                        {
                            var _entryic_i = _entryic[i];
                            // Each component must lie in the closed range 0 to 1. For example, 1.5
                            // fails the upper test and -0.2 fails the lower one, while 0 and 1
                            // pass. A single value can fail at most one of the two tests.
                            if (_entryic_i < 0.0)
                            {
                                validation.ReportIncorrectEntryValue(_entryic[i].ToString());
                            }
                            if (_entryic_i > 1.0)
                            {
                                validation.ReportIncorrectEntryValue(_entryic[i].ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryIC.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512992558));
                var entrybe = EntryBE;
                if (entrybe != null)
                {
                    entrybe.Validate(validation);
                }
                validation.Start(am.bkj(1512991598));
                var _entryit = EntryIT;
                // EntryIT passes when it is null or equals one of three accepted names. Any other
                // value is reported.
                if (!(_entryit == am.bkj(1513019400)) && !(_entryit == am.bkj(1513019423)) && !(_entryit == am.bkj(1513019879)) && _entryit != null)
                {
                    validation.ReportIncorrectEntryValue(_entryit);
                }
                validation.Start(am.bkj(1513008052));
                var entrymeasure = EntryMeasure;
                if (entrymeasure != null)
                {
                    entrymeasure.Validate(validation);
                }
                validation.Start(am.bkj(1513009071));
                var _entrypath = EntryPath;
                // Each non-null item of EntryPath validates itself with the same Validation
                // object. Null items are skipped.
                if (_entrypath != null)
                {
                    try
                    {
                        mEntryPath.ValidationContext = ValidationContext;
                        var innercount = _entrypath.Count;
                        for (var i = 0; i < innercount; ++i)
                        {
                            var _entrypath_i = _entrypath[i];
                            if (_entrypath_i != null)
                            {
                                _entrypath_i.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryPath.ValidationContext = null;
                    }
                }
            }
            catch (System.Exception e)
            {
                // Catching here keeps the exception from propagating to the caller of Validate.
                // The exception is recorded against this element.
                validation.ReportException(this, e);
            }
            finally
            {
                // Runs on every exit path, including the early return, so Start on this element is
                // always matched by Finish.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion Class_Validate

        #region Entry_Vertices

        /// <summary>
        /// Cache for EntryVertices. It is filled on the first get, replaced by the setter and reset
        /// by ClearCache.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryVertices;

        public IList<double> EntryVertices
        {
            get
            {
                if (mEntryVertices == null)
                {
                    // If the lookup yields null, the field stays null and the next get repeats the
                    // lookup.
                    mEntryVertices = GetAtomicArrayElement<double>(am.bkj(1513019449), false, AtomicTypes.Numbers);
                }
                return mEntryVertices;
            }
            set
            {
                // The setter stores whatever SetAtomicArrayElement returns from the old wrapper
                // and the new list. This keeps the cache matched to the entry just written.
                mEntryVertices = SetAtomicArrayElement(am.bkj(1513019449), AtomicTypes.Numbers, mEntryVertices, value);
            }
        }

        #endregion Entry_Vertices

        #region Entry_LE

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryLE;

        public IList<string> EntryLE
        {
            get
            {
                if (mEntryLE == null)
                {
                    // Same lazy pattern as EntryVertices, but the items are read as names
                    // (AtomicTypes.Names) rather than numbers.
                    mEntryLE = GetAtomicArrayElement<string>(am.bkj(1513007938), false, AtomicTypes.Names);
                }
                return mEntryLE;
            }
            set
            {
                mEntryLE = SetAtomicArrayElement(am.bkj(1513007938), AtomicTypes.Names, mEntryLE, value);
            }
        }

        #endregion Entry_LE

        #region Entry_BS

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected BorderStyleElement mEntryBS;

        public BorderStyleElement EntryBS
        {
            get
            {
                if (mEntryBS == null)
                {
                    // EntryBS and EntryBE are looked up with no factory. EntryMeasure passes
                    // MeasureElementFactory and EntryPath passes AutodetectFactory.
                    mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
                }
                return mEntryBS;
            }
            set
            {
                // The getter and setter pass the same arguments, so the entry is written and read
                // back under the same lookup rules.
                mEntryBS = SetElement(am.bkj(1512992600), false, null, value);
            }
        }

        #endregion Entry_BS

        #region Entry_IC

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryIC;

        public IList<double> EntryIC
        {
            get
            {
                if (mEntryIC == null)
                {
                    // Holds numbers, each of which Validate requires to lie between 0 and 1.
                    mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers);
                }
                return mEntryIC;
            }
            set
            {
                mEntryIC = SetAtomicArrayElement(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value);
            }
        }

        #endregion Entry_IC

        #region Entry_BE

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryBE;

        public Element EntryBE
        {
            get
            {
                if (mEntryBE == null)
                {
                    mEntryBE = GetElement<Element>(am.bkj(1512992558), false, null);
                }
                return mEntryBE;
            }
            set
            {
                mEntryBE = SetElement(am.bkj(1512992558), false, null, value);
            }
        }

        #endregion Entry_BE

        #region Entry_IT

        /// <summary>
        /// Not cached. Each get and set goes straight to the name entry, so ClearCache has nothing
        /// to reset for it.
        /// </summary>
        public override string EntryIT
        {
            get
            {
                return GetName(am.bkj(1512991598));
            }
            set
            {
                SetName(am.bkj(1512991598), value);
            }
        }

        #endregion Entry_IT

        #region Entry_Measure

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected MeasureElement mEntryMeasure;

        public MeasureElement EntryMeasure
        {
            get
            {
                if (mEntryMeasure == null)
                {
                    // MeasureElementFactory is passed to both the getter and the setter, so both
                    // go through the same factory.
                    mEntryMeasure = GetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory);
                }
                return mEntryMeasure;
            }
            set
            {
                mEntryMeasure = SetElement(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory, value);
            }
        }

        #endregion Entry_Measure

        #region Entry_Path

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<Element> mEntryPath;

        public ArrayElement<Element> EntryPath
        {
            get
            {
                if (mEntryPath == null)
                {
                    // AutodetectFactory is used for each item, and Validate later calls Validate
                    // on whatever element type results.
                    mEntryPath = GetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory);
                }
                return mEntryPath;
            }
            set
            {
                mEntryPath = SetArrayElement(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory, value);
            }
        }

        #endregion Entry_Path

        /// <summary>
        /// Runs the base reset first, then drops all seven cached wrappers declared here so that
        /// the next get re-reads from the atom. Any new cached field must be added to this list.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryVertices = null;
            mEntryLE = null;
            mEntryBS = null;
            mEntryIC = null;
            mEntryBE = null;
            mEntryMeasure = null;
            mEntryPath = null;
        }
    }
}
