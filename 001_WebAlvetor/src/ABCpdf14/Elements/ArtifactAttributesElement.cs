using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System.Diagnostics;

#if WPF
using vec = System.Windows.Vector;
using pnt = System.Windows.Point;
using rec = System.Windows.Rect;
using mat = System.Windows.Media.Matrix;
using os = WebAlvetor.ABCpdf14.NativeWPF;
#elif GDI
using vec = System.Drawing.SizeF;
using pnt = System.Drawing.PointF;
using rec = System.Drawing.RectangleF;
using mat = System.Drawing.Drawing2D.Matrix;
using os = WebAlvetor.ABCpdf14.NativeGDI;
#endif

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>Manages an attributes dictionary for an artifact.</summary>
	public class ArtifactAttributesElement : AttributesElement {
		#region child objects
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		#endregion

		#region ctors

		/// <inheritdoc cref="Element._ctor"/>
		public ArtifactAttributesElement(): base() { }

		/// <inheritdoc cref="Element._ctor(Atom,IndirectObject)"/>
		public ArtifactAttributesElement(Atom atom, IndirectObject host): this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am._("BAD_ATOM"));
		}

		/// <inheritdoc cref="Element._ctor(IndirectObject)"/>
		public ArtifactAttributesElement(IndirectObject obj): this() {
			if (!Assign(obj))
				throw new ArgumentException(am._("BAD_ATOM"));
		}

		/// <inheritdoc cref="Element._ctor(Element,CreationOptions)" />
		public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default): this() {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region clone
		/// <inheritdoc cref="Element.Clone()" />
		public override object Clone() {
			return Element.Clone<ArtifactAttributesElement>(this, Indirect);
		}
		#endregion

		#region overrides
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { "O" });
		}
		#endregion

		#region version
		///<inheritdoc cref="Element.GetEntryVersion" />
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != default(PDFVersion))
				return ver;
			if (entry == "O") return PDFVersion.PDF20;
			if (entry == "Type") return PDFVersion.PDF20;
			if (entry == "BBox") return PDFVersion.PDF20;
			if (entry == "Subtype") return PDFVersion.PDF20;
			return ver;
		}
		#endregion

		#region validation
		/// <inheritdoc cref="Element.Validate(Validation)" />
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("O");
				string O = this.EntryO;
				if (O == null)
					validation.ReportMissingRequiredEntry();
				if (O != "Pagination" && O != "ARIA_Role" && O != "Layout" && O != "Table" && O != "List" && O != null)
					validation.ReportIncorrectEntryValue(O);
				validation.Start("Type");
				string type = this.EntryType; 
				if (type != "PDContour" && type != "PDPageContour" && type != "Pagination" && type != "PDArtifact" && type != "PDEndArtifact" && type != null)
					validation.ReportIncorrectEntryValue(type);
				validation.Start("BBox");
				RectangleElement BBox = EntryBBox;
				if (BBox != null)
					BBox.Validate(validation);
				validation.Start("Subtype");
				string subtype = this.EntrySubtype; 
				if (subtype != "Watermark" && subtype != null)
					validation.ReportIncorrectEntryValue(subtype);
			}
			catch (Exception x) {
				validation.ReportException(this, x);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region properties
		/// <summary>Gets or sets a string identifying the type of a marked content sequence.</summary>
		/// <value>PDContour | PDPageContour | Pagination | PDArtifact | PDEndArtifact</value>
		public string EntryType {
			get {	return GetName("Type"); }
			set	{ SetName("Type", value);	}
		}
		/// <summary>Gets or sets the bounding box for a marked content sequence.</summary>
		public RectangleElement EntryBBox {
			get {
				if (mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				return mEntryBBox;
			}
			set {
				mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value);
			}
		}
		/// <summary>Gets or sets an additional subtyping specification for arifacts.</summary>
		/// <value>Watermark, or any primitive alphabetic surrogated only name.</value>
		public string EntrySubtype {
			get { return GetName("Subtype"); }
			set	{ SetName("Subtype", value);	}
		}
		#endregion

		#region cache
		/// <inheritdoc cref="Element.ClearCache" />
		public override void ClearCache() {
			base.ClearCache();
			mEntryBBox = null;
		}
		#endregion
	}
}
