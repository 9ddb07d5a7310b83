/*
 * Wraps a PDF dictionary as a DeviceN process element with two required entries, a color space and
 * an array of component names, which are read lazily through cached properties. Constructors
 * either bind an existing atom or indirect object, throwing when binding fails, or create a new
 * dictionary in the host of a related element. Validate checks both entries and reports any that
 * are missing. ClearCache drops the cached wrappers so the next property read fetches them from
 * the dictionary again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.SGAtoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.PDFEngine15;
#pragma warning disable 1591

namespace WebAlvetor.ABCpdf12.Elements {
	/// <summary>
	/// Represents a DeviceN process element
	/// </summary>
	public class DeviceNProcessElement : Element {
		public DeviceNProcessElement() { }

		public DeviceNProcessElement(Atom atom, IndirectObject host) : this() {
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public DeviceNProcessElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Default leaves Indirect as it is; only the Indirect or Direct option changes it, and it
		/// is set before the dictionary is created in the relation's host.
		/// </summary>
		public DeviceNProcessElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <summary>
		/// Binding succeeds only when the base accepts it and the atom is a dictionary, so the
		/// throwing constructors reject any other kind of atom.
		/// </summary>
		public override bool Assign(Atom atom, IndirectObject host) {
			return (base.Assign(atom, host) && (Atom is DictAtom));
		}

		public override object Clone() {
			return Element.Clone<DeviceNProcessElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// These are the same two keys that the EntryColorSpace and EntryComponents properties
			// read.
			entries.AddRange(new string[] { am.bkj(1512977562), am.bkj(1513011398) });
		}

		public override PDFVersion GetEntryVersion(string entry) {
			var result = base.GetEntryVersion(entry);
			// Base version wins when it is higher than PDF10; both entries here need only PDF10,
			// so any other version except None comes from the base class.
			if (result != PDFVersion.PDF10 && result != PDFVersion.None) return result;
			// Reached only when the base gives PDF10 or None; the two known keys become PDF10, and
			// any other key keeps the base result, so an unknown key with None stays None.
			if (entry == am.bkj(1512977562)) { result = PDFVersion.PDF10; }
			else if (entry == am.bkj(1513011398)) { result = PDFVersion.PDF10; }
			return result;
		}

		public override void Validate(Validation validation) {
			try {
				// Returning here still runs the finally block, so Finish is called.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Cleared in the finally block so the context does not outlive this call.
				ValidationContext = validation;

				//check Entry ColorSpace
				validation.Start(am.bkj(1512977562));
				var v_ColorSpace = EntryColorSpace;
				// A missing entry is reported but does not stop the check of the next entry.
				if (v_ColorSpace == null) validation.ReportMissingRequiredEntry();
				if (v_ColorSpace != null) v_ColorSpace.Validate(validation);

				//check Entry Components
				validation.Start(am.bkj(1513011398));
				var v_Components = EntryComponents;
				if (v_Components == null) validation.ReportMissingRequiredEntry();
				if (v_Components != null) {
					int n = v_Components.Count;
					try {
						// The array shares this element's context only during the loop, and the
						// finally block resets it even if reading an item throws.
						mEntryComponents.ValidationContext = ValidationContext;
						for (int i = 0; i < n; ++i) {
							var o_Components = v_Components[i];
						}
					} finally {
						mEntryComponents.ValidationContext = null;
					}
				}
			} catch (Exception ex) {
				// Any exception from these steps is reported against this element instead of
				// propagating.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ColorSpaceElement mEntryColorSpace;
		public ColorSpaceElement EntryColorSpace {
			get {
				// Cached after the first read; a null result leaves the field null, so the next
				// read looks up the key again.
				if (mEntryColorSpace == null)
					mEntryColorSpace = GetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set {
				mEntryColorSpace = SetElement<ColorSpaceElement>(am.bkj(1512977562), false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryComponents;
		public IList<string> EntryComponents {
			get {
				if (mEntryComponents == null)
					mEntryComponents = GetAtomicArrayElement<string>(am.bkj(1513011398), false, AtomicTypes.Names);
				return mEntryComponents;
			}
			set {
				// The current cached wrapper is passed in, and whatever the call returns replaces
				// the cache.
				mEntryComponents = SetAtomicArrayElement<string>(am.bkj(1513011398), AtomicTypes.Names, mEntryComponents, value);
			}
		}

		public override void ClearCache() {
			base.ClearCache();
			mEntryColorSpace = null;
			mEntryComponents = null;
		}
	}
}
#pragma warning restore 1591
