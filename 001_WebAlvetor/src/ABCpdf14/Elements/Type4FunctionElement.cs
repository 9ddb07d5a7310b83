namespace WebAlvetor.ABCpdf14.Elements
{
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Type 4 function element, which must be held in a stream object; Assign rejects anything
    /// else, so a plain dictionary never binds to this type.
    /// </summary>
    public class Type4FunctionElement : FunctionElement
    {
        /// <summary>
        /// Creates a new Type4FunctionElement.
        /// </summary>
        public Type4FunctionElement() : base()
        { 
            // New instances default to indirect, so they are written as separate objects unless a
            // constructor overrides this.
            Indirect = true;
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        public Type4FunctionElement(Atom atom, IndirectObject host): this()
        {
            // A false Assign means the atom is not a stream object or the base rejected it; the
            // constructor throws rather than leave an unbound element.
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="obj">An existing IndirectObject.</param>
        public Type4FunctionElement(IndirectObject obj): this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a directly or indirectly inserted Element with an IndirectObject host.
        /// </summary>
        /// <param name="relation">An existing Element, the host of whose IndirectObject shall be used to create this one.</param>
        ///<param name="options">A CreationOption enumeration specifying whether the Element should be Indirect (a separate object) or Direct (stored in-line). The defaut is Indirect.</param>
        public Type4FunctionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        { 
            // CreationOptions.Default matches neither test, so it keeps the indirect setting made
            // by the parameterless constructor.
            if (options == CreationOptions.Indirect)
            { 
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            { 
                Indirect = false;
            }
            // The new stream is created in the same soup as the relation's host, so both belong to
            // one document.
            Create(relation.Host);
        }

        /// <param name="host">An IndirectObject to act as host.</param>
        protected override void Create(IndirectObject host) =>
            Assign(new StreamObject(host.Soup));
        
        /// <summary>
        /// Creates an Element from an existing Atom and host IndirectObject.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        /// <returns>True if the Element can be created, false otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host) =>
            base.Assign(atom, host) && Object is StreamObject;

        /// <summary>
        /// Performs a deep copy of the Element.
        /// </summary>
        /// <returns>A deep copy of the Element.</returns>
        public override object Clone() =>
            Clone<Type4FunctionElement>(this, Indirect);
        

#region Entry

        /// <summary>
        /// Base entries come first; this type adds one further required key on top of them.
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkj(1513009593)});
        }

        /// <summary>
        /// Returns the version in which a specific entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>A PDFVersion indicating when the tested entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Lookup order is base class, then stream dictionary, then this type's own key; the
            // first non-default result wins, so a key known to the stream keeps the stream's
            // version.
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != default)
            {
                return vers;
            }
            StreamElement strEl = StreamElement;
            if (strEl != null)
            {
                vers = strEl.GetEntryVersion(entry);
                if (vers != default)
                {
                    return vers;
                }
            }
            if (entry == am.bkj(1513009593))
            {
                vers = PDFVersion.PDF10;
            }
            // An unknown key returns the default PDFVersion, which callers treat as not
            // recognised.
            return vers;
        }

        /// <summary>
        /// Audits an Element and its sub-Elements for errors.
        /// </summary>
        /// <param name="validation">A Validation object to collect the result.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start means this element is not to be audited again, and the finally
                // block still calls Finish.
                if (!validation.Start(this))
                {
                    return;
                }
                // The base audit runs before ValidationContext is set, so base checks run without
                // this element's context.
                base.Validate(validation);

                ValidationContext = validation;

                StreamElement strEl=StreamElement;
                if (strEl != null)
                {
                    strEl.Validate(validation);
                }
                else
                {
                    // A missing stream is reported as a missing required entry, because this type
                    // only binds to stream objects.
                    validation.ReportMissingRequiredEntry();
                }

                validation.Start(am.bkj(1513009593));
                // A missing value is reported once as missing; a present value other than 4 is
                // reported as incorrect, never both.
                Nullable<Int32> funType=EntryFunctionType;
                if (funType==default)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (funType!=default && funType!=4)
                {
                    validation.ReportIncorrectEntryValue(funType.ToString());
                }
            }
            catch (Exception ex)
            {
                // Exceptions during the audit become validation reports, so one bad entry does not
                // abort validation of the whole document.
                validation.ReportException(this, ex);
            }
            finally
            {
                // The context is cleared in finally so a later audit never sees a stale Validation
                // object.
                ValidationContext = null;
                validation.Finish(this);
            }
        }


#endregion

#region Properties

        /// <summary>
        /// Gets the StreamElement corresponding to this Element.
        /// </summary>
        public StreamElement StreamElement =>
            GetStreamElement();
        

#endregion

#region Helper
#endregion

#region Cache

        /// <summary>
        /// Clears any cached values.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }

#endregion

    }
}
