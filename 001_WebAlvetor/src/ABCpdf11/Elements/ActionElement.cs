using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>ActionElement Class</summary>
    public class ActionElement : Element
    {
        //
        // Constructors
        //

        // Base constructor to guarantee everything is initialized
        public ActionElement()
        {
        }

        // construct from atom
        public ActionElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Fails construction rather than leave an element with no backing dictionary.
            if (Assign(atom, host) == false) throw new System.ArgumentException(am.bkj(1512992882) /*Source Atom not assigned!*/);
        }

        // construct from indirect object
        public ActionElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false) throw new System.ArgumentException(am.bkj(1512992830) /*Source Object not assigned!*/);
        }

        // Construct from an element
        public ActionElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
            //Apply any input creation options
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            // Indirect must be set before Create, since Create builds the element inside the
            // related element's host.
            Create(relation.Host);
        }


        /// <summary>
        /// Assigns an ActionElement Atom
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
        {
            // An action must be a dictionary; any other atom type is rejected even if the base
            // assignment succeeded.
            return base.Assign(atom, host) && (Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom);
        }
        /// <summary>
        /// Clones an ActionElement
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<ActionElement>(this, Indirect);
        }

          

        /// <summary>
        /// Adds required entries to list passed in
        /// </summary>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S is the one entry every action dictionary must have.
            entries.AddRange(new string[] { am.bkj(1512988249) /*S*/  });
        }

        /// <summary>
        /// Returns the PDF version in which a specific entry was introduced, or PDF10, if the entry has always existed or no version information exists.
        /// In case of nested elements, the version of a nested entry is returned or - if the entry is not found -
        /// base elements are scanned recursivce in the inheritance chain and an entry version collected there is returned.
        /// </summary>
        /// <returns>The PDF version in which an entry was introduced</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion entryVersion = base.GetEntryVersion(entry);
            // A version the base class knows takes precedence, so this class can only
            // add entries, never lower a version.
            if (entryVersion != PDFVersion.None) return entryVersion;
            if (entry == am.bkj(1512978064) /*Type*/) return PDFVersion.PDF10;
            if (entry == am.bkj(1512988249) /*S*/) return PDFVersion.PDF10;
            // Next is the only entry here that raises the required version; an unknown entry falls
            // through to the base answer.
            if (entry == am.bkj(1512993277) /*Next*/) return PDFVersion.PDF12;
            //if entry does not exist or version information for this entry is not available, return default version
            return entryVersion;
        }

        /// <summary>
        /// Validates this ActionElement instance against the PDF specification
        /// </summary>
        public override void Validate(Validation validation) {
            // Any exception is reported against this element instead of ending the wider
            // validation run.
            try
            {
                //first check for recursion
                if (validation.Start(this)==false)
                    return;
                base.Validate(validation); //call base class
                // Set after the base call so that nested entries report into this validation run.
                this.ValidationContext = validation;

            validation.Start(am.bkj(1512978064) /*Type*/);
            {
                string val = this.EntryType;
                //if value exists it must have specific value
                if (val != null && val != am.bkj(1512993224) /*Action*/) {
                    // Type is optional, but when present it must name an action dictionary.
                    validation.ReportIncorrectEntryValue(val);
                }
            }

            validation.Start(am.bkj(1512988249) /*S*/);
            {
                string val = this.EntryS;
                //required entry
                if (val == null) {
                    // A missing S is reported, and the allowed-value check below is then skipped.
                    validation.ReportMissingRequiredEntry();
                }
                if (val != null)
                {
                    //check allowable values
                    bool allowed =
                        val == am.bkj(1512993221) ||
                        val == am.bkj(1512993232) ||
                        val == am.bkj(1512993199) ||
                        val == am.bkj(1512993211) ||
                        val == am.bkj(1512993207) ||
                        val == am.bkj(1512993155) ||
                        val == am.bkj(1512993183) ||
                        val == am.bkj(1512993131) ||
                        val == am.bkj(1512993127) ||
                        val == am.bkj(1512993136) ||
                        val == am.bkj(1512993101) ||
                        val == am.bkj(1512993108) ||
                        val == am.bkj(1512993061) ||
                        val == am.bkj(1512993034) ||
                        val == am.bkj(1512993051) ||
                        val == am.bkj(1512994536) ||
                        val == am.bkj(1512994552) ||
                        val == am.bkj(1512993118) ||
                        val == am.bkj(1512994504) ||
                        val == am.bkj(1512994526);
                    if (!allowed)
                    {
                        // Any S outside the fixed list of action types is reported as an incorrect
                        // value.
                        validation.ReportIncorrectEntryValue(val);
                    }

                }
            }

            validation.Start(am.bkj(1512993277) /*Next*/);
            {
                ArrayElement<WebAlvetor.ABCpdf11.Elements.ActionElement> val = this.EntryNext;
                if (val != null)
                {
                    int count = val.Count;
                    try
                    {
                        // The array shares this element's context only while its items are
                        // validated, and the finally block clears it again.
                        mEntryNext.ValidationContext = this.ValidationContext;
                        for (int i = 0; i < count; i++)
                        {
                            WebAlvetor.ABCpdf11.Elements.ActionElement item = val[i];
                            // Null items are skipped, so a broken array entry does not stop the
                            // rest of the sequence being checked.
                            if (item != null) item.Validate(validation);
                        }
                    }
                    finally
                    {
                        mEntryNext.ValidationContext = null;
                    }
                }
            }
            
            
            }
            catch (Exception ex) {
                validation.ReportException(this, ex);
            }
            finally {
                // Clearing the context and finishing in finally runs on every path, including the
                // early return and any exception.
                this.ValidationContext = null;
                //finish
                validation.Finish(this);
            }


        }

        //
        // Properties
        //

        /// <summary>
        /// <para>Entry: Type (Optional) DefaultValue: Action</para>
        /// <para>Specifies that this dictionary is an action dictionary.</para>
        /// </summary>
        public string EntryType
        {
            get { return GetName(am.bkj(1512978064) /*Type*/ ); }
            set { SetName(am.bkj(1512978064) /*Type*/, value); }
        }

        /// <summary>
        /// <para>Entry: S (Required) DefaultValue: </para>
        /// <para>The type of action that this dictionary describes; see Table 202 for
        ///the allowable values. Every action dictionary must have
        ///an S entry.</para>
        /// </summary>
        public string EntryS
        {
            get { return GetName(am.bkj(1512988249) /*S*/ ); }
            set { SetName(am.bkj(1512988249) /*S*/, value); }
        }

        /// <summary>
        /// <para>Entry: Next (Optional) DefaultValue: </para>
        /// <para>The next action or sequence of actions to be performed after
        ///the action represented by this dictionary. The value is either a
        ///single action dictionary or an array of action dictionaries
        ///that are to be executed in sequence. Each action can in turn
        ///have a Next entry, thus allowing sequences of arbitrary
        ///length to be constructed. Note: In PDF 1.4 and earlier, if
        ///the value of this entry is an array and any dictionary in the
        ///array cannot be executed for any reason, all actions following
        ///that dictionary in the array are ignored. In PDF 1.5 and later
        ///processing continues at the point after the dictionary that
        ///cannot be processed.</para>
        /// </summary>
        public ArrayElement<ActionElement> EntryNext
        {
            // The array is read once and cached; ClearCache must run if the underlying dictionary
            // is changed elsewhere.
            get {  if (mEntryNext == null) mEntryNext =  GetArrayElement<ActionElement>(am.bkj(1512993277) /*Next*/, false, true, false, ElementFactories.AutodetectFactory); return mEntryNext; }
            // The setter replaces the cached array with whatever SetArrayElement returns, keeping
            // the cache and the dictionary in step.
            set { mEntryNext = SetArrayElement<ActionElement>(am.bkj(1512993277) /*Next*/, false, true, false, ElementFactories.AutodetectFactory, value); }
        }


        //
        // Cached
        //

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ArrayElement<ActionElement> mEntryNext;

            public override void ClearCache()
    {
        base.ClearCache();
        // Dropping the cached array forces the next read to rebuild it from the dictionary.
        mEntryNext = null;
    }


    //
    // Element factories
    //

    static class Factories {
        /// <summary>
        /// Factory used to wrap a raw atom as this element type.
        /// </summary>
        public static Factory Default = (atom, host) => new ActionElement(atom, host);
    }
    }
}
