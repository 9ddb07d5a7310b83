/*
 * Wraps a destination stored as an array atom, with the target at index 0, the fit type name at
 * index 1 and numeric parameters at indexes 2 to 5. SetTarget rebuilds the whole array, while the
 * Entry properties read and write single slots. The target element is cached until SetTarget or
 * ClearCache drops it. The static GetDestinationType overloads narrow an atom step by step to an
 * array, then its second item, a name and a string, returning None at any step that does not fit.
 */
using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements {
	public class DestinationElement : Element {
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryTarget;
		public DestinationElement() { }
		/// <summary>
		/// Assign rejects any atom that is not an array, so such an atom makes this constructor
		/// throw.
		/// </summary>
		public DestinationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }
		public DestinationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }
		public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		protected override void Create(IndirectObject host) { Assign(new ArrayAtom(), host); }
		public override bool Assign(Atom atom, IndirectObject host) { return base.Assign(atom, host) && (Atom is ArrayAtom); }
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				validation.Start(am.bkj(1513011724));
				Element target = EntryTarget;
				if (target == null) validation.ReportMissingRequiredEntry();
				if (target != null) {
					// A page target is reported as allowed from PDF 1.0, and any other kind of
					// target as needing PDF 2.0.
					validation.ReportEntryVersion(am.bkj(1513011724), target is PageObjectElement ? PDFVersion.PDF10 : PDFVersion.PDF20);
					target.Validate(validation);
				}
				ValidationContext = validation;
			}
			catch (Exception e) { validation.ReportException(this, e); }
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public void SetTarget(PageObjectElement page, DestinationType type) {
			// Clearing first means parameters from an earlier type never survive. With None the
			// destination is left as an empty array.
			ArrayAtom.Clear();
			mEntryTarget = null;
			if (type == DestinationType.None) return;
			RefAtom pageatom = new RefAtom();
			// With a null page the reference keeps the ID a new RefAtom starts with.
			if (page != null) pageatom.ID = page.Object.ID;
			ArrayAtom.Add(pageatom);
			// The name is the enum member's own spelling, so SetTarget(page, DestinationType.FitH)
			// gives the array [page ref, FitH, 0].
			ArrayAtom.Add(new NameAtom(type.ToString()));
			switch (type) {
				// XYZ gets three zeros and FitR gets four, one for each of its parameters.
				case DestinationType.XYZ:
				case DestinationType.FitR:
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					if (type == DestinationType.FitR) ArrayAtom.Add(new NumAtom(0));
					break;
				case DestinationType.FitH:
				case DestinationType.FitV:
				case DestinationType.FitBH:
				case DestinationType.FitBV:
					ArrayAtom.Add(new NumAtom(0));
					break;
				// Fit, FitB and any other type get no parameters after the name.
				default: break;
			}
		}
		public Element EntryTarget {
			get {
				if (mEntryTarget == null) mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
				return mEntryTarget;
			}
			set { mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value); }
		}
		public string EntryType {
			get { return GetName(ArrayAtom, 1); }
			set { SetName(ArrayAtom, 1, value); }
		}
		/// <summary>
		/// Indexes 2 to 5 line up with the zeros SetTarget writes, so for XYZ parameters 1 to 3
		/// exist and parameter 4 does not.
		/// </summary>
		public double? EntryParameter1 {
			get { return GetReal(ArrayAtom, 2); }
			set { SetReal(ArrayAtom, 2, value); }
		}
		public double? EntryParameter2 {
			get { return GetReal(ArrayAtom, 3); }
			set { SetReal(ArrayAtom, 3, value); }
		}
		public double? EntryParameter3 {
			get { return GetReal(ArrayAtom, 4); }
			set { SetReal(ArrayAtom, 4, value); }
		}
		public double? EntryParameter4 {
			get { return GetReal(ArrayAtom, 5); }
			set { SetReal(ArrayAtom, 5, value); }
		}
		public override void ClearCache() {
			base.ClearCache();
			// Dropping the cached target makes the next EntryTarget read rebuild it from index 0.
			mEntryTarget = null;
		}
		internal static DestinationType GetDestinationType(Atom atom, IndirectObject host) {
			if (atom is ArrayAtom) return GetDestinationType(atom as ArrayAtom, host);
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host) {
			if (array != null && array.Count >= 2) {
				// The second item is resolved through the host so an indirect reference to the
				// name is followed. Arrays with fewer than two items give None.
				Atom atom = host.Resolve(array[1]);
				if (atom is NameAtom) return GetDestinationType((NameAtom)atom, host);
			}
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host) {
			string name = Atom.GetName(atom);
			if (name != null) return GetDestinationType(name);
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(string name) {
			if (!string.IsNullOrEmpty(name)) {
				if (name == am.bkj(1513011737)) return DestinationType.XYZ;
				if (name == am.bkj(1513011735)) return DestinationType.Fit;
				if (name == am.bkj(1513012205)) return DestinationType.FitH;
				if (name == am.bkj(1513012216)) return DestinationType.FitV;
				if (name == am.bkj(1513012215)) return DestinationType.FitR;
				if (name == am.bkj(1513012162)) return DestinationType.FitB;
				if (name == am.bkj(1513012185)) return DestinationType.FitBH;
				if (name == am.bkj(1513012181)) return DestinationType.FitBV;
				// Any other name maps to None, as an empty or null one does below.
				return DestinationType.None;
			}
			return DestinationType.None;
		}
	}
}
