#region Using
using System;
#endregion

namespace WebAlvetor.ABCpdf12.Elements {
	#region PermissionsElement Object
	/// <summary>Defines a permissions dictionary.</summary>
	public class PermissionsElement : Element {

		/// <summary>For internal use.</summary>
		public PermissionsElement() { }

		/// <summary>Construction from an Atom.</summary>
		public PermissionsElement(Atoms.Atom atom, Objects.IndirectObject host) : this() { if (!Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882)); }

		/// <summary>Construction from an IndirectObject.</summary>
		public PermissionsElement(Objects.IndirectObject obj) : this() { if (!Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830)); }

		/// <summary>Create a direct or indirect object.</summary>
		public PermissionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if (options == CreationOptions.Direct) Indirect = false; Create(relation.Host); }
		/// <summary>Assignment from an Atom.</summary>
		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) {
			// Assignment fails unless the base accepts the atom and the atom is a dictionary, so a
			// non-dictionary object makes the Atom and IndirectObject constructors throw.
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		/// <summary>Clone.</summary>
		public override object Clone() { return Clone<PermissionsElement>(this, Indirect); }

		/// <summary>Look up the minimum required PDF version for this entry.</summary>
		public override PDFVersion GetEntryVersion(string entry) {
			// Test for sub element or array.
			PDFVersion r = base.GetEntryVersion(entry);
			// A non-default result from the base is returned as is, so entries the base knows
			// about take precedence over the table below.
			if (r != default(PDFVersion)) return r;
			if (entry == am.bkj(1513019513)) return PDFVersion.PDF10; // "DocMDP" Array
			// The version values are flags combined with OR, so one result carries both the
			// version that introduced the entry and its deprecation.
			if (entry == am.bkj(1513018226)) return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated; // "UR" Dict
			if (entry == am.bkj(1513019466)) return PDFVersion.PDF16 | PDFVersion.PDF20Deprecated; // "UR3" Dict
			// Any entry not listed here gets the default value, the same as an unknown entry from
			// the base.
			return r;
		}
		/// <summary>For internal use.</summary>
		public override void Validate(Validation validation) {
			// Any exception thrown while checking entries is reported against this element instead
			// of propagating, and the finally block still clears the context and finishes the
			// element.
			try {
				// When Start returns false this element is not checked again; the finally block
				// still calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// Validate entries.
				ValidationContext = validation;

				// "DocMDP" Array
				validation.Start(am.bkj(1513019513));
				// The getter caches the element it returns, so later reads during this pass use
				// the same instance.
				SignatureElement docMDPSig = EntryDocMDP;
				if (docMDPSig != null) {
					// This entry is reported when its value is held inline and not as an indirect
					// object; the check runs only while a validation context is set.
					if (docMDPSig.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					docMDPSig.Validate(validation);
				}

				// "UR3" Dict
				validation.Start(am.bkj(1513019466));
				// The UR entry is only given a version here and is not checked; only UR3 is
				// validated.
				SignatureElement ur3Sig = EntryUR3;
				if (ur3Sig != null) {
					ur3Sig.Validate(validation);
				}

			} catch (Exception e) {
				// The exception becomes a reported finding, so validation goes on with the
				// elements that come after this one.
				validation.ReportException(this, e);
			} finally {
				// Cleanup.
				ValidationContext = null;
				// Finish runs even after an early return or an exception, keeping it paired with
				// Start.
				validation.Finish(this);
			}
		}




		/// <summary>May be required; the first signature in the array shall be a DocMDP signature. This entry shall be allowed only in the permission dictionary of the first signature field in the DocumentDocument (see 12.8.1, "Usage Rights" in PDF 32000-1).</summary>
		public SignatureElement EntryDocMDP {
			// The second argument is true here but false for UR and UR3; for reads and writes it
			// is passed the same way.
			get { if (mEntryDocMDP == null) mEntryDocMDP = GetElement<SignatureElement>(am.bkj(1513019513), true, null); return mEntryDocMDP; }
			set { mEntryDocMDP = SetElement(am.bkj(1513019513), true, null, value); }
		}
		/// <summary>
		/// Hidden from the debugger so the cached field does not show next to the property that
		/// fills it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>May be required; the first signature in the array shall be a DocMDP signature. This entry shall be allowed only in the permission dictionary of the first signature field in the DocumentDocument (see 12.8.1, "Usage Rights" in PDF 32000-1).</summary>
		protected SignatureElement mEntryDocMDP;

		/// <summary>May be used only in Adobe PDF1.5 or Adobe PDF1.6; it should not be used in an ISO PDF1.7 document;     * deprecated in PDF 2.0.</summary>
		public SignatureElement EntryUR {
			// Clearing this field is left out of ClearCache, so a UR element that was read once
			// stays cached after a cache clear.
			get { if (mEntryUR == null) mEntryUR = GetElement<SignatureElement>(am.bkj(1513018226), false, null); return mEntryUR; }
			set { mEntryUR = SetElement(am.bkj(1513018226), false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>May be used only in Adobe PDF1.5 or Adobe PDF1.6; it should not be used in an ISO PDF1.7 document;     * deprecated in PDF 2.0.</summary>
		protected SignatureElement mEntryUR;

		/// <summary>Entry specifying which changes will be permitted to the document before invalidating this signature. The transform method defined by this document shall contain the specification for which changes to the document are permitted. Information        about this method may be obtained through the V entry of the signature dictionary (see 12.8.1, "Usage Rights" in        PDF 32000-1).</summary>
		public SignatureElement EntryUR3 {
			// Reads from the dictionary on first access only; ClearCache sets the field back to
			// null so the next read gets the current value.
			get { if (mEntryUR3 == null) mEntryUR3 = GetElement<SignatureElement>(am.bkj(1513019466), false, null); return mEntryUR3; }
			set { mEntryUR3 = SetElement(am.bkj(1513019466), false, null, value); }
		}
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		/// <summary>Entry specifying which changes will be permitted to the document before invalidating this signature. The transform method defined by this document shall contain the specification for which changes to the document are permitted. Information        about this method may be obtained through the V entry of the signature dictionary (see 12.8.1, "Usage Rights" in        PDF 32000-1).</summary>
		protected SignatureElement mEntryUR3;
		/// <summary>Clear internal object cache.</summary>
		public override void ClearCache() { base.ClearCache(); mEntryDocMDP = null; mEntryUR3 = null; }
	}
	#endregion
}
