/*
 * Wraps a 3D projection dictionary so its entries can be read, written and checked. Each Entry
 * property reads or writes one dictionary key through the base class's typed helpers. The PS entry
 * can hold either a number or a name, so it is wrapped in a cached Element that ClearCache drops.
 * Validate walks the keys in a fixed order and calls Start before reading each one, so any report
 * is tied to that key.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Elements {

	/// <summary>
	///		3D projection dictionary.
	/// </summary>
	public class ProjectionElement : Element {

		#region Fields
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryPS;
		#endregion

		public ProjectionElement() {}

		public ProjectionElement(Atoms.Atom atom, Objects.IndirectObject host) : this() {
			if (!Assign(atom, host)) {
				throw new System.ArgumentException(am.bkj(1512992882));
			}
		}

		public ProjectionElement(Objects.IndirectObject obj) : this() {
			if (!Assign(obj)) {
				throw new System.ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Builds a new dictionary in the relation's host, and relation is used only for its Host.
		/// Options are compared with ==, so only exactly Indirect or Direct changes Indirect, and
		/// any other value leaves the base default.
		/// </summary>
		public ProjectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == (CreationOptions.Indirect)) Indirect = true;
			if (options == (CreationOptions.Direct)) Indirect = false;
			Create(relation.Host);
		}

		#region Methods
		override public bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			return base.Assign(atom, host) && (Atom is Atoms.DictAtom);
		}
		override public Object Clone() {
			return Clone<ProjectionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}

		/// <summary>
		/// A nonzero base result wins. Otherwise known keys map to a version and unknown keys stay
		/// at (PDFVersion)0; for example, the key EntryOB uses gives PDF17 and the key EntrySubtype
		/// uses gives PDF10.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion retValue = base.GetEntryVersion(entry);
			if (retValue != (PDFVersion)0) return retValue;
			if (entry == am.bkj(1512964490))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1512966154))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1512980394))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1512993842))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1513019856))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1512967367))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1513019822))
				retValue = PDFVersion.PDF10;
			else if (entry == am.bkj(1513019815))
				retValue = PDFVersion.PDF17;
			return retValue;
		}

		/// <summary>
		///		Check document and warn if alterations are required for PDF compliance.
		/// </summary>
		#pragma warning disable 197
		override public void Validate(Validation validation) {
			try {
				// When Start refuses, the early return still runs the finally block, so Finish is
				// called for this element either way.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512964490));
				string entrySubtype = EntrySubtype;
				// A missing subtype is reported as missing, and a present one outside the two
				// accepted names is reported as incorrect; the null check keeps a missing entry
				// from being reported twice.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				if (entrySubtype != am.bkj(1512994265) && entrySubtype != am.bkj(1512964928) && entrySubtype != null) validation.ReportIncorrectEntryValue(entrySubtype);
				validation.Start(am.bkj(1512966154));
				string cs = EntryCS;
				if (cs != am.bkj(1513019836) && cs != am.bkj(1513019786) && cs != am.bkj(1513019776) && cs != null) validation.ReportIncorrectEntryValue(cs);
				validation.Start(am.bkj(1512980394));
				var f = EntryF;
				validation.Start(am.bkj(1512993842));
				double? n = EntryN;
				// A missing N reads as null, and a lifted comparison with null is false, so only a
				// present value of zero or less is reported: N = 0 is reported, N = 2.5 is not.
				if (n <= 0) validation.ReportIncorrectEntryValue(n.ToString()); 
				validation.Start(am.bkj(1513019856));
				var fOV = EntryFOV;
				validation.Start(am.bkj(1512967367));
				Element ps = EntryPS;
				// PS may be a number or a name: a number must be greater than zero, and a name
				// must be one of four accepted names.
				if (ps != null && ps.Atom is Atoms.NumAtom) {
					double? p = (ps.Atom as Atoms.NumAtom).Real;
					if (p != null) {
						if (p <= 0) validation.ReportIncorrectEntryValue(p.ToString()); 
					}
				}
				if (ps != null && ps.Atom is Atoms.NameAtom) {
					string p = (ps.Atom as Atoms.NameAtom).Text;
					if (p != am.bkj(1512983319) && p != am.bkj(1512991810) && p != am.bkj(1513019806) && p != am.bkj(1513019796) && p != null) validation.ReportIncorrectEntryValue(p);
				}
				validation.Start(am.bkj(1513019822));
				double? oS = EntryOS;
				// Unlike N, zero passes here: OS = 0 is accepted, and only a negative value such
				// as -0.5 is reported; a missing OS is null and not reported.
				if (oS < 0) validation.ReportIncorrectEntryValue(oS.ToString()); 
				validation.Start(am.bkj(1513019815));
				string oB = EntryOB;
				// OB accepts the same four names as a PS name plus one more.
				if (oB != am.bkj(1512983319) && oB != am.bkj(1512991810) && oB != am.bkj(1513019806) && oB != am.bkj(1513019796) && oB != am.bkj(1513019746) && oB != null) validation.ReportIncorrectEntryValue(oB);
				return;
			} catch (System.Exception ex) {
				validation.ReportException(this, ex); return;
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#pragma warning restore 197
		#endregion

		#region Entries
		/// <summary>
		///		Entry with a value of Subtype.
		/// </summary>
		public string EntrySubtype {
			get { return GetName(am.bkj(1512964490)); }
			set { SetName(am.bkj(1512964490), value); }
		}

		/// <summary>
		///		Entry with a value of CS.
		/// </summary>
		public string EntryCS {
			get { return GetName(am.bkj(1512966154)); }
			set { SetName(am.bkj(1512966154), value); }
		}

		/// <summary>
		///		Entry with a value of F.
		/// </summary>
		public double? EntryF {
			get { return GetReal(am.bkj(1512980394)); }
			set { SetReal(am.bkj(1512980394), value); }
		}

		/// <summary>
		///		Entry with a value of N.
		/// </summary>
		public double? EntryN {
			get { return GetReal(am.bkj(1512993842)); }
			set { SetReal(am.bkj(1512993842), value); }
		}

		/// <summary>
		///		Entry with a value of FOV.
		/// </summary>
		public double? EntryFOV {
			get { return GetReal(am.bkj(1513019856)); }
			set { SetReal(am.bkj(1513019856), value); }
		}

		/// <summary>
		///		Entry with a value of PS.
		/// </summary>
		public Element EntryPS {
			// The stored value is resolved through Host only to test its type, while the cached
			// Element wraps the unresolved dictionary value. A value that is neither number nor
			// name leaves the cache null, so such an entry is re-read on each call and returns
			// null.
			get {
				if (mEntryPS == null) {
					Atoms.Atom o = DictAtom[am.bkj(1512967367)];
					o = Host.Resolve(o);
					if (o != null) {
						if (o is Atoms.NumAtom) {
							mEntryPS = new Element(DictAtom[am.bkj(1512967367)], Host);
						} else if (o is Atoms.NameAtom) {
							mEntryPS = new Element(DictAtom[am.bkj(1512967367)], Host);
						}
					}
				}
				return mEntryPS;
			}
			// Every non-null value is stored through SetElement with the autodetect factory and
			// the result is cached; null passes no factory and no value.
			set {
				if (value != null && value.Atom is Atoms.NumAtom) {
					mEntryPS = SetElement<Element>(am.bkj(1512967367), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null && value.Atom is Atoms.NameAtom) {
					mEntryPS = SetElement<Element>(am.bkj(1512967367), false, ElementFactories.AutodetectFactory, value);
				} else if (value != null) {
					mEntryPS = SetElement<Element>(am.bkj(1512967367), false, ElementFactories.AutodetectFactory, value);
				} else {
					mEntryPS = SetElement<Element>(am.bkj(1512967367), false, null, null);
				}
			}
		}



		/// <summary>
		///		Entry with a value of OS.
		/// </summary>
		public double? EntryOS {
			get { return GetReal(am.bkj(1513019822)); }
			set { SetReal(am.bkj(1513019822), value); }
		}

		/// <summary>
		///		Entry with a value of OB.
		/// </summary>
		public string EntryOB {
			get { return GetName(am.bkj(1513019815)); }
			set { SetName(am.bkj(1513019815), value); }
		}
		#endregion

		#region Caching
		/// <summary>
		/// Drops the cached PS wrapper so the next EntryPS read rebuilds it from the dictionary.
		/// </summary>
		override public void ClearCache() {
			base.ClearCache();
			mEntryPS = null;
		}
		#endregion
	}
}
