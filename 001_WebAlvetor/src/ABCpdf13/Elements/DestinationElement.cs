/*
 * Wraps a PDF destination array and reads, writes and validates its parts by position: index 0
 * holds the target, index 1 the fit type name, and indices 2 to 5 up to four numbers. SetTarget
 * rebuilds the whole array from a page and a DestinationType, while the Entry properties read or
 * change single slots in place. The target is cached in mEntryTarget, so SetTarget and ClearCache
 * both drop it and the next EntryTarget read goes back to the array. The static GetDestinationType
 * overloads narrow an atom step by step: to an array, then its resolved second element as a name,
 * then that name's text, which is mapped to a DestinationType.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {

	public class DestinationElement : Element {

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTarget;

					    public DestinationElement()
					        : base() {
					    }

		public DestinationElement(Atom atom, IndirectObject host) : this() {
			// Throws when Assign rejects the pair, for example when the atom is a dictionary
			// rather than an array.
			if (!Assign(atom, host)) throw new ArgumentException((am.bkj(1512992882)));
		}

		public DestinationElement(IndirectObject obj) : this() {
			if (!Assign(obj)) throw new ArgumentException((am.bkj(1512992830)));
		}

		/// <summary>
		/// CreationOptions.Default matches neither branch, so Indirect keeps whatever the base
		/// constructor set. The new array is created in the same host as relation.
		/// </summary>
		public DestinationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host) {
			Assign(new ArrayAtom(), host);
		}

		/// <summary>
		/// Sets the atom and host for this Destination.
		/// </summary>
		/// <param name="atom">Destination atom.</param>
		/// <param name="host">The document the atom is attached to.</param>
		/// <returns>True if the Destination was successfully created, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// base.Assign runs first. A non-array atom then makes the result false even when the
			// base accepted it.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) return;
				base.Validate(validation);
				validation.Start(am.bkj(1513011724));
				Element page = EntryTarget;
				if (page == null) validation.ReportMissingRequiredEntry();
				if (page != null) {
					// A PageObjectElement target is reported at PDF10. Any other element found at
					// index 0 is reported at PDF20.
					validation.ReportEntryVersion(am.bkj(1513011724), page is PageObjectElement ? PDFVersion.PDF10 : PDFVersion.PDF20);
					page.Validate(validation);
				}
				ValidationContext = validation;
			} catch (Exception e) {
				validation.ReportException(this, e);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <param name="page">can be null</param>
		public void SetTarget(PageObjectElement page, DestinationType type) {
			// The array and the cached target are both emptied before anything is added, so
			// nothing from an earlier destination survives. DestinationType.None therefore leaves
			// an empty array.
			ArrayAtom.Clear();
			mEntryTarget = null;
			if (type == DestinationType.None) return;
			RefAtom pageAtom = new RefAtom();
			// With a null page, the reference is still added, with its ID left at the RefAtom
			// default.
			if (page != null) pageAtom.ID = page.Object.ID;
			ArrayAtom.Add(pageAtom);
			// The name written is type.ToString(), so it is exactly the enum member's name.
			ArrayAtom.Add(new NameAtom(type.ToString()));
			switch (type) {
				// XYZ gets three zero parameters, FitR four, and the single-side fits get one, while
				// Fit and FitB get none.
				case DestinationType.XYZ:
				case DestinationType.FitR:
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					ArrayAtom.Add(new NumAtom(0));
					// Traced: XYZ gives [ref, name, 0, 0, 0], five entries. FitR runs through the
					// same three adds and gets a fourth zero, six entries.
					if (type == DestinationType.FitR) ArrayAtom.Add(new NumAtom(0));
					break;
				case DestinationType.FitH:
				case DestinationType.FitV:
				case DestinationType.FitBH:
				case DestinationType.FitBV:
					ArrayAtom.Add(new NumAtom(0));
					break;
			}
		}
		public Element EntryTarget {
			get {
				if (mEntryTarget == null) {
					// Built through DestinationTargetFactory and kept until SetTarget, ClearCache
					// or the setter replaces it.
					mEntryTarget = GetElement<Element>(0, true, ElementFactories.DestinationTargetFactory);
				}
				return mEntryTarget;
			}
			set {
				mEntryTarget = SetElement<Element>(0, true, ElementFactories.DestinationTargetFactory, value);
			}
		}
		public string EntryType {
			get {
				return GetName(ArrayAtom, 1);
			}
			set {
				SetName(ArrayAtom, 1, value);
			}
		}
		/// <summary>
		/// EntryParameter1 to EntryParameter4 map to indices 2 to 5. After SetTarget with FitH,
		/// only EntryParameter1 has a slot in the array.
		/// </summary>
		public double? EntryParameter1 {
			get {
				return GetReal(ArrayAtom, 2);
			}
			set {
				SetReal(ArrayAtom, 2, value);
			}
		}
		public double? EntryParameter2 {
			get {
				return GetReal(ArrayAtom, 3);
			}
			set {
				SetReal(ArrayAtom, 3, value);
			}
		}
		public double? EntryParameter3 {
			get {
				return GetReal(ArrayAtom, 4);
			}
			set {
				SetReal(ArrayAtom, 4, value);
			}
		}
		public double? EntryParameter4 {
			get {
				return GetReal(ArrayAtom, 5);
			}
			set {
				SetReal(ArrayAtom, 5, value);
			}
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryTarget = null;
		}

		internal static DestinationType GetDestinationType(Atom atom, IndirectObject host) {
			return atom is ArrayAtom ? GetDestinationType(atom as ArrayAtom, host) : DestinationType.None;
		}
		internal static DestinationType GetDestinationType(ArrayAtom array, IndirectObject host) {
			// The result is None when the array has fewer than two elements, or when its second
			// element does not resolve through the host to a NameAtom.
			if (array != null && array.Count >= 2) {
				Atom name = host.Resolve(array[1]);
				if (name is NameAtom) return GetDestinationType((NameAtom)name, host);
			}
			return DestinationType.None;
		}
		internal static DestinationType GetDestinationType(NameAtom atom, IndirectObject host) {
			string name = Atom.GetName(atom);
			return name != null ? GetDestinationType(name) : DestinationType.None;
		}
		internal static DestinationType GetDestinationType(string name) {
			if (!String.IsNullOrEmpty(name)) {
				// The length and one character pick at most one candidate literal, and the full
				// string comparison decides. For example, a four-character name ending in 'R' is
				// compared only with the FitR literal. Null, empty, or any other length gives
				// None.
				switch (name.Length) {
					case 3:
						switch (name[0]) {
							case 'X': if (name == (am.bkj(1513011737))) return DestinationType.XYZ; break;
							case 'F': if (name == (am.bkj(1513011735))) return DestinationType.Fit; break;
						}
						break;
					case 4:
						switch (name[3]) {
							case 'H': if (name == (am.bkj(1513012205))) return DestinationType.FitH; break;
							case 'V': if (name == (am.bkj(1513012216))) return DestinationType.FitV; break;
							case 'R': if (name == (am.bkj(1513012215))) return DestinationType.FitR; break;
							case 'B': if (name == (am.bkj(1513012162))) return DestinationType.FitB; break;
						}
						break;
					case 5:
						switch (name[4]) {
							case 'H': if (name == (am.bkj(1513012185))) return DestinationType.FitBH; break;
							case 'V': if (name == (am.bkj(1513012181))) return DestinationType.FitBV; break;
						}
						break;
				}
			}
			return DestinationType.None;
		}
	}
}
