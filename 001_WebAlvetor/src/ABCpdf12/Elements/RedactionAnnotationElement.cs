/*
 * Binds one annotation dictionary with Subtype Redact and exposes its entries as properties:
 * QuadPoints and IC as number arrays, RO as a form XObject, and OverlayText, Repeat, DA and Q as
 * scalars. The array and RO entries are parsed lazily into protected fields that ClearCache
 * empties. Validate runs the markup-annotation checks first, then checks this class's entries in
 * order, attaching the validation context to each array only while it is read.
 */
namespace WebAlvetor.ABCpdf12.Elements {
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Security.Cryptography;
	using WebAlvetor.ABCpdf12.Objects;
	using WebAlvetor.ABCpdf12.Atoms;
	
	/// <summary>
	/// Redaction annotation built on the markup-annotation base, so the base Validate and required
	/// keys apply first.
	/// </summary>
	public class RedactionAnnotationElement : MarkupAnnotationElement
	{
		#region Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryQuadPoints;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FormXObjectElement mEntryRO;
		#endregion Entries
		public RedactionAnnotationElement()
			: base() {
			// New redaction annotations default to indirect storage. The other constructors chain
			// here, so only CreationOptions.Direct makes one direct.
			Indirect = true;
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom or host.
		/// </summary>
		public RedactionAnnotationElement(WebAlvetor.ABCpdf12.Atoms.Atom atom, WebAlvetor.ABCpdf12.Objects.IndirectObject host)
			: this() {
			if (!this.Assign(atom, host)) throw new System.ArgumentException(Element.qv.atr);
		}

		public RedactionAnnotationElement(WebAlvetor.ABCpdf12.Objects.IndirectObject obj)
			: this() {
			if (!this.Assign(obj)) throw new System.ArgumentException(Element.qv.atr);
		}

		public RedactionAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone() {
			return Element.Clone<RedactionAnnotationElement>(this, Indirect);
		}
		
		internal override void GetRequiredEntries(List<string> entries) {
			// Subtype and DA are added on top of the base requirements. Validate reports only a
			// missing Subtype, so an absent DA goes unreported here.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Subtype",
				"DA"
			});
		}
		
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion version = base.GetEntryVersion(entry);
			// Keys the base already versions keep the base answer. This switch covers only the
			// redaction keys.
			if (version != PDFVersion.None) return version;
			switch (entry) {
				case "Subtype": // NAME (REQUIRED)
				case "QuadPoints": // ARRAY
				case "IC": // ARRAY
				case "RO": // STREAM
				case "OverlayText": // STRING
				case "Repeat": // BOOLEAN
				case "DA": // STRING (REQUIRED)
				case "Q": // INTEGER
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}
		
