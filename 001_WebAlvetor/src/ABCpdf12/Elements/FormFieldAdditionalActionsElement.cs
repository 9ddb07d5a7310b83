namespace WebAlvetor.ABCpdf12.Elements {
    using System.Diagnostics;
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf12.Objects;

    /// <summary>
    /// This dictionary defines the set of actions that a form field may perform under
    /// various conditions of user interaction.
    /// </summary>
    public class FormFieldAdditionalActionsElement : Element
    {
        #region Ctors

        /// <summary>
        /// Creates a new FormFieldAdditionalActionsElement.
        /// </summary>
        public FormFieldAdditionalActionsElement()
        {
        }

        /// <summary>
        /// Creates a new FormFieldAdditionalActionsElement instance that encapsulates
        /// the PDF additional actions dictionary object specified by the indirect atom.
        /// </summary>
        /// <param name="atom">The indirect atom containing the hidden additional actions dictionary object.</param>
        /// <param name="host">The indirect object that contains the specified atom.</param>
        public FormFieldAdditionalActionsElement(Atom atom, IndirectObject host) : this()
        {
            // The default constructor leaves the indirect status at the base class default, unlike
            // the font classes.
            if (!Assign(atom, host))
                throw new System.ArgumentException(Atom.GetFromTable(1512992882));
        }

        /// <summary>
        /// Creates a new FormFieldAdditionalActionsElement instance that encapsulates
        /// the PDF additional actions dictionary object specified by the indirect object.
        /// </summary>
        /// <param name="obj">The indirect IndirectObject containing the additional actions dictionary.</param>
        public FormFieldAdditionalActionsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(Atom.GetFromTable(1512992830));
        }

        /// <summary>
        /// Creates a new FormFieldAdditionalActionsElement instance.
        /// </summary>
        /// <param name="relation">The element that determines the indirect status of instance (unless overridden).</param>
        /// <param name="options">Optional. A value that specifies the indirect status of the object.</param>
        public FormFieldAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // With the Default option the indirect status is left as the base class sets it.
            if (options == CreationOptions.Indirect) Indirect = true;
            if (options == CreationOptions.Direct) Indirect = false;
            Create(relation.Host);
        }
        #endregion

        #region Assign 

        override public bool Assign(Atom atom, IndirectObject host)
        {
            // The check rejects anything that is not a dictionary, so entry lookups always work on
            // a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        #endregion

        #region Clone 

        override public object Clone()
        {
            return Clone<FormFieldAdditionalActionsElement>(this, Indirect);
        }
        #endregion

        #region Standard Interface

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.NONE) return version;
            // All four trigger entries share one introduction version; an entry not listed here is
            // left at NONE.
            if (entry == Atom.GetFromTable(1512981740)
                || entry == Atom.GetFromTable(1512980394)
                || entry == Atom.GetFromTable(1512991402)
                || entry == Atom.GetFromTable(1512994742))
                version = PDFVersion.PDF13;
            return version;

        }

        /// <summary>
        /// Each action entry is optional; only the ones present are validated, each after Start
        /// names its key.
        /// </summary>
        override public void Validate(Validation validation)
        {
            try
            {
                // A false result from Start skips this element entirely, while the finally block
                // still calls Finish.
                if (!validation.Start(this)) return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start(Atom.GetFromTable(1512981740));
                JavaScriptActionElement k = EntryK;
                if (k != null) k.Validate(validation);
                validation.Start(Atom.GetFromTable(1512980394));
                JavaScriptActionElement f = EntryF;
                if (f != null) f.Validate(validation);
                validation.Start(Atom.GetFromTable(1512991402));
                JavaScriptActionElement v = EntryV;
                if (v != null) v.Validate(validation);
                validation.Start(Atom.GetFromTable(1512994742));
                JavaScriptActionElement c = EntryC;
                if (c != null) c.Validate(validation);
            }
            catch (System.Exception exp)
            {
                validation.ReportException(this, exp);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion

        #region Entries

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryK;
        public JavaScriptActionElement EntryK
        {
            get
            {
                // The action wrapper is fetched as a direct element and cached until ClearCache or
                // a set replaces it.
                if (mEntryK == null) mEntryK = GetElement<JavaScriptActionElement>(Atom.GetFromTable(1512981740), false);
                return mEntryK;
            }
            set
            {
                mEntryK = SetElement<JavaScriptActionElement>(Atom.GetFromTable(1512981740), false, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryF;
        public JavaScriptActionElement EntryF
        {
            get
            {
                if (mEntryF == null) mEntryF = GetElement<JavaScriptActionElement>(Atom.GetFromTable(1512980394), false);
                return mEntryF;
            }
            set
            {
                mEntryF = SetElement<JavaScriptActionElement>(Atom.GetFromTable(1512980394), false, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryV;
        public JavaScriptActionElement EntryV
        {
            get
            {
                if (mEntryV == null) mEntryV = GetElement<JavaScriptActionElement>(Atom.GetFromTable(1512991402), false);
                return mEntryV;
            }
            set
            {
                mEntryV = SetElement<JavaScriptActionElement>(Atom.GetFromTable(1512991402), false, value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected JavaScriptActionElement mEntryC;
        public JavaScriptActionElement EntryC
        {
            get
            {
                if (mEntryC == null) mEntryC = GetElement<JavaScriptActionElement>(Atom.GetFromTable(1512994742), false);
                return mEntryC;
            }
            set
            {
                mEntryC = SetElement<JavaScriptActionElement>(Atom.GetFromTable(1512994742), false, value);
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// All four cached action wrappers are dropped so the next access reads the dictionary
        /// again.
        /// </summary>
        override public void ClearCache()
        {
            base.ClearCache();
            mEntryK = null;
            mEntryF = null;
            mEntryV = null;
            mEntryC = null;
        }
        #endregion
    }
}
