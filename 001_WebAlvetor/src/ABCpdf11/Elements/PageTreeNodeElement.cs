/*
 * Wraps a dictionary that links up to a parent of this same type and down to a kids array whose
 * items come from a page-or-node factory, and carries type, count, resources, media box, crop box
 * and rotate entries. Unlike the other elements here, the parameterless constructor marks the node
 * indirect, so new nodes are indirect objects unless CreationOptions.Direct is passed.
 * GetRequiredEntries lists the mandatory keys and GetEntryVersion dates each known key. Validate
 * walks the entries in a fixed order, reporting missing or wrong values and recursing into the
 * parent, each kid, the resources and both boxes. Element-valued entries are cached in fields, and
 * ClearCache resets them.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class PageTreeNodeElement : Element
	{
		#region Construction

		/// <summary>
		/// Nodes default to indirect. The Element-based constructor keeps that default unless
		/// Direct is passed.
		/// </summary>
		public PageTreeNodeElement() : base() { this.Indirect = true; }
		public PageTreeNodeElement(Atom atom, IndirectObject host) : this() { if (!this.Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); } }
		public PageTreeNodeElement(IndirectObject obj) : this() { if (!this.Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); } }
		public PageTreeNodeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) this.Indirect = true;
			if (options == CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		#endregion
		#region Assignment

		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && this.Atom is DictAtom;
		}

		public override object Clone()
		{
			return Clone<PageTreeNodeElement>(this, this.Indirect);
		}

		#endregion
		#region Validation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Appends four keys: the ones read by EntryType, EntryParent, EntryKids and
			// EntryCount.
			entries.AddRange(new string[]{am.bkj(1512978064), am.bkj(1512976456), am.bkj(1512965796), am.bkj(1513006385)});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// A nonzero version from the base class wins. This class's own keys are checked only
			// when the base knows nothing about the key.
			if (result != 0) return result;
			if (entry == null) return result;
			// Switching on length, then on the first character, narrows each key to at most one
			// string comparison. For example, a key of length 5 is compared only with the
			// EntryCount key. A length with no case, such as 3, falls through and returns zero.
			switch (entry.Length)
			{
				case 4:
					switch (entry[0])
					{
						case 'K': // Kids
							if (entry == am.bkj(1512965796)) result = PDFVersion.PDF10;
							break;
						case 'T': // Type
							if (entry == am.bkj(1512978064)) result = PDFVersion.PDF10;
							break;
					}
					break;
				case 5:
					// Count
					if (entry == am.bkj(1513006385)) result = PDFVersion.PDF10;
					break;
				case 6:
					switch (entry[0])
					{
						case 'P': // Parent
							if (entry == am.bkj(1512976456)) result = PDFVersion.PDF10;
							break;
						case 'R': // Rotate
							if (entry == am.bkj(1513005885)) result = PDFVersion.PDF10;
							break;
					}
					break;
				case 7:
					// CropBox
					if (entry == am.bkj(1512991417)) result = PDFVersion.PDF10;
					break;
				case 8:
					// MediaBox
					if (entry == am.bkj(1513019904)) result = PDFVersion.PDF10;
					break;
				case 9:
					// Resources
					if (entry == am.bkj(1512976504)) result = PDFVersion.PDF10;
					break;
			}
			return result;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				this.ValidationContext = validation;
				
				// check entries exist where required
				validation.Start(am.bkj(1512978064));
				var n1 = this.EntryType;
				if (n1 == null) validation.ReportMissingRequiredEntry();
				// A present type name other than the single allowed value is reported. The null
				// check stops a missing type, already reported as missing, from also being
				// reported as incorrect.
				if ((n1 != am.bkj(1512991566)) && (n1 != null)) validation.ReportIncorrectEntryValue(n1);
				
				// validate child element entries
				validation.Start(am.bkj(1512976456));
				{
					var item = this.EntryParent;
					if (item != null)
					{
						// The parent must be an indirect object. A parent without a reference is
						// reported but is still validated.
						if ((item.Ref == null) && (this.ValidationContext != null)) this.ValidationContext.ReportNotIndirectObject();
						item.Validate(validation);
					}
				}
				validation.Start(am.bkj(1512965796));
				var s1 = this.EntryKids;
				if (s1 == null) validation.ReportMissingRequiredEntry();
				if (s1 != null)
				{
					int s1c = s1.Count;
					try
					{
						// mEntryKids is non-null here because reading EntryKids just cached it.
						// The array shares this element's validation context only for the loop,
						// and the finally block clears it even if a kid throws.
						this.mEntryKids.ValidationContext = this.ValidationContext;
						for(int i = 0; i < s1c; i++)
						{
							var item = s1[i];
							// Null slots in the kids array are skipped rather than reported.
							if (item != null)
							{
	    	            	    item.Validate(validation);
						    }
						}
					}
					finally
					{
						this.mEntryKids.ValidationContext = null;
					}
				}
				
				// check entries exist where required
				validation.Start(am.bkj(1513006385));
				// Only the presence of the count is checked. Its value is never compared with the
				// number of kids.
				if (!this.EntryCount.HasValue) validation.ReportMissingRequiredEntry();
				
				// validate child element entries
				validation.Start(am.bkj(1512976504));
				{
					var item = this.EntryResources;
					if (item != null) item.Validate(validation);
				}
				validation.Start(am.bkj(1513019904));
				{
					var item = this.EntryMediaBox;
					if (item != null) item.Validate(validation);
				}
				validation.Start(am.bkj(1512991417));
				{
					var item = this.EntryCropBox;
					if (item != null) item.Validate(validation);
				}
				
				validation.Start(am.bkj(1513005885));
				// The value is discarded. Reading it only runs the getter under this section, so
				// any exception it throws reaches the catch below and is reported against this
				// element.
				_ = this.EntryRotate;
			}
			catch(Exception x)
			{
				// An exception is reported to the validation run instead of propagating, and the
				// entries after the failing one go unchecked.
				validation.ReportException(this, x);
			}
			finally
			{
				// Clearing the context and calling Finish here keeps them paired with Start on
				// every path, including the early return.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		#region Name

		public string EntryType
		{
			get
			{
				return this.GetName(am.bkj(1512978064));
			}
			set
			{
				this.SetName(am.bkj(1512978064), value);
			}
		}

		#endregion
		#region Dictionary

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected PageTreeNodeElement mEntryParent;
		public PageTreeNodeElement EntryParent
		{
			get
			{
				// The parent is read once and cached until the setter or ClearCache replaces it. A
				// missing parent leaves the field null, so each read repeats the lookup.
				if (this.mEntryParent == null) this.mEntryParent = this.GetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null);
				return this.mEntryParent;
			}
			set
			{
				this.mEntryParent = this.SetElement<PageTreeNodeElement>(am.bkj(1512976456), true, null, value);
			}
		}

		#endregion
		#region Array

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryKids;
		public ArrayElement<Element> EntryKids
		{
			get
			{
				// Items are built through the page-or-node factory, so a kid may be either kind of
				// element. The array is cached and reused until it is set again or ClearCache
				// runs.
				if (this.mEntryKids == null) this.mEntryKids = this.GetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory);
				return this.mEntryKids;
			}
			set
			{
				this.mEntryKids = this.SetArrayElement<Element>(am.bkj(1512965796), true, false, false, ElementFactories.PageOrPageNodeFactory, value);
			}
		}

		#endregion
		#region Number

		public Int32? EntryCount
		{
			get
			{
				// Numeric entries are not cached, so each read goes back to the dictionary and
				// nothing needs resetting in ClearCache.
				return this.GetNum(am.bkj(1513006385));
			}
			set
			{
				this.SetNum(am.bkj(1513006385), value);
			}
		}

		#endregion
		#region Dictionary

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		public ResourceElement EntryResources
		{
			get
			{
				if (this.mEntryResources == null) this.mEntryResources = this.GetElement<ResourceElement>(am.bkj(1512976504), false, null);
				return this.mEntryResources;
			}
			set
			{
				this.mEntryResources = this.SetElement<ResourceElement>(am.bkj(1512976504), false, null, value);
			}
		}

		#endregion
		#region Dictionary

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryMediaBox;
		public RectangleElement EntryMediaBox
		{
			get
			{
				if (this.mEntryMediaBox == null) this.mEntryMediaBox = this.GetElement<RectangleElement>(am.bkj(1513019904), false, null);
				return this.mEntryMediaBox;
			}
			set
			{
				this.mEntryMediaBox = this.SetElement<RectangleElement>(am.bkj(1513019904), false, null, value);
			}
		}

		#endregion
		#region Dictionary

		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropBox;
		public RectangleElement EntryCropBox
		{
			get
			{
				if (this.mEntryCropBox == null) this.mEntryCropBox = this.GetElement<RectangleElement>(am.bkj(1512991417), false, null);
				return this.mEntryCropBox;
			}
			set
			{
				this.mEntryCropBox = this.SetElement<RectangleElement>(am.bkj(1512991417), false, null, value);
			}
		}

		#endregion
		#region Number

		public Int32? EntryRotate
		{
			get
			{
				return this.GetNum(am.bkj(1513005885));
			}
			set
			{
				this.SetNum(am.bkj(1513005885), value);
			}
		}

		#endregion
		
		public override void ClearCache()
		{
			// Resets every cached child element so the next read reloads it from the dictionary.
			// The type, count and rotate entries need no reset because they are never cached.
			base.ClearCache ();
			this.mEntryParent = null;
			this.mEntryKids = null;
			this.mEntryResources = null;
			this.mEntryMediaBox = null;
			this.mEntryCropBox = null;
		}
	}
}
