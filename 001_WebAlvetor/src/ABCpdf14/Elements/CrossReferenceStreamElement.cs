/*
 * Wraps a dictionary-backed stream object, exposes its entries through typed properties and checks
 * them against a fixed set of rules. Validate walks the entries one at a time, opening each with
 * validation.Start and reporting missing or wrong values, and recurses into the stream and into
 * the Root, Encrypt and Info elements. Array and element entries are read lazily into protected
 * cache fields that ClearCache drops. During validation ValidationContext is set on this object
 * and lent to the cached arrays, then cleared in finally blocks.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class CrossReferenceStreamElement : Element
	{	
		/// <summary>
		/// Lazily filled caches for the array and element entries; each stays null until its
		/// property is first read or set, and ClearCache resets all of them.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected AtomicArrayElement<int> mEntryIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected AtomicArrayElement<int> mEntryW;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected CatalogElement mEntryRoot;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected EncryptionElement mEntryEncrypt;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected DocumentInformationElement mEntryInfo;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			protected AtomicArrayElement<String> mEntryID;
		public CrossReferenceStreamElement()
			: base()
		{
			// New instances default to indirect; the Element-based constructor changes this only
			// for an explicit Direct option.
			Indirect = true;
		}
		/// <summary>
		/// Throws ArgumentException when Assign rejects the atom, which the override below does for
		/// anything that is not a DictAtom.
		/// </summary>
		public CrossReferenceStreamElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException("5058088"); }
		public CrossReferenceStreamElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException("5058042"); }
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		/// <summary>
		/// Backs a newly created element with a fresh StreamObject in the host's Soup rather than a
		/// plain dictionary.
		/// </summary>
		protected override void Create(IndirectObject host)
		{ Assign(new StreamObject(host.Soup)); }
		public override bool Assign(Atom atom, IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }
		public override Object Clone()
		{ return Element.Clone<CrossReferenceStreamElement>(this, Indirect); }
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Extends the base list rather than replacing it, so inherited required entries stay
			// ahead of these.
			entries.AddRange(new String[]
			{
				"5052026",// Type
				"5058099",// Size
				"5058067",// Prev
				"5058128",// W
				"5058145",// Root
				"5058149",// Encrypt
				"5058131",// ID
			});
		}
		/// <summary>
		/// Lookup order is the base class first, then the attached stream element, then this type's
		/// table; an entry that none of them knows returns None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			StreamElement stream = StreamElement;
			if (stream != null)
			{
				v = stream.GetEntryVersion(entry);
				if (v != PDFVersion.None) return v;
			}
			switch (entry)
			{
				case "5052026": return PDFVersion.PDF10;// Type
				case "5058099": return PDFVersion.PDF10;// Size
				case "5058097": return PDFVersion.PDF10;// Index
				case "5058067": return PDFVersion.PDF10;// Prev
				case "5058128": return PDFVersion.PDF10;// W
				case "5058145": return PDFVersion.PDF10;// Root
				case "5058149": return PDFVersion.PDF11;// Encrypt
				case "5049129": return PDFVersion.PDF10;// Info
				case "5058131": return PDFVersion.PDF11;// ID
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// Because this return is inside try, the finally block still clears
				// ValidationContext and calls Finish when Start declines.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after the base validation has run and cleared in finally even if a
				// check throws; exceptions are reported through ReportException rather than
				// propagated.
				ValidationContext = validation;
				StreamElement stream = StreamElement;
				if (stream != null) stream.Validate(validation);
				if (stream == null) validation.ReportMissingRequiredEntry();
				validation.Start("5052026");// Type
				{
					String val = EntryType;
					if (val == null) validation.ReportMissingRequiredEntry();
					// The nested ifs form an AND: a present Type that differs from the XRef name
					// is reported, while absence is left to the check above.
					if (val != "5058033")// XRef
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058099");// Size
				{
					Nullable<int> val = EntrySize;
					if (!val.HasValue) validation.ReportMissingRequiredEntry();
					// A lifted comparison with a null value is false, so a missing Size is
					// reported once, as missing, and not also as incorrect; zero or negative sizes
					// are incorrect.
					if (val <= 0)
						validation.ReportIncorrectEntryValue(val.ToString());
					// Size, Index and Prev are each flagged as incorrect when
					// GetEntryHasReferences returns true for them.
					if (GetEntryHasReferences("5058099"))
						validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start("5058097");// Index
				{
					IList<int> val = EntryIndex;
					if (GetEntryHasReferences("5058097"))
						validation.ReportIncorrectEntryValue(val.ToString());
					if (val != null)
					{
						int nEntries = val.Count;
						// For an odd count the report gives the next even count as expected and
						// the original count as found, and the post-decrement then drops the
						// unpaired last value from the loop: 5 values report 6 and 5, and only j =
						// 0 and 2 are read.
						if ((nEntries % 2) != 0)
						{ validation.ReportIncorrectNumberOfEntries(nEntries + 1, nEntries--); }
						try
						{
							// Reading EntryIndex above filled mEntryIndex, so it is non-null here;
							// the context is lent for the reads and removed in finally.
							mEntryIndex.ValidationContext = ValidationContext;
							int nLastStart = -1;
							for (int j = 0; j < nEntries; j += 2)
							{
								int start = val[j];
								int count = val[j + 1];
								// Pairs are start and count, and nLastStart holds the last number
								// covered so far, so ranges must be non-negative and strictly
								// ascending without overlap. For 0 5 then 5 3, nLastStart becomes
								// 4 then 7 and both pass; 0 5 then 3 2 fails because 4 >= 3. Only
								// the first bad pair is reported.
								if (start < 0 || count < 0 || nLastStart >= start)
								{
									validation.ReportIncorrectEntryValue(val.ToString());
									break;
								}
								// A zero count covers nothing and leaves nLastStart as it was.
								if (count > 0) nLastStart = start + count - 1;
							}
						}
						finally { mEntryIndex.ValidationContext = null; }
					}
				}
				validation.Start("5058067");// Prev
				{
					Nullable<int> val = EntryPrev;
					if (GetEntryHasReferences("5058067"))
						validation.ReportIncorrectEntryValue(val.ToString());
				}
				validation.Start("5058128");// W
				{
					IList<int> val = EntryW;
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null)
					{
						int nEntries = val.Count;
						try
						{
							mEntryW.ValidationContext = ValidationContext;
							for (int j = 0; j < nEntries; j++)
							{
								int val2 = val[j];
								// Each width must be non-negative; the loop stops at the first
								// negative one, so only that one is reported.
								if (val2 < 0)
								{ validation.ReportIncorrectEntryValue(val2.ToString()); break; }
							}
						}
						finally { mEntryW.ValidationContext = null; }
					}
				}
				validation.Start("5058145");// Root
				{
					CatalogElement val = EntryRoot;
					if (val == null) validation.ReportMissingRequiredEntry();
					if (val != null)
					{
						// A Root with no Ref is reported as not indirect before its own validation
						// runs; Info gets the same check below.
						if (val.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						val.Validate(validation);
					}
				}
				validation.Start("5058149");// Encrypt
				{
					EncryptionElement val = EntryEncrypt;
					if (val != null) val.Validate(validation);
				}
				validation.Start("5049129");// Info
				{
					DocumentInformationElement val = EntryInfo;
					if (val != null)
					{
						if (val.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
						val.Validate(validation);
					}
				}
				validation.Start("5058131");// ID
				{
					IList<String> val = EntryID;
					if (val != null)
					{
						int nEntries = val.Count;
						// When present, ID must hold exactly two strings; an absent ID raises no
						// report.
						if (nEntries != 2)
						{ validation.ReportIncorrectNumberOfEntries(2, nEntries); }
						try
						{
							mEntryID.ValidationContext = ValidationContext;
							for (int j = 0; j < nEntries; j++)
							{ String val2 = val[j]; }
						}
						finally { mEntryID.ValidationContext = null; }
					}
				}
			}
			catch (Exception e)
			{ validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
// Type-matching greedy accessor
		public StreamElement StreamElement
		{ get { return GetStreamElement(); } }
// Type-matching greedy accessor
		public String EntryType
		{ get { return GetName("5052026"); } set { SetName("5052026", value); } }
// Type-matching greedy accessor
		public Nullable<int> EntrySize
		{ get { return GetNum("5058099"); } set { SetNum("5058099", value); } }
// Sparse, non-atomic array
		public IList<int> EntryIndex
		{
			get
			{
				// The array is read once and cached; the setter stores whatever
				// SetAtomicArrayElement returns, so the cache follows the new value.
				if (mEntryIndex == null)
				mEntryIndex = GetAtomicArrayElement<int>("5058097", false, AtomicTypes.Numbers);
				return mEntryIndex;
			}
			set
			{
				mEntryIndex = SetAtomicArrayElement<int>("5058097", AtomicTypes.Numbers, mEntryIndex, value); 
			}
		}
// Type-matching greedy accessor
		public Nullable<int> EntryPrev
		{ get { return GetNum("5058067"); } set { SetNum("5058067", value); } }
// Sparse, non-atomic array
		public IList<int> EntryW
		{
			get
			{
				if (mEntryW == null)
				mEntryW = GetAtomicArrayElement<int>("5058128", false, AtomicTypes.Numbers);
				return mEntryW;
			}
			set
			{
				mEntryW = SetAtomicArrayElement<int>("5058128", AtomicTypes.Numbers, mEntryW, value); 
			}
		}
// Deep element
		public CatalogElement EntryRoot
		{
			get
			{
				// Root and Info are fetched with true and a null factory, Encrypt with false and
				// its own factory; each result is cached until ClearCache.
				if (mEntryRoot == null)
					mEntryRoot = GetElement<CatalogElement>("5058145", true, null);
				return mEntryRoot;
			}
			set
			{ mEntryRoot = SetElement("5058145", true, null, value); }
		}
// Deep element
		public EncryptionElement EntryEncrypt
		{
			get
			{
				if (mEntryEncrypt == null)
					mEntryEncrypt = GetElement<EncryptionElement>("5058149", false, ElementFactories.EncryptionElementFromAtom);
				return mEntryEncrypt;
			}
			set
			{ mEntryEncrypt = SetElement("5058149", false, ElementFactories.EncryptionElementFromAtom, value); }
		}
// Deep element
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if (mEntryInfo == null)
					mEntryInfo = GetElement<DocumentInformationElement>("5049129", true, null);
				return mEntryInfo;
			}
			set
			{ mEntryInfo = SetElement("5049129", true, null, value); }
		}
// Sparse, non-atomic array
		public IList<String> EntryID
		{
			get
			{
				if (mEntryID == null)
				mEntryID = GetAtomicArrayElement<String>("5058131", false, AtomicTypes.Strings);
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement<String>("5058131", AtomicTypes.Strings, mEntryID, value); 
			}
		}
		/// <summary>
		/// Drops every cached entry so the next property read fetches it again.
		/// </summary>
		public override void ClearCache()
		{ base.ClearCache(); mEntryIndex = null; mEntryW = null; mEntryRoot = null; mEntryEncrypt = null; mEntryInfo = null; mEntryID = null; }
	}
}
