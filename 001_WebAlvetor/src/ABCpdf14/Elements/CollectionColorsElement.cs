/*
 * Wraps a PDF dictionary holding five optional colour arrays and an optional type name, and reads
 * and writes them through cached array wrappers. Each array getter builds its wrapper on first
 * access from the underlying dictionary and keeps it in a protected field until a setter replaces
 * it or ClearCache drops it. Validate reads every entry through those same getters. For each
 * array, Validate checks that there are three numbers, each between 0 and 1, and sends any
 * findings to the Validation object it was given. GetEntryVersion reports the PDF version that
 * introduced each entry key.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
    /// <summary>
    /// Struct class describing the colors of a PDF collection.
    /// </summary>
    public class CollectionColorsElement : Element
    {
        /// <summary>
        /// Lazily filled caches behind the matching Entry properties; null means "not read yet" or
        /// "absent", so each getter retries the lookup until a wrapper exists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBackground;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCardBackground;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryCardBorder;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryPrimaryText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntrySecondaryText;

        /// <summary>
        /// Creates a new CollectionColorsElement.
        /// </summary>
        public CollectionColorsElement()
            : base()
        {
        }

        /// <summary>
        /// Creates a CollectionColorsElement from an existing 'atom'.
        /// </summary>
        /// <param name="atom">Source atom.</param>
        /// <param name="host">Host indirect object.</param>
        public CollectionColorsElement(Atom atom, IndirectObject host)
            : this()
        {
            // Assign succeeds only when the base assignment works and the atom is a dictionary, so
            // passing an array or number atom ends in an ArgumentException instead of a half-built
            // element.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Creates a CollectionColorsElement from an existing IndirectObject.
        /// </summary>
        /// <param name="obj">Existing object.</param>
        public CollectionColorsElement(IndirectObject obj)
            : this()
        {
            // Same failure rule as the atom constructor: the indirect object's content must be
            // accepted by Assign, or construction throws.
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Creates a new CollectionColorsElement and initializes it with a 'relation'.
        /// </summary>
        /// <param name="relation">An element located in the same document or XRef stream.</param>
        /// <param name="options">Indirect or direct object.</param>
        public CollectionColorsElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // With CreationOptions.Default neither branch runs, so Indirect keeps whatever the
            // parameterless constructor left; only Indirect or Direct force a choice before Create
            // runs.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // relation is dereferenced here, so a null relation throws NullReferenceException; the
            // new element is created in the relation's host rather than linked to the relation
            // itself.
            Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The && short-circuits, so the dictionary test is only made after the base assignment
            // has succeeded.
            return base.Assign(atom, host)
                && (this.Atom is DictAtom);
        }

        public override object Clone()
        {
            // Clone keeps the current Indirect setting, so a copy of an indirect element is also
            // indirect.
            return Clone(this, Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Entries the base class knows about take priority; this class only answers when the
            // base returns PDFVersion.None.
            PDFVersion ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            // The type key maps to PDF20 and the five colour keys below map to PDF17Extension3;
            // any other key falls through and returns None.
            if (entry == am.bkj(1512978064)) return PDFVersion.PDF20;
            if (entry == am.bkj(1512992560)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512992513)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991978)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991995)) return PDFVersion.PDF17Extension3;
            if (entry == am.bkj(1512991945)) return PDFVersion.PDF17Extension3;
            return ver;
        }
        

        /// <summary>
        /// Checks this element satisfies PDF specifications.
        /// </summary>
        /// <param name="validation">The context used for validating.</param>
        /// <remarks>This method is intended for diagnostic purposes. Most users will just use Doc.Validate.</remarks>
        /// <seealso cref="Doc.Validate()"/>
        public override void Validate(Validation validation)
        {
            // The finally block runs even after the early return below, so Finish is paired with
            // every Start(this) call, and ValidationContext is cleared however the method exits.
            try
            {
                // A false result from Start skips all checks for this element, while the finally
                // block still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                // Published on the element so that code run through the property getters can
                // report into the same validation; it is reset to null in the finally block.
                ValidationContext = validation;
                // Each Start(key) call before an entry's checks sets which entry the following
                // Report calls refer to, so the Start must stay ahead of that entry's checks.
                validation.Start(am.bkj(1512978064));
                var type = EntryType;
                // An absent type passes; a present one must equal exactly one fixed name or its
                // value is reported.
                if (type != am.bkj(1512991965) && type != null)
                {
                    validation.ReportIncorrectEntryValue(type);
                }
                validation.Start(am.bkj(1512992560));
                var background = EntryBackground;
                // A null result means the entry is absent, which is allowed because every colour
                // entry is optional.
                if (background != null)
                {
                    int background_n = background.Count;
                    // The length is reported but the values are still checked. For example, [0.2,
                    // 1.5] gives ReportIncorrectNumberOfEntries(3, 2) and then
                    // ReportIncorrectEntryValue("1.5"), and an empty array gives (3, 0) with no
                    // value checks.
                    if (background_n != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, background_n);
                    }
                    try
                    {
                        // The getter above has just filled mEntryBackground, so it is non-null
                        // here; the inner try/finally ensures the wrapper drops the context even
                        // if reading an element throws.
                        mEntryBackground.ValidationContext = ValidationContext;
                        for (int i = 0; i < background_n; i++)
                        {
                            double v = background[i];
                            // The two bounds are checked independently, making 0 and 1 themselves
                            // valid; the value is reported as text produced by ToString under the
                            // current culture.
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally
                    {
                        mEntryBackground.ValidationContext = null;
                    }
                }
                // The next four blocks repeat the background check for the other colour keys, each
                // with its own Start call, its own three-number length test and its own temporary
                // context on the matching cached wrapper.
                validation.Start(am.bkj(1512992513));
                var card_background = EntryCardBackground;
                if (card_background != null)
                {
                    int card_background_n = card_background.Count;
                    if (card_background_n != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, card_background_n);
                    }
                    try
                    {
                        mEntryCardBackground.ValidationContext = ValidationContext;
                        for (int i = 0; i < card_background_n; i++)
                        {
                            double v = card_background[i];
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally
                    {
                        mEntryCardBackground.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991978));
                var card_border = EntryCardBorder;
                if (card_border != null)
                {
                    int card_border_n = card_border.Count;
                    if (card_border_n != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, card_border_n);
                    }
                    try
                    {
                        mEntryCardBorder.ValidationContext = ValidationContext;
                        for (int i = 0; i < card_border_n; i++)
                        {
                            double v = card_border[i];
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally
                    {
                        mEntryCardBorder.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991995));
                var primary_text = EntryPrimaryText;
                if (primary_text != null)
                {
                    int primary_text_n = primary_text.Count;
                    if (primary_text_n != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, primary_text_n);
                    }
                    try
                    {
                        mEntryPrimaryText.ValidationContext = ValidationContext;
                        for (int i = 0; i < primary_text_n; i++)
                        {
                            double v = primary_text[i];
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally
                    {
                        mEntryPrimaryText.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1512991945));
                var secondary_text = EntrySecondaryText;
                if (secondary_text != null)
                {
                    int secondary_text_n = secondary_text.Count;
                    if (secondary_text_n != 3)
                    {
                        validation.ReportIncorrectNumberOfEntries(3, secondary_text_n);
                    }
                    try
                    {
                        mEntrySecondaryText.ValidationContext = ValidationContext;
                        for (int i = 0; i < secondary_text_n; i++)
                        {
                            double v = secondary_text[i];
                            if (v < 0) validation.ReportIncorrectEntryValue(v.ToString());
                            if (v > 1) validation.ReportIncorrectEntryValue(v.ToString());
                        }
                    }
                    finally
                    {
                        mEntrySecondaryText.ValidationContext = null;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from the checks is recorded against this element instead of
                // escaping, so one malformed entry does not stop validation of the rest of the
                // document.
                validation.ReportException(this, e);
            }
            finally
            {
                // Cleared before Finish, so the element holds no reference to the Validation
                // object once this call returns.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Gets or sets the 'Type' entry (Optional).
        /// </summary>
        public string EntryType
        {
            // Read and written as a name value under the type key, not cached, so every get goes
            // back to the dictionary.
            get { return GetName(am.bkj(1512978064)); }
            set { SetName(am.bkj(1512978064), value); }
        }
        /// <summary>
        /// Gets or sets the 'Background' entry (Optional).
        /// </summary>
        public IList<double> EntryBackground
        {
            get
            {
                // Only the first successful lookup is stored. Later gets return the same wrapper
                // object, and edits made through it reach the entry that it wraps.
                if (mEntryBackground == null) mEntryBackground = GetAtomicArrayElement<double>(am.bkj(1512992560), false, AtomicTypes.Numbers);
                return mEntryBackground;
            }
            set
            {
                // The current cached wrapper is handed to SetAtomicArrayElement along with the new
                // value, and whatever it returns becomes the new cache, so later gets see the
                // wrapper for the assigned value.
                mEntryBackground = SetAtomicArrayElement<double>(am.bkj(1512992560), AtomicTypes.Numbers, mEntryBackground, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'CardBackground' entry (Optional).
        /// </summary>
        public IList<double> EntryCardBackground
        {
            get
            {
                if (mEntryCardBackground == null) mEntryCardBackground = GetAtomicArrayElement<double>(am.bkj(1512992513), false, AtomicTypes.Numbers);
                return mEntryCardBackground;
            }
            set
            {
                mEntryCardBackground = SetAtomicArrayElement<double>(am.bkj(1512992513), AtomicTypes.Numbers, mEntryCardBackground, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'CardBorder' entry (Optional).
        /// </summary>
        public IList<double> EntryCardBorder
        {
            get
            {
                if (mEntryCardBorder == null) mEntryCardBorder = GetAtomicArrayElement<double>(am.bkj(1512991978), false, AtomicTypes.Numbers);
                return mEntryCardBorder;
            }
            set
            {
                mEntryCardBorder = SetAtomicArrayElement<double>(am.bkj(1512991978), AtomicTypes.Numbers, mEntryCardBorder, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'PrimaryText' entry (Optional).
        /// </summary>
        public IList<double> EntryPrimaryText
        {
            get
            {
                if (mEntryPrimaryText == null) mEntryPrimaryText = GetAtomicArrayElement<double>(am.bkj(1512991995), false, AtomicTypes.Numbers);
                return mEntryPrimaryText;
            }
            set
            {
                mEntryPrimaryText = SetAtomicArrayElement<double>(am.bkj(1512991995), AtomicTypes.Numbers, mEntryPrimaryText, value);
            }
        }
        /// <summary>
        /// Gets or sets the 'SecondaryText' entry (Optional).
        /// </summary>
        public IList<double> EntrySecondaryText
        {
            get
            {
                if (mEntrySecondaryText == null) mEntrySecondaryText = GetAtomicArrayElement<double>(am.bkj(1512991945), false, AtomicTypes.Numbers);
                return mEntrySecondaryText;
            }
            set
            {
                mEntrySecondaryText = SetAtomicArrayElement<double>(am.bkj(1512991945), AtomicTypes.Numbers, mEntrySecondaryText, value);
            }
        }

        /// <summary>
        /// Clear the cached values of all descendant elements.
        /// If you update an element via the API, any other variables you have containing
        /// elements that are descendants of the updated element are likely to be stale.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the wrappers makes the next get of each colour property look the entry up
            // again, which is needed after the dictionary has been changed by other means.
            mEntryBackground = null;
            mEntryCardBackground = null;
            mEntryCardBorder = null;
            mEntryPrimaryText = null;
            mEntrySecondaryText = null;
        }
    }
}
