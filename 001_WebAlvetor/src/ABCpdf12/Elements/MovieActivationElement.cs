/*
 * Wraps a movie activation dictionary and gives typed access to its entries. Start, Duration,
 * FWScale and FWPosition are read lazily and cached in protected fields. The scalar entries have
 * no field and go through the base Get and Set helpers on each access. Setters pick a write path
 * by the kind of value given and keep the element the helper returns as the new cache; ClearCache
 * drops all four caches so the next read goes back to the dictionary. Validate checks the entries
 * in a fixed order against one Validation object, and MovieAnnotationElement in this document uses
 * this type for a non-boolean A entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Represents MA PDF element.
    /// </summary>
    public class MovieActivationElement : Element
    {
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryStart;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryDuration;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryFWScale;
        /// <summary />
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryFWPosition;

        /// <summary>
        /// Create new instance.
        /// </summary>
        public MovieActivationElement() { }
        /// <summary>
        /// Create new instance that covers atom and host.
        /// </summary>
        public MovieActivationElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign fails when the base rejects the atom or when the covered atom is not a
            // dictionary, and the constructor turns that failure into an ArgumentException naming
            // the atom parameter.
            if (!Assign(atom, host))
                throw new ArgumentException(nameof(atom));
        }
        /// <summary>
        /// Create new instance that covers indirect object.
        /// </summary>
        public MovieActivationElement(IndirectObject obj)
            : this()
        {
            // The same failure rule applies to an indirect object, and here the exception names
            // the obj parameter.
            if (!Assign(obj))
                throw new ArgumentException(nameof(obj));
        }
        /// <summary>
        /// Create new instance as a clone of supplied element.
        /// </summary>
        public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Only Indirect and Direct change the flag; Default and any other option keep the
            // value left by the parameterless constructor. Only relation.Host is used below, so no
            // entries are copied from relation.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        /// <summary />
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Atom is tested only after base.Assign returns true; a non-dictionary atom makes the
            // whole assignment fail, and the constructors above then throw.
            return (base.Assign(atom, host) && (Atom is DictAtom));
        }

        /// <summary />
        public override object Clone()
        {
            // The current Indirect flag of this element is passed along with it.
            return Clone(this, Indirect);
        }
        /// <summary />
        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version decided by the base gets PDF17Obsolescent added. The listed keys get PDF10
            // with the same flag. Any other key for which the base returns Auto stays Auto with no
            // flag.
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Auto)
                return version | PDFVersion.PDF17Obsolescent;
            switch (entry)
            {
                case "Start":
                case "Duration":
                case "Rate":
                case "Volume":
                case "ShowControls":
                case "Mode":
                case "Synchronous":
                case "FWScale":
                case "FWPosition":
                    version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent;
                    break;
            }
            return version;
        }
        /// <summary />
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start(this) returns false the method returns at once, but the finally block
                // still runs, so ValidationContext is cleared and Finish(this) is called on every
                // path.
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                // ValidationContext is set only after base.Validate, so the base checks run
                // without it; it stays set for the entry checks below and is cleared in finally.
                ValidationContext = validation;
                {
                    IList<int> numArr;
                    int num;
                    IList<double> numArr2;
                    IList<Element> elements;
                    IList<Element> elements2;

                    // The Report calls below take no key, so each check sits after the Start call
                    // of its own entry and before the next one.
                    validation.Start("Start");
                    var start = EntryStart;
                    // A numeric Start must not be negative. A value of -5 is reported as "-5",
                    // while 0 or 10 pass, and a null Num is passed over.
                    if (start != null && (start.Atom is NumAtom))
                    {
                        int? num2 = ((NumAtom)start.Atom).Num;
                        if (num2 != null && num2 < 0)
                            validation.ReportIncorrectEntryValue(num2.ToString());
                    }
                    // A string Start is read but not checked. An exception from the read is caught
                    // below and reported, and it ends validation of the remaining entries.
                    if (start != null && (start.Atom is StringAtom))
                        _ = ((StringAtom)start.Atom).Text;
                    // The array case is recognised by the runtime type's generic definition being
                    // ArrayElement<>. The element is then treated as a list, and each non-null
                    // item is validated recursively with the same Validation object.
                    if (start != null && (start.GetType().IsGenericType && (start.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))))
                    {
                        elements = (IList<Element>)start;
                        if (elements != null)
                        {
                            for (var index = 0; index < elements.Count; index++)
                            {
                                var element = elements[index];
                                if (element != null)
                                    element.Validate(validation);
                            }
                        }
                    }
                    // Duration gets the same three-way handling as Start, but a numeric Duration
                    // has no sign check and is only read.
                    validation.Start("Duration");
                    var duration = EntryDuration;
                    if (duration != null && (duration.Atom is NumAtom))
                        _ = ((NumAtom)duration.Atom).Num;
                    if (duration != null && (duration.Atom is StringAtom))
                        _ = ((StringAtom)duration.Atom).Text;
                    if (duration != null && (duration.GetType().IsGenericType && (duration.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))))
                    {
                        elements2 = (IList<Element>)duration;
                        if (elements2 != null)
                        {
                            for (var index = 0; index < elements2.Count; index++)
                            {
                                var element2 = elements2[index];
                                if (element2 != null)
                                    element2.Validate(validation);
                            }
                        }
                    }
                    // Rate, and below ShowControls and Synchronous, are read but not checked; a
                    // read that throws is reported through the catch block.
                    validation.Start("Rate");
                    var rate = EntryRate;

                    validation.Start("Volume");
                    var volume = EntryVolume;
                    // Volume must lie in 0.0 to 1.0 inclusive. Comparisons on a null double? are
                    // false, so a missing Volume is not reported. A value of 1.5 is reported as
                    // "1.5", and 0.0 and 1.0 pass.
                    if (volume < 0.0)
                        validation.ReportIncorrectEntryValue(volume.ToString());
                    if (volume > 1.0)
                        validation.ReportIncorrectEntryValue(volume.ToString());

                    validation.Start("ShowControls");
                    var showControls = EntryShowControls;

                    validation.Start("Mode");
                    var mode = EntryMode;
                    // Mode must be one of Once, Repeat, Palindrome or Open, and a missing Mode
                    // (null) passes. The string comparison is case-sensitive, so "Loop" and "once"
                    // are both reported as given.
                    if (!(mode == "Once") && (!(mode == "Repeat")) && (!(mode == "Palindrome")) && (!(mode == "Open")) && (mode != null))
                        validation.ReportIncorrectEntryValue(mode);

                    validation.Start("Synchronous");
                    var synchronous = EntrySynchronous;

                    validation.Start("FWScale");
                    numArr = EntryFWScale;
                    if (numArr != null)
                    {
                        // A wrong count is reported, for example 3 entries gives expected 2, found
                        // 3, but every present entry is still range-checked below.
                        num = numArr.Count;
                        if (num != 2)
                            validation.ReportIncorrectNumberOfEntries(2, num);
                        try
                        {
                            // numArr is the object the getter cached in mEntryFWScale, so the
                            // field is non-null here. Its ValidationContext is set only while its
                            // items are read, and the finally block clears it even if a read
                            // throws.
                            mEntryFWScale.ValidationContext = ValidationContext;
                            for (var index = 0; index < num; index++)
                            {
                                var num3 = numArr[index];
                                // Each scale factor must be at least 1: [2, 3] passes, while [0,
                                // 2] reports "0".
                                if (num3 < 1)
                                    validation.ReportIncorrectEntryValue(num3.ToString());
                            }
                        }
                        finally
                        {
                            mEntryFWScale.ValidationContext = null;
                        }
                    }
                    validation.Start("FWPosition");
                    numArr2 = EntryFWPosition;
                    if (numArr2 != null)
                    {
                        var num2 = numArr2.Count;
                        if (num2 != 2)
                            validation.ReportIncorrectNumberOfEntries(2, num2);
                        try
                        {
                            // This follows the FWScale pattern, with the cached array holding the
                            // context only during the loop. Each position must lie in 0.0 to 1.0
                            // inclusive, so [0.5, 1.2] reports "1.2" and [0, 1] passes.
                            mEntryFWPosition.ValidationContext = ValidationContext;
                            for (var index = 0; index < num2; index++)
                            {
                                var num4 = numArr2[index];
                                if (num4 < 0.0)
                                    validation.ReportIncorrectEntryValue(num4.ToString());
                                if (num4 > 1.0)
                                    validation.ReportIncorrectEntryValue(num4.ToString());
                            }
                        }
                        finally
                        {
                            mEntryFWPosition.ValidationContext = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading or checking an entry is reported against this element
                // instead of propagating, and the entries after the failing one are left
                // unchecked.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        /// <summary>
        /// Gets or sets Start entry.<br />
        /// This entry is optional.
        /// </summary>
        public Element EntryStart
        {
            get
            {
                // A null cache means not yet read, so when the entry is absent or of an unhandled
                // kind the lookup repeats on every get.
                if (mEntryStart == null)
                {
                    Atom a = DictAtom["Start"];
                    // The raw value a may be an indirect reference, and its resolved target b
                    // decides the wrapper. Number and string wrappers are built over a itself. Any
                    // other kind, such as a dictionary or a name, leaves the cache null and the
                    // getter returns null.
                    Atom b = Host.Resolve(a);
                    if (b != null)
                    {
                        if (b is NumAtom)
                            mEntryStart = new Element(a, Host);
                        else if (b is StringAtom)
                            mEntryStart = new Element(a, Host);
                        else if (b is ArrayAtom)
                            mEntryStart = GetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory);
                    }
                }

                return mEntryStart;
            }
            set
            {
                // The write path follows the value's atom kind. A number or string goes through
                // SetElement, and any other non-null value goes through SetArrayElement after an
                // as-cast to ArrayElement<Element>. Null goes through the two-argument SetElement
                // overload. In each case the cache takes the returned element.
                if (value != null && (value.Atom is NumAtom))
                    mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
                else
                {
                    if (value != null && (value.Atom is StringAtom))
                        mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
                    else
                    {
                        if (value != null)
                            mEntryStart = (Element)SetArrayElement<Element>("Start", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                        else
                        {
                            if (value != null)
                                mEntryStart = SetElement("Start", false, ElementFactories.AutodetectFactory, value);
                            else
                                mEntryStart = SetElement<Element>("Start", false);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Gets or sets Duration entry.<br />
        /// This entry is optional.
        /// </summary>
        public Element EntryDuration
        {
            get
            {
                // This uses the same lazy pattern as EntryStart. It resolves the raw atom, wraps
                // numbers and strings over the unresolved atom, loads arrays through
                // GetArrayElement and leaves the cache null for anything else.
                if (mEntryDuration == null)
                {
                    Atom a = DictAtom["Duration"];
                    Atom b = Host.Resolve(a);
                    if (b != null)
                    {
                        if (b is NumAtom)
                            mEntryDuration = new Element(a, Host);
                        else if (b is StringAtom)
                            mEntryDuration = new Element(a, Host);
                        else if (b is ArrayAtom)
                            mEntryDuration = GetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory);
                    }
                }
                return mEntryDuration;
            }
            set
            {
                // This mirrors the Start setter, choosing the write path by the value's atom kind
                // and keeping the returned element as the cache.
                if (value != null && (value.Atom is NumAtom))
                    mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
                else
                {
                    if (value != null && (value.Atom is StringAtom))
                        mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
                    else
                    {
                        if (value != null)
                            mEntryDuration = (Element)SetArrayElement<Element>("Duration", false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                        else
                        {
                            if (value != null)
                                mEntryDuration = SetElement("Duration", false, ElementFactories.AutodetectFactory, value);
                            else
                                mEntryDuration = SetElement<Element>("Duration", false);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Gets or sets Rate entry.<br />
        /// This entry is optional.
        /// </summary>
        public double? EntryRate
        {
            get { return GetReal("Rate"); }
            set { SetReal("Rate", value); }
        }
        /// <summary>
        /// Gets or sets Volume entry.<br />
        /// This entry is optional.
        /// </summary>
        public double? EntryVolume
        {
            // Validate checks this value against 0.0 to 1.0 but the setter passes any value on to
            // SetReal, so an out-of-range value is only reported when Validate runs.
            get { return GetReal("Volume"); }
            set { SetReal("Volume", value); }
        }
        /// <summary>
        /// Gets or sets ShowControls entry.<br />
        /// This entry is optional.
        /// </summary>
        public bool? EntryShowControls
        {
            get { return GetBool("ShowControls"); }
            set { SetBool("ShowControls", value); }
        }
        /// <summary>
        /// Gets or sets Mode entry.<br />
        /// This entry is optional.
        /// </summary>
        public string EntryMode
        {
            // Validate accepts only Once, Repeat, Palindrome and Open, while the setter hands any
            // string to SetName unchecked.
            get { return GetName("Mode"); }
            set { SetName("Mode", value); }
        }
        /// <summary>
        /// Gets or sets Synchronous entry.<br />
        /// This entry is optional.
        /// </summary>
        public bool? EntrySynchronous
        {
            get { return GetBool("Synchronous"); }
            set { SetBool("Synchronous", value); }
        }
        /// <summary>
        /// Gets or sets FWScale entry.<br />
        /// This entry is optional.
        /// </summary>
        public IList<int> EntryFWScale
        {
            get
            {
                // The array is loaded once and kept in mEntryFWScale, and Validate relies on this
                // field being the same object the getter returns.
                if (mEntryFWScale == null)
                    mEntryFWScale = GetAtomicArrayElement<int>("FWScale", false, AtomicTypes.Numbers);
                return mEntryFWScale;
            }
            set
            {
                // The current cached array is handed to SetAtomicArrayElement along with the new
                // value, and the field takes whatever that call returns.
                mEntryFWScale = SetAtomicArrayElement<int>("FWScale", AtomicTypes.Numbers, mEntryFWScale, value);
            }
        }
        /// <summary>
        /// Gets or sets FWPosition entry.<br />
        /// This entry is optional.
        /// </summary>
        public IList<double> EntryFWPosition
        {
            get
            {
                // This is cached like FWScale but holds doubles; Validate sets and clears this
                // field's ValidationContext around its range checks.
                if (mEntryFWPosition == null)
                    mEntryFWPosition = GetAtomicArrayElement<double>("FWPosition", false, AtomicTypes.Numbers);
                return mEntryFWPosition;
            }
            set
            {
                mEntryFWPosition = SetAtomicArrayElement<double>("FWPosition", AtomicTypes.Numbers, mEntryFWPosition, value);
            }
        }

        /// <summary />
        public override void ClearCache()
        {
            // Base caches are cleared first, then the four fields are nulled so each lazy getter
            // reloads from the dictionary on its next call. Any new cached entry needs nulling
            // here too, or its getter keeps returning the old element.
            base.ClearCache();
            mEntryStart = null;
            mEntryDuration = null;
            mEntryFWScale = null;
            mEntryFWPosition = null;
        }
    }
}
