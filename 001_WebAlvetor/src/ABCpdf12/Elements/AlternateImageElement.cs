using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Xml;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Operations;

namespace WebAlvetor.ABCpdf12.Elements
{
    public class AlternateImageElement : Element
    {
        #region fields

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected ImageXObjectElement mEntryImage = null;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected OptionalContentGroupElement mEntryOC = null;

        #endregion

        #region ctor

        public AlternateImageElement() : base() { }

        public AlternateImageElement(Atoms.Atom atom, Objects.IndirectObject host) : this() 
        {
            if (!Assign(atom, host))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }
        
        public AlternateImageElement(Objects.IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new ArgumentException(ExceptionStrings.AssignOfWrongType);
        }

        public AlternateImageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
            return Clone<AlternateImageElement>(this, Indirect);
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{"Image"});
        }

        override public PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion v = base.GetEntryVersion(entry);
            if (v != 0)
                return v;
            switch (entry)
            {
                case "Image": return PDFVersion.PDF10;
                case "DefaultForPrinting": return PDFVersion.PDF10;
                case "OC": return PDFVersion.PDF15;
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
                validation.Start("Image");
                ImageXObjectElement Image = EntryImage;
                if (Image == null)
                    validation.ReportMissingRequiredEntry();
                if (Image != null)
                {
                    if (Image.Ref == null && ValidationContext != null)
                        ValidationContext.ReportNotIndirectObject();
                    Image.Validate(validation); 
                }
                validation.Start("DefaultForPrinting");
                Nullable<bool> DefaultForPrinting = EntryDefaultForPrinting;
                validation.Start("OC");
                OptionalContentGroupElement OC = EntryOC;
                if (OC != null)
                    OC.Validate(validation);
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
        /// Required: Yes. An image XObject defining the image to be used when this alternate is chosen for rendering or printing.
        /// </summary>
        /// <value>The image.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 4.8.4 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public ImageXObjectElement EntryImage
        {
            get
            {
                if (mEntryImage == null)
                    mEntryImage = this.GetElement<ImageXObjectElement>("Image", true);
                return mEntryImage;
            }
            set
            {
                mEntryImage = this.SetElement<ImageXObjectElement>("Image", true,value);
            }
        }

        /// <summary>
        /// Optional: No. A flag indicating whether this image is the default choice for printing.
        /// </summary>
        /// <value>The default for printing.</value>
        /// <remarks>    
        /// <para>If omitted, the image must not be used when printing unless the current settings specify that printing should be done at a resolution higher than that of the display.</para>    
        /// <para>See the separate page on <see href="XObjects.html#OM Primitives Help">Working with raw OM primitives</see>.</para>    
        /// <para>See section 4.8.4 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public Nullable<bool> EntryDefaultForPrinting
        {
            get { return GetBool("DefaultForPrinting"); }
            set { SetBool("DefaultForPrinting", value); }
        }

        /// <summary>
        /// Optional: No. An optional content group that controls whether the image should be rendered.
        /// </summary>
        /// <value>The OC.</value>
        /// <remarks>    
        /// <para>See the separate page on <see href="XObjects.html#OM Element Help">Working with Elements</see>.</para>    
        /// <para>See section 4.8.4 of the <a href="PDFRef.html">PDF Reference</a> for a detailed description of this type and its usage.</para>    
        /// </remarks>
        public OptionalContentGroupElement EntryOC
        {
            get
            {
                if (mEntryOC == null)
                    mEntryOC = this.GetElement<OptionalContentGroupElement>("OC", false);
                return mEntryOC;
            }
            set
            {
                mEntryOC = this.SetElement<OptionalContentGroupElement>("OC", false,value);
            }
        }


        #endregion

        #region FieldCache

        public override void ClearCache()
        {
            base.ClearCache();
            mEntryImage = null;
            mEntryOC = null;
        }
		
        #endregion
    }
}
