using System;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A document security store element (see 32000-2, 12.8.4.3, "Document Security Store (DSS)").
	/// </summary>
	public class DocumentSecurityStoreElement : Element
	{
		#region -- Constructors: ------------------------------------------------------

		/// <summary>
		/// Creates a indirect document security store element.
		/// </summary>
		public DocumentSecurityStoreElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// Wraps an existing atom; throws if Assign rejects it, so a constructed instance always
		/// sits on a dictionary atom.
		/// </summary>
		public DocumentSecurityStoreElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public DocumentSecurityStoreElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates a new document security store element of the same document type as a related object.
		/// </summary>
		/// <param name="relation">A related element.</param>
		/// <param name="options">Options supported by New().</param>
		public DocumentSecurityStoreElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Indirect is set before Create, so Create sees the final choice;
			// CreationOptions.Default keeps the indirect setting from this().
			Create(relation.Host);
		}

		#endregion

		#region -- Generic: -----------------------------------------------------------

		/// <exclude/>
		public override bool Assign(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom type makes Assign return false
			// and the wrapping constructors throw.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf11.Atoms.DictAtom;
		}
		/// <exclude/>
		public override object Clone()
		{
			return Element.Clone<DocumentSecurityStoreElement>(this, Indirect);
		}
		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; only entries the base reports as None fall
			// through to the checks below.
			var version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;

			if (entry == am.bkj(1512978064))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012846))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012836))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012848))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012812))
				return PDFVersion.PDF20;

			// Unrecognised entries return the base result, which is None at this point.
			return version;
		}
		/// <exclude/>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				
				base.Validate(validation);
				// Set after base.Validate so the base pass does not see this element's context;
				// the finally block always clears it.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064));
				var entryType = EntryType;
				// A missing type entry is accepted, but one present with any other name is
				// reported.
				if (entryType != am.bkj(1512990760) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkj(1513012846));
				{
				// Every VRI value that is present is validated; null values are skipped, and keys
				// are not checked here.
				var entryVRI = EntryVRI;
				if (entryVRI != null)
					foreach (var elt in entryVRI)
						if (elt.Value != null)
							elt.Value.Validate(validation);
				}
				validation.Start(am.bkj(1513012836));
				var entryCerts = EntryCerts;
				if (entryCerts != null)
				{
					// The count is taken once, before the loop, so items are read only up to that
					// count.
					var e = entryCerts.Count;
					try
					{
						// Lends the array this element's context for the loop and always removes
						// it in finally, even if an item throws.
						mEntryCerts.ValidationContext = ValidationContext;
						for (var i = 0; i < e; i++)
						{
							var elt = entryCerts[i];
							// Null items are skipped rather than reported.
							if (elt != null)
								elt.Validate(validation);
						}
					}
					finally
					{ mEntryCerts.ValidationContext = null; }
				}
				validation.Start(am.bkj(1513012848));
				var entryOCSPs = EntryOCSPs;
				if (entryOCSPs != null)
				{
					var e = entryOCSPs.Count;
					try
					{
						// Lends the array this element's context for the loop and always removes
						// it in finally, even if an item throws.
						mEntryOCSPs.ValidationContext = ValidationContext;
						for (var i = 0; i < e; i++)
						{
							var elt = entryOCSPs[i];
							if (elt != null)
								elt.Validate(validation);
						}
					}
					finally
					{ mEntryOCSPs.ValidationContext = null; }
				}
				validation.Start(am.bkj(1513012812));
				var entryCRLs = EntryCRLs;
				if (entryCRLs != null)
				{
					var e = entryCRLs.Count;
					try
					{
						// Lends the array this element's context for the loop and always removes
						// it in finally, even if an item throws.
						mEntryCRLs.ValidationContext = ValidationContext;
						for (var i = 0; i < e; i++)
						{
							var elt = entryCRLs[i];
							if (elt != null)
								elt.Validate(validation);
						}
					}
					finally
					{ mEntryCRLs.ValidationContext = null; }
				}
			}
			catch (Exception e)
			{
				// Any exception is reported against this element rather than thrown; later
				// sections are skipped but Finish still runs.
				validation.ReportException(this, e);
			}
			finally
			{ ValidationContext = null; validation.Finish(this); }
		}

		#endregion

		#region -- Type (Optional): ---------------------------------------------------

		/// <summary>
		/// Gets or sets the type name.
		/// </summary>
		public string EntryType
		{
			get { return GetName(am.bkj(1512978064)); }
			set { SetName(am.bkj(1512978064), value); }
		}

		#endregion
		#region -- VRI (Optional): ----------------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DictElement<SignatureValidationRelatedInformationElement> mEntryVRI;
		/// <summary>
		/// Gets or sets the VRI dictionary.
		/// </summary>
		/// <remarks>
		/// This dictionary contains validation related information for signatures. 
		/// The keys are the SHA1 hash of the signature content, in upper case.
		/// The value for each key is a dictionary (VRI dictionary see 32000-2, 12.8.4.3, "Document Security Store (DSS)").
		/// </remarks>
		public DictElement<SignatureValidationRelatedInformationElement> EntryVRI
		{
			get
			{
				if (mEntryVRI == null)
					mEntryVRI = GetDictElement<SignatureValidationRelatedInformationElement>(am.bkj(1513012846), false, null);
				return mEntryVRI;
			}
			set { mEntryVRI = SetDictElement<SignatureValidationRelatedInformationElement>(am.bkj(1513012846), false, null, value); }
		}

		#endregion
		#region -- Certs (Optional): --------------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCerts;
		/// <summary>
		/// Gets or sets the Certs streams.
		/// </summary>
		/// <remarks>
		/// An array of streams containing certificates used in the validation path.
		/// </remarks>
		public ArrayElement<StreamElement> EntryCerts
		{
			get
			{
				if (mEntryCerts == null)
					mEntryCerts = GetArrayElement<StreamElement>(am.bkj(1513012836), false, false, false, null);
				return mEntryCerts;
			}
			set { mEntryCerts = SetArrayElement<StreamElement>(am.bkj(1513012836), false, false, false, null, value); }
		}

		#endregion
		#region -- OCSPs (Optional): --------------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSPs;
		/// <summary>
		/// Gets or sets the OCSP streams.
		/// </summary>
		/// <remarks>
		/// An array of streams containing OCSP responses.
		/// </remarks>
		public ArrayElement<StreamElement> EntryOCSPs
		{
			get
			{
				if (mEntryOCSPs == null)
					mEntryOCSPs = GetArrayElement<StreamElement>(am.bkj(1513012848), false, false, false, null);
				return mEntryOCSPs;
			}
			set { mEntryOCSPs = SetArrayElement<StreamElement>(am.bkj(1513012848), false, false, false, null, value); }
		}

		#endregion
		#region -- CRLs (Optional): ---------------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRLs;
		/// <summary>
		/// Gets or sets the CRLs streams.
		/// </summary>
		/// <remarks>
		/// An array of streams containing CRLs.
		/// </remarks>
		public ArrayElement<StreamElement> EntryCRLs
		{
			get
			{
				if (mEntryCRLs == null)
					mEntryCRLs = GetArrayElement<StreamElement>(am.bkj(1513012812), false, false, false, null);
				return mEntryCRLs;
			}
			set { mEntryCRLs = SetArrayElement<StreamElement>(am.bkj(1513012812), false, false, false, null, value); }
		}

		#endregion

		/// <summary>
		/// Releases memory used to cache high level objects and imagery.
		/// </summary>
		public override void ClearCache()
		{
			// Dropping cached wrappers forces the next property read to rebuild them from the
			// underlying atoms.
			base.ClearCache();
			mEntryVRI = null;
			mEntryCerts = null;
			mEntryOCSPs = null;
			mEntryCRLs = null;
		}
	}
}
