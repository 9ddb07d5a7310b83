/*
 * Base for parsed SVG elements. The constructors take the document's shared XmlReader, and Read
 * must run while that reader is on the element to parse the id, visibility, conditional, style and
 * transform attributes. Attribute lookups try the inline style, the element's own attributes, CSS
 * class rules and then inherited levels. ReparseStyle and UndoReparseStyle work as a pair: the
 * first swaps in a fresh style object and returns the old one, and the second puts it back.
 */
namespace WebAlvetor.MineVio12.Internal.SVG.Elements {
	using WebAlvetor.MineVio12;
	using WebAlvetor.MineVio12.Internal.SVG;
	using WebAlvetor.MineVio12.Internal.SVG.Attributes;
	using System.Xml;
	using WebAlvetor.FlashEngine;


	internal abstract class SVGElement  {
		protected XmlReader mReader;
		protected SVGDoc mDoc;
		protected CSSStyleAttribute mCSSStyle;
		protected InheritedAttributes mAttributes;

		/// <summary>
		/// Per-element style state; subclasses override Create so that ReparseStyle makes a fresh
		/// object of the same subtype.
		/// </summary>
		public class ReparsedStyles {
			/// <summary>
			/// Negative values mark an opacity or miter limit that was not set; SVGRoot applies its
			/// opacity only when it is 0 or more.
			/// </summary>
			public const double DefaultOpacity = -1;
			public const double DefaultMiterLimit = -1;

			public ReparsedStyles() {
			}

			public virtual ReparsedStyles Create() {
				return new ReparsedStyles();
			}

			/// <summary>
			/// MemberwiseClone copies fields only, so arrays and objects referenced by the original
			/// are shared with the copy.
			/// </summary>
			public ReparsedStyles ShallowCopy() {
				return (ReparsedStyles)this.MemberwiseClone();
			}
		}

		//================================================================================
		protected bool mOriginalVisible = true;
		protected SVGElement mParent;
		protected string mElementType;
		protected MatrixD mMatrix;
		protected MatrixD mAccMatrix;
		protected bool mVisible = true;
		protected bool mDisplayed = true;
		protected XRect mBBox;
		protected ReparsedStyles mRpStyles;
		protected string mRequiredFeatures;
		protected string mRequiredExtensions;
		protected string mRequiredFormats;
		protected string mSystemLanguage;
		protected string mRequiredFonts;

		//================================================================================	
		
		public SVGElement(SVGElement parent, ReparsedStyles styles) {
			mParent = parent;
			// The parent must already have its document, since the document and reader are taken
			// from it.
			mDoc = mParent.SVGDoc;
			mReader = mDoc.XmlReader;
			mRpStyles = styles;
		}

		//================================================================================	
		public SVGElement(SVGDoc doc, ReparsedStyles styles) {
			// Used for an element with no parent; mParent stays null, which SVGRoot checks and
			// AccMatrix treats as the top.
			mDoc = doc;
			mReader = mDoc.XmlReader;
			mRpStyles = styles;
		}

		//================================================================================

		protected InheritableAttributes Inherited { get { return mAttributes == null ? InheritableAttributes.None : mAttributes.Inherited; } }
		public string RequiredFeatures { get { return mRequiredFeatures; } }
		public string RequiredExtensions { get { return mRequiredExtensions; } }
		public string RequiredFormats { get { return mRequiredFormats; } }
		public string SystemLanguage { get { return mSystemLanguage; } }
		public string RequiredFonts { get { return mRequiredFonts; } }
		public SVGElement Parent { get { return mParent; } }
		public SVGDoc SVGDoc { get { return mDoc; } }
		public bool Visible { get { return mVisible; } set { mVisible = value; } }
		public bool Displayed { get { return mDisplayed; } set { mDisplayed = value; } }

		/// <summary>
		/// Computed once and cached: the element's own transform, or identity, multiplied by the
		/// parent's accumulated matrix.
		/// </summary>
		public MatrixD AccMatrix {
			get {
				if (mAccMatrix == null) {
					mAccMatrix = (mMatrix == null ? new MatrixD() : mMatrix.Clone());
					if (Parent != null) {
						mAccMatrix.Multiply(Parent.AccMatrix);
					}
				}
				return mAccMatrix;
			}
		}

