/*
 * Wraps a PDF dictionary holding Type, Cert, CRL, OCSP, TU and TS entries, giving typed access to
 * them, reporting the PDF version for each key, and checking the dictionary when validated.
 * Construction binds the element to a dictionary atom through Assign, or creates a new object in a
 * related element's host. The three array entries and the TS stream are cached in protected fields
 * on first read, and ClearCache discards them. Validate visits the keys in a fixed order, calling
 * validation.Start before each one, and lends its ValidationContext to each cached array while
 * that array's members are validated.
 */
namespace WebAlvetor.ABCpdf13.Elements {
	using System;
	using System.Collections.Generic;

	using WebAlvetor.ABCpdf13.Objects;
	using WebAlvetor.ABCpdf13.Atoms;

	/// <summary>
	/// Represents a VRI element.
	/// </summary>
	public class SignatureValidationRelatedInformationElement : Element {
		#region Construction

		/// <summary>
		/// VRIElement()
		/// </summary>
		public SignatureValidationRelatedInformationElement() { }

		/// <summary>
		/// VRIElement(atom, host)
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host)
			: this() {
			// Assign is the override below, so this fails both when the base rejects the atom and
			// when the atom is not a dictionary; either case becomes an ArgumentException.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// VRIElement(obj)
		/// </summary>
		/// <param name="obj">indirect object</param>
		public SignatureValidationRelatedInformationElement(IndirectObject obj)
			: this() {
			// Binding to a whole indirect object goes through Assign(obj), and a false result
			// aborts construction with an ArgumentException.
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// VRIElement()
		/// </summary>
		public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
			// Only the explicit Indirect and Direct options change the flag; Default leaves
			// Indirect as the base set it. Create then builds the new object in the relation's
			// host, so a null relation throws a NullReferenceException here.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;

			Create(relation.Host);
		}

		#endregion

		#region Operations

		/// <summary>
		/// Assigns an atom to this element.
		/// Ensures the atom has the appropriate type.
		/// </summary>
		/// <param name="atom">atom</param>
		/// <param name="host">host</param>
		public override Boolean Assign(Atom atom, IndirectObject host) {
			// The type test reads the Atom property that the base call has just bound, and the
			// short-circuit skips the test when base binding fails, so the two operands must stay
			// in this order.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone()
		/// </summary>
		public override object Clone() {
			// Passes the concrete type and the current Indirect flag to the generic clone helper.
			return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
		}

		/// <summary>
		/// GetRequiredEntries(entries)
		/// </summary>
		/// <param name="entries">entries</param>
		internal override void GetRequiredEntries(List<String> entries) {
			base.GetRequiredEntries(entries);
			// The CRL and OCSP keys are optional, so nothing is added to what the base requires.
		}

		/// <summary>
		/// GetEntryVersion(entry)
		/// </summary>
		/// <param name="entry">entry</param>
		public override PDFVersion GetEntryVersion(String entry) {
			// The base answer takes priority. Only keys that the base reports as Unknown are
			// matched against the six local keys, all of which map to PDF 2.0. For example, "Cert"
			// yields PDF20, while a key outside the list stays Unknown.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown) return version;

			// VRI
			if (entry == am.bkj(1512978064)) version = PDFVersion.PDF20; // Type
			else if (entry == am.bkj(1513010317)) version = PDFVersion.PDF20; // Cert
			else if (entry == am.bkj(1513018202)) version = PDFVersion.PDF20; // CRL
			else if (entry == am.bkj(1513018192)) version = PDFVersion.PDF20; // OCSP
			else if (entry == am.bkj(1513011918)) version = PDFVersion.PDF20; // TU
			else if (entry == am.bkj(1512998790)) version = PDFVersion.PDF20; // TS

			return version;
		}

		/// <summary>
		/// Validate(validation)
		/// </summary>
		/// <param name="validation">validation</param>
		public override void Validate(Validation validation) {
			try {
				// A return here still runs the finally block, so ValidationContext is cleared and
				// Finish is called for every Start(this), whether validation completes, declines
				// or throws.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// The context is held only while the checks run, and the finally block resets it
				// to null so a later call never sees a stale context.
				ValidationContext = validation;

				// Type is optional. A missing value passes, and only a present name that differs
				// from the single accepted name is reported, with that name as the value.
				validation.Start(am.bkj(1512978064));
				var type = EntryType;
				if (type != am.bkj(1513012846) && type != null) validation.ReportIncorrectEntryValue(type);

				validation.Start(am.bkj(1513010317));
				var cert = EntryCert;
				if (cert != null) {
					// Reading EntryCert filled mEntryCert, so mEntryCert is non-null here and is
					// the same array. It borrows the context while its members are validated, and
					// the finally block clears it even if a member throws. Null members are
					// skipped.
					int key_cert = cert.Count;
					try {
						mEntryCert.ValidationContext = ValidationContext;
						for (int i = 0; i < key_cert; i++) {
							var cert_i = cert[i];
							if (cert_i == null) continue;
							cert_i.Validate(validation);
						}
					} finally { mEntryCert.ValidationContext = null; }
				}

				// CRL follows the same pattern as Cert: the cached array gets the context,
				// non-null members are validated, and the context is cleared in finally.
				validation.Start(am.bkj(1513018202));
				var crl = EntryCRL;
				if (crl != null) {
					int key_crl = crl.Count;
					try {
						mEntryCRL.ValidationContext = ValidationContext;
						for (int i = 0; i < key_crl; i++) {
							var crl_i = crl[i];
							if (crl_i == null) continue;
							crl_i.Validate(validation);
						}
					} finally { mEntryCRL.ValidationContext = null; }
				}

				// OCSP is validated the same way as CRL.
				validation.Start(am.bkj(1513018192));
				var ocsp = EntryOCSP;
				if (ocsp != null) {
					int key_ocsp = ocsp.Count;
					try {
						mEntryOCSP.ValidationContext = ValidationContext;
						for (int i = 0; i < key_ocsp; i++) {
							var ocsp_i = ocsp[i];
							if (ocsp_i == null) continue;
							ocsp_i.Validate(validation);
						}
					} finally { mEntryOCSP.ValidationContext = null; }
				}

				validation.Start(am.bkj(1513011918));
				var tu = EntryTU;

				validation.Start(am.bkj(1512998790));
				var ts = EntryTS;
				if (ts != null) {
					// A TS stream stored directly in the dictionary (no Ref) is reported as not
					// indirect through the stored context, but it is still validated afterwards.
					if (ts.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					ts.Validate(validation);
				}
			}
			catch (Exception ex) { validation.ReportException(this, ex); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion

		#region Accessors

		/// <summary>
		/// Gets or sets the 'Type' entry.
		/// </summary>
		public String EntryType {
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		/// <summary>
		/// Gets or sets the 'Cert' entry.
		/// </summary>
		public ArrayElement<StreamElement> EntryCert {
			get {
				// Built once on first read and cached. ClearCache drops the cache so that the next
				// read rebuilds the array from the dictionary.
				if (mEntryCert == null) mEntryCert = GetArrayElement<StreamElement>(am.bkj(1513010317), false, false, false, null);
				return mEntryCert;
			}
			set { mEntryCert = SetArrayElement<StreamElement>(am.bkj(1513010317), false, false, false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCert;

		/// <summary>
		/// Gets or sets the 'CRL' entry.
		/// </summary>
		public ArrayElement<StreamElement> EntryCRL {
			get {
				// Same caching as Cert; the only argument that differs is the first flag, which is
				// true here.
				if (mEntryCRL == null) mEntryCRL = GetArrayElement<StreamElement>(am.bkj(1513018202), true, false, false, null);
				return mEntryCRL;
			}
			set { mEntryCRL = SetArrayElement<StreamElement>(am.bkj(1513018202), true, false, false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRL;

		/// <summary>
		/// Gets or sets the 'OCSP' entry.
		/// </summary>
		public ArrayElement<StreamElement> EntryOCSP {
			get {
				if (mEntryOCSP == null) mEntryOCSP = GetArrayElement<StreamElement>(am.bkj(1513018192), true, false, false, null);
				return mEntryOCSP;
			}
			set { mEntryOCSP = SetArrayElement<StreamElement>(am.bkj(1513018192), true, false, false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSP;

		/// <summary>
		/// Gets or sets the 'TU' entry.
		/// </summary>
		public String EntryTU {
			// TU is not cached: each read and write goes straight to the dictionary string.
			get { return GetString(am.bkj(1513011918)); }
			set { SetString(am.bkj(1513011918), value); }
		}

		/// <summary>
		/// Gets or sets the 'TS' entry.
		/// </summary>
		public StreamElement EntryTS {
			get {
				// The TS stream is cached on first read, like the arrays, and reset by ClearCache.
				if (mEntryTS == null) mEntryTS = GetElement<StreamElement>(am.bkj(1512998790), true, null);
				return mEntryTS;
			}
			set { mEntryTS = SetElement<StreamElement>(am.bkj(1512998790), true, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected StreamElement mEntryTS;

		/// <summary>
		/// ClearCache()
		/// </summary>
		public override void ClearCache() {
			// Only the four cached wrappers need resetting, because Type and TU are read from the
			// dictionary on every access.
			base.ClearCache();
			mEntryCert = null;
			mEntryCRL = null;
			mEntryOCSP = null;
			mEntryTS = null;
		}

		#endregion
	}
}
