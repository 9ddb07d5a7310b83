using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements
{
    // Text markup annotation
    /// <since>PDF 1.3</since>
    public class TextMarkupAnnotationElement : MarkupAnnotationElement
    {
        #region Member

        /// <summary>
        /// QuadPoints is cached on first read and reset by ClearCache, so it is not rebuilt from
        /// the dictionary on every access.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryQuadPoints = null; // required
        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the TextMarkupAnnotationElement class.
        /// </summary>
        public TextMarkupAnnotationElement()
        {
            // Markup annotations default to indirect objects.
            Indirect = true;
        }
        /// <summary>
        /// Initializes a new instance of the TextMarkupAnnotationElement class from the specified atom/host pair.
        /// </summary>
        /// <param name="atom">The atom that defines the TextMarkupAnnotationElement.</param>
        /// <param name="host">The host for the atom.</param>
        /// <exception cref="System.ArgumentException">The parameters do not describe a TextMarkupAnnotationElement.</exception>
        public TextMarkupAnnotationElement(Atoms.Atom atom, Objects.IndirectObject host)
            : this()
        {
            // The constructor throws when Assign cannot bind the atom/host pair.
            if (!Assign(atom, host))
                throw new System.ArgumentException(StringTable.Get(1512992882));
        }

        /// <summary>
        /// Initializes a new TextMarkupAnnotationElement in an indirect object.
        /// </summary>
        /// <param name="obj">The indirect object to contain the new TextMarkupAnnotationElement.</param>
        public TextMarkupAnnotationElement(Objects.IndirectObject obj)
            : this()
        {
            // The constructor throws when Assign cannot bind the indirect object.
            if (!Assign(obj))
                throw new System.ArgumentException(StringTable.Get(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the TextMarkupAnnotationElement class with the specified options
        /// </summary>
        /// <param name="relation">The element the new element will share a host with.</param>
        /// <param name="options">Control whether the new element is direct or indirect.</param>
        public TextMarkupAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            // Default keeps the indirect setting from the parameterless constructor.
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            // Create is called only after Indirect is settled.
            Create(relation.Host);
        }

        #endregion

        /// <include file='Examples2.xml' path='//method[@name="Clone"]/*'/>
        public override object Clone() => Element.Clone(this, Indirect);

        // Return entry names that correspond to any entry in the PDF specification required
        // for this element type, this version or any previous version.
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Both the subtype and QuadPoints keys are required on top of the base list.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[] { StringTable.Get(1512964490), StringTable.Get(1513008471) });
        }

        // Return required PDF version for any available entry.
        /// <include file='Examples2.xml' path='//method[@name="GetEntryVersion"]/*'/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions take priority; local keys are consulted only when the base reports
            // None.
            var ver = base.GetEntryVersion(entry);
            if (ver != PDFVersion.None) return ver;
            if (entry == StringTable.Get(1512964490))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1513008471))
                ver = PDFVersion.PDF10;
            else if (entry == StringTable.Get(1512991598))
                ver = PDFVersion.PDF16;
            return ver;
        }

        // Validate this element.
        /// <include file='Examples2.xml' path='//method[@name="Validate"]/*'/>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                //--
                validation.Start(StringTable.Get(1512964490));
                var EntrySubtype_ = EntrySubtype;
                if (EntrySubtype_ == null) validation.ReportMissingRequiredEntry(); // required
                // Four subtype values are accepted. A null value is skipped because it was already
                // reported as missing.
                if (EntrySubtype_ != StringTable.Get(1513009942)) if (EntrySubtype_ != StringTable.Get(1513009382)) if (EntrySubtype_ != StringTable.Get(1513009975)) if (EntrySubtype_ != StringTable.Get(1513009398)) if (EntrySubtype_ != null) validation.ReportIncorrectEntryValue(EntrySubtype_);
                //--
                validation.Start(StringTable.Get(1513008471));
                // QuadPoints is required; a missing array is reported and its elements are not
                // visited.
                var EntryQuadPoints_ = EntryQuadPoints;
                if (EntryQuadPoints_ == null) validation.ReportMissingRequiredEntry(); // required
                // Each element is read while the cached array holds this element's context, so a
                // bad number is reported against QuadPoints. The context is cleared in finally
                // even if a read throws. This reads mEntryQuadPoints directly, which relies on the
                // EntryQuadPoints getter above having filled it.
                if (EntryQuadPoints_ != null) { int ii = EntryQuadPoints_.Count; try { mEntryQuadPoints.ValidationContext = ValidationContext; for (int i = 0; i < ii; i++) { var vi = EntryQuadPoints_[i]; } } finally { mEntryQuadPoints.ValidationContext = null; } }
                //--
                validation.Start(StringTable.Get(1512991598));
                var EntryIT_ = EntryIT;
            }
            catch (Exception ex)
            {
                // Exceptions are recorded as validation reports, not rethrown.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is always cleared, because the getters behave differently while it
                // is set.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }

        //--

        /// <value>
        /// An array of 8 x <var>n</var> numbers specifying the coordinates of
        /// <var>n</var> quadrilaterals in default user space.
        /// </value>
        /// <remarks>
        /// <para>
        /// Each quadrilateral encompasses a word or group of contiguous words in the text underlying
        /// the annotation.
        /// </para>
        /// </remarks>
        public IList<double> EntryQuadPoints
        {
            get
            {
                // The cached array is built only on first access. The false argument marks it as
                // direct. Entries are typed as Numbers, so an array length that is not a multiple
                // of 8 is not rejected here.
                if (mEntryQuadPoints == null) mEntryQuadPoints = GetAtomicArrayElement<double>(StringTable.Get(1513008471), false, AtomicTypes.Numbers); // required
                return mEntryQuadPoints;
            }
            // The setter replaces the cache with whatever SetAtomicArrayElement returns, so the
            // cache and the dictionary stay in step.
            set => mEntryQuadPoints = SetAtomicArrayElement<double>(StringTable.Get(1513008471), AtomicTypes.Numbers, mEntryQuadPoints, value); // required
        }

        /// <value>
        /// A name describing the intent of the annotation.
        /// </value>
        /// <since>PDF 1.6</since>
        public override string EntryIT
        {
            get => GetName(StringTable.Get(1512991598)); // optional
            set => SetName(StringTable.Get(1512991598), value); // optional
        }
        public override void ClearCache()
        {
            base.ClearCache();
            // The cached array is dropped after the base clear, so the next read rebuilds it from
            // the dictionary.
            mEntryQuadPoints = null;
        }
    }
}