		public virtual XRect BBox {
			get {
				return mBBox;
			}
		}

		//================================================================================
		internal string GetAttribute(string name, InheritableAttributes inherited) {
			// Lookup order: inline style, then the attribute on the reader's current element, then
			// CSS class rules for this element type and class, then inherited levels.
			if (mCSSStyle != null) {
				var val = mCSSStyle.GetAttribute(name);
				if (val != null) {
					return val;
				}
			}
			
			var value = mReader.GetAttribute(name);
			if (value != null) {
				return value;
			}

			value = mDoc.mCSSClasses.FindAttribute(mElementType, mReader.GetAttribute("class"), name);
			if (value != null) {
				return value;
			}

			if (mAttributes == null) { // handles case where root element was created directly
				mAttributes = new InheritedAttributes(mDoc.Attributes, InheritableAttributes.None);
			}
			return mAttributes.FindAttribute(name, inherited);
		}

		//================================================================================
		internal string GetAttribute(string name, int valueIndex, ref int nextValueIndex) {
			// Returns null when no inherited attribute set has been created for this element.
			if (mAttributes != null) {
				return mAttributes.FindAttribute(name, valueIndex, ref nextValueIndex);
			}
			return null;
		}

		//================================================================================		
		public void ParseCoreAttributes() {
			// xml:id takes precedence over id; registering an id already in use replaces the
			// element stored under it.
			string id = mReader.GetAttribute("xml:id");
			if (id == null) {
				id = mReader.GetAttribute("id");
			}
			if (id != null) {
				mDoc.ReferencedObjects[id] = this;
			}
		}

		//================================================================================
		
		public void ParseVisibilityAttributes() {
			string value = mReader.GetAttribute("visibility");
			if (value != null) {
				// Only visible and inherit count as visible, and any other value hides the
				// element; for display, only none clears Displayed.
				mOriginalVisible = (value == "visible") || (value == "inherit");
				mVisible = mOriginalVisible;
			}
			value = mReader.GetAttribute("display");
			if (value != null) {
				mDisplayed = (value != "none");
			}
		}

		//================================================================================
		
		protected void ParseConditionalAttributes() {
			mRequiredFeatures = mReader.GetAttribute("requiredFeatures");
			mRequiredExtensions = mReader.GetAttribute("requiredExtensions");
			mSystemLanguage = mReader.GetAttribute("systemLanguage");
			mRequiredFormats = mReader.GetAttribute("requiredFormats");
			mRequiredFonts = mReader.GetAttribute("requiredFonts");
		}

		//================================================================================
		public virtual void Read() {
			ParseCoreAttributes();
			ParseVisibilityAttributes();
			ParseConditionalAttributes();
			string attr = mReader.GetAttribute("style");
			if (attr != null) {
				mCSSStyle = new CSSStyleAttribute(attr);
			}

			attr = mReader.GetAttribute("transform");
			if (attr != null) {
				mMatrix = TransformAttribute.GetMatrix(attr);
			}
		}


		//================================================================================
		public ReparsedStyles ReparseStyle(AttributesCollection attrs) {
			InheritableAttributes matching = Inherited;
			// With nothing to inherit, the current styles come back unchanged, and undoing with
			// them changes nothing.
			if (matching == InheritableAttributes.None) {
				return mRpStyles;
			}
			ReparsedStyles curRp = mRpStyles;
			// The previous object goes to ReparseStyleInternal and is returned, so the caller can
			// pass it to UndoReparseStyle once rendering is done.
			mRpStyles = mRpStyles.Create();
			ReparseStyleInternal(new InheritedAttributes(attrs, matching), curRp);
			return curRp;
			
		}


		//================================================================================
		protected virtual void ReparseStyleInternal(InheritedAttributes attrs, ReparsedStyles styles) {
		}
		
		//================================================================================
		public virtual void UndoReparseStyle(ReparsedStyles styles) {
			mRpStyles = styles;
		}

		//================================================================================
		
		public abstract void ToPDF(PDFContent pdf, SVGParams param, AttributesCollection attrColl);
		
	}
}
