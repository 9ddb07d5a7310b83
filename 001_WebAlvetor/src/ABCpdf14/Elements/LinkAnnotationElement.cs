using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

#nullable enable
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// A link annotation. This annotation stores a link to another part of the document, which can be a page or a named destination, or to a URL.
	/// </summary>
	public class LinkAnnotationElement : AnnotationElement
    {
        #region Constructors
        /// <summary>
        /// Construct a new element.
        /// </summary>
        public LinkAnnotationElement()
        {
            // Link annotations default to indirect objects; only the CreationOptions passed to the
            // relation constructor can override this.
            Indirect = true;
        }

        /// <summary>
        /// Construct a new element by assigning to an existing atom in a sub-object.
        /// </summary>
        /// <param name="atom">Atom to take assignment.</param>
		/// <param name="host">Object that atom is a member of.</param>
        public LinkAnnotationElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                // A failed assignment leaves the element unusable, so construction is refused
                // rather than returning a half-bound element.
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Construct a new element by assigning to an existing object.
        /// </summary>
        /// <param name="obj">Object to take assignment.</param>
        public LinkAnnotationElement(IndirectObject obj) : this()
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
        public LinkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
			// Default options leave the indirect flag set by the parameterless constructor
			// untouched.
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
            return Element.Clone<LinkAnnotationElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);

            entries.AddRange(new[] {
                am.bkj(1512964490) // required
            });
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

            // An entry that the base class already versions never reaches this chain; unknown
            // entries fall through and return PDFVersion.None.
            if (entry == am.bkj(1512964490)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987307)) v = PDFVersion.PDF11;
            else if (entry == am.bkj(1513008451)) v = PDFVersion.PDF10;
            else if (entry == am.bkj(1512991810)) v = PDFVersion.PDF12;
            else if (entry == am.bkj(1513008478)) v = PDFVersion.PDF13;
            else if (entry == am.bkj(1513008471)) v = PDFVersion.PDF16;
            else if (entry == am.bkj(1512992600)) v = PDFVersion.PDF16;

            return v;
        }

        /// <summary>Validate any contained object references and all child elements.</summary>
        /// <param name="validation">Element used for validation context.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false start means this element is already being validated or should be
                // skipped, and the finally block still calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }

                base.Validate(validation);
                // Child checks read ValidationContext while it is set; it is cleared in the
                // finally block so that later property access outside validation reports nothing.
                ValidationContext = validation;

                validation.Start(am.bkj(1512964490));
                var entrySubtype = EntrySubtype;
                if (entrySubtype == null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                else if (entrySubtype != am.bkj(1512976252))
                {
                    validation.ReportIncorrectEntryValue(entrySubtype);
                }

                validation.Start(am.bkj(1512987307));
                var entryA = EntryA;
                if (entryA != null)
                {
                    entryA.Validate(validation);
                }

                validation.Start(am.bkj(1513008451));
                var entryDest = EntryDest;
                // Dest may be a name, a string or a destination dictionary or array; only the last
                // kind carries its own structure to validate.
                if (entryDest?.Atom is NameAtom)
                {
                    var entryDestAsName = ((NameAtom)entryDest.Atom).Text;
                }
                if (entryDest?.Atom is StringAtom)
                {
                    var entryDestAsString = ((StringAtom)entryDest.Atom).Text;
                }
                if (entryDest != null)
                {
                    entryDest.Validate(validation);
                }

                validation.Start(am.bkj(1512991810));
                var entryH = EntryH;
                // Any highlighting mode outside the four accepted names is reported, while a
                // missing entry is allowed.
                if (entryH != null && entryH != am.bkj(1512993842) && entryH != am.bkj(1512993850) && entryH != am.bkj(1512994265) && entryH != am.bkj(1512964928))
                {
                    validation.ReportIncorrectEntryValue(entryH);
                }

                validation.Start(am.bkj(1513008478));
                var entryPA = EntryPA;
                if (entryPA != null)
                {
                    entryPA.Validate(validation);
                }

                validation.Start(am.bkj(1513008471));
                var entryQuadPoints = EntryQuadPoints;
                if (entryQuadPoints != null)
                {
                    // Reading each element through the indexer under the validation context lets
                    // the array report entries that are not numbers.
                    var entryQuadPointsCount = entryQuadPoints.Count;
                    try
                    {
                        // The getter has just populated the cache, so the field is non-null
                        // whenever the list itself is non-null.
                        mEntryQuadPoints!.ValidationContext = ValidationContext;
                        for (var i = 0; i < entryQuadPointsCount; ++i)
                        {
                            var d = entryQuadPoints[i];
                        }
                    }
                    finally
                    {
                        // The context is cleared even when an element read throws, so later reads
                        // of the list do not report into a finished validation.
                        mEntryQuadPoints!.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512992600));
                var entryBS = EntryBS;
                if (entryBS != null)
                {
                    entryBS.Validate(validation);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are recorded against this element instead of aborting validation of
                // the rest of the document.
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #region Entry A
        /// <summary>
        /// Action entries can hold any action type, so the concrete element class is chosen from
        /// the stored dictionary.
        /// </summary>
        private static class ActionFactories
        {
            public static Factory Autodetect = ElementFactories.AutodetectFactory;
        }

        /// <summary>
        /// An action element (A) - Optional; LW(general action types); PDF 1.1
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>A value must be present if Page is not present.</remarks>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected ActionElement? mEntryA;

		/// <summary>
		/// An action element (A) - Optional; LW(general action types); PDF 1.1
		/// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>A value must be present if Page is not present.</remarks>
        public ActionElement? EntryA
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryA == null)
                {
                    // The result is cached in the field; ClearCache must reset it after the
                    // underlying dictionary changes.
                    mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false,
                        ActionFactories.Autodetect);
                }
                return mEntryA;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                mEntryA = SetElement<ActionElement>(am.bkj(1512987307), false,
                    ActionFactories.Autodetect, value);
            }
        }
        #endregion

        #region Entry Dest
        /// <summary>
        /// A destination element (Dest) - Optional; LW(general action types)
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>A value must be present if Page is not present.</remarks>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element? mEntryDest;

        /// <summary>
        /// A destination element (Dest) - Optional; LW(general action types)
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>A value must be present if Page is not present.</remarks>
        public Element? EntryDest
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryDest == null)
                {
                    var atom = DictAtom[am.bkj(1513008451)];
                    // The entry is resolved first so that an indirect reference to a name or
                    // string is classified by its target rather than by the reference.
                    var host = Host.Resolve(atom);
                    if (host != null)
                    {
                        if (host is NameAtom)
                        {
                            // Named destinations are kept as plain elements wrapping the original
                            // atom, which preserves the reference if there is one.
                            mEntryDest = new Element(atom, Host);
                        }
                        else if (host is StringAtom)
                        {
                            mEntryDest = new Element(atom, Host);
                        }
                        else
                        {
                            // When the entry is absent the resolved value is null, so the cache
                            // stays empty and the next access retries the lookup.
                            mEntryDest = GetElement<DestinationElement>(am.bkj(1513008451), false);
                        }
                    }
                }
                return mEntryDest;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                // Each branch writes the same key; the distinct cases only fix the element type
                // under which the value is stored.
                if (value?.Atom is NameAtom)
                {
                    mEntryDest = SetElement<Element>(am.bkj(1513008451), false, null, value);
                }
                else if (value?.Atom is StringAtom)
                {
                    mEntryDest = SetElement<Element>(am.bkj(1513008451), false, null, value);
                }
                else if (value is DestinationElement)
                {
                    mEntryDest = SetElement<DestinationElement>(am.bkj(1513008451), false, null, value as DestinationElement);
                }
                else if (value != null) {
                    mEntryDest = SetElement<Element>(am.bkj(1513008451), false, null, value);
                }
                else {
                    // Assigning null removes the Dest entry.
                    mEntryDest = SetElement<Element>(am.bkj(1513008451), false, null, null);
                }
            }
        }
        #endregion

        #region Entry H
        /// <summary>
        /// The annotation's highlighting mode (H) - Optional; 
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>Value must be [/N, /I, /O, /P].</remarks>
        public string? EntryH
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                return GetName(am.bkj(1512991810));
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                SetName(am.bkj(1512991810), value);
            }
        }
        #endregion

        #region Entry PA
        /// <summary>
        /// A URI action element (PA) - Optional; LW(general action types); PDF 1.3
        /// <para>The field is not inheritable.</para>
		/// </summary>

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected UriActionElement? mEntryPA;

		/// <summary>
		/// A URI action element (PA) - Optional; LW(general action types); PDF 1.3
		/// <para>The field is not inheritable.</para>
		/// </summary>
        public UriActionElement? EntryPA
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryPA == null)
                {
                    mEntryPA = GetElement<UriActionElement>(am.bkj(1513008478), false);
                }
                return mEntryPA;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                mEntryPA = SetElement<UriActionElement>(am.bkj(1513008478), false, null, value);
            }
        }
        #endregion

        #region Entry QuadPoints
        /// <summary>
        /// Quad points (QuadPoints) - Optional; PDF 1.6
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>Value must have a multiple of 8 entries.</remarks>
        /// <remarks>Must be present for link text annotations.</remarks>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double>? mEntryQuadPoints;

        /// <summary>
        /// Quad points (QuadPoints) - Optional; PDF 1.6
        /// <para>The field is not inheritable.</para>
		/// </summary>
        /// <remarks>Must be present for link text annotations.</remarks>
        public IList<double>? EntryQuadPoints
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryQuadPoints == null)
                {
                    mEntryQuadPoints = GetAtomicArrayElement<double>(am.bkj(1513008471), false, AtomicTypes.Numbers);
                }
                return mEntryQuadPoints;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                // The existing cached array is passed in so the setter can update or replace it in
                // place.
                mEntryQuadPoints = SetAtomicArrayElement<double>(am.bkj(1513008471), AtomicTypes.Numbers,
                    mEntryQuadPoints, value);
            }
        }
        #endregion

        #region Entry BS
        /// <summary>
        /// A border style element (BS) - Optional; LW(AvoidInlineDisplay); PDF 1.6
        /// <para>The field is not inheritable.</para>
		/// </summary>

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected BorderStyleElement? mEntryBS;

		/// <summary>
		/// A border style element (BS) - Optional; LW(AvoidInlineDisplay); PDF 1.6
		/// <para>The field is not inheritable.</para>
		/// </summary>
        public BorderStyleElement? EntryBS
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                if (mEntryBS == null)
                {
                    mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false);
                }
                return mEntryBS;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set {
                mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);
            }
        }
        #endregion


        /// <summary>Clear all cached element references.</summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every cached child is dropped, so the next access re-reads the dictionary instead of
            // returning stale wrappers.
            mEntryA = null;
            mEntryDest = null;
            mEntryPA = null;
            mEntryQuadPoints = null;
            mEntryBS = null;
        }
    }
}
