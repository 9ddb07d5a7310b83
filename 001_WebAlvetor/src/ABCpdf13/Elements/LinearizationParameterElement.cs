/*
 * Wraps a linearization parameter dictionary as typed entries and checks for its required entries.
 * Only a dictionary atom is accepted through Assign(Atom, IndirectObject). The H array is cached
 * in a field until a setter replaces it or ClearCache drops it. Every other entry is read from and
 * written to the dictionary on each access. Validate reports each missing required entry in turn,
 * after calling validation.Start for that name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using am = WebAlvetor.ABCpdf13.Objects.Names;

namespace WebAlvetor.ABCpdf13.Elements {
	public class LinearizationParameterElement : Element {
		#region Constructors
		public LinearizationParameterElement() : base() { }
		public LinearizationParameterElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) { throw new ArgumentException(Names.NotSupported); } }
		public LinearizationParameterElement(IndirectObject obj) : this() { if (!Assign(obj)) { throw new ArgumentException(Names.NotSupported); } }

		/// <summary>
		/// Default leaves Indirect as the base class sets it; only Indirect and Direct change it.
		/// </summary>
		public LinearizationParameterElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) { Indirect = true; } if (options == CreationOptions.Direct) { Indirect = false; } Create(relation.Host); }
		#endregion

		#region Assign
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base must assign successfully and the stored atom must be a dictionary, so an
			// atom of any other kind makes the constructors above throw.
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}
		#endregion

		#region Clone
		public override object Clone() { return Element.Clone<LinearizationParameterElement>(this, Indirect); }
		#endregion

		#region Normalize
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// P is absent from this list, so it is the one optional entry the class reads.
			entries.AddRange(new string[] { am.Linearized, am.L, am.H, am.O, am.E, am.N, am.T });
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) { return version; }
			switch (entry) {
				// Every entry handled here resolves to PDF12 unless the base class already knows
				// it.
				case Names.Linearized: return PDFVersion.PDF12;
				case Names.L: return PDFVersion.PDF12;
				case Names.H: return PDFVersion.PDF12;
				case Names.O: return PDFVersion.PDF12;
				case Names.E: return PDFVersion.PDF12;
				case Names.N: return PDFVersion.PDF12;
				case Names.T: return PDFVersion.PDF12;
				case Names.P: return PDFVersion.PDF12;
			}
			return version;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) { return; }
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Names.Linearized);
				// Linearized is read as a real number, unlike the other scalar entries, which are
				// read as integers.
				if (EntryLinearized == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.L);
				if (EntryL == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.H);
				IList<int> vH = EntryH;
				if (vH == null) { validation.ReportMissingRequiredEntry(); }
				if (vH != null) {
					// Unlike L in a line annotation, H has no required length here; only its
					// presence is checked.
					int countH = vH.Count;
					try {
						mEntryH.ValidationContext = ValidationContext;
						for (int i = 0; i < countH; i++) {
							int v = vH[i];
						}
					} finally { mEntryH.ValidationContext = null; }
				}
				validation.Start(Names.O);
				if (EntryO == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.E);
				if (EntryE == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.N);
				if (EntryN == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.T);
				if (EntryT == null) { validation.ReportMissingRequiredEntry(); }
				validation.Start(Names.P);
				// P is optional and has no range, so it is only read.
				int? vP = EntryP;
			} catch (Exception ex) { validation.ReportException(this, ex); } finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion

		#region Linearized
		public double? EntryLinearized {
			get { return GetReal(am.Linearized); }
			set { SetReal(am.Linearized, value); }
		}
		#endregion
		#region L
		public int? EntryL {
			get { return GetNum(am.L); }
			set { SetNum(am.L, value); }
		}
		#endregion
		#region H
		public IList<int> EntryH {
			get {
				// A null result leaves the field unset, so the dictionary is searched again on the
				// next read.
				if (mEntryH == null) { mEntryH = GetAtomicArrayElement<int>(am.H, false, AtomicTypes.Numbers); }
				return mEntryH;
			}
			set {
				mEntryH = SetAtomicArrayElement<int>(am.H, atomicType:AtomicTypes.Numbers, eOld:mEntryH, value);
			}
		}
		#endregion
		#region O
		public int? EntryO {
			get { return GetNum(am.O); }
			set { SetNum(am.O, value); }
		}
		#endregion
		#region E
		public int? EntryE {
			get { return GetNum(am.E); }
			set { SetNum(am.E, value); }
		}
		#endregion
		#region N
		public int? EntryN {
			get { return GetNum(am.N); }
			set { SetNum(am.N, value); }
		}
		#endregion
		#region T
		public int? EntryT {
			get { return GetNum(am.T); }
			set { SetNum(am.T, value); }
		}
		#endregion
		#region P
		public int? EntryP {
			get { return GetNum(am.P); }
			set { SetNum(am.P, value); }
		}
		#endregion
		#region Variables
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		#endregion
		#region ClearCache
		public override void ClearCache() {
			base.ClearCache();
			// Clearing the cached H wrapper makes the next EntryH read rebuild it from the
			// dictionary.
			mEntryH = null;
		}
		#endregion
	}
}
