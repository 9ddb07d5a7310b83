using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Provides access to the data in an Appearance Characteristics dictionary.
	/// </summary>
	/// <remarks>
	/// <para>You can use this element to query and edit the dictionary values that
	/// appear in the MK dictionary of a <see cref="FormXObjectElement"/> belonging to a
	/// <see cref="WebAlvetor.ABCpdf14.Objects.Annotation"/>.
	/// </para>
	/// <para>Data accessible through this element includes appearance colors, rollover
	/// effects, and icon</para>
	/// <seealso cref="WebAlvetor.ABCpdf14.Objects.Annotation"/>.
	/// <seealso cref="FormXObjectElement"/>.
	/// </remarks>
	public class AppearanceCharacteristicsElement : Element
	{
        #region Contructors
        /// <overloads>
        /// <summary>
        /// Create an appearance characteristics element based on an atom that already
        /// exists.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Creates an appearance characteristics element based on an atom that already
        /// exists.
        /// </summary>
        public AppearanceCharacteristicsElement() {}

        /// <summary>
        /// Creates an appearance characteristics element based on an atom that already
        /// exists.
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Containing object</param>
        /// <remarks>This element is created fully resolved, with Host and Atom referring to the concrete
        /// objects respectively.</remarks>
        /// <seealso cref="Element.Create"/>
        /// <seealso cref="Element.Assign"/>
        public AppearanceCharacteristicsElement(Atom atom, IndirectObject host) : this()
        {
            // Assign rejects any atom that is not a dictionary, so a non-dictionary atom ends
            // construction with an exception rather than leaving a half-bound element.
            if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates an appearance characteristics element based on an atom that already
        /// exists.
        /// </summary>
        /// <param name="obj">Indirect object</param>
        /// <remarks>This element is created fully resolved, with Host and Atom referring to the concrete
        /// objects respectively.</remarks>
        /// <seealso cref="Element.Create"/>
        /// <seealso cref="Element.Assign"/>
        public AppearanceCharacteristicsElement(IndirectObject obj) : this()
        {
            // The same dictionary-only rule applies when binding to an indirect object; a failed
            // Assign throws here.
            if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
        }

		/// <summary>
		/// Creates an appearance characteristics element based on another element.
		/// </summary>
		/// <param name="relation">Related element.</param>
        /// <param name="options">A value indicating whether the new element should
        /// be a part of the parent element or stand alone.</param>
		public AppearanceCharacteristicsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            // Only Indirect and Direct change the flag; any other option, including Default, keeps
            // whatever Indirect the parameterless constructor left.
            if(options==CreationOptions.Indirect)
                Indirect = true;
            if(options==CreationOptions.Direct)
                Indirect = false;

			// The new atom is created in the relation's host, so the relation must already have a
			// host; its own atom is not used.
			Create(relation.Host);
		}
        #endregion

        #region Assignment
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Base assignment runs first, so Atom is set before the type test; a false result
            // means the atom was not a dictionary even if the base succeeded.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        #endregion


        #region ICloneable
        public override object Clone()
        {
            // Cloning keeps the current Indirect setting, so a direct element clones as direct and
            // an indirect one as indirect.
            return Clone<AppearanceCharacteristicsElement>(this, Indirect);
        }
        #endregion

        #region Private
        /// <summary>
        /// These fields cache wrapper elements built on first access; ClearCache must reset each of
        /// them or a stale wrapper can outlive a change to the underlying dictionary.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBC;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<double> mEntryBG;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryRI;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected FormXObjectElement mEntryIX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected IconFitElement mEntryIF;
        #endregion


        #region Versioning
        /// <summary>
        /// Entries the base class already knows keep the base version; only entries it reports as
        /// Unknown are looked up here.
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion (entry);
            if(version!=PDFVersion.None)
                return version;

            switch(entry)
            {
                // Every entry listed is reported as PDF 1.0; an entry not listed stays Unknown.
                case "R":
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993890):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993865):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512994773):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993915):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993904):
                    version = PDFVersion.PDF10;
                    break;
                case "I":
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993862):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993887):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993876):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512993837):
                    version = PDFVersion.PDF10;
                    break;

            }

            // Unknown is returned for unrecognised entries rather than throwing, so callers must
            // handle it.
            return version;
        }
        #endregion


        #region Validation



        public override void Validate(Validation validation)
        {
            try
            {
                // A false Start skips all checks; the finally block still calls Finish, so Start
                // and Finish stay paired.
                if(!validation.Start(this))
                    return;

                base.Validate (validation);

                // The context is set only after base validation so nested reports from the entries
                // below are routed to this validation; it is cleared in finally.
                ValidationContext = validation;

                validation.Start(am.bkj(1512987189));
                // Reading each entry through its property exercises the typed getter, so a wrong
                // type surfaces as an exception caught below.
                Int32? val_R = this.EntryR;

                validation.Start(am.bkj(1512993890));
                IList<double> val_BC = this.EntryBC;
                if(val_BC!=null)
                {
                    int colorsLength = val_BC.Count;
                    try
                    {
                        // The array element reports through this context only while the loop runs;
                        // the finally resets it even if a report throws.
                        mEntryBC.ValidationContext = ValidationContext;
                        for(var i=0; i<colorsLength; i++)
                        {
                            double val_colorsi = val_BC[i];
                            // Each colour component must lie in 0.0 to 1.0; a value outside is
                            // reported but checking carries on with the rest.
                            if(val_colorsi < 0.0) validation.ReportIncorrectEntryValue(val_BC[i].ToString());
                            if(val_colorsi > 1.0) validation.ReportIncorrectEntryValue(val_BC[i].ToString());
                        }
                    }
                    finally
                    {
                        mEntryBC.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512993865));
                IList<double> val_BG = this.EntryBG;
                if(val_BG!=null)
                {
                    int colorsLength = val_BG.Count;
                    try
                    {
                        // Same bounded-context pattern as the border colours; components outside
                        // 0.0 to 1.0 are reported individually.
                        mEntryBG.ValidationContext = ValidationContext;
                        for(var i=0; i<colorsLength; i++)
                        {
                            double val_colorsi = val_BG[i];
                            if(val_colorsi < 0.0) validation.ReportIncorrectEntryValue(val_BG[i].ToString());
                            if(val_colorsi > 1.0) validation.ReportIncorrectEntryValue(val_BG[i].ToString());
                        }
                    }
                    finally
                    {
                        mEntryBG.ValidationContext = null;
                    }
                }

                validation.Start(am.bkj(1512994773));
                string val_CA = this.EntryCA;

                validation.Start(am.bkj(1512993915));
                string val_RC = this.EntryRC;

                validation.Start(am.bkj(1512993904));
                string val_AC = this.EntryAC;

                validation.Start(am.bkj(1512993850));
                FormXObjectElement val_I = this.EntryI;
                if(val_I!=null)
                {
                    // Icon streams are expected to be indirect objects; a direct one is reported
                    // but still validated in full.
                    if(val_I.Ref==null && ValidationContext!=null)
                        ValidationContext.ReportNotIndirectObject();
                    val_I.Validate (validation);
                }

                validation.Start(am.bkj(1512993862));
                FormXObjectElement val_RI = this.EntryRI;
                if(val_RI!=null)
                {
                    if(val_RI.Ref==null && ValidationContext!=null)
                        ValidationContext.ReportNotIndirectObject();
                    val_RI.Validate (validation);
                }

                validation.Start(am.bkj(1512993887));
                FormXObjectElement val_IX = this.EntryIX;
                if(val_IX!=null)
                {
                    if(val_IX.Ref==null && ValidationContext!=null)
                        ValidationContext.ReportNotIndirectObject();
                    val_IX.Validate (validation);
                }

                validation.Start(am.bkj(1512993876));
                IconFitElement val_IF = this.EntryIF;
                // The icon fit dictionary has no indirect requirement, so it is only validated
                // recursively.
                if(val_IF!=null)
                    val_IF.Validate (validation);

                validation.Start(am.bkj(1512993837));
                Int32? val_TP = this.EntryTP;
            }
            catch(Exception e)
            {
                // Any exception during validation becomes a report on this element instead of
                // escaping to the caller.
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
		/// Gets or sets the R element.
		/// </summary>
		/// <remarks>
		/// < para>An integer specifying how many clockwise 90-degree rotations
		/// to apply to the widget annotation.</para>
		/// </remarks>
        public Int32? EntryR
		{
			get {return GetNum (am.bkj(1512987189));}
			set {SetNum(am.bkj(1512987189), value);}
		}
        
        
		/// <summary>
		/// Gets or sets the BC element.
		/// </summary>
		/// <remarks>
		/// < para>An array of numbers in the range 0.0 to 1.0, in the DeviceRGB color space,
		/// representing the color to apply to the border of the widget annotation.</para>
		/// </remarks>
        public IList<double> EntryBC
		{
			// The wrapper is built once and cached; an absent entry yields null and is looked up
			// again on the next get.
			get 
            {
                if(mEntryBC==null)
                    mEntryBC = GetAtomicArrayElement<double>(am.bkj(1512993890), false, AtomicTypes.Numbers);
                return mEntryBC;
            }
			set 
            {
                // The setter stores the returned wrapper so the cache always matches what was
                // written to the dictionary.
                mEntryBC = SetAtomicArrayElement<double>(am.bkj(1512993890), AtomicTypes.Numbers, mEntryBC, value);
            }
		}
        
		/// <summary>
		/// Gets or sets the BG element.
		/// </summary>
		public IList<double> EntryBG
		{
			get 
            {
                if(mEntryBG==null)
                    mEntryBG = GetAtomicArrayElement<double>(am.bkj(1512993865), false, AtomicTypes.Numbers);
                return mEntryBG;
            }
			set 
            {
                mEntryBG = SetAtomicArrayElement<double>(am.bkj(1512993865), AtomicTypes.Numbers, mEntryBG, value);
            }
  		}
        
        
		/// <summary>
		/// Gets or sets the CA element.
		/// </summary>
		/// <remarks>
		/// < para>The widget annotation’s rollover caption,
		/// displayed when it is rolled over with the mouse.</para>
        /// <para>Default is the null string ("").</para>
		/// </remarks>
        public string EntryCA
        {
            get {return GetString(am.bkj(1512994773));}
            set {SetString(am.bkj(1512994773), value);}
        }
        
		/// <summary>
		/// Gets or sets the RC element.
		/// </summary>
		/// <remarks>
        /// <para>Default is the null string ("").</para>
		/// </remarks>
        public string EntryRC
        {
            get {return GetString(am.bkj(1512993915));}
            set {SetString(am.bkj(1512993915), value);}
        }
        
		/// <summary>
		/// Gets or sets the AC element.
		/// </summary>
		/// <remarks>
        /// <para>Default is the null string ("").</para>
		/// </remarks>
        public string EntryAC
        {
            get {return GetString(am.bkj(1512993904));}
            set {SetString(am.bkj(1512993904), value);}
        }
        
        
		/// <summary>
		/// Gets or sets the I element.
		/// </summary>
		/// <remarks>
        /// <para>A content stream representing alternate graphics to be displayed inside 
        /// the annotation rectangle. Or null.
		/// </para>
		/// </remarks>
        public FormXObjectElement EntryI
		{
			get 
            {
                if(mEntryI==null)
                    mEntryI = GetElement<FormXObjectElement>(am.bkj(1512993850), true, null);

                return mEntryI;
            }
			set 
            {
                mEntryI = SetElement<FormXObjectElement>(am.bkj(1512993850), true, null, value);
            }
		}
        
        
        
		/// <summary>
		/// Gets or sets the RI element.
		/// </summary>
		public FormXObjectElement EntryRI
		{
			get 
            {
                if(mEntryRI==null)
                    mEntryRI = GetElement<FormXObjectElement>(am.bkj(1512993862), true, null);

                return mEntryRI;
            }
			set 
            {
                mEntryRI = SetElement<FormXObjectElement>(am.bkj(1512993862), true, null, value);
            }
		}
        
        
		/// <summary>
		/// Gets or sets the IX element.
		/// </summary>
        public FormXObjectElement EntryIX
		{
			get 
            {
                if(mEntryIX==null)
                    mEntryIX = GetElement<FormXObjectElement>(am.bkj(1512993887), true, null);

                return mEntryIX;
            }
			set 
            {
                mEntryIX = SetElement<FormXObjectElement>(am.bkj(1512993887), true, null, value);
            }
		}
        
		/// <summary>
		/// Gets or sets the IF element.
		/// </summary>
        public IconFitElement EntryIF
		{
			get 
            {
                if(mEntryIF==null)
                    mEntryIF = GetElement<IconFitElement>(am.bkj(1512993876), false, null);

                return mEntryIF;
            }
			set 
            {
                mEntryIF = SetElement<IconFitElement>(am.bkj(1512993876), false, null, value);
            }
		}
        
        
		/// <summary>
		/// Gets or sets the TP element.
		/// </summary>
		/// <remarks>
        /// <para>Default is 0.</para>
		/// </remarks>
        public Int32? EntryTP
		{
			get {return GetNum (am.bkj(1512993837));}
			set {SetNum(am.bkj(1512993837), value);}
		}
        #endregion



        /// <summary>
        /// Dropping the cached wrappers forces the next property access to re-read the dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryBC = null;
            mEntryBG = null;
            mEntryI = null;
            mEntryRI = null;
            mEntryIX = null;
            mEntryIF = null;
        }

    }
}
