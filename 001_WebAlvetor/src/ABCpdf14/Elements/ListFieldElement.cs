using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable enable
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A list field in a form object. This type of field displays a scrollable list of options that a user
	/// can select from, either singly or by multiple selection.
	/// </summary>
	public class ListFieldElement : FieldElement
    {
        #region Constructors
        /// <summary>
        /// Construct a new element.
        /// </summary>
        public ListFieldElement()
        {
            // List fields default to indirect objects unless creation options say otherwise.
            Indirect = true;
        }

        /// <summary>
        /// Construct a new element by assigning to an existing atom in a sub-object.
        /// </summary>
        /// <param name="atom">Atom to take assignment.</param>
		/// <param name="host">Object that atom is a member of.</param>
        public ListFieldElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Construct a new element by assigning to an existing object.
        /// </summary>
        /// <param name="obj">Object to take assignment.</param>
        public ListFieldElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Construct a new element and add it to a document.
        /// </summary>
        /// <param name="relation">Element that will host this element.</param>
        /// <param name="options">Creation options.</param>
        public ListFieldElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host!);
        }
        #endregion

        /// <summary>Clone this element.</summary>
        public override object Clone()
        {
            return Element.Clone<ListFieldElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
        }

        /// <summary>Get the minimum version of PDF required by an entry in this element.</summary>
        /// <param name="entry">Entry name.</param>
        /// <returns>Minimum PDF version.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            var v = base.GetEntryVersion(entry);
            if (v != PDFVersion.None)
            {
                return v;
            }

            if (entry == am.bkj(1512992074)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512993850)) v = PDFVersion.PDF14;

            return v;
        }

        /// <summary>Validate any contained object references and all child elements.</summary>
        /// <param name="validation">Element used for validation context.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512992074));
                // TI is read only to surface read failures; its value is not range-checked.
                var entryTI = EntryTI;

                validation.Start(am.bkj(1512993850));
                var entryI = EntryI;
                if (entryI != null)
                {
                    var entryICount = entryI.Count;
                    try
                    {
                        // The getter has just filled mEntryI; setting the context lets per-element
                        // reads report values that are not numbers.
                        mEntryI!.ValidationContext = ValidationContext;
                        for (var i = 0; i < entryICount; ++i)
                        {
                            var i2 = entryI[i];
                        }
                    }
                    finally
                    {
                        // The context is cleared in finally so that a throwing element read does
                        // not leave the array reporting into a closed validation.
                        mEntryI!.ValidationContext = null;
                    }
                }
            }
            catch (System.Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Top index (TI) - Optional
        /// <para>The field is inheritable.</para>
		/// </summary>
        public int? EntryTI
        {
            get
            {
                return GetNum(am.bkj(1512992074));
            }
            set
            {
                SetNum(am.bkj(1512992074), value);
            }
        }

        #region Entry I
        /// <summary>
        /// Indices (I) - Optional
        /// <para>The field is inheritable.</para>
		/// </summary>

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int>? mEntryI;

		/// <summary>
		/// Indices (I) - Optional
		/// <para>The field is inheritable.</para>
		/// </summary>
        /// <remarks>Must be present if TI is missing.</remarks>
        /// <remarks>Indices are 0 based.</remarks>
        public IList<int>? EntryI
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryI == null)
                {
                    // The result is cached until ClearCache runs; a missing entry yields null,
                    // which means no selection.
                    mEntryI = GetAtomicArrayElement<int>(am.bkj(1512993850), false, AtomicTypes.Numbers);
                }
                return mEntryI;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                mEntryI = SetAtomicArrayElement<int>(am.bkj(1512993850), AtomicTypes.Numbers,
                    mEntryI, value);
            }
        }
        #endregion


        /// <summary>Clear all cached element references.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryI = null;
        }
    }
}
