using System;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Typed wrapper for a signature form field. Like the signature itself, it defaults to an
	/// indirect object.
	/// </summary>
	public class SignatureFieldElement : FieldElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureFieldLockElement mEntryLock = null;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected SignatureFieldSeedValueElement mEntrySV = null;

		/// <summary>
		/// Forces Indirect to true after the FieldElement constructor runs. The chained
		/// constructors inherit this default.
		/// </summary>
		public SignatureFieldElement()
			: base()
		{
			// Signature fields must be indirect objects
			Indirect = true;
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom. Unlike the signature, no
		/// dictionary check is added here.
		/// </summary>
		public SignatureFieldElement(Atom atom, IndirectObject host)
			: this()
		{
			if(!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}

		/// <summary>
		/// Throws ArgumentException when Assign rejects the indirect object.
		/// </summary>
		public SignatureFieldElement(IndirectObject obj)
			: this()
		{
			if(!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Only CreationOptions.Direct undoes the indirect default.
		/// </summary>
		public SignatureFieldElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		
		/// <summary>
		/// Copy an element and optionally all of its children (recursive).
		/// </summary>
		/// <returns>
		/// A cloned copy of this element.
		/// </returns>
		public override object Clone()
		{
			// The clone keeps this element's current Indirect setting.
			return Clone<SignatureFieldElement>(this, Indirect);		
		}

		/// <summary>
		/// Lookup the static minimum version associated with an entry. This may return "any" depending on circumstance (eg inline images).
		/// A value of zero means there is no special version requirement.
		/// </summary>
		/// <param name="entry">The entry name</param>
		/// <returns>The minimum version of PDF to use</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to FieldElement keep the base class's version. Only the two entries
			// below are added here.
			var v = base.GetEntryVersion(entry);
			if(v != PDFVersion.None)
				return v;
			if(entry == am.bkj(1513017958)) return PDFVersion.PDF15;
			if(entry == am.bkj(1513010072)) return PDFVersion.PDF15;
			return PDFVersion.None;
		}

		/// <summary>
		/// Test validity of element.
		/// </summary>
		/// <param name="validation">The validation context</param>
		public override void Validate(Validation validation)
		{
			try {
				// When Start declines, no checks run. Finish is still called from the finally
				// block.
				if(!validation.Start(this)) return;
				base.Validate(validation);
				// Set after the field-level base validation, so the checks below report into this
				// context.
				ValidationContext = validation;

				#region PDF15
				validation.Start(am.bkj(1513017958));	// Lock
				var oEntryLock = EntryLock;
				if(oEntryLock != null) {
				// The lock must be an indirect reference. A direct lock is reported but is still
				// validated.
				if(oEntryLock.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					oEntryLock.Validate(validation);
				}
				#endregion

				#region PDF15
				validation.Start(am.bkj(1513010072));	// SV
				var oEntrySV = EntrySV;
				if(oEntrySV != null) {
				// The same rule applies to the seed value dictionary: a direct one is reported,
				// then validated anyway.
				if(oEntrySV.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					oEntrySV.Validate(validation);
				}
				#endregion
			}
			catch(Exception exception) {
				// Exceptions are recorded against the field, not propagated.
				validation.ReportException(this, exception);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		/// <summary>
		/// Lock: (Optional; indirect; PDF 1.5) A signature field lock dictionary that specify a set of form fields that shall be locked when this signature field is signed. Form fields may still be changed for a circumstance escribed by V in seed value dictionary. All form fields in lock are indirect if any form fields are specified. A lock specified in a document-level signature field shall override (and possibly conflict with) any locks specified in individual signature fields.
		/// </summary>
		public SignatureFieldLockElement EntryLock {
			get {
				if(mEntryLock == null)
					mEntryLock = GetElement<SignatureFieldLockElement>(am.bkj(1513017958), true, null);
				return mEntryLock;
			}
			set {
				mEntryLock = SetElement<SignatureFieldLockElement>(am.bkj(1513017958), true, null, value);
			}
		}

		/// <summary>
		/// SV: (Optional; indirect; PDF 1.5) A seed value dictionary that shall contain information that constrains the properties of a signature that is applied to the field. If the field already contains a signature when SV is added, the constraints should be applied to subsequent signing environmental properties of that signature.
		/// </summary>
		public SignatureFieldSeedValueElement EntrySV {
			get {
				if(mEntrySV == null)
					mEntrySV = GetElement<SignatureFieldSeedValueElement>(am.bkj(1513010072), true, null);
				return mEntrySV;
			}
			set {
				mEntrySV = SetElement<SignatureFieldSeedValueElement>(am.bkj(1513010072), true, null, value);
			}
		}
		
		/// <summary>
		/// Resets both cached wrappers after the base class clears its own cache.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryLock = null;
			this.mEntrySV = null;
		}
	}
}
