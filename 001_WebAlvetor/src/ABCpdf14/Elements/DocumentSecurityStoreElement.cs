using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements;

/// <summary>
/// Represents a DocumentSecurityStore element.
/// </summary>
public class DocumentSecurityStoreElement : Element
{
	/// <summary>
	/// Creates a new instance.
	/// </summary>
	public DocumentSecurityStoreElement() => Indirect = true;

	/// <summary>
	/// Creates a new instance from the specified atom and host container.
	/// </summary>
	/// <param name="atom">The atom that is the basis of this element.</param>
	/// <param name="host">The container that will host this element.</param>
	public DocumentSecurityStoreElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
	{
		// Assign fails unless the atom is a dictionary, so anything else ends up here as an
		// ArgumentException.
		if (!Assign(atom, host))
			throw new ArgumentException(StringTable.Get(1512992882));
	}

	/// <summary>
	/// Creates a new instance from the specified indirect object.
	/// </summary>
	/// <param name="obj">The indirect object the element will be created for.</param>
	public DocumentSecurityStoreElement(Objects.IndirectObject obj)
		: this()
	{
		if (!Assign(obj))
			throw new ArgumentException(StringTable.Get(1512992830));
	}

	/// <summary>
	/// Creates a new instance.
	/// </summary>
	/// <param name="relation">The element to which new element conceptually belongs</param>
	/// <param name="options">The indirection options for the new element</param>
	public DocumentSecurityStoreElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// Default matches neither branch, so the dictionary stays indirect as set by the
		// parameterless constructor.
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		// The store is created in the relation's host only. Linking it from another dictionary is
		// left to the caller.
		Create(relation.Host);
	}

	/// <inheritdoc/>
	public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) => base.Assign(atom, host) && Atom is Atoms.DictAtom;

	/// <inheritdoc/>
	public override object Clone() => Clone<DocumentSecurityStoreElement>(this, Indirect);

	/// <inheritdoc/>
	public override PDFVersion GetEntryVersion(string entry)
	{
		var result = base.GetEntryVersion(entry);
		// Only a base answer of None counts as "no opinion". A version the base knows is
		// returned unchanged.
		if (result != PDFVersion.None)
			return result;
		if (entry == StringTable.Get(1512978064))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012846))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012836))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012848))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012812))
			result = PDFVersion.PDF20;
		return result;
	}

	/// <inheritdoc/>
	public override void Validate(Validation validation)
	{
		try
		{
			// Returning here still passes through finally, so Finish always pairs with Start.
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			// Set after base.Validate, so base checks run without this context. It is used by the
			// array wrappers below and cleared in finally.
			ValidationContext = validation;
			// Type
			// 	Optional name
			// 	The type of PDF object that this dictionary describes; must be DSS.
			validation.Start(StringTable.Get(1512978064));
			var entryType = EntryType;
			// A missing Type is allowed because the entry is optional. Only a present, different
			// name is reported.
			if (entryType != StringTable.Get(1512990760) && entryType != null)
				validation.ReportIncorrectEntryValue(entryType);
			// VRI
			// 	Optional dictionary
			// 	Dictionary of VRI values that provide more information about the related signatures.
			validation.Start(StringTable.Get(1513012846));
			var vri = EntryVRI;
			// Null values in the VRI dictionary are skipped rather than reported. Each non-null
			// value validates itself under the same validation.
			if (vri != null)
				foreach (var item in vri)
					if (item.Value != null)
						item.Value.Validate(validation);
			// Certs
			// 	Optional array of indirect stream
			// 	Array of certificates in the related-signature validation paths.
			validation.Start(StringTable.Get(1513012836));
			var certs = EntryCerts;
			if (certs != null)
			{
				var count = certs.Count;
				try
				{
					// The getter has filled this cache, so the context is set on the same array
					// being indexed. Bad items read below are then reported.
					mEntryCerts.ValidationContext = ValidationContext;
					for (var index = 0; index < count; index++)
					{
						var item = certs[index];
						// A null item means the slot could not be read as a stream. It is skipped
						// here and left to the array's own reporting.
						if (item != null)
							item.Validate(validation);
					}
				}
				finally
				{
					// Reset even when an item throws, so the cached array never holds a stale
					// validation context.
					mEntryCerts.ValidationContext = null;
				}
			}
			// OCSPs
			// 	Optional array of indirect streams
			// 	Array of OCSP responses in the related-signature validation paths.
			validation.Start(StringTable.Get(1513012848));
			var oCSPs = EntryOCSPs;
			if (oCSPs != null)
			{
				var count = oCSPs.Count;
				try
				{
					// Same pattern as Certs: the context is attached for the reads below and
					// detached in finally.
					mEntryOCSPs.ValidationContext = ValidationContext;
					for (var index = 0; index < count; index++)
					{
						var item = oCSPs[index];
						if (item != null)
							item.Validate(validation);
					}
				}
				finally
				{
					mEntryOCSPs.ValidationContext = null;
				}
			}
			// CRLs
			// 	Optional array of indirect streams
			// 	Array of CRLs in the related-signature validation paths.
			validation.Start(StringTable.Get(1513012812));
			var cRLs = EntryCRLs;
			if (cRLs != null)
			{
				var count = cRLs.Count;
				try
				{
					// Same pattern as Certs: the context is attached for the reads below and
					// detached in finally.
					mEntryCRLs.ValidationContext = ValidationContext;
					for (var index = 0; index < count; index++)
					{
						var item = cRLs[index];
						if (item != null)
							item.Validate(validation);
					}
				}
				finally
				{
					mEntryCRLs.ValidationContext = null;
				}
			}
		}
		catch (Exception exception)
		{
			// Any exception from a nested check is recorded against this element instead of
			// escaping Validate. The checks after the failing one are not run.
			validation.ReportException(this, exception);
		}
		finally
		{
			ValidationContext = null;
			validation.Finish(this);
		}
	}

	/// <summary>
	/// Gets or sets the <i>Type</i> entry.
	/// </summary>
	public string? EntryType
	{
		get => GetName(StringTable.Get(1512978064));
		set => SetName(StringTable.Get(1512978064), value);
	}

	/// <summary>
	/// Lazily filled cache. The setter stores the wrapper SetDictElement returns, and ClearCache
	/// resets it.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DictElement<SignatureValidationRelatedInformationElement>? mEntryVRI = null;

	/// <summary>
	/// Gets or sets the <i>VRI</i> entry.
	/// </summary>
	public DictElement<SignatureValidationRelatedInformationElement>? EntryVRI
	{
		get
		{
			// Optional dictionary 
			// Dictionary of VRI values that provide more information about the related signatures.
			if (mEntryVRI == null)
				mEntryVRI = GetDictElement<SignatureValidationRelatedInformationElement>(StringTable.Get(1513012846), false, null);
			return mEntryVRI;
		}
		set => mEntryVRI = SetDictElement<SignatureValidationRelatedInformationElement>(StringTable.Get(1513012846), false, null, value);
	}

	/// <summary>
	/// The three stream arrays below share one pattern: a lazy cache filled by the getter, replaced
	/// by the setter and reset by ClearCache.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<StreamElement>? mEntryCerts = null;

	/// <summary>
	/// Gets or sets the <i>Certs</i> entry.
	/// </summary>
	public ArrayElement<StreamElement>? EntryCerts
	{
		get
		{
			// Optional array of indirect streams
			// Array of certificates in the related-signature validation paths.
			if (mEntryCerts == null)
				mEntryCerts = GetArrayElement<StreamElement>(StringTable.Get(1513012836), false, false, false, null);
			return mEntryCerts;
		}
		set => mEntryCerts = SetArrayElement<StreamElement>(StringTable.Get(1513012836), false, false, false, null, value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<StreamElement>? mEntryOCSPs = null;

	/// <summary>
	/// Gets or sets the <i>OCSPs</i> entry.
	/// </summary>
	public ArrayElement<StreamElement>? EntryOCSPs
	{
		get
		{
			// Optional array of indirect streams
			// Array of OCSP responses in the related-signature validation paths.
			if (mEntryOCSPs == null)
				mEntryOCSPs = GetArrayElement<StreamElement>(StringTable.Get(1513012848), false, false, false, null);
			return mEntryOCSPs;
		}
		set => mEntryOCSPs = SetArrayElement<StreamElement>(StringTable.Get(1513012848), false, false, false, null, value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected ArrayElement<StreamElement>? mEntryCRLs = null;

	/// <summary>
	/// Gets or sets the <i>CRLs</i> entry.
	/// </summary>
	public ArrayElement<StreamElement>? EntryCRLs
	{
		get
		{
			// Optional array of indirect streams
			// Array of CRLs in the related-signature validation paths.
			if (mEntryCRLs == null)
				mEntryCRLs = GetArrayElement<StreamElement>(StringTable.Get(1513012812), false, false, false, null);
			return mEntryCRLs;
		}
		set => mEntryCRLs = SetArrayElement<StreamElement>(StringTable.Get(1513012812), false, false, false, null, value);
	}

	/// <inheritdoc/>
	public override void ClearCache()
	{
		base.ClearCache();
		// Every cached wrapper must be cleared here. A field left out would keep serving an entry
		// the dictionary no longer holds.
		mEntryVRI = null;
		mEntryCerts = null;
		mEntryOCSPs = null;
		mEntryCRLs = null;
	}
}
