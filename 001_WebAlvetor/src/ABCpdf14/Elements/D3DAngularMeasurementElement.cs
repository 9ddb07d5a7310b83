/*
 * Wraps a measurement dictionary whose Subtype must be Angular, adding typed accessors for its
 * number arrays, strings, reals, flag and an annotation reference on top of D3DMeasurementElement.
 * The nine array entries and S are cached in wrapper fields on their first read, and ClearCache
 * drops them. The other entries are read from the dictionary on every access. GetRequiredEntries
 * and GetEntryVersion add this type's keys to what the base class reports. Validate checks
 * presence, allowed names, the length and range of C, and that S is indirect, recording every
 * problem in the Validation object rather than throwing.
 */
namespace WebAlvetor.ABCpdf14.Elements {
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Objects;
	//
	public class D3DAngularMeasurementElement : D3DMeasurementElement {
		/// <summary>
		/// Cached number-array wrappers, one per array entry. Validate sets and clears their
		/// ValidationContext directly, relying on the matching Entry getter having filled the field
		/// just before.
		/// </summary>
		protected AtomicArrayElement<double> mEntryAP;
		protected AtomicArrayElement<double> mEntryA1;
		protected AtomicArrayElement<double> mEntryD1;
		protected AtomicArrayElement<double> mEntryA2;
		protected AtomicArrayElement<double> mEntryD2;
		protected AtomicArrayElement<double> mEntryTP;
		protected AtomicArrayElement<double> mEntryTX;
		protected AtomicArrayElement<double> mEntryTY;
		protected AtomicArrayElement<double> mEntryC;
		/// <summary>
		/// Cached annotation element for S. Validate requires it to be stored as an indirect
		/// object.
		/// </summary>
		protected ProjectionAnnotationElement mEntryS;
		public D3DAngularMeasurementElement() : base() {
		}
		public D3DAngularMeasurementElement (Atom atom, IndirectObject host) : this() {
			if (!this.Assign (atom, host)) { throw new System.ArgumentException ("Cannot create element from atom"); }
		}
		public D3DAngularMeasurementElement(IndirectObject obj) : this() {
			if (!this.Assign (obj)) { throw new System.ArgumentException ("Cannot create element from object"); }
		}
		/// <summary>
		/// With Default, Indirect keeps whatever the base constructor set. The dictionary is
		/// created in the relation's host, so the relation must not be null.
		/// </summary>
		public D3DAngularMeasurementElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			if (options == CreationOptions.Indirect) { this.Indirect = true; }
			if (options == CreationOptions.Direct) { this.Indirect = false; }
			this.Create(relation.Host);
		}
		public override object Clone() { return Clone<D3DAngularMeasurementElement>(this, this.Indirect); }
		/// <summary>
		/// Appends this type's keys after the base class's own. Validate reports each of these keys
		/// as missing when it is absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"Subtype","AP","A1","D1","A2","D2","TP","TX","TY","V"});
		}
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// Every entry named below needs the Extension Level 3 version unless the base class
			// already reports one.
			if (entryVersion != PDFVersion.None) { return entryVersion; }
			// Entries not named here stay at None, which callers receive unchanged.
			switch (entry) {
				case "Type":
				case "Subtype":
				case "AP":
				case "A1":
				case "D1":
				case "N1":
				case "A2":
				case "D2":
				case "N2":
				case "TP":
				case "TX":
				case "TY":
				case "TS":
				case "C":
				case "V":
				case "P":
				case "UT":
				case "DR":
				case "S":
					entryVersion = PDFVersion.PDF17Extension3;
					break;
			}
			return entryVersion;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this)) { return; }
				//
				base.Validate (validation);
				//
				this.ValidationContext = validation;
				//
				validation.Start("Type");
				var Type = this.EntryType;   // optional
				// Type may be absent, but when present it must equal TypeEnum.D3DMeasure.
				if (Type != TypeEnum.D3DMeasure &&
					Type != null) { validation.ReportIncorrectEntryValue(Type); }
				//
				validation.Start("Subtype");
				var Subtype = this.EntrySubtype;   // required
				// A missing Subtype is reported only as missing, because the value check below
				// skips null.
				if (Subtype == null) { validation.ReportMissingRequiredEntry(); }
				if (Subtype != SubtypeEnum.Angular && Subtype != null) { validation.ReportIncorrectEntryValue(Subtype); }
				//
				validation.Start("AP");
				// Each required array follows the same pattern. A null array is reported as
				// missing. Otherwise every element is read once while the cached wrapper carries
				// this element's ValidationContext, and the finally block clears that context even
				// if a read throws.
				var AP = this.EntryAP;   // required
				if (AP == null) { validation.ReportMissingRequiredEntry(); }
				if (AP != null) {
					var APCount = AP.Count;
					// mEntryAP is non-null here because the EntryAP getter just stored the wrapper
					// it returned.
					try { this.mEntryAP.ValidationContext = this.ValidationContext;
						// The loop runs while i differs from the count, so an empty array runs no
						// iterations and three elements give i = 0, 1, 2.
						for (var i = 0 ; i != APCount ; i++) {
							var APv = AP[i];
						}
					} finally { this.mEntryAP.ValidationContext = null; }
				}
				//
				validation.Start("A1");
				var A1 = this.EntryA1;   // required
				if (A1 == null) { validation.ReportMissingRequiredEntry(); }
				if (A1 != null) {
					var A1Count = A1.Count;
					try { this.mEntryA1.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != A1Count ; i++) {
							var A1v = A1[i];
						}
					} finally { this.mEntryA1.ValidationContext = null; }
				}
				//
				validation.Start("D1");
				var D1 = this.EntryD1;   // required
				if (D1 == null) { validation.ReportMissingRequiredEntry(); }
				if (D1 != null) {
					var D1Count = D1.Count;
					try { this.mEntryD1.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != D1Count ; i++) {
							var D1v = D1[i];
						}
					} finally { this.mEntryD1.ValidationContext = null; }
				}
				//
				validation.Start("N1");
				var N1 = this.EntryN1;   // optional
				//
				validation.Start("A2");
				var A2 = this.EntryA2;   // required
				if (A2 == null) { validation.ReportMissingRequiredEntry(); }
				if (A2 != null) {
					var A2Count = A2.Count;
					try { this.mEntryA2.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != A2Count ; i++) {
							var A2v = A2[i];
						}
					} finally { this.mEntryA2.ValidationContext = null; }
				}
				//
				validation.Start("D2");
				var D2 = this.EntryD2;   // required
				if (D2 == null) { validation.ReportMissingRequiredEntry(); }
				if (D2 != null) {
					var D2Count = D2.Count;
					try { this.mEntryD2.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != D2Count ; i++) {
							var D2v = D2[i];
						}
					} finally { this.mEntryD2.ValidationContext = null; }
				}
				//
				validation.Start("N2");
				var N2 = this.EntryN2;   // optional
				//
				validation.Start("TP");
				var TP = this.EntryTP;   // required
				if (TP == null) { validation.ReportMissingRequiredEntry(); }
				if (TP != null) {
					var TPCount = TP.Count;
					try { this.mEntryTP.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != TPCount ; i++) {
							var TPv = TP[i];
						}
					} finally { this.mEntryTP.ValidationContext = null; }
				}
				//
				validation.Start("TX");
				var TX = this.EntryTX;   // required
				if (TX == null) { validation.ReportMissingRequiredEntry(); }
				if (TX != null) {
					var TXCount = TX.Count;
					try { this.mEntryTX.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != TXCount ; i++) {
							var TXv = TX[i];
						}
					} finally { this.mEntryTX.ValidationContext = null; }
				}
				//
				validation.Start("TY");
				var TY = this.EntryTY;   // required
				if (TY == null) { validation.ReportMissingRequiredEntry(); }
				if (TY != null) {
					var TYCount = TY.Count;
					try { this.mEntryTY.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != TYCount ; i++) {
							var TYv = TY[i];
						}
					} finally { this.mEntryTY.ValidationContext = null; }
				}
				//
				validation.Start("TS");
				var TS = this.EntryTS;   // optional
				//
				validation.Start("C");
				var C = this.EntryC;   // optional
				// C must hold exactly three numbers, each in the range 0 to 1. A wrong count is
				// reported, but the loop still checks every element present. For example, [0.5,
				// 1.2] reports three expected against two found, then reports 1.2 as too large.
				if (C != null) {
					var CCount = C.Count;
					if (CCount != 3) { validation.ReportIncorrectNumberOfEntries(3, CCount); }
					try { this.mEntryC.ValidationContext = this.ValidationContext;
						for (var i = 0 ; i != CCount ; i++) {
							var Cv = C[i]; // 0..1
							// The two bounds are tested separately, so -0.1 triggers only the
							// first report and 1.5 only the second.
							if (Cv < 0) { validation.ReportIncorrectEntryValue(Cv.ToString()); }
							if (Cv > 1) { validation.ReportIncorrectEntryValue(Cv.ToString()); }
						}
					} finally { this.mEntryC.ValidationContext = null; }
				}
				//
				validation.Start("V");
				var V = this.EntryV;   // required
				// V must be present, and any numeric value is accepted.
				if (V == null) { validation.ReportMissingRequiredEntry(); }
				//
				validation.Start("P");
				var P = this.EntryP;   // optional
				//
				validation.Start("UT");
				var UT = this.EntryUT;   // optional
				//
				validation.Start("DR");
				var DR = this.EntryDR;   // optional
				//
				validation.Start("S");
				var S = this.EntryS;   // optional
				if (S != null) {
					// S must be an indirect reference, so a direct S with no Ref is reported. It
					// is then validated recursively either way.
					if (S.Ref == null && this.ValidationContext != null) { this.ValidationContext.ReportNotIndirectObject();  }
					S.Validate(validation);
				}
				//
			} catch (Exception e) {
				// Exceptions from any entry read are reported against this element instead of
				// propagating to the caller.
				validation.ReportException(this, e);
			} finally {
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}
		public IList<double> EntryAP {
			// Builds the wrapper from the dictionary only on the first read. The setter replaces
			// the cache with the wrapper SetAtomicArrayElement returns, given the old one.
			get{ if (this.mEntryAP == null) { this.mEntryAP = this.GetAtomicArrayElement<double>("AP",false,AtomicTypes.Numbers); }; return this.mEntryAP; }
			set{ this.mEntryAP = this.SetAtomicArrayElement<double>("AP", AtomicTypes.Numbers, this.mEntryAP, value); }
		}
		public IList<double> EntryA1 {
			get{ if (this.mEntryA1 == null) { this.mEntryA1 = this.GetAtomicArrayElement<double>("A1",false,AtomicTypes.Numbers); }; return this.mEntryA1; }
			set{ this.mEntryA1 = this.SetAtomicArrayElement<double>("A1", AtomicTypes.Numbers, this.mEntryA1, value); }
		}
		public IList<double> EntryD1 {
			get{ if (this.mEntryD1 == null) { this.mEntryD1 = this.GetAtomicArrayElement<double>("D1",false,AtomicTypes.Numbers); }; return this.mEntryD1; }
			set{ this.mEntryD1 = this.SetAtomicArrayElement<double>("D1", AtomicTypes.Numbers, this.mEntryD1, value); }
		}
		public string EntryN1 {
			get{ return this.GetString("N1"); }
			set{ this.SetString("N1", value); }
		}
		public IList<double> EntryA2 {
			get{ if (this.mEntryA2 == null) { this.mEntryA2 = this.GetAtomicArrayElement<double>("A2",false,AtomicTypes.Numbers); }; return this.mEntryA2; }
			set{ this.mEntryA2 = this.SetAtomicArrayElement<double>("A2", AtomicTypes.Numbers, this.mEntryA2, value); }
		}
		public IList<double> EntryD2 {
			get{ if (this.mEntryD2 == null) { this.mEntryD2 = this.GetAtomicArrayElement<double>("D2",false,AtomicTypes.Numbers); }; return this.mEntryD2; }
			set{ this.mEntryD2 = this.SetAtomicArrayElement<double>("D2", AtomicTypes.Numbers, this.mEntryD2, value); }
		}
		public string EntryN2 {
			get{ return this.GetString("N2"); }
			set{ this.SetString("N2", value); }
		}
		public IList<double> EntryTP {
			get{ if (this.mEntryTP == null) { this.mEntryTP = this.GetAtomicArrayElement<double>("TP",false,AtomicTypes.Numbers); }; return this.mEntryTP; }
			set{ this.mEntryTP = this.SetAtomicArrayElement<double>("TP", AtomicTypes.Numbers, this.mEntryTP, value); }
		}
		public IList<double> EntryTX {
			get{ if (this.mEntryTX == null) { this.mEntryTX = this.GetAtomicArrayElement<double>("TX",false,AtomicTypes.Numbers); }; return this.mEntryTX; }
			set{ this.mEntryTX = this.SetAtomicArrayElement<double>("TX", AtomicTypes.Numbers, this.mEntryTX, value); }
		}
		public IList<double> EntryTY {
			get{ if (this.mEntryTY == null) { this.mEntryTY = this.GetAtomicArrayElement<double>("TY",false,AtomicTypes.Numbers); }; return this.mEntryTY; }
			set{ this.mEntryTY = this.SetAtomicArrayElement<double>("TY", AtomicTypes.Numbers, this.mEntryTY, value); }
		}
		public double? EntryTS {
			// TS, V, P, UT, DR, N1 and N2 are not cached and go to the dictionary on each get or
			// set.
			get{ return this.GetReal("TS"); }
			set{ this.SetReal("TS", value); }
		}
		public IList<double> EntryC {
			get{ if (this.mEntryC == null) { this.mEntryC = this.GetAtomicArrayElement<double>("C",false,AtomicTypes.Numbers); }; return this.mEntryC; }
			set{ this.mEntryC = this.SetAtomicArrayElement<double>("C", AtomicTypes.Numbers, this.mEntryC, value); }
		}
		public double? EntryV {
			get{ return this.GetReal("V"); }
			set{ this.SetReal("V", value); }
		}
		public int? EntryP {
			get{ return this.GetNum("P"); }
			set{ this.SetNum("P", value); }
		}
		public string EntryUT {
			get{ return this.GetString("UT"); }
			set{ this.SetString("UT", value); }
		}
		public bool? EntryDR {
			get{ return this.GetBool("DR"); }
			set{ this.SetBool("DR", value); }
		}
		public ProjectionAnnotationElement EntryS {
			// Lazily caches the annotation element. The setter stores the element SetElement
			// returns, passing true as the second argument just as the getter does.
			get{ if (this.mEntryS == null) { this.mEntryS = this.GetElement<ProjectionAnnotationElement>("S", true, null); }; return this.mEntryS; }
			set{ this.mEntryS = this.SetElement<ProjectionAnnotationElement>("S", true, null, value); }
		}
		/// <summary>
		/// Drops every cached wrapper so the next getter reads rebuild from the dictionary. Any new
		/// cached field needs resetting here too.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryAP = null;
			this.mEntryA1 = null;
			this.mEntryD1 = null;
			this.mEntryA2 = null;
			this.mEntryD2 = null;
			this.mEntryTP = null;
			this.mEntryTX = null;
			this.mEntryTY = null;
			this.mEntryC = null;
			this.mEntryS = null;
		}
	}
}
