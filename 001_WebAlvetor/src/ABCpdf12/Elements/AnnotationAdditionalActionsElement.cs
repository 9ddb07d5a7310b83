using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Xml;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class AnnotationAdditionalActionsElement : Element
    {
        #region fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryE = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryX = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryD = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryU = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryFo = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryBl = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPO = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPC = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPV = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ActionElement mEntryPI = null;

        #endregion

        #region ctor

        public AnnotationAdditionalActionsElement() : base() { }

        public AnnotationAdditionalActionsElement(Atoms.Atom atom, Objects.IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }
        
        public AnnotationAdditionalActionsElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }

        public AnnotationAdditionalActionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(relation.Host);
        }

        #endregion

        #region Element OM

        override public bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        
        override public object Clone()
        {
            return Clone<AnnotationAdditionalActionsElement>(this, Indirect);
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0)
                return v;
            switch (entry)
            {
                case "E": return PDFVersion.PDF12;
                case "X": return PDFVersion.PDF12;
                case "D": return PDFVersion.PDF12;
                case "U": return PDFVersion.PDF12;
                case "Fo": return PDFVersion.PDF12;
                case "Bl": return PDFVersion.PDF12;
                case "PO": return PDFVersion.PDF15;
                case "PC": return PDFVersion.PDF15;
                case "PV": return PDFVersion.PDF15;
                case "PI": return PDFVersion.PDF15;
            }
            return v;
        }

        #endregion

        #region validation/fix

        override public void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("E");
                ActionElement E = EntryE;
                if (E != null)
                    E.Validate(validation);
                validation.Start("X");
                ActionElement X = EntryX;
                if (X != null)
                    X.Validate(validation);
                validation.Start("D");
                ActionElement D = EntryD;
                if (D != null)
                    D.Validate(validation);
                validation.Start("U");
                ActionElement U = EntryU;
                if (U != null)
                    U.Validate(validation);
                validation.Start("Fo");
                ActionElement Fo = EntryFo;
                if (Fo != null)
                    Fo.Validate(validation);
                validation.Start("Bl");
                ActionElement Bl = EntryBl;
                if (Bl != null)
                    Bl.Validate(validation);
                validation.Start("PO");
                ActionElement PO = EntryPO;
                if (PO != null)
                    PO.Validate(validation);
                validation.Start("PC");
                ActionElement PC = EntryPC;
                if (PC != null)
                    PC.Validate(validation);
                validation.Start("PV");
                ActionElement PV = EntryPV;
                if (PV != null)
                    PV.Validate(validation);
                validation.Start("PI");
                ActionElement PI = EntryPI;
                if (PI != null)
                    PI.Validate(validation);
            }
            catch (Exception e)
            {
                validation.ReportException(this, e);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        #endregion

        #region Entries

        /// <summary>
        /// Optional: No. An action to be performed when the cursor enters the annotation's active area.
        /// </summary>
        /// <value>The E.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryE
        {
            get
            {
                if (mEntryE == null)
                    mEntryE = this.GetElement<ActionElement>("E", false, ElementFactories.AutodetectFactory);
                return mEntryE;
            }
            set
            {
                mEntryE = this.SetElement<ActionElement>("E", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the cursor exits the annotation's active area.
        /// </summary>
        /// <value>The X.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryX
        {
            get
            {
                if (mEntryX == null)
                    mEntryX = this.GetElement<ActionElement>("X", false, ElementFactories.AutodetectFactory);
                return mEntryX;
            }
            set
            {
                mEntryX = this.SetElement<ActionElement>("X", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the mouse button is pressed inside the annotation's active area.
        /// </summary>
        /// <value>The D.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryD
        {
            get
            {
                if (mEntryD == null)
                    mEntryD = this.GetElement<ActionElement>("D", false, ElementFactories.AutodetectFactory);
                return mEntryD;
            }
            set
            {
                mEntryD = this.SetElement<ActionElement>("D", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the mouse button is released inside the annotation’s active area.
        /// </summary>
        /// <value>The U.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryU
        {
            get
            {
                if (mEntryU == null)
                    mEntryU = this.GetElement<ActionElement>("U", false, ElementFactories.AutodetectFactory);
                return mEntryU;
            }
            set
            {
                mEntryU = this.SetElement<ActionElement>("U", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the annotation receives the input focus.
        /// </summary>
        /// <value>The fo.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryFo
        {
            get
            {
                if (mEntryFo == null)
                    mEntryFo = this.GetElement<ActionElement>("Fo", false, ElementFactories.AutodetectFactory);
                return mEntryFo;
            }
            set
            {
                mEntryFo = this.SetElement<ActionElement>("Fo", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the annotation loses the input focus.
        /// </summary>
        /// <value>The bl.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryBl
        {
            get
            {
                if (mEntryBl == null)
                    mEntryBl = this.GetElement<ActionElement>("Bl", false, ElementFactories.AutodetectFactory);
                return mEntryBl;
            }
            set
            {
                mEntryBl = this.SetElement<ActionElement>("Bl", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the page containing the annotation is opened.
        /// </summary>
        /// <value>The PO.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryPO
        {
            get
            {
                if (mEntryPO == null)
                    mEntryPO = this.GetElement<ActionElement>("PO", false, ElementFactories.AutodetectFactory);
                return mEntryPO;
            }
            set
            {
                mEntryPO = this.SetElement<ActionElement>("PO", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the page containing the annotation is closed.
        /// </summary>
        /// <value>The PC.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryPC
        {
            get
            {
                if (mEntryPC == null)
                    mEntryPC = this.GetElement<ActionElement>("PC", false, ElementFactories.AutodetectFactory);
                return mEntryPC;
            }
            set
            {
                mEntryPC = this.SetElement<ActionElement>("PC", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: A action to be performed when the page containing the annotation becomes visible in the viewer application’s user interface.
        /// </summary>
        /// <value>The PV.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryPV
        {
            get
            {
                if (mEntryPV == null)
                    mEntryPV = this.GetElement<ActionElement>("PV", false, ElementFactories.AutodetectFactory);
                return mEntryPV;
            }
            set
            {
                mEntryPV = this.SetElement<ActionElement>("PV", false, ElementFactories.AutodetectFactory, value);
            }
        }

        /// <summary>
        /// Optional: No. An action to be performed when the page containing the annotation ceases to be visible in the viewer application’s user interface.
        /// </summary>
        /// <value>The PI.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 8.5.2 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ActionElement EntryPI
        {
            get
            {
                if (mEntryPI == null)
                    mEntryPI = this.GetElement<ActionElement>("PI", false, ElementFactories.AutodetectFactory);
                return mEntryPI;
            }
            set
            {
                mEntryPI = this.SetElement<ActionElement>("PI", false, ElementFactories.AutodetectFactory, value);
            }
        }


        #endregion

        #region FieldCache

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
		
        #endregion
    }
}
