/*
 * Reads and validates a DeviceN colour space stored as a PDF array. Index 1 holds the colorant
 * names, index 2 the alternate colour space, index 3 the tint transform function, and index 4,
 * when present, a DeviceNColorSpaceAttributesElement. Only the names list is cached, in
 * mEntryNames; the other three properties build a fresh element from the array on every get. Any
 * entry whose version the base does not know is reported as PDF13.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class DeviceNColorSpaceElement : ColorSpaceElement {
		/// <summary>
		/// Wrapper over the array at index 1, created on first read of EntryNames and reused after
		/// that.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AtomicArrayElement<string> mEntryNames;

				    public DeviceNColorSpaceElement()
				        : base() {
				    }
				    public DeviceNColorSpaceElement(Atom atom, IndirectObject host)
				        : this() {
				        if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
				    }
				    public DeviceNColorSpaceElement(IndirectObject obj)
				        : this() {
				        if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
				    }
				    public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
				        : this() {
				        if (options == CreationOptions.Indirect) {
				            Indirect = true;
				        }
				        if (options == CreationOptions.Direct) {
				            Indirect = false;
				        }
				        Create(relation.Host);
				    }

	
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;
			// Every entry the base reports as Unknown comes back as PDF13.
			return PDFVersion.PDF13;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start((am.bkj(1512965828)));
				IList<string> EntryNames = this.EntryNames;
				// Names, alternate colour space and tint transform are each reported when missing.
				// The attributes entry is optional and is validated only when present.
				if (EntryNames == null) validation.ReportMissingRequiredEntry();
				if (EntryNames != null) {
					int n = EntryNames.Count;
					for (int i = 0; i < n; i++) {
						var a = EntryNames[i];
					}
				}
				validation.Start((am.bkj(1513012001)));
				var EntryAlternateColorSpace = this.EntryAlternateColorSpace;
				if (EntryAlternateColorSpace == null) validation.ReportMissingRequiredEntry();
				if (EntryAlternateColorSpace != null) {
					EntryAlternateColorSpace.Validate(validation);
				}
				validation.Start((am.bkj(1513011983)));
				var EntryTintTransform = this.EntryTintTransform;
				if (EntryTintTransform == null) validation.ReportMissingRequiredEntry();
				if (EntryTintTransform != null) {
					EntryTintTransform.Validate(validation);
				}
				validation.Start((am.bkj(1512991627)));
				var EntryAttributes = this.EntryAttributes;
				if (EntryAttributes != null) {
					EntryAttributes.Validate(validation);
				}
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public IList<string> EntryNames {
			get {
				if (mEntryNames == null) {
					// The wrapper views the atom at index 1 within this host, and
					// AtomicTypes.Names marks its items as names.
					mEntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
					if (mEntryNames != null) mEntryNames.AtomicTypes = AtomicTypes.Names;
				}
				return mEntryNames;
			}
			set {
				// An empty array is placed at index 1 only when nothing is cached and the getter
				// yields no list.
				if (mEntryNames == null && EntryNames == null) ArrayAtom[1] = new ArrayAtom();
				if (EntryNames == null) return;
				// An existing list is edited in place: it is cleared, then refilled in value's
				// order. A null value therefore leaves an empty names array.
				mEntryNames.Clear();
				if (value != null) {
					foreach (var v in value) {
						mEntryNames.Add(v);
					}
				}
			}
		}
		public ColorSpaceElement EntryAlternateColorSpace {
			get {
				return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
			}
			set {
				SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		public FunctionElement EntryTintTransform {
			get {
				// Built through AutodetectFactory on every read, with no cache.
				return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
			}
			set {
				SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
			}
		}
		public DeviceNColorSpaceAttributesElement EntryAttributes {
			get {
				// An array of four or fewer elements has no attributes, so null is returned
				// without reading index 4.
				if (ArrayAtom.Count <= 4) return null;
				return GetElement<DeviceNColorSpaceAttributesElement>(4, false);
			}
			set {
				if (value != null) {
					// Padding with NullAtom keeps the earlier slots in place. For example, a
					// three-element array gets one NullAtom at index 3 before the attributes are
					// set at index 4.
					while (ArrayAtom.Count < 4) {
						ArrayAtom.Add(new NullAtom());
					}
					SetElement<DeviceNColorSpaceAttributesElement>(4, false, value);
				} else {
					// Clearing the attributes trims the array back to its four required elements.
					while (ArrayAtom.Count > 4) {
						// Example: a six-element array loses index 5 and then index 4, ending with
						// four elements.
						ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
					}
				}
			}
		}
	}
}
