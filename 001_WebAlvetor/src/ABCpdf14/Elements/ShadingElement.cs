using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper for a shading dictionary. It requires the shading type and the colour space.
	/// </summary>
	public class ShadingElement : Element
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBackground = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox = null;
		/// <summary>
		/// Per-type slot for an element factory. It is declared here but never read or written in
		/// this class.
		/// </summary>
		static private class FactoryHolder
		{
			public static Element.Factory Factory;
		}

		public ShadingElement()
			: base()
		{}

		/// <summary>
		/// Throws ArgumentException unless Assign succeeds. Assign also insists that the atom is a
		/// dictionary.
		/// </summary>
		public ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the indirect object.
		/// </summary>
		public ShadingElement(IndirectObject obj)
			: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Creates a new dictionary in the relation's host. Only the explicit Indirect and Direct
		/// options override the default placement.
		/// </summary>
		public ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// A shading has to be a dictionary. The base Assign runs first, so Atom has already been
		/// set when the type is checked, and a non-dictionary makes this return false.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		
		/// <summary>
		/// Copy an element and optionally all of its children (recursive).
		/// </summary>
		/// <returns>
		/// A cloned copy of this element.
		/// </returns>
		public override object Clone()
		{
			return Clone<ShadingElement>(this, Indirect);		
		}

		/// <summary>
		/// Populate the list with required entries.
		/// </summary>
		/// <param name="entries">A list</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appended after the base class's list. The caller receives both sets.
			entries.AddRange(new string[] {am.bkj(1513009554), am.bkj(1512977562)});
		}
		
		/// <summary>
		/// Lookup the static minimum version associated with an entry. This may return "any" depending on circumstance (eg inline images).
		/// A value of zero means there is no special version requirement.
		/// </summary>
		/// <param name="entry">The entry name</param>
		/// <returns>The minimum version of PDF to use</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries the base class versions are answered by the base class.
			var v = base.GetEntryVersion(entry);
			if(v != PDFVersion.None)
				return v;
			if(entry == am.bkj(1513009554)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512977562)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512992560)) return PDFVersion.PDF10;
			if(entry == am.bkj(1512977165)) return PDFVersion.PDF10;
			// The AntiAlias block in Validate is grouped under PDF13, yet this still reports PDF10
			// for the same entry.
			if(entry == am.bkj(1513020758)) return PDFVersion.PDF10;
			return PDFVersion.None;
		}

		/// <summary>
		/// Test validity of element.
		/// </summary>
		/// <param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try {
				// When Start declines, the method returns early, but the finally block still calls
				// Finish to balance the call.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				#region PDF11
				validation.Start(am.bkj(1513009554));	// ShadingType
				var oEntryShadingType = EntryShadingType;
				// A missing shading type is reported as missing, and the range check is skipped.
				if(!oEntryShadingType.HasValue)
					validation.ReportMissingRequiredEntry();
				if(oEntryShadingType.HasValue)
				{
					// Only types 1 to 7 are accepted. For example, 0 or 8 is reported with its
					// numeric text.
					switch(oEntryShadingType.GetValueOrDefault())
					{
					case 1: break;
					case 2: break;
					case 3: break;
					case 4: break;
					case 5: break;
					case 6: break;
					case 7: break;
					default:
						validation.ReportIncorrectEntryValue(oEntryShadingType.ToString());
						break;
					}
				}
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512977562));	// ColorSpace
				var oEntryColorSpace = EntryColorSpace;
				if(oEntryColorSpace == null)
					validation.ReportMissingRequiredEntry();
				// The colour space validates itself under the same validation context.
				if(oEntryColorSpace != null)
					oEntryColorSpace.Validate(validation);
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512992560));	// Background
				var oEntryBackground = EntryBackground;
				if(oEntryBackground != null)
				{
					int oEntryBackground_length = oEntryBackground.Count;
					try {
						// mEntryBackground was filled by the EntryBackground getter just above. It
						// is non-null here because the local copy is non-null.
						mEntryBackground.ValidationContext = ValidationContext;
						for(int oEntryBackground_i = 0; oEntryBackground_i < oEntryBackground_length; ++oEntryBackground_i)
						{
							double oEntryBackground_u = oEntryBackground[oEntryBackground_i];
						}
					}
					finally {
						mEntryBackground.ValidationContext = null;
					}
				}
				#endregion

				#region PDF11
				validation.Start(am.bkj(1512977165));	// BBox
				var oEntryBBox = EntryBBox;
				// A bounding box is optional. When present, it is validated as a rectangle
				// element.
				if(oEntryBBox != null)
					oEntryBBox.Validate(validation);
				#endregion

				#region PDF13
				validation.Start(am.bkj(1513020758));	// AntiAlias
				var oEntryAntiAlias = EntryAntiAlias;
				#endregion
			}
			catch(Exception exception) {
				// Exceptions are reported against this element rather than rethrown.
				validation.ReportException(this, exception);
			}
			finally {
				// The context is cleared before Finish, so nothing reads it after this element's
				// pass.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// ShadingType: The shading type:
		/// 1: Function-based shading
		/// 2: Axial shading
		/// 3: Radial shading
		/// 4: Free-form Gouraud-shaded triangle mesh
		/// 5: Lattice-form Gouraud-shaded triangle mesh
		/// 6: Coons patch mesh
		/// 7: Tensor-product patch mesh. (See <see cref="WebAlvetor.ABCpdf14.Elements.ShadingElement">ShadingElement</see> for more information).
		/// </summary>
		public int? EntryShadingType {
			// Null when the entry is absent. Setting null goes through SetNum with a null value.
			get {return 
				GetNum(am.bkj(1513009554));
			}
			set {
				SetNum(am.bkj(1513009554), value);
			}
		}

		/// <summary>
		/// ColorSpace: The color space in which color values shall be expressed. This may be any device, CIE-based or special color space, except a Pattern space.
		/// </summary>
		public ColorSpaceElement EntryColorSpace {
			// Re-reads the entry on every call, using the colour-space factory to choose the
			// concrete subtype, and caches the result.
			get {return 
				mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
			}
			set {
				mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		/// <summary>
		/// Background: (Optional; shading types 1–3 only) An array of color components appropriate to the color space, specifying a single background color value. If present, this color shall be used, before any painting operation involving the shading, to fill those portions of the area to be painted that are outside the domain or the function’s domain, for a Type 1 function (see below). (There are some cases where the use of the background color is not exactly as described here; see 8.7.4.4.3, <see cref="P:WebAlvetor.ABCpdf14.ObjectExtensions.EntryPatternType">PatternType</see> 2, "Shading patterns" for further discussion.)
		/// </summary>
		public IList<double> EntryBackground {
			// Read only once and then cached until ClearCache or the setter replaces it.
			get {
				if(mEntryBackground == null)
					mEntryBackground = GetAtomicArrayElement<double>(am.bkj(1512992560), false, AtomicTypes.Numbers);
				return mEntryBackground;
			}
			set {
				// The current cached wrapper is passed in so the setter can work from it when it
				// writes the new values.
				mEntryBackground = SetAtomicArrayElement<double>(am.bkj(1512992560), AtomicTypes.Numbers, mEntryBackground, value);
			}
		}

		/// <summary>
		/// BBox: (Optional) An array of four numbers giving the left, bottom, right, and top coordinates, respectively, of the shading’s bounding box. The coordinates shall be interpreted in the shading’s target coordinate space. If present, this bounding box shall be applied as a temporary clipping boundary, in addition to the current clip, when the shading operator is applied.
		/// </summary>
		public RectangleElement EntryBBox {
			// Cached after the first non-null read. A null result is looked up again on the next
			// call.
			get {
				if(mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>(am.bkj(1512977165), false, null);
				return mEntryBBox;
			}
			set {
				mEntryBBox = SetElement<RectangleElement>(am.bkj(1512977165), false, null, value);
			}
		}

		/// <summary>
		/// AntiAlias: (Optional) A flag (ABCpdf.Elements.Bool) indicating whether to filter the shading function to prevent aliasing artifacts. The shading operators sample shading functions at a rate determined by the resolution of the output device. Aliasing can occur if the function is not smoothly varying or has a high-frequency component. Anti-aliasing should be used when necessary to avoid such artifacts, at the expense of speed.
		/// </summary>
		public bool? EntryAntiAlias {
			get {return 
				GetBool(am.bkj(1513020758));
			}
			set {
				SetBool(am.bkj(1513020758), value);
			}
		}
		
		/// <summary>
		/// Resets every cached wrapper so that later reads reflect the dictionary as it now is.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryColorSpace = null;
			this.mEntryBackground = null;
			this.mEntryBBox = null;
		}
	}
}
