using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>AnnotationAdditionalActionsElement Class</summary>
    public class AnnotationAdditionalActionsElement : Element
    {
        //
        // Constructors
        //

        // Base constructor to guarantee everything is initialized
        public AnnotationAdditionalActionsElement()
        {
        }

        // construct from atom
        public AnnotationAdditionalActionsElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
            : this()
        {
            // Fails construction rather than leave an element with no backing dictionary.
            if (Assign(atom, host) == false) throw new System.ArgumentException(am.bkj(1512992882) /*Source Atom not assigned!*/);
        }

        // construct from indirect object
        public AnnotationAdditionalActionsElement(IndirectObject obj)
            : this()
        {
            if (Assign(obj) == false) throw new System.ArgumentException(am.bkj(1512992830) /*Source Object not assigned!*/);
        }

        // Construct from an element
        public AnnotationAdditionalActionsElement(WebAlvetor.ABCpdf11.Elements.Element relation, CreationOptions options = CreationOptions.Default)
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
        /// Assigns an AnnotationAdditionalActionsElement Atom
        /// </summary>
        public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, IndirectObject host)
        {
            // The additional-actions entry must be a dictionary; any other atom type is rejected.
            return base.Assign(atom, host) && (Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom);
        }
        /// <summary>
        /// Clones an AnnotationAdditionalActionsElement
        /// </summary>
        public override object Clone()
        {
            return Element.Clone<AnnotationAdditionalActionsElement>(this, Indirect);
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
            // A version the base class knows takes precedence over the table below.
            if (entryVersion != PDFVersion.None) return entryVersion;
            // The cursor and focus triggers E, X, D, U, Fo and Bl require PDF12.
            if (entry == am.bkj(1512994373) /*E*/) return PDFVersion.PDF12;
            if (entry == am.bkj(1512994397) /*X*/) return PDFVersion.PDF12;
            if (entry == am.bkj(1512994389) /*D*/) return PDFVersion.PDF12;
            if (entry == am.bkj(1512994349) /*U*/) return PDFVersion.PDF12;
            if (entry == am.bkj(1512994451) /*Fo*/) return PDFVersion.PDF12;
            if (entry == am.bkj(1512994408) /*Bl*/) return PDFVersion.PDF12;
            // The page triggers PO, PC, PV and PI require PDF15; any other entry falls back to
            // the base answer.
            if (entry == am.bkj(1512994401) /*PO*/) return PDFVersion.PDF15;
            if (entry == am.bkj(1512994430) /*PC*/) return PDFVersion.PDF15;
            if (entry == am.bkj(1512994423) /*PV*/) return PDFVersion.PDF15;
            if (entry == am.bkj(1512994380) /*PI*/) return PDFVersion.PDF15;
            //if entry does not exist or version information for this entry is not available, return default version
            return entryVersion;
        }

        /// <summary>
        /// Validates this AnnotationAdditionalActionsElement instance against the PDF specification
        /// </summary>
        public override void Validate(Validation validation) {
            try
            {
                //first check for recursion
                if (validation.Start(this)==false)
                    return;
                base.Validate(validation); //call base class
                // Set after the base call so that nested actions report into this validation run.
                this.ValidationContext = validation;

            // Every trigger is optional, so each action is validated only when present and an
            // absent one is never reported.
            validation.Start(am.bkj(1512994373) /*E*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryE;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994397) /*X*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryX;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994389) /*D*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryD;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994349) /*U*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryU;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994451) /*Fo*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryFo;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994408) /*Bl*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryBl;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994401) /*PO*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryPO;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994430) /*PC*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryPC;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994423) /*PV*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryPV;
                if (val != null) val.Validate(validation);
            }

            validation.Start(am.bkj(1512994380) /*PI*/);
            {
                WebAlvetor.ABCpdf11.Elements.ActionElement val = this.EntryPI;
                if (val != null) val.Validate(validation);
            }
            
            
            }
            catch (Exception ex) {
                // An exception in one trigger stops the remaining triggers of this dictionary but
                // is reported rather than thrown.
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
        /// <para>Entry: E (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the cursor enters the annotation’s
        ///active area.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryE
        {
            // AutodetectFactory lets the wrapper returned for each trigger follow the action's own
            // kind; each getter caches its result until ClearCache runs.
            get {  if (mEntryE == null) mEntryE =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994373) /*E*/, false, ElementFactories.AutodetectFactory); return mEntryE; }
            set { mEntryE = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994373) /*E*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: X (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the cursor exits the annotation’s
        ///active area.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryX
        {
            get {  if (mEntryX == null) mEntryX =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994397) /*X*/, false, ElementFactories.AutodetectFactory); return mEntryX; }
            set { mEntryX = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994397) /*X*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: D (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the mouse button is pressed
        ///inside the annotation’s active area.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryD
        {
            get {  if (mEntryD == null) mEntryD =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994389) /*D*/, false, ElementFactories.AutodetectFactory); return mEntryD; }
            set { mEntryD = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994389) /*D*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: U (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the mouse button is released
        ///inside the annotation’s active area.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryU
        {
            get {  if (mEntryU == null) mEntryU =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994349) /*U*/, false, ElementFactories.AutodetectFactory); return mEntryU; }
            set { mEntryU = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994349) /*U*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: Fo (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the annotation receives the
        ///input focus.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryFo
        {
            get {  if (mEntryFo == null) mEntryFo =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994451) /*Fo*/, false, ElementFactories.AutodetectFactory); return mEntryFo; }
            set { mEntryFo = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994451) /*Fo*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: Bl (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the annotation loses the input
        ///focus.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryBl
        {
            get {  if (mEntryBl == null) mEntryBl =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994408) /*Bl*/, false, ElementFactories.AutodetectFactory); return mEntryBl; }
            set { mEntryBl = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994408) /*Bl*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: PO (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the page containing the annotation
        ///is opened.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryPO
        {
            get {  if (mEntryPO == null) mEntryPO =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994401) /*PO*/, false, ElementFactories.AutodetectFactory); return mEntryPO; }
            set { mEntryPO = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994401) /*PO*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: PC (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the page containing the annotation
        ///is closed.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryPC
        {
            get {  if (mEntryPC == null) mEntryPC =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994430) /*PC*/, false, ElementFactories.AutodetectFactory); return mEntryPC; }
            set { mEntryPC = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994430) /*PC*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: PV (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the page containing the annotation
        ///is made visible in the viewer application’s user interface.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryPV
        {
            get {  if (mEntryPV == null) mEntryPV =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994423) /*PV*/, false, ElementFactories.AutodetectFactory); return mEntryPV; }
            set { mEntryPV = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994423) /*PV*/, false, ElementFactories.AutodetectFactory, value); }
        }

        /// <summary>
        /// <para>Entry: PI (Optional) DefaultValue: </para>
        /// <para>An action to be performed when the page containing the annotation
        ///is no longer visible in the viewer application’s user
        ///interface.</para>
        /// </summary>
        public WebAlvetor.ABCpdf11.Elements.ActionElement EntryPI
        {
            get {  if (mEntryPI == null) mEntryPI =  GetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994380) /*PI*/, false, ElementFactories.AutodetectFactory); return mEntryPI; }
            set { mEntryPI = SetElement<WebAlvetor.ABCpdf11.Elements.ActionElement>(am.bkj(1512994380) /*PI*/, false, ElementFactories.AutodetectFactory, value); }
        }


        //
        // Cached
        //

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryE;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryD;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryU;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryFo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryBl;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPO;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPV;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPI;

            /// <summary>
            /// Every cached trigger must be reset here; a new trigger property also needs a line
            /// here, or stale values survive a reload.
            /// </summary>
            public override void ClearCache()
    {
        base.ClearCache();
        mEntryE = null;
        mEntryX = null;
        mEntryD = null;
        mEntryU = null;
        mEntryFo = null;
        mEntryBl = null;
        mEntryPO = null;
        mEntryPC = null;
        mEntryPV = null;
        mEntryPI = null;
    }


    //
    // Element factories
    //

    static class Factories {
        /// <summary>
        /// Factory used to wrap a raw atom as this element type.
        /// </summary>
        public static Factory Default = (atom, host) => new AnnotationAdditionalActionsElement(atom, host);
    }
    }
}
