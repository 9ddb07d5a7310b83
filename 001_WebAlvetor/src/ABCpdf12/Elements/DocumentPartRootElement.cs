/*
 * Wraps a dictionary object so its entries can be read, written and checked through typed
 * properties. The complex properties read their entry once through the base element helpers and
 * cache the result in a protected field. Their setters write through and keep the returned object
 * as the new cache, and ClearCache drops both caches so the next read goes back to the dictionary.
 * Validate walks the entries in a fixed order, marking each key with validation.Start before
 * checking it, and descends into the child node element. GetEntryVersion and GetRequiredEntries
 * extend the base answers with this dictionary's own keys.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class DocumentPartRootElement : Element
	{
		#region Fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentPartElement mEntryDPartRootNode;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryNodeNameList;
		#endregion
		#region Public API
		public DocumentPartRootElement()
			: base()
		{
			// New instances start indirect; the relation constructor may change this, and
			// CreationOptions.Default leaves it as set here.
			Indirect = true;
		}

		public DocumentPartRootElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false, and this constructor throws, when the base class rejects the
			// atom or the atom is not a dictionary.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(StringTable.Get(1512992882));
			}
		}

		public DocumentPartRootElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(StringTable.Get(1512992830));
			}
		}

		public DocumentPartRootElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			else if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// Only relation.Host is read, so relation must be non-null; Indirect is settled before
			// Create is called.
			Create(relation.Host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the DictAtom check only runs after the base assignment
			// succeeds; a non-dictionary atom makes the call return false.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}

		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Adds the key behind EntryDPartRootNode to the base list; Validate reports that key
			// as missing when it has no value.
			entries.AddRange(new string[] { StringTable.Get(1513012897) });
		}

		#region GetEntryVersion
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ret = base.GetEntryVersion(entry);
			// A version known to the base class wins; only keys it leaves at default are looked up
			// here, and unknown keys still return default.
			if (ret != default)
			{
				return ret;
			}
			if (entry == StringTable.Get(1512978064)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012897)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012917)) ret = PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513012891)) ret = PDFVersion.PDF20;
			return ret;
		}
		#endregion
		#region Validate
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext cleared even when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Get(1512978064));
				string entryValue0 = EntryType;
				// A missing type (null) is accepted; any value other than the expected name is
				// reported, and checking goes on.
				if (entryValue0 != StringTable.Get(1512991182) && (entryValue0 != null)) validation.ReportIncorrectEntryValue(entryValue0);
				validation.Start(StringTable.Get(1513012897));
				DocumentPartElement element0;
				element0 = EntryDPartRootNode;
				if (element0 == null) validation.ReportMissingRequiredEntry();
				if (element0 != null)
				{
					// A node without a Ref is reported as not indirect but is still validated
					// recursively.
					if (element0.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					element0.Validate(validation);
				}
				validation.Start(StringTable.Get(1513012917));
				int? entryValue1 = EntryRecordLevel;
				validation.Start(StringTable.Get(1513012891));
				IList<string> arrayEntry0 = EntryNodeNameList;
				if (arrayEntry0 != null)
				{
					int count0 = arrayEntry0.Count;
					try
					{
						// mEntryNodeNameList is non-null here because the getter just cached it;
						// each item is read while the array carries this context, and the finally
						// clears it even if a read throws.
						mEntryNodeNameList.ValidationContext = ValidationContext;
						for (int index = 0; index < count0; index++)
						{
							_ = arrayEntry0[index];
						}
					}
					finally { mEntryNodeNameList.ValidationContext = null; }
				}
			}
			catch (Exception e)
			{
				// Any exception is reported against this element instead of reaching the caller.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		public string EntryType
		{
			get { return GetName(StringTable.Get(1512978064)); }
			set { SetName(StringTable.Get(1512978064),  value); }
		}

		public DocumentPartElement EntryDPartRootNode
		{
			get
			{
				if (mEntryDPartRootNode == null)
				{
					// Read once and cached; later gets return this object until ClearCache or the
					// setter replaces it.
					mEntryDPartRootNode = GetElement<DocumentPartElement>(StringTable.Get(1513012897), true, null);
				}
				return mEntryDPartRootNode;
			}
			set
			{
				mEntryDPartRootNode = SetElement(StringTable.Get(1513012897), true, null, value);
			}
		}

		public int? EntryRecordLevel
		{
			get { return GetNum(StringTable.Get(1513012917)); }
			set { SetNum(StringTable.Get(1513012917),  value); }
		}

		public IList<string> EntryNodeNameList
		{
			get
			{
				if (mEntryNodeNameList == null)
				{
					mEntryNodeNameList = GetAtomicArrayElement<string>(StringTable.Get(1513012891), false, AtomicTypes.Names);
				}
				return mEntryNodeNameList;
			}
			set
			{
				// The current cached array is passed in with the new list, and the returned array
				// becomes the cache.
				mEntryNodeNameList = SetAtomicArrayElement(StringTable.Get(1513012891), AtomicTypes.Names, mEntryNodeNameList, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the caches forces the next property get to rebuild from the dictionary.
			mEntryDPartRootNode = null;
			mEntryNodeNameList = null;
		}
		#endregion
	}
}
