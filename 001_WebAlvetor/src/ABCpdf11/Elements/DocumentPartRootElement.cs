using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// A structure element that acts as the root node of a document part.
	/// </summary>
	public class DocumentPartRootElement : Element
	{
		#region -- Constructors: ------------------------------------------------------

		/// <summary>
		/// Creates a indirect document part root element.
		/// </summary>
		public DocumentPartRootElement()
		{
			Indirect = true;
		}
		/// <summary>
		/// Wraps an existing atom; throws if Assign rejects it, so a constructed instance always
		/// sits on a dictionary atom.
		/// </summary>
		public DocumentPartRootElement(WebAlvetor.ABCpdf11.Atoms.Atom atom, WebAlvetor.ABCpdf11.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public DocumentPartRootElement(WebAlvetor.ABCpdf11.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Creates a new document part root element of the same document type as a related object.
		/// </summary>
		/// <param name="relation">A related element.</param>
		/// <param name="options">Options supported by New().</param>
		public DocumentPartRootElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<DocumentPartRootElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Base required entries come first; this type adds only the root-node entry, matching
			// the required check in Validate.
			entries.AddRange(new[] {
			am.bkj(1513012897)});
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
			if (entry == am.bkj(1513012897))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012917))
				return PDFVersion.PDF20;
			if (entry == am.bkj(1513012891))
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
				if (entryType != am.bkj(1512991182) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				validation.Start(am.bkj(1513012897));
				var entryDPartRootNode = EntryDPartRootNode;
				if (entryDPartRootNode == null)
					validation.ReportMissingRequiredEntry();
				if (entryDPartRootNode != null)
				{
					// The root node must be an indirect object; a direct one is reported but still
					// validated.
					if (entryDPartRootNode.Ref == null && ValidationContext != null)
						ValidationContext.ReportNotIndirectObject();
					entryDPartRootNode.Validate(validation);
				}
				validation.Start(am.bkj(1513012917));
				// Read only so the entry is touched under its own validation section; no range is
				// checked.
				var entryRecordLevel = EntryRecordLevel;
				
				validation.Start(am.bkj(1513012891));
				var entryNodeNameList = EntryNodeNameList;
				if (entryNodeNameList != null)
				{
					var e = entryNodeNameList.Count;
					try
					{
						// Lends the list this element's context for the loop and always removes it
						// in finally, even if reading an item throws.
						mEntryNodeNameList.ValidationContext = ValidationContext;
						for (var i = 0; i < e; i++)
						{
							// Reading each item is the whole check; no item value is compared.
							var elt = entryNodeNameList[i];
						}
					}
					finally
					{ mEntryNodeNameList.ValidationContext = null; }
				}
			}
			catch (Exception e)
			{
				// Any exception is reported against this element rather than thrown, so validation
				// of the rest of the document goes on.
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
		#region -- DPartRoot (Required): ----------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPartRootNode;
		/// <summary>
		/// Gets or sets the root node of the document part.
		/// </summary>
		public DocumentPartElement EntryDPartRootNode
		{
			get
			{
				// Lazily cached; ClearCache resets the cache so the next read rebuilds it from the
				// dictionary.
				if (mEntryDPartRootNode == null)
					mEntryDPartRootNode = GetElement<DocumentPartElement>(am.bkj(1513012897), true, null);
				return mEntryDPartRootNode;
			}
			set { mEntryDPartRootNode = SetElement<DocumentPartElement>(am.bkj(1513012897), true, null, value); }
		}

		#endregion
		#region -- RecordLevel (Optional): --------------------------------------------

		/// <summary>
		/// Gets or sets an optional integer giving the structure level
		/// at which structure elements shall be listed in the record of structure.
		/// </summary>
		public int? EntryRecordLevel
		{
			get { return GetNum(am.bkj(1513012917)); }
			set { SetNum(am.bkj(1513012917), value); }
		}
		#endregion
		#region -- NodeNameList (Optional): -------------------------------------------

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNodeNameList;
		/// <summary>
		/// Gets or sets an array of structure type names.
		/// If present, each structure element within the DPart, including the DPart itself,
		/// shall include a NA entry with a standard structure type whose value is the name
		/// of one of the structure types in the list.
		/// </summary>
		public System.Collections.Generic.IList<string> EntryNodeNameList
		{
			get
			{
				if (mEntryNodeNameList == null)
					mEntryNodeNameList = GetAtomicArrayElement<string>(am.bkj(1513012891), false, AtomicTypes.Names);
				return mEntryNodeNameList;
			}
			set { mEntryNodeNameList = SetAtomicArrayElement<string>(am.bkj(1513012891), AtomicTypes.Names, mEntryNodeNameList, value); }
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
			mEntryDPartRootNode = null;
			mEntryNodeNameList = null;
		}
	}
}
