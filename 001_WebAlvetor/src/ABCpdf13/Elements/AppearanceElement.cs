using System;
using System.Linq;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delegates;
using WebAlvetor.ABCpdf13.Graphics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operators;
using WebAlvetor.ABCpdf13.Internal;
using am = WebAlvetor.ABCpdf13.Atoms.Atom.my;
using WebAlvetor.ABCpdf13.Internal.Helpers;

namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Represents an appearance dictionary that defines the visual appearance 
    /// of a PDF annotation.
    /// </summary>
    /// <remarks>
    /// An annotation dictionary's AP entry, if present, provides a set of 
    /// appearance descriptions to be used when rendering the annotation.
    /// <para>
    /// Although the appearance dictionary as a whole is optional, it is
    /// highly desirable to include appearance streams and their associated 
    /// resources in the AP dictionary. Relying on the viewer application 
    /// to synthesize a visual appearance for an annotation is defined by 
    /// the PDF specification but may blocked or work poorly for non-standard 
    /// annotations.
    /// </para>
    /// <note type="note">
    /// Widget annotations and their appearance dictionaries must have
    /// indirect objects as the current version of PDF (1.7) does not 
    /// permit them to be direct.
    /// </note>
    /// </remarks>
    public class AppearanceElement : Element
    {
        /// <summary>
        /// Entry Normal appearance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryN;
        /// <summary>
        /// Entry Rollover appearance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryR;
        /// <summary>
        /// Entry Down appearance.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected Element mEntryD;

        /// <summary>
        /// Initializes an empty instance of the AppearanceElement class.
        /// May be assigned afterwards using Assign methods of base class.
        /// </summary>
        public AppearanceElement() { }
        /// <summary>
        /// Initializes an instance of the AppearanceElement class
        /// </summary>
        /// <param name="atom">Atom to represent in element form</param>
        /// <param name="host">Original host object</param>
        /// <exception cref="ArgumentException">Object type does not match required type</exception>
        public AppearanceElement(Atom atom, IndirectObject host) : this()
        {
            // Throws when the atom cannot be assigned or is not a dictionary, so a constructed
            // instance always wraps a dictionary.
            if (!Assign(atom, host))
            {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Initializes an instance of the AppearanceElement class
        /// </summary>
        /// <param name="obj">Indirect object</param>
        /// <exception cref="ArgumentException">Object type does not match required type</exception>
        public AppearanceElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Initializes a new instance of the AppearanceElement class.
        /// The new element is created direct or indirect, depending on the options.
        /// </summary>
        /// <param name="relation">A related element that may provide hints as for creation.</param>
        /// <param name="options">Specific options, recomended to use the <c>Default</c> value.</param>
        /// <exception cref="ArgumentNullException">Relation must not be null</exception>
        public AppearanceElement(Element relation, CreationOptions options = CreationOptions.Default)
                    : this()
        {
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // relation is dereferenced without a check, so null fails here.
            Create(relation.Host);
        }

        /// <summary>
        /// Assigns an existing indirect object to this element.
        /// </summary>
        /// <param name="atom">Atom to represent</param>
        /// <param name="host">Original host object</param>
        /// <returns><c>True</c> on success</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // The Atom property is tested after base assignment, so the check applies to the
            // object actually held.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }

        /// <summary>
        /// Clone content to a <c>new</c> element. By default, the new element
        /// is <c>direct</c>.
        /// </summary>
        /// <returns><c>New</c> element</returns>
        public override object Clone()
        {
            // The clone keeps this element's Indirect setting.
            return Clone<AppearanceElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The normal appearance is the single entry added to the required list; the rollover
            // and down appearances stay optional.
            entries.AddRange(new string[] { am.bkj(1512993842) });
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            // Versions from the base class win; this table is only consulted for keys the base
            // does not know.
            if (result != PDFVersion.None) return result;
            if (entry == am.bkj(1512993842)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512987189)) result = PDFVersion.PDF10;
            else if (entry == am.bkj(1512994389)) result = PDFVersion.PDF10;
            return result;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this element is skipped, which prevents revisiting objects
                // shared between appearances.
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);
                // Set after base validation and cleared in finally, so the context never leaks
                // past this call.
                ValidationContext = validation;

                validation.Start(am.bkj(1512993842));
                Element tmpEntryN = EntryN;
                if (tmpEntryN is not null)
                {
                    // Each appearance is checked as whatever element type the getter produced,
                    // either a single stream or a dictionary of states.
                    tmpEntryN.Validate(validation);
                }

                validation.Start(am.bkj(1512987189));
                Element tmpEntryR = EntryR;
                if (tmpEntryR is not null)
                {
                    tmpEntryR.Validate(validation);
                }

                validation.Start(am.bkj(1512994389));
                Element tmpEntryD = EntryD;
                if (tmpEntryD is not null)
                {
                    tmpEntryD.Validate(validation);
                }
            }
            catch (Exception exc_)
            {
                // Errors raised while reading entries are reported instead of thrown, so
                // validation of other elements can go on.
                validation.ReportException(this, exc_);
            }
            finally
            {
                ValidationContext = null;
                // Always matched with Start, whatever path ends the try block.
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Normal Appearance. (Required)
        /// </summary>
        public Element EntryN
        {
            get
            {
                if (mEntryN is null)
                {
                    Atom tmpAtom = DictAtom[am.bkj(1512993842)];
                    // The entry may be a reference, so it is resolved before its type is examined.
                    Atom tmpResolvedAtom = Host.Resolve(tmpAtom);
                    // Anything other than a dictionary, including a missing entry, leaves the
                    // cache null, and the next read will look again.
                    if (tmpResolvedAtom is not null && tmpResolvedAtom is DictAtom)
                    {
                        // The presence of this key marks the dictionary as a single stream;
                        // without it the dictionary is taken as a map of named appearance states,
                        // each a stream.
                        if (((DictAtom)tmpResolvedAtom).Contains(am.bkj(1512977165)))
                        {
                            mEntryN = GetElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory);
                        }
                        else
                        {
                            mEntryN = GetDictElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory);
                        }
                    }
                    else
                    {
                        // Kept null so that no element is cached for a missing or non-dictionary
                        // entry.
                        mEntryN = null;
                    }
                }
                return mEntryN;
            }
            set
            {
                // The order of tests matters: a stream is stored as one element, a state
                // dictionary through the dictionary setter, and any other element falls back to
                // the generic path.
                if (value is FormXObjectElement)
                {
                    mEntryN = SetElement(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, (FormXObjectElement)(Object)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryN = SetDictElement(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)(Object)value);
                }
                else if (value is not null)
                {
                    mEntryN = SetElement(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, (Element)(Object)value);
                }
                else
                {
                    // A null value removes the entry and stores the returned result, so the cache
                    // stays consistent.
                    mEntryN = SetElement(am.bkj(1512993842), true, null, (Element)null);
                }
            }
        }

        /// <summary>
        /// Rollover Appearance. (Optional)
        /// </summary>
        public Element EntryR
        {
            get
            {
                if (mEntryR is null)
                {
                    Atom tmpAtom = DictAtom[am.bkj(1512987189)];
                    Atom tmpResolvedAtom = Host.Resolve(tmpAtom);
                    // Same rule as the normal appearance: a non-dictionary or absent value yields
                    // null and is not cached.
                    if (tmpResolvedAtom is not null && tmpResolvedAtom is DictAtom)
                    {
                        // Stream versus state dictionary is decided by this key, as for the normal
                        // appearance.
                        if (((DictAtom)tmpResolvedAtom).Contains(am.bkj(1512977165)))
                        {
                            mEntryR = GetElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory);
                        }
                        else
                        {
                            mEntryR = GetDictElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory);
                        }
                    }
                    else
                    {
                        mEntryR = null;
                    }
                }
                return mEntryR;
            }
            set
            {
                // Same dispatch as the normal appearance setter, so all three appearance states
                // stay stored the same way.
                if (value is FormXObjectElement)
                {
                    mEntryR = SetElement(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, (FormXObjectElement)(Object)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryR = SetDictElement(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)(Object)value);
                }
                else if (value is not null)
                {
                    mEntryR = SetElement(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, (Element)(Object)value);
                }
                else
                {
                    mEntryR = SetElement(am.bkj(1512987189), true, null, (Element)null);
                }
            }
        }

        /// <summary>
        /// Down Appearance. (Optional)
        /// </summary>
        public Element EntryD
        {
            get
            {
                if (mEntryD is null)
                {
                    Atom tmpAtom = DictAtom[am.bkj(1512994389)];
                    Atom tmpResolvedAtom = Host.Resolve(tmpAtom);
                    // An absent or non-dictionary down appearance reads as null.
                    if (tmpResolvedAtom is not null && tmpResolvedAtom is DictAtom)
                    {
                        // Stream versus state dictionary is decided by this key, as for the other
                        // appearances.
                        if (((DictAtom)tmpResolvedAtom).Contains(am.bkj(1512977165)))
                        {
                            mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory);
                        }
                        else
                        {
                            mEntryD = GetDictElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory);
                        }
                    }
                    else
                    {
                        mEntryD = null;
                    }
                }
                return mEntryD;
            }
            set
            {
                // Same dispatch as the other appearance setters.
                if (value is FormXObjectElement)
                {
                    mEntryD = SetElement(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, (FormXObjectElement)(Object)value);
                }
                else if (value is DictElement<FormXObjectElement>)
                {
                    mEntryD = SetDictElement(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)(Object)value);
                }
                else if (value is not null)
                {
                    mEntryD = SetElement(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, (Element)(Object)value);
                }
                else
                {
                    mEntryD = SetElement(am.bkj(1512994389), true, null, (Element)null);
                }
            }
        }

        /// <summary>
        /// Drops the cached appearance views so that the next get re-resolves the entries from the
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryN = null;
            mEntryR = null;
            mEntryD = null;
        }
    }
}
