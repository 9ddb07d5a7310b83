using System;
using System.Diagnostics;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Provides access to the data in an Appearance dictionary.
	/// </summary>
	/// <remarks>
	/// <para>An appearance dictionary forms part of an interactive form field dictionary
    /// or annotation dictionary.</para>
    /// <para>The appearance dictionary is used to store additional data that specifies 
    /// the dynamic visual appearance of such annotations or fields.</para>
	/// </remarks>
  	public class AppearanceElement : Element
	{
        #region Contructors
        /// <overloads>
        /// <summary>
        /// Create an appearance element based on an atom that already
        /// exists.
        /// </summary>
        /// </overloads>
        /// <summary>
        /// Creates an appearance element based on an atom that already
        /// exists.
        /// </summary>
        public AppearanceElement() {}

        /// <summary>
        /// Creates an appearance element based on an atom that already
        /// exists.
        /// </summary>
        /// <param name="atom">Dictionary atom.</param>
        /// <param name="host">Containing object</param>
        /// <remarks>This element is created fully resolved, with Host and Atom referring to the concrete
        /// objects respectively.</remarks>
        /// <seealso cref="Element.Create"/>
        /// <seealso cref="Element.Assign"/>
        public AppearanceElement(Atom atom, IndirectObject host) : this()
        {
            if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Creates an appearance element based on an atom that already
        /// exists.
        /// </summary>
        /// <param name="obj">Indirect object</param>
        /// <remarks>This element is created fully resolved, with Host and Atom referring to the concrete
        /// objects respectively.</remarks>
        /// <seealso cref="Element.Create"/>
        /// <seealso cref="Element.Assign"/>
        public AppearanceElement(IndirectObject obj) : this()
        {
            if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
        }

		/// <summary>
		/// Creates an appearance element based on another element.
		/// </summary>
		/// <param name="relation">Related element.</param>
        /// <param name="options">A value indicating whether the new element should
        /// be a part of the parent element or stand alone.</param>
		public AppearanceElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
            if(options==CreationOptions.Indirect)
                Indirect = true;
            if(options==CreationOptions.Direct)
                Indirect = false;

			Create(relation.Host);
		}
        #endregion

        #region Assignment
        public override bool Assign(Atom atom, IndirectObject host)
        {
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        #endregion




        #region ICloneable
        public override object Clone()
        {
            return Clone<AppearanceElement>(this, Indirect);
        }
        #endregion


        #region Element interface

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries (entries);
            // The normal appearance entry is the one required entry added on top of the base
            // requirements.
            entries.AddRange(new string[] {am.bkj(1512993842)});
        }

        public override PDFVersion GetEntryVersion(
            string entry)
        {
            PDFVersion version = base.GetEntryVersion (entry);
            if(version!=PDFVersion.None)
                return version;

            switch(entry)
            {
                // All three appearance entries are reported as PDF 1.0; anything else falls back
                // to Unknown.
                case string s when s == am.bkj(1512993842):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512987189):
                    version = PDFVersion.PDF10;
                    break;
                case string s when s == am.bkj(1512994389):
                    version = PDFVersion.PDF10;
                    break;
            }

            return version;
        }
        #endregion




        #region Validation
        public override void Validate(Validation validation)
        {
            try
            {
                if(!validation.Start(this))
                    return;

                base.Validate (validation);

                ValidationContext = validation;

                validation.Start(am.bkj(1512993842));
                Element val_N = this.EntryN;
                // Each appearance may be a stream or a subdictionary, so validation goes through
                // the general Element type.
                if(val_N!=null && val_N!=null)
                    val_N.Validate (validation);

                validation.Start(am.bkj(1512987189));
                Element val_R = this.EntryR;
                if(val_R!=null && val_R!=null)
                    val_R.Validate (validation);

                validation.Start(am.bkj(1512994389));
                Element val_D = this.EntryD;
                if(val_D!=null && val_D!=null)
                    val_D.Validate (validation);
            }
            catch(Exception e)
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

        #region Private
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryN;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryR;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected Element mEntryD;
        /// <summary>
        /// One shared factory lets the appearance getters and setters build whichever element type
        /// the stored object needs.
        /// </summary>
        static class ElementFactories
        {
            public static Factory AutodetectFactory=new Factory(WebAlvetor.ABCpdf14.Elements.ElementFactories.AutodetectFactory);
        }
        #endregion



        #region Entries
        

		/// <summary>
		/// Gets or sets the N element.
		/// </summary>
		/// <remarks>
		/// <para>A stream or subdictionary containing the widget annotation's 
        /// normal appearance.</para>
		/// </remarks>
        public Element EntryN
		{
            get 
            { 
                if(mEntryN==null)
                {
                    // The raw entry is resolved first so an indirect reference is followed before
                    // its type is inspected.
                    WebAlvetor.ABCpdf14.Atoms.Atom a = DictAtom[am.bkj(1512993842)];
                    WebAlvetor.ABCpdf14.Atoms.Atom b = Host.Resolve(a);
                    // Only dictionary-based values are wrapped; a missing entry or any other atom
                    // type leaves the cache null, so the lookup repeats on each get.
                    if(b!=null && b is DictAtom)
                    {
                        // The presence of this key decides whether the value is read as a single
                        // form XObject or as a subdictionary of form XObjects.
                        if(((DictAtom)b).Contains(am.bkj(1512977165)))
                            mEntryN = GetElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory);
                        else
                            mEntryN = GetDictElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory);
                    }
                    else
                        mEntryN = null;
                }
                return mEntryN;
            }
			set 
            {
                // The setter picks the writer that matches the value's runtime type; a null value
                // removes the entry without a factory.
                if(value is FormXObjectElement)
                    mEntryN = SetElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if(value is DictElement<FormXObjectElement>)
                    mEntryN = SetDictElement<FormXObjectElement>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if(value!=null)
                    mEntryN = SetElement<Element>(am.bkj(1512993842), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryN = SetElement<Element>(am.bkj(1512993842), true, null, null);
            }
		}
        

		/// <summary>
		/// Gets or sets the R element.
		/// </summary>
		/// <remarks>
		/// < para>A stream or subdictionary containing the widget annotation's 
        /// rollover appearance.</para>
		/// </remarks>
		public Element EntryR
		{
            get 
            { 
                if(mEntryR==null)
                {
                    // Same resolve-then-inspect logic as the normal appearance, applied to the
                    // rollover entry.
                    WebAlvetor.ABCpdf14.Atoms.Atom a = DictAtom[am.bkj(1512987189)];
                    WebAlvetor.ABCpdf14.Atoms.Atom b = Host.Resolve(a);
                    if(b!=null && b is DictAtom)
                    {
                        if(((DictAtom)b).Contains(am.bkj(1512977165)))
                            mEntryR = GetElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory);
                        else
                            mEntryR = GetDictElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory);
                    }
                    else
                        mEntryR = null;
                }
                return mEntryR;
            }
			set 
            {
                if(value is FormXObjectElement)
                    mEntryR = SetElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if(value is DictElement<FormXObjectElement>)
                    mEntryR = SetDictElement<FormXObjectElement>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if(value!=null)
                    mEntryR = SetElement<Element>(am.bkj(1512987189), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryR = SetElement<Element>(am.bkj(1512987189), true, null, null);
            }
		}
        

		/// <summary>
		/// Gets or sets the D element.
		/// </summary>
		/// <remarks>
		/// < para>A stream or subdictionary containing the widget annotation's 
        /// rollover appearance.</para>
		/// </remarks>
		public Element EntryD
		{
            get 
            { 
                if(mEntryD==null)
                {
                    // Same resolve-then-inspect logic, applied to the down appearance entry.
                    WebAlvetor.ABCpdf14.Atoms.Atom a = DictAtom[am.bkj(1512994389)];
                    WebAlvetor.ABCpdf14.Atoms.Atom b = Host.Resolve(a);
                    if(b!=null && b is DictAtom)
                    {
                        if(((DictAtom)b).Contains(am.bkj(1512977165)))
                            mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory);
                        else
                            mEntryD = GetDictElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory);
                    }
                    else
                        mEntryD = null;
                }
                return mEntryD;
            }
			set 
            {
                if(value is FormXObjectElement)
                    mEntryD = SetElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, (FormXObjectElement)value);
                else if(value is DictElement<FormXObjectElement>)
                    mEntryD = SetDictElement<FormXObjectElement>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, (DictElement<FormXObjectElement>)value);
                else if(value!=null)
                    mEntryD = SetElement<Element>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, value);
                else
                    mEntryD = SetElement<Element>(am.bkj(1512994389), true, null, null);
            }
		}
        #endregion

        /// <summary>
        /// Clears all three cached appearances so they are rebuilt from the dictionary on next
        /// access.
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
