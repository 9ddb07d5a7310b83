namespace WebAlvetor.ABCpdf12.Elements
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// Represents a Hide action dictionary.
    /// </summary>
    /// <remarks>
    /// PDF 1.2
    /// </remarks>
    public class HideActionElement : ActionElement
    {
        #region construction

        /// <summary>
        /// Constructs an instance where <see cref="Indirect"/> is false.
        /// </summary>
        public HideActionElement()
        {
        }

        /// <summary>
        /// Constructs an instance by assigning an atom to a host.
        /// </summary>
        /// <param name="atom">Element's atom.</param>
        /// <param name="host">Element's host object.</param>
        public HideActionElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom cannot be assigned to the host.
            if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Constructs an element from an indirect object.
        /// </summary>
        /// <param name="obj">Element's object.</param>
        public HideActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Constructs an Element belonging to the same document as the supplied Element.
        /// </summary>
        /// <param name="relation">Element to share its document with.</param>
        /// <param name="options"><see cref="Indirect"/> option.</param>
        public HideActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // The element is created in the same document as relation.
            Create(relation.Host);
        }

        #endregion

        #region Element interface

        #region clone

        /// <summary>
        /// Returns a clone of this element.
        /// </summary>
        /// <returns>Cloned object.</returns>
        /// <remarks>
        /// Returns an element of the same type whose atom has been cloned but not whose host object has been copied.
        /// </remarks>
        public override object Clone()
        {
            return Element.Clone<HideActionElement>(this, Indirect);
        }

        #endregion

        #endregion

        #region data

        /// <summary>
        /// Returns the element entries in the collection <paramref name="entries"/> whose names must be present as required entries.
        /// </summary>
        /// <param name="entries">Collection to populate with required entry names.</param>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // S and T are added to whatever the base action class requires.
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]
            {
                am.bkj(1512988249), // S
                am.bkj(1512991442), // T
            });
        }

        /// <summary>
        /// Gets the PDF version in which the specified dictionary entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>The version in which this entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            if (entry == am.bkj(1512988249))
            {// S
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991442))
            {// T
                version = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512991810))
            {// H
                version = PDFVersion.PDF10;
            }
            return version;
        }

        #endregion

        #region validation

        /// <summary>
        /// Checks document integrity.
        /// </summary>
        /// <param name="validation">Container for validation data.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                #region entry
                // A false Start skips this element; Finish still runs in finally.
                if (!validation.Start(this)) return;
                #endregion
                #region base
                base.Validate(validation);
                ValidationContext = validation;
                #endregion
                #region S
                validation.Start(am.bkj(1512988249));// S
                string eS = EntryS;
                // S is required, so absence is reported before its value is compared.
                if (eS == null) validation.ReportMissingRequiredEntry();
                else if (eS != am.bkj(1512993232) && eS != null) validation.ReportIncorrectEntryValue(eS);
                #endregion
                #region T
                validation.Start(am.bkj(1512991442));// T
                Element eT = EntryT;
                // A string T is only read here; it has no nested element to validate.
                if (eT != null && eT.Atom is StringAtom)
                {
                    string value = ((StringAtom)eT.Atom).Text;
                }
                #region ArrayElement multiple
                // For an array T each non-null member is validated on its own before the array
                // itself.
                if (eT != null && eT.GetType().IsGenericType && eT.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>))
                {
                    IList<Element> list = (IList<Element>)eT;
                    if (list != null)
                    {
                        for (int i = 0, count = list.Count; i < count; ++i)
                        {
                            Element entry = list[i];
                            if (entry != null) entry.Validate(validation);
                        }
                    }
                }
                #endregion
                // T itself is validated whether it is a string, an array or a single element.
                if (eT != null && eT != null) eT.Validate(validation);
                #endregion
                #region H
                validation.Start(am.bkj(1512991810));// H
                // H is only read; a failing read is caught and reported below.
                var eH = EntryH;
                #endregion
            }
            catch (Exception e)
            {
                // Exceptions are recorded against this element rather than aborting validation.
                validation.ReportException(this, e);
            }
            finally
            {
                #region cleanup
                ValidationContext = null;
                validation.Finish(this);
                #endregion
            }
        }

        #endregion

        #region entries
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        protected Element mEntryT;
        /// <summary>
        /// Gets or sets the 'T' entry.
        /// </summary>
        public Element EntryT
        {
            get
            {
                if (mEntryT == null)
                {
                    // The raw atom is kept for the string case so the element wraps the entry as
                    // stored, before it is resolved.
                    Atom eT = DictAtom[am.bkj(1512991442)];
                    // Resolving follows a reference, so the type tests below see the target
                    // object.
                    Atom aaT = Host.Resolve(eT);
                    if (aaT != null)
                    {
                        if (aaT is StringAtom)
                        {
                            mEntryT = new Element(eT, Host);
                        }
                        else if (aaT is ArrayAtom)
                        {
                            // An array T is wrapped as a list of autodetected elements.
                            mEntryT = this.GetArrayElement<Element>(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory);
                        }
                        else
                        {
                            // Any other non-null T is read as an annotation.
                            mEntryT = GetElement<AnnotationElement>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory);
                        }
                    }
                }
                // Null when T is absent; nothing is cached, so a later read retries.
                return mEntryT;
            }
            set
            {
                if (value != null && value.Atom is StringAtom)
                {
                    // A string value is written without the indirect flag used by the other
                    // branches.
                    mEntryT = SetElement<Element>(am.bkj(1512991442), false, ElementFactories.AutodetectFactory, value);
                }
                else if (value is ArrayElement<Element>)
                {
                    mEntryT = SetArrayElement<Element>(am.bkj(1512991442), true, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
                }
                else if (value is AnnotationElement)
                {
                    mEntryT = SetElement<AnnotationElement>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value as AnnotationElement);
                }
                else if (value != null)
                {
                    mEntryT = SetElement<Element>(am.bkj(1512991442), true, ElementFactories.AutodetectFactory, value);
                }
                else
                {
                    // Null removes the entry and clears the cache.
                    mEntryT = SetElement<Element>(am.bkj(1512991442), false, null, null);
                }
            }
        }

        #region EntryH
        /// <summary>
        /// Gets or sets the 'H' entry.
        /// </summary>
        public bool? EntryH
        {
            get { return GetBool(am.bkj(1512991810)); }
            set { SetBool(am.bkj(1512991810), value); }
        }
        #endregion
        #endregion

        public override void ClearCache()
        {
            base.ClearCache();

            // Drops the cached T wrapper so the next read rebuilds it from the dictionary.
            mEntryT = null;
        }
    }
}
