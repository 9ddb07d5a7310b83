/*
 * Wraps a dictionary with an optional Type of Outlines that links to its First and Last items and
 * holds a Count. The element is indirect unless it is created with Direct, and Assign accepts only
 * dictionaries. First and Last are exposed as OutlineItemElement wrappers cached in mEntryFirst
 * and mEntryLast, built on first read and dropped by ClearCache. Validate checks Type against
 * OUTLINES and reports First or Last links that are not indirect. It then validates each linked
 * item with the same session.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf11.Elements
{
	public class OutlineElement : Element
	{
		public OutlineElement() : base()
		{
			// must be indirect
			Indirect = true;
		}

		// copy construct
		public OutlineElement(Atoms.Atom atom, Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// copy construct
		public OutlineElement(Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Can't initialise with supplied object");
			}
		}

		// this constructor will create the object
		public OutlineElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default keeps the Indirect = true set by the parameterless constructor. Only Direct
			// turns it off, and Indirect just restates it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is Atoms.DictAtom;
		}
		public override object Clone() { return Clone<OutlineElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// First, Last and Count are appended as required, after the base's entries.
			entries.AddRange(new string[] { PDFName.FIRST, PDFName.LAST, PDFName.COUNT });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			if (version != default(PDFVersion))
			{
				return (version);
			}
			// Type, First, Last and Count all map to PDF10 when the base gives no version. Other
			// keys get the default.
			if (entry == PDFName.TYPE)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.FIRST)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.LAST)
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == PDFName.COUNT)
			{
				version = PDFVersion.PDF10;
			}
			return (version);
		}

		/// <summary>
		/// Cached wrappers for the First and Last items. They stay null until first read and are
		/// reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryFirst;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OutlineItemElement mEntryLast;
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				ValidationContext = validation;

				// Type
				validation.Start(PDFName.TYPE);
				var entryType = EntryType;
				// An absent Type passes. Only a present value other than OUTLINES is reported.
				if (entryType != PDFName.OUTLINES && entryType != null) validation.ReportIncorrectEntryValue(entryType);

				// First
				validation.Start(PDFName.FIRST);
				var entryFirst = EntryFirst;
				if (entryFirst != null)
				{
					// A linked item with no Ref is reported as not indirect, but only while a
					// validation context is set. The item is still validated afterwards.
					if (entryFirst.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// Recurses into the item with the same session, so its reports join this
					// element's results.
					entryFirst.Validate(validation);
				}

				// Last
				validation.Start(PDFName.LAST);
				var entryLast = EntryLast;
				if (entryLast != null)
				{
					if (entryLast.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					// Same rule as First: report a missing Ref, then validate the item itself.
					entryLast.Validate(validation);
				}

				// Count
				validation.Start(PDFName.COUNT);
				// Count is only read, so a failing getter is caught below, and its value is not
				// checked.
				var entryCount = EntryCount;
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
		public string EntryType
		{
			get
			{
				return (GetName(PDFName.TYPE));
			}
			set
			{
				SetName(PDFName.TYPE, value);
			}
		}
		public OutlineItemElement EntryFirst
		{
			get
			{
				// GetElement is called only while the cache is empty. After that, the same wrapper
				// is returned.
				if (mEntryFirst == null) mEntryFirst = GetElement<OutlineItemElement>(PDFName.FIRST, true, (Element.Factory)null);
				return (mEntryFirst);
			}
			set
			{
				// The wrapper returned by SetElement replaces the cache, so later gets see the new
				// item.
				mEntryFirst = SetElement<OutlineItemElement>(PDFName.FIRST, true, (Element.Factory)null, value);
			}
		}
		public OutlineItemElement EntryLast
		{
			get
			{
				if (mEntryLast == null) mEntryLast = GetElement<OutlineItemElement>(PDFName.LAST, true, (Element.Factory)null);
				return (mEntryLast);
			}
			set
			{
				mEntryLast = SetElement<OutlineItemElement>(PDFName.LAST, true, (Element.Factory)null, value);
			}
		}
		public int? EntryCount
		{
			get
			{
				return (GetNum(PDFName.COUNT));
			}
			set
			{
				SetNum(PDFName.COUNT, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing both caches makes the next First or Last read wrap the dictionary's current
			// values again.
			mEntryFirst = null;
			mEntryLast = null;
		}
		
	}
}
