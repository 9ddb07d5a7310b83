using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;


namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// Represents the /Process entry (of type dictionary) in a PDF DeviceN color space.
	/// </summary>
	/// <remarks>
	/// <para>Some details of this class are available in the <see href="https://open.adobe.com/external/document/scrape.dc?path=ROOT-3D/c16858990/fm/427/PDF32000_2008.pdf&page=307">Additional Technical References</see>.</para>
	/// </remarks>
	public class DeviceNProcessElement : Element {
		/// <summary>
		/// Creates an empty DeviceNProcessElement.
		/// </summary>
		public DeviceNProcessElement() : base() {}
		/// <summary>
		/// Create from existing atom and host
		/// </summary>
		/// <param name="atom">Atom to wrap</param>
		/// <param name="host">Object to host element</param>
		public DeviceNProcessElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
		}
		/// <summary>
		/// Create from existing dictionary object.
		/// </summary>
		/// <param name="obj">Object to wrap.</param>
		public DeviceNProcessElement(IndirectObject obj) : this() {
			if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
		}
		/// <summary>
		/// Create as a new copy of an existing element.
		/// </summary>
		/// <param name="relation">Element to be cloned.</param>
		/// <param name="options">Clone options.</param>
		public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// Only an explicit Direct or Indirect option changes the flag; with Default the
			// element keeps whatever the base constructor set.
			if (options == CreationOptions.Indirect) { Indirect = true; }
			if (options == CreationOptions.Direct) { Indirect = false; }
			Create(relation.Host);
		}
		/// <summary>
		/// Assign this element to existing dictionary and host.
		/// </summary>
		/// <param name="atom">Dictionary to be wrapped.</param>
		/// <param name="host">Object to host element.</param>
		/// <returns>Success.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// Assignment fails unless the wrapped atom is a dictionary, so the atom and host
			// constructor throws for any other atom type.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		/// <summary>
		/// Create a duplicate object that's hosted in the supplied document.
		/// </summary>
		/// <returns>Duplicated element.</returns>
		public override object Clone() {
			return Clone<DeviceNProcessElement>(this, Indirect);
		}
		#region Top Level Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryComponents;
		/// <summary>
		/// Gets and sets the entry as an element, where the entry's value must one of the following:
		/// <list type="bullet">
		/// <item><description>Name.</description></item>
		/// <item><description>Array.</description></item>
		/// </list>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required entry in DeviceNProcessElement.
		/// </para>
		/// </remarks>
		public ColorSpaceElement EntryColorSpace {
			get {
				// The entry is parsed only on first access and then cached, so later reads return
				// the same element until ClearCache resets the field.
				if (mEntryColorSpace == null) { mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory); }
				return mEntryColorSpace;
			}
			set { mEntryColorSpace = SetElement(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value); }
		}
		/// <summary>
		/// Gets and sets the entry as an atom, where the entry's value must one of the following:
		/// <list type="bullet">
		/// <item><description>Array of Name.</description></item>
		/// </list>
		/// </summary>
		/// <remarks>
		/// <para>
		/// Required entry in DeviceNProcessElement.
		/// </para>
		/// </remarks>
		public IList<string> EntryComponents {
			get {
				if (mEntryComponents == null) { mEntryComponents = GetAtomicArrayElement<string>(am.bkj(1513011398), false, AtomicTypes.Names); }
				return mEntryComponents;
			}
			// The current cached element is passed in so the setter can reuse or replace it, and
			// the result becomes the new cache.
			set { mEntryComponents = SetAtomicArrayElement(am.bkj(1513011398), AtomicTypes.Names, mEntryComponents, value); }
		}
		#endregion
		#region Protected
		/// <summary>
		/// Both keys are added after the base entries, so validation reports each of them when it
		/// is absent from the dictionary.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512977562), am.bkj(1513011398) });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion eVersion = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence over the versions listed here.
			if (eVersion != PDFVersion.Unknown) { return eVersion; }
			if (entry == am.bkj(1512977562)) {
				return PDFVersion.PDF10;
			} else if (entry == am.bkj(1513011398)) {
				return PDFVersion.PDF10;
			} else {
				return PDFVersion.Unknown;
			}
		}
		#endregion
		#region Validation
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				// The context is set before the entries are read, so problems found while parsing
				// them are reported against this element.
				ValidationContext = validation;
				validation.Start(am.bkj(1512977562));
				var colorSpaceElement = EntryColorSpace;
				if (colorSpaceElement == null) { validation.ReportMissingRequiredEntry(); }
				if (colorSpaceElement != null) { colorSpaceElement.Validate(validation); }
				validation.Start(am.bkj(1513011398));
				// Reading through the property fills mEntryComponents, which is why the loop below
				// can use the field when the value is not null.
				var mEntryComponentsValue = EntryComponents;
				if (mEntryComponentsValue == null) { validation.ReportMissingRequiredEntry(); }
				if (mEntryComponentsValue != null) {
					var count = mEntryComponentsValue.Count;
					try {
						mEntryComponents.ValidationContext = ValidationContext;
						// Each item is read with the context attached, so a name that fails to
						// convert is reported during validation.
						for (var i = 0; i < count; i++) {
							var current = mEntryComponentsValue[i];
						}
					} finally {
						mEntryComponents.ValidationContext = null;
					}
				}
			} catch (Exception exception) {
				validation.ReportException(this, exception);
			} finally {
				// The context is cleared and Finish is called even after an early return or
				// exception, keeping Start and Finish paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Private
		/// <summary>
		/// Clears any cached parsed entries.
		/// </summary>
		public override void ClearCache() {
			// Both cached entries are dropped, so the next access parses them again from the
			// underlying dictionary.
			base.ClearCache();
			mEntryColorSpace = null;
			mEntryComponents = null;
		}
		#endregion
	}
}
