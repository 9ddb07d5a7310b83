/*
 * Wraps a dictionary atom that holds five numeric-array entries and one name entry, giving each a
 * typed property and checking them during validation. The array properties load lazily through
 * GetAtomicArrayElement and are cached in the protected m-fields until a setter replaces them or
 * ClearCache drops them. Validate walks the entries in a fixed order, calling validation.Start
 * with each entry's key before checking it. Each array that is present must hold exactly 3
 * numbers, each from 0 to 1. GetEntryVersion gives the PDFVersion for the six keys this class
 * knows, and asks the base class first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class CollectionColorsElement : Element
    {
        public CollectionColorsElement()
            : base()
        {
        }

        /// <summary>
        /// Binds to an existing atom and throws ArgumentException when Assign rejects it, which
        /// happens when the base assignment fails or the atom is not a DictAtom.
        /// </summary>
        public CollectionColorsElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Binds to an indirect object through the single-argument Assign overload and throws
        /// ArgumentException if that returns false.
        /// </summary>
        public CollectionColorsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a new element in relation's host. CreationOptions.Default leaves Indirect as the
        /// parameterless constructor set it, while Indirect and Direct force it to true or false,
        /// so the flag is settled before Create runs.
        /// </summary>
        public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
            {
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            {
                Indirect = false;
            }
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The DictAtom test runs only after base.Assign succeeds, so a non-dictionary atom
            // returns false even though base.Assign has already been called on it.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            // Copies this element as a CollectionColorsElement, passing the current Indirect flag
            // to Element.Clone.
            return Element.Clone<CollectionColorsElement>(this, Indirect);
        }
        /// <summary>
        /// Caches for the array properties below. A null field means the entry is not loaded yet or
        /// was not found, so the getter looks it up again on the next access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryBackground;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryCardBackground;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryCardBorder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryPrimaryText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntrySecondaryText;

        public override PDFVersion GetEntryVersion(string entry)
        {
            // A version known to the base class wins, and this class's own keys are consulted only
            // when the base answers PDFVersion.Unknown.
            PDFVersion rc = base.GetEntryVersion(entry);
            if (rc != PDFVersion.Unknown)
            {
                return rc;
            }
            // The EntryType key maps to PDF20, while each of the five array keys maps to
            // PDF17Extension3.
            if (entry == am.bkj(1512978064))
            {
                rc = PDFVersion.PDF20;
            }
            else if (entry == am.bkj(1512992560))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512992513))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991978))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991995))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            else if (entry == am.bkj(1512991945))
            {
                rc = PDFVersion.PDF17Extension3;
            }
            // Any other key falls through with rc still PDFVersion.Unknown.
            return rc;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start declines this element, the method returns at once. The finally block
                // still clears ValidationContext and calls Finish(this), whether Start(this)
                // returned true or false.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Set only after base.Validate, so it is non-null just while this class checks its
                // own entries. The finally block resets it to null.
                ValidationContext = validation;
                validation.Start(am.bkj(1512978064));
                string _EntryType = EntryType;
                // A missing EntryType is accepted, and only a present value other than the one
                // expected name is reported.
                if (_EntryType != null && _EntryType != am.bkj(1512991965))
                {
                    validation.ReportIncorrectEntryValue(_EntryType);
                }

                validation.Start(am.bkj(1512992560));
                IList<double> _EntryBackground = EntryBackground;
                // An absent array is skipped entirely, since none of the five arrays is required.
                if (_EntryBackground != null)
                {
                    int _EntryBackgroundElementsCount = _EntryBackground.Count;
                    // A wrong count is reported, but the range loop still runs over every element.
                    // For example, [0.2, 1.5] gives a count report (3 expected, 2 found) and a
                    // value report for 1.5.
                    if (_EntryBackgroundElementsCount != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _EntryBackgroundElementsCount);
                    }
                    try
                    {
                        // The getter returned the cached mEntryBackground itself, so that field is
                        // non-null here and can carry the context while its elements are read.
                        mEntryBackground.ValidationContext = ValidationContext;
                        for (int i = 0; i < _EntryBackgroundElementsCount; i++)
                        {
                            double tv = _EntryBackground[i];
                            // Each component must lie from 0 to 1 inclusive: -0.1 fails the first
                            // test, 1.5 fails the second, and 0 or 1 pass both. At most one of the
                            // two reports fires per value.
                            if (tv < 0)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                            if (tv > 1)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                        }
                    }
                    finally
                    {
                        // Cleared in finally, so the array drops the validation context after this
                        // loop even if reading an element throws.
                        mEntryBackground.ValidationContext = null;
                    }
                }

                // The remaining four arrays get the same three-element, 0-to-1 checks as
                // EntryBackground, each lending the context to its own cached field.
                validation.Start(am.bkj(1512992513));
                IList<double> _EntryCardBackground = EntryCardBackground;
                if (_EntryCardBackground != null)
                {
                    int _EntryCardBackgroundElementsCount = _EntryCardBackground.Count;
                    if (_EntryCardBackgroundElementsCount != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _EntryCardBackgroundElementsCount);
                    }
                    try
                    {
                        mEntryCardBackground.ValidationContext = ValidationContext;
                        for (int i = 0; i < _EntryCardBackgroundElementsCount; i++)
                        {
                            double tv = _EntryCardBackground[i];
                            if (tv < 0)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                            if (tv > 1)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryCardBackground.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512991978));
                IList<double> _EntryCardBorder = EntryCardBorder;
                if (_EntryCardBorder != null)
                {
                    int _EntryCardBorderElementsCount = _EntryCardBorder.Count;
                    if (_EntryCardBorderElementsCount != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _EntryCardBorderElementsCount);
                    }
                    try
                    {
                        mEntryCardBorder.ValidationContext = ValidationContext;
                        for (int i = 0; i < _EntryCardBorderElementsCount; i++)
                        {
                            double tv = _EntryCardBorder[i];
                            if (tv < 0)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                            if (tv > 1)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryCardBorder.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512991995));
                IList<double> _EntryPrimaryText = EntryPrimaryText;
                if (_EntryPrimaryText != null)
                {
                    int _EntryPrimaryTextElementsCount = _EntryPrimaryText.Count;
                    if (_EntryPrimaryTextElementsCount != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _EntryPrimaryTextElementsCount);
                    }
                    try
                    {
                        mEntryPrimaryText.ValidationContext = ValidationContext;
                        for (int i = 0; i < _EntryPrimaryTextElementsCount; i++)
                        {
                            double tv = _EntryPrimaryText[i];
                            if (tv < 0)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                            if (tv > 1)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntryPrimaryText.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512991945));
                IList<double> _EntrySecondaryText = EntrySecondaryText;
                if (_EntrySecondaryText != null)
                {
                    int _EntrySecondaryTextElementsCount = _EntrySecondaryText.Count;
                    if (_EntrySecondaryTextElementsCount != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, _EntrySecondaryTextElementsCount);
                    }
                    try
                    {
                        mEntrySecondaryText.ValidationContext = ValidationContext;
                        for (int i = 0; i < _EntrySecondaryTextElementsCount; i++)
                        {
                            double tv = _EntrySecondaryText[i];
                            if (tv < 0)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                            if (tv > 1)
                            {
                                validation.ReportIncorrectEntryValue(tv.ToString());
                            }
                        }
                    }
                    finally
                    {
                        mEntrySecondaryText.ValidationContext = null;
                    }
                }

                return;
            }
            catch (Exception t)
            {
                // Any exception from the entry checks is reported against this element and not
                // rethrown. The checks after the failing entry are skipped, but the caller carries
                // on.
                validation.ReportException(this, t);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType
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
        public IList<double> EntryBackground
        {
            get
            {
                // Loads the array on first access and caches it. Apart from this lazy load, only
                // the setter and ClearCache change the field.
                if (mEntryBackground == null)
                {
                    mEntryBackground = GetAtomicArrayElement<double>(am.bkj(1512992560), false, AtomicTypes.Numbers);
                }
                return mEntryBackground;
            }
            set
            {
                // Hands the old cached element and the new list to SetAtomicArrayElement and
                // caches whatever it returns.
                mEntryBackground = SetAtomicArrayElement(am.bkj(1512992560), AtomicTypes.Numbers, mEntryBackground, value);
            }
        }
        public IList<double> EntryCardBackground
        {
            get
            {
                if (mEntryCardBackground == null)
                {
                    mEntryCardBackground = GetAtomicArrayElement<double>(am.bkj(1512992513), false, AtomicTypes.Numbers);
                }
                return mEntryCardBackground;
            }
            set
            {
                mEntryCardBackground = SetAtomicArrayElement(am.bkj(1512992513), AtomicTypes.Numbers, mEntryCardBackground, value);
            }
        }
        public IList<double> EntryCardBorder
        {
            get
            {
                if (mEntryCardBorder == null)
                {
                    mEntryCardBorder = GetAtomicArrayElement<double>(am.bkj(1512991978), false, AtomicTypes.Numbers);
                }
                return mEntryCardBorder;
            }
            set
            {
                mEntryCardBorder = SetAtomicArrayElement(am.bkj(1512991978), AtomicTypes.Numbers, mEntryCardBorder, value);
            }
        }
        public IList<double> EntryPrimaryText
        {
            get
            {
                if (mEntryPrimaryText == null)
                {
                    mEntryPrimaryText = GetAtomicArrayElement<double>(am.bkj(1512991995), false, AtomicTypes.Numbers);
                }
                return mEntryPrimaryText;
            }
            set
            {
                mEntryPrimaryText = SetAtomicArrayElement(am.bkj(1512991995), AtomicTypes.Numbers, mEntryPrimaryText, value);
            }
        }
        public IList<double> EntrySecondaryText
        {
            get
            {
                if (mEntrySecondaryText == null)
                {
                    mEntrySecondaryText = GetAtomicArrayElement<double>(am.bkj(1512991945), false, AtomicTypes.Numbers);
                }
                return mEntrySecondaryText;
            }
            set
            {
                mEntrySecondaryText = SetAtomicArrayElement(am.bkj(1512991945), AtomicTypes.Numbers, mEntrySecondaryText, value);
            }
        }

        /// <summary>
        /// Drops all five cached arrays after the base cache is cleared, so the next getter call
        /// reads each entry from the dictionary again.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryBackground = null;
            mEntryCardBackground = null;
            mEntryCardBorder = null;
            mEntryPrimaryText = null;
            mEntrySecondaryText = null;
        }
    }
}
