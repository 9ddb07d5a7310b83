/*
 * Base for every parsed SVG element. Each element shares the document's XmlReader, and Read pulls
 * attributes from the reader's current element, so Read must run while the reader is on that
 * element; the constructors shown call it directly. Attribute values are looked up first in the
 * inline style, then the XML attribute, then a CSS class rule, then the inherited levels. At
 * render time ReparseStyle swaps in fresh ReparsedStyles built from the caller's attributes and
 * returns the old ones, which UndoReparseStyle restores, so each ReparseStyle call needs a
 * matching undo.
 */
using WebAlvetor.ABCpdf14.Internal.SVG.Attributes;
using WebAlvetor.FlashEngine;

using System.IO;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal abstract class SVGElement
    {
        protected System.Xml.XmlReader mReader;

        protected SVGDoc mDoc;

        protected CSSStyleAttribute mCSSStyle;

        protected InheritedAttributes mAttributes;

        protected SVGElement mParent;

        protected string mElementType;

        /// <summary>
        /// mMatrix is the element's own transform; mAccMatrix caches it combined with all
        /// ancestors' transforms.
        /// </summary>
        protected MatrixD mMatrix;
        protected MatrixD mAccMatrix;

        protected XRect mBBox;

        /// <summary>
        /// mOriginalVisible keeps the parsed visibility, while mVisible can be changed later
        /// through the Visible setter.
        /// </summary>
        protected bool mOriginalVisible = true;
        protected bool mVisible = true;
        protected bool mDisplayed = true;

        /// <summary>
        /// The style state currently in force; ReparseStyle replaces it and UndoReparseStyle puts
        /// it back.
        /// </summary>
        protected ReparsedStyles mRpStyles;

        protected string mRequiredFeatures;
        protected string mRequiredExtensions;
        protected string mRequiredFormats;
        protected string mSystemLanguage;
        protected string mRequiredFonts;

        public abstract void ToPDF(PDFContent content, SVGParams parameters, AttributesCollection attributes);

        /// <summary>
        /// The parent must be non-null, because the document and reader are taken from it.
        /// </summary>
        public SVGElement(SVGElement parent, ReparsedStyles styles)
        {
            this.mParent = parent;
            this.mDoc = this.mParent.SVGDoc;
            this.mReader = this.mDoc.XmlReader;
            this.mRpStyles = styles;
        }

        /// <summary>
        /// Used for the document root: mParent stays null, so AccMatrix stops here.
        /// </summary>
        public SVGElement(SVGDoc parent, ReparsedStyles styles)
        {
            this.mDoc = parent;
            this.mReader = this.mDoc.XmlReader;
            this.mRpStyles = styles;
        }

        protected InheritableAttributes Inherited
        {
            // Returns None until an inherited collection has been created.
            get { return (this.mAttributes == null) ? InheritableAttributes.None : this.mAttributes.Inherited; }
        }

        public string RequiredFeatures
        {
            get { return this.mRequiredFeatures; }
        }

        public string RequiredExtensions
        {
            get { return this.mRequiredExtensions; }
        }

        public string RequiredFormats
        {
            get { return this.mRequiredFormats; }
        }

        public string SystemLanguage
        {
            get { return this.mSystemLanguage; }
        }

        public string RequiredFonts
        {
            get { return this.mRequiredFonts; }
        }

        public SVGElement Parent
        {
            get { return this.mParent; }
        }

        public SVGDoc SVGDoc
        {
            get { return this.mDoc; }
        }

        public bool Visible
        {
            get { return this.mVisible; }
            set { this.mVisible = value; }
        }

        public bool Displayed
        {
            get { return this.mDisplayed; }
            set { this.mDisplayed = value; }
        }

        public MatrixD AccMatrix
        {
            get
            {
                // Computed once on first access, from the own transform (or a new MatrixD when
                // there is none) multiplied by the parent's accumulated matrix. Nothing here
                // clears the cache, so a transform changed after the first read is not picked up.
                if (this.mAccMatrix == null)
                {
                    this.mAccMatrix = this.mMatrix == null ? new MatrixD() : this.mMatrix.Clone();
                    if (this.Parent != null)
                    {
                        this.mAccMatrix.Multiply(this.Parent.AccMatrix);
                    }
                }
                return this.mAccMatrix;
            }
        }

        public virtual XRect BBox
        {
            get { return this.mBBox; }
        }

        internal string GetAttribute(string name, InheritableAttributes attribute)
        {
            // The first non-null source wins, so an inline style overrides an XML attribute with
            // the same name.
            if (this.mCSSStyle != null)
            {
                string attr_value = this.mCSSStyle.GetAttribute(name);
                if (attr_value != null)
                    return attr_value;
            }

            string value = this.mReader.GetAttribute(name);
            if (value != null)
                return value;

            value = this.mDoc.mCSSClasses.FindAttribute(this.mElementType, this.mReader.GetAttribute("class"), name);
            if (value != null)
                return value;

            // The inherited collection is created on first need from the document's current
            // attributes, with no inheritable flags.
            if (this.mAttributes == null)
            {
                this.mAttributes = new InheritedAttributes(this.mDoc.Attributes, InheritableAttributes.None);
            }
            return this.mAttributes.FindAttribute(name, attribute);
        }

        internal string GetAttribute(string name, int startLevel, ref int atLevel)
        {
            // Returns null when no inherited collection has been created yet.
            if (this.mAttributes != null)
            {
                return this.mAttributes.FindAttribute(name, startLevel, ref atLevel);
            }

            return null;
        }

        public void ParseCoreAttributes()
        {
            // xml:id is preferred over id when both are present.
            string strID = this.mReader.GetAttribute("xml:id");
            if (strID == null)
                strID = this.mReader.GetAttribute("id");

            if (strID != null)
            {
                // Registering the element lets references by id find it later.
                this.mDoc.ReferencedObjects[strID] = this;
            }
        }

        public void ParseVisibilityAttributes()
        {
            string strDisplay = this.mReader.GetAttribute("visibility");
            if (strDisplay != null)
            {
                // Any other visibility value hides the element, for example "hidden" or
                // "collapse".
                this.mOriginalVisible = strDisplay == "visible" || strDisplay == "vis";
                this.mVisible = this.mOriginalVisible;
            }
            string strDisplayed = this.mReader.GetAttribute("display");
            if (strDisplayed != null)
            {
                // Any display value other than "none" leaves the element displayed.
                this.mDisplayed = strDisplayed != "none";
            }
        }

        protected void ParseConditionalAttributes()
        {
            this.mRequiredFeatures = this.mReader.GetAttribute("requiredFeatures");
            this.mRequiredExtensions = this.mReader.GetAttribute("requiredExtensions");
            this.mSystemLanguage = this.mReader.GetAttribute("systemLanguage");
            this.mRequiredFormats = this.mReader.GetAttribute("requiredFormats");
            this.mRequiredFonts = this.mReader.GetAttribute("requiredFonts");
        }

        public virtual void Read()
        {
            this.ParseCoreAttributes();
            this.ParseVisibilityAttributes();
            this.ParseConditionalAttributes();

            string strCSSStyle = this.mReader.GetAttribute("style");
            if (strCSSStyle != null)
            {
                this.mCSSStyle = new CSSStyleAttribute(strCSSStyle);
            }

            string strTransform = this.mReader.GetAttribute("transform");
            if (strTransform != null)
            {
                this.mMatrix = TransformAttribute.GetMatrix(strTransform);
            }
        }

        public ReparsedStyles ReparseStyle(AttributesCollection attributes)
        {
            InheritableAttributes new_inherited = this.Inherited;
            // With nothing inheritable, the current styles are returned unchanged, so the later
            // undo puts back the same object.
            if (new_inherited == InheritableAttributes.None)
                return this.mRpStyles;

            ReparsedStyles result = this.mRpStyles;
            // Create keeps the subclass's styles type, so subclasses can cast mRpStyles. The old
            // object is passed along as the source of values that are not found again.
            this.mRpStyles = this.mRpStyles.Create();

            this.ReparseStyleInternal(new InheritedAttributes(attributes, new_inherited), result);

            return result;
        }

        protected virtual void ReparseStyleInternal(InheritedAttributes inherited, ReparsedStyles oldStyles)
        {
        }

        public virtual void UndoReparseStyle(ReparsedStyles oldStyles)
        {
            this.mRpStyles = oldStyles;
        }

        public class ReparsedStyles
        {
            /// <summary>
            /// The value -1 marks opacity or miter limit as not set.
            /// </summary>
            public const double DefaultOpacity = -1;
            public const double DefaultMiterLimit = -1;

            public ReparsedStyles()
            {
            }

            /// <summary>
            /// Subclasses override this to return their own styles type.
            /// </summary>
            public virtual ReparsedStyles Create()
            {
                return new ReparsedStyles();
            }

            public ReparsedStyles ShallowCopy()
            {
                return (ReparsedStyles)this.MemberwiseClone();
            }
        }
    }
}
