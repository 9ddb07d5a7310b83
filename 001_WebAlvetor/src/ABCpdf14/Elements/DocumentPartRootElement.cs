using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements;

/// <summary>
/// Represents a DocumentPartRoot element.
/// </summary>
public class DocumentPartRootElement : Element
{
	/// <summary>
	/// Creates a new instance.
	/// </summary>
	public DocumentPartRootElement() => Indirect = true;

	/// <summary>
	/// Creates a new instance from the specified atom and host container.
	/// </summary>
	/// <param name="atom">The atom that is the basis of this element.</param>
	/// <param name="host">The container that will host this element.</param>
	public DocumentPartRootElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
	{
		// Assign fails unless the atom is a dictionary, so a non-dictionary atom ends up here as
		// an ArgumentException.
		if (!Assign(atom, host))
			throw new ArgumentException(StringTable.Get(1512992882));
	}

	/// <summary>
	/// Creates a new instance from the specified indirect object.
	/// </summary>
	/// <param name="obj">The indirect object the element will be created for.</param>
	public DocumentPartRootElement(Objects.IndirectObject obj)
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
	public DocumentPartRootElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
	{
		// Default matches neither branch, so it keeps the indirect setting made by the
		// parameterless constructor.
		if (options == CreationOptions.Indirect)
			Indirect = true;
		if (options == CreationOptions.Direct)
			Indirect = false;
		// The new dictionary is created in the relation's host, not attached to the relation as an
		// entry.
		Create(relation.Host);
	}