		public override void Validate(Validation validation) {
			try {
				// Even on this early return, the finally block calls validation.Finish and resets
				// the context.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext = validation;
				#region "Subtype"
				validation.Start("Subtype");
				string Subtype = EntrySubtype;
				if (Subtype == null) validation.ReportMissingRequiredEntry();
				// A missing Subtype is reported once as missing, and a present value other than
				// Redact is reported as incorrect.
				if (Subtype != "Redact" && Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				#endregion "Subtype"
				#region "QuadPoints"
				validation.Start("QuadPoints");
				IList<double> QuadPoints = EntryQuadPoints;
				// QuadPoints has no length or value check. Each number is only read while the
				// context is attached.
				if (QuadPoints != null) {
					int QuadPointsCount = QuadPoints.Count;
					try {
						mEntryQuadPoints.ValidationContext = this.ValidationContext;
						for (int i = 0; i < QuadPointsCount; i++) {
							double valueQuadPoints = QuadPoints[i];
							//number... no validation
						}
					} finally {
						mEntryQuadPoints.ValidationContext = null;
					}
				}
				#endregion "QuadPoints"
				#region "IC"
				validation.Start("IC");
				IList<double> IC = EntryIC;
				if (IC != null) {
					int ICCount = IC.Count;
					// IC must have three components, each within 0 to 1. For example, [1 0.5 1.2]
					// passes the count check but reports 1.2, and a two-item array reports 3
					// expected and 2 found.
					if (ICCount != 3) validation.ReportIncorrectNumberOfEntries(3, ICCount);
					try {
						mEntryIC.ValidationContext = this.ValidationContext;
						for (int i = 0; i < ICCount; i++) {
							double valueIC = IC[i];
							if ((valueIC < 0)) validation.ReportIncorrectEntryValue(valueIC.ToString());
							if ((valueIC > 1)) validation.ReportIncorrectEntryValue(valueIC.ToString());
						}
					} finally {
						mEntryIC.ValidationContext = null;
					}
				}
				#endregion "IC"
				#region "RO"
				validation.Start("RO");
				FormXObjectElement RO = EntryRO;
				if (RO != null) {
					// RO must be an indirect object. One without Ref is reported but is still
					// validated on the next line.
					if ((RO.Ref == null) && (ValidationContext != null)) ValidationContext.ReportNotIndirectObject(); ;
					RO.Validate(validation);
				}
				#endregion "RO"
				#region "OverlayText"
				validation.Start("OverlayText");
				string OverlayText = EntryOverlayText;
				//OverlayText... no validation
				#endregion "OverlayText"
				#region "Repeat"
				validation.Start("Repeat");
				bool? Repeat = EntryRepeat;
				//Repeat... no validation
				#endregion "Repeat"
				#region "DA"
				validation.Start("DA");
				string DA = EntryDA;
				//DA... no validation
				#endregion "DA"
				#region "Q"
				validation.Start("Q");
				int? Q = EntryQ;
				// Q is nullable, so when it is absent both lifted comparisons are false and
				// nothing is reported. Values 0 to 2 pass, and for example 3 is reported as
				// incorrect.
				if ((Q < 0)) validation.ReportIncorrectEntryValue(Q.ToString());
				if ((Q > 2)) validation.ReportIncorrectEntryValue(Q.ToString());
				#endregion "Q"
			} catch (Exception X) {
				// Exceptions are recorded against this annotation and not rethrown, and the checks
				// after the failing entry are skipped.
				validation.ReportException(this, X);
			} finally {
                ValidationContext = null;
				validation.Finish(this);
			}
		}
		#region EntryQuadPoints
		public IList<double> EntryQuadPoints {
			get {
				if (mEntryQuadPoints == null) mEntryQuadPoints = this.GetAtomicArrayElement<double>("QuadPoints", false, AtomicTypes.Numbers);
				return mEntryQuadPoints;
			}
			set { mEntryQuadPoints = this.SetAtomicArrayElement<double>("QuadPoints", AtomicTypes.Numbers, mEntryQuadPoints, value); }
		}
		#endregion EntryQuadPoints
		#region EntryIC
		public IList<double> EntryIC {
			get {
				if (mEntryIC == null) mEntryIC = this.GetAtomicArrayElement<double>("IC", false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set { mEntryIC = this.SetAtomicArrayElement<double>("IC", AtomicTypes.Numbers, mEntryIC, value); }
		}
		#endregion EntryIC
		#region EntryRO
		public FormXObjectElement EntryRO {
			get {
				// RO is parsed once and cached, then reused until ClearCache or the setter
				// replaces it.
				if (mEntryRO == null) mEntryRO = this.GetElement<FormXObjectElement>("RO", true, null);
				return mEntryRO;
			}
			set { mEntryRO = this.SetElement<FormXObjectElement>("RO", true, null, value); }
		}
		#endregion EntryRO
		#region EntryOverlayText
		public string EntryOverlayText {
			get { return this.GetString("OverlayText"); }
			set { this.SetString("OverlayText", value); }
		}
		#endregion EntryOverlayText
		#region EntryRepeat
		public bool? EntryRepeat {
			get { return this.GetBool("Repeat"); }
			set { this.SetBool("Repeat", value); }
		}
		#endregion EntryRepeat
		#region EntryDA
		public string EntryDA {
			get { return this.GetString("DA"); }
			set { this.SetString("DA", value); }
		}
		#endregion EntryDA
		#region EntryQ
		public int? EntryQ {
			get { return this.GetNum("Q"); }
			set { this.SetNum("Q", value); }
		}
		#endregion EntryQ
		/// <summary>
		/// Only the three parsed entries are cached. The scalar entries are read fresh on every
		/// access, so they need no reset.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			this.mEntryQuadPoints = null;
			this.mEntryIC = null;
			this.mEntryRO = null;
		}
	} //class
} //nms
