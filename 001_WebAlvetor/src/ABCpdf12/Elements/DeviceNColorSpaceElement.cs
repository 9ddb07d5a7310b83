/*
 * Wraps a DeviceN color space array that holds the colorant names, the alternate color space and
 * the tint transform at indexes 1 to 3, with an optional attributes dictionary at index 4. Only
 * the names list is cached, and the other slots go through GetElement and SetElement on each
 * access. Validate requires the names, alternate space and tint transform, then validates the
 * alternate, the transform and any attributes in turn.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DeviceNColorSpaceElement : ColorSpaceElement {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private AtomicArrayElement<string> _EntryNames;
		public DeviceNColorSpaceElement() { }
		public DeviceNColorSpaceElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DeviceNColorSpaceElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DeviceNColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			// Any entry the base does not version is treated as needing PDF 1.3.
			return PDFVersion.PDF13;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512965828));
				IList<string> names = EntryNames;
				if (names == null) validation.ReportMissingRequiredEntry();
				if (names != null) for (int i = 0; i < names.Count; i++) { string name = names[i]; }
				validation.Start(am.bkj(1513012001));
				ColorSpaceElement alt = EntryAlternateColorSpace;
				if (alt == null) validation.ReportMissingRequiredEntry();
				if (alt != null) alt.Validate(validation);
				validation.Start(am.bkj(1513011983));
				FunctionElement tint = EntryTintTransform;
				if (tint == null) validation.ReportMissingRequiredEntry();
				if (tint != null) tint.Validate(validation);
				validation.Start(am.bkj(1512991627));
				DeviceNColorSpaceAttributesElement attributes = EntryAttributes;
				if (attributes != null) attributes.Validate(validation);
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public IList<string> EntryNames {
			get {
				if (_EntryNames == null) {
					// The list wraps the atom at index 1 directly and treats its items as names,
					// so edits made through it change the stored array.
					_EntryNames = new AtomicArrayElement<string>(ArrayAtom[1], Host);
					if (_EntryNames != null) _EntryNames.AtomicTypes = AtomicTypes.Names;
				}
				return _EntryNames;
			}
			set {
				// The setter keeps the existing array and replaces its contents, so a null value
				// leaves an empty names array rather than removing it.
				if (_EntryNames == null && EntryNames == null) ArrayAtom[1] = new ArrayAtom();
				if (EntryNames == null) return;
				_EntryNames.Clear();
				if (value != null) foreach (string item in value) _EntryNames.Add(item);
			}
		}
		public ColorSpaceElement EntryAlternateColorSpace { get { return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory); } set { SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value); } }
		public FunctionElement EntryTintTransform { get { return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory); } set { SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value); } }
		public DeviceNColorSpaceAttributesElement EntryAttributes {
			// Only an array longer than four atoms has an attributes slot. Otherwise null comes
			// back and index 4 is never touched.
			get { return ArrayAtom.Count > 4 ? GetElement<DeviceNColorSpaceAttributesElement>(4, false, null) : null; }
			set {
				if (value == null) {
					while (ArrayAtom.Count > 4) ArrayAtom.RemoveAt(ArrayAtom.Count - 1);
					return;
				}
				while (ArrayAtom.Count < 4) ArrayAtom.Add(new NullAtom());
				SetElement<DeviceNColorSpaceAttributesElement>(4, false, null, value);
			}
		}
	}
}