	/// <inheritdoc/>
	public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host) => base.Assign(atom, host) && Atom is Atoms.DictAtom;

	/// <inheritdoc/>
	public override object Clone() => Clone<DocumentPartRootElement>(this, Indirect);

	/// <inheritdoc/>
	internal override void GetRequiredEntries(List<string> entries)
	{
		base.GetRequiredEntries(entries);
		// The DPartRootNode key is listed here because the hierarchy has no meaning without a top
		// node.
		entries.AddRange([StringTable.Get(1513012897)]);
	}

	/// <inheritdoc/>
	public override PDFVersion GetEntryVersion(string entry)
	{
		var result = base.GetEntryVersion(entry);
		// Only a base answer of zero is treated as "no opinion". Any other base answer wins, so
		// these entries never lower a version the base already requires.
		if (result != 0)
			return result;
		if (entry == StringTable.Get(1512978064))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012897))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012917))
			result = PDFVersion.PDF20;
		else if (entry == StringTable.Get(1513012891))
			result = PDFVersion.PDF20;
		return result;
	}

	/// <inheritdoc/>
	public override void Validate(Validation validation)
	{
		try
		{
			// An early return here still runs the finally block, so Finish is called for every
			// Start, including a refused one.
			if (!validation.Start(this))
				return;
			base.Validate(validation);
			// Set after base.Validate, so base checks run without this context. Cleared in finally
			// so later ordinary reads do not report into a finished validation.
			ValidationContext = validation;
			// Type
			// 	Optional name
			// 	The type of PDF object that this dictionary describes; 
			// 	if present, must be DPartRoot.
			validation.Start(StringTable.Get(1512978064));
			var entryType = EntryType;
			// A missing Type is accepted because the entry is optional. Only a present but
			// different name is reported.
			if (entryType != StringTable.Get(1512991182) && entryType != null)
				validation.ReportIncorrectEntryValue(entryType);
			// DPartRootNode
			// 	Required indirect dictionary
			// 	Top-level node in the document part hierarchy.
			validation.Start(StringTable.Get(1513012897));
			var dPartRootNode = EntryDPartRootNode;
			if (dPartRootNode == null)
				validation.ReportMissingRequiredEntry();
			// A missing root is reported once above. A present one is checked for indirectness and
			// then validated recursively.
			if (dPartRootNode is not null)
			{
				if (dPartRootNode.Ref == null && ValidationContext != null)
					ValidationContext.ReportNotIndirectObject();
				dPartRootNode.Validate(validation);
			}
			// RecordLevel
			// 	Optional integer
			// 	Describes the recording option for this document-part hierarchy. 
			// 	If RecordLevel is set to n, the DPartRootNode must recursively contain DPartNode 
			// 	dictionaries to at least an n-level depth.
			validation.Start(StringTable.Get(1513012917));
			// The value is read and thrown away. No check of hierarchy depth against RecordLevel
			// is made here.
			_ = EntryRecordLevel;
			// NodeNameList
			// 	Optional array of text strings
			// 	Indicates the allowed node names that may occur in the DPartRootNode hierarchy. 
			// 	PartStart and PathPart may have a region name as the node name.
			validation.Start(StringTable.Get(1513012891));
			var nodeNameList = EntryNodeNameList;
			if (nodeNameList != null)
			{
				var count = nodeNameList.Count;
				try
				{
					// The getter above has filled this field, so it is the same object as
					// nodeNameList. Setting its context makes each indexed read below report bad
					// items.
					mEntryNodeNameList.ValidationContext = ValidationContext;
					for (var index = 0; index < count; index++)
						_ = nodeNameList[index];
				}
				finally
				{
					// Reset even on an exception, so the cached array does not keep reporting
					// after validation ends.
					mEntryNodeNameList.ValidationContext = null;
				}
			}
		}
		catch (Exception exception)
		{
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
	/// Lazily filled cache of the wrapped entry. ClearCache resets it so the next read goes back to
	/// the dictionary.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected DocumentPartElement? mEntryDPartRootNode = null;

	/// <summary>
	/// Gets or sets the <i>DPartRootNode</i> entry.
	/// </summary>
	public DocumentPartElement? EntryDPartRootNode
	{
		get
		{
			// Required indirect dictionary 
			// Top-level node in the document part hierarchy.
			if (mEntryDPartRootNode == null)
				mEntryDPartRootNode = GetElement<DocumentPartElement>(StringTable.Get(1513012897), true, null);
			return mEntryDPartRootNode;
		}
		// The setter keeps the wrapper returned by SetElement, so the cache and the stored entry
		// stay the same object.
		set => mEntryDPartRootNode = SetElement<DocumentPartElement>(StringTable.Get(1513012897), true, null, value);
	}

	/// <summary>
	/// Gets or sets the <i>RecordLevel</i> entry.
	/// </summary>
	public int? EntryRecordLevel
	{
		// Describes the recording option for this document-part hierarchy. 
		// If RecordLevel is set to n, the DPartRootNode must recursively contain DPartNode dictionaries to at least 
		// an n-level depth.
		get => GetNum(StringTable.Get(1513012917));
		set => SetNum(StringTable.Get(1513012917), value);
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	protected AtomicArrayElement<string>? mEntryNodeNameList = null;

	/// <summary>
	/// Gets or sets the <i>NodeNameList</i> entry.
	/// </summary>
	public IList<string>? EntryNodeNameList
	{
		get
		{
			// Optional array of text strings
			// Indicates the allowed node names that may occur in the DPartRootNode hierarchy. 
			// PartStart and PathPart may have a region name as the node name.
			if (mEntryNodeNameList == null)
				mEntryNodeNameList = GetAtomicArrayElement<string>(StringTable.Get(1513012891), false, AtomicTypes.Names);
			return mEntryNodeNameList;
		}
		// The current cached wrapper is passed in so SetAtomicArrayElement can reuse or replace
		// it. The result becomes the new cache.
		set => mEntryNodeNameList = SetAtomicArrayElement<string>(StringTable.Get(1513012891), AtomicTypes.Names, mEntryNodeNameList, value);
	}

	/// <inheritdoc/>
	public override void ClearCache()
	{
		// Clearing the caches forces the next property read to rebuild the wrappers from the
		// underlying dictionary.
		base.ClearCache();
		mEntryDPartRootNode = null;
		mEntryNodeNameList = null;
	}
}
