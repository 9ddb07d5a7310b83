/*
 * Wraps a PDF cross-reference stream dictionary and exposes its entries as typed properties that
 * read and write the underlying atoms. The Index, W and ID arrays and the Root, Encrypt and Info
 * sub-elements are cached in fields on first read; setters refresh those fields and ClearCache
 * drops them. Validate walks the entries in a fixed order and calls validation.Start with each
 * entry name before checking it, so reports land on that entry. GetEntryVersion asks the base
 * class and then the stream element before using its own table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	[SuppressMessage("Microsoft.Maintainability", "CA1506")]
	[SuppressMessage("Microsoft.Maintainability", "CA1502")]
	[SuppressMessage("Microsoft.Maintainability", "CA1505")]
	
	public class CrossReferenceStreamElement : Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryIndex = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryW = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo = null;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID = null;

		public CrossReferenceStreamElement()
		{
			// The other constructors chain here, so an element is indirect unless
			// CreationOptions.Direct is passed.
			Indirect = true;
		}
		
		public CrossReferenceStreamElement(Atom atom, IndirectObject host)
			: this()
		{
			// Fails when the base assignment fails or when the atom is not a dictionary (see the
			// Assign override).
			if (!Assign(atom, host))
			{
				throw new ArgumentException("az6d568b48b954c4e889a7891cce92a6b");
			}
		}
		
		public CrossReferenceStreamElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("az28e6fd3af7f442848f9849a5c2f182e8");
			}
		}
		
		public CrossReferenceStreamElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default makes no change here, so the element keeps the indirect flag set by this().
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new stream object is made in the soup of relation's host, so both elements share
			// that soup.
			Create(relation.Host);
		}
		
		protected override void Create(IndirectObject host)
		{
			Assign(new StreamObject(host.Soup));
		}
					
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits, so the dictionary check runs only after the base assignment
			// succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		public override object Clone()	
		{
			return Element.Clone<CrossReferenceStreamElement>(this, Indirect);
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502")]
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			
			// Index and Info have versions in GetEntryVersion but are not listed here as required.
			entries.AddRange(new string[]
				{
					"Type",
					"Size",
					"Prev",
					"W",
					"Root",
					"Encrypt",
					"ID"
				});
		}

		[SuppressMessage("Microsoft.Maintainability", "CA1502")]
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion pdfVersion = base.GetEntryVersion(entry);
			if(pdfVersion != PDFVersion.None)
			{
				return pdfVersion;
			}
			// Keys the base class does not know are next looked up on the stream element.
			StreamElement streamElement = StreamElement;
			if(streamElement != null)
			{
				pdfVersion = streamElement.GetEntryVersion(entry);
				if(pdfVersion != PDFVersion.None)
				{
					return pdfVersion;
				}
			}

			// Encrypt and ID map to PDF 1.1 and the other listed keys to PDF 1.0; an unknown name
			// returns PDFVersion.None.
			switch(entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "Size":
					return PDFVersion.PDF10;
				case "Index":
					return PDFVersion.PDF10;
				case "Prev":
					return PDFVersion.PDF10;
				case "W":
					return PDFVersion.PDF10;
				case "Root":
					return PDFVersion.PDF10;
				case "Encrypt":
					return PDFVersion.PDF11;
				case "Info":
					return PDFVersion.PDF10;
				case "ID":
					return PDFVersion.PDF11;
			}

            return pdfVersion;
		}

        [SuppressMessage("Microsoft.Maintainability", "CA1502")]
		public override void Validate(Validation validation)
		{
			try
			{
				// An early return here still runs the finally block, so Finish is called either
				// way.
				if(!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);

				// Set so the array wrappers and Root/Info checks can report into this validation;
				// it is reset in finally.
				ValidationContext = validation;

				StreamElement streamElem = StreamElement;
				if(streamElem != null)
				{
					streamElem.Validate(validation);
				}

				// Reported before any entry Start, so a missing stream is attributed to the
				// element itself.
				if(streamElem == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				
				validation.Start("Type");

				var val0 = EntryType;
				if(val0 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null Type gets only the missing-entry report, not an incorrect-value report as
				// well.
				if(val0 != "XRef" && val0 != null)
				{
					validation.ReportIncorrectEntryValue(val0);
				}

				validation.Start("Size");

				if(!EntrySize.HasValue)
				{
					validation.ReportMissingRequiredEntry();
				}
				
				validation.Start("Index");

				var val1 = EntryIndex;
				if(val1 != null)
				{
					int count = val1.Count;
					// The EntryIndex getter has just filled mEntryIndex, so it is non-null here.
					// Each item is read while the context is set, so a bad item can report itself,
					// and finally clears the context even if a read throws.
					try
					{
						mEntryIndex.ValidationContext = ValidationContext;
						for(int i = 0; i < count; i++)
						{
							_ = val1[i];
						}
					}
					finally
					{
						mEntryIndex.ValidationContext = null;
					}
				}
				
				validation.Start("Prev");

				// Prev is read but not checked.
				var val2 = EntryPrev;
				
				validation.Start("W");

				var val3 = EntryW;
				if(val3 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if(val3 != null)
				{
					int count = val3.Count;
					try
					{
						mEntryW.ValidationContext = ValidationContext;
						for(int i = 0; i < count; i++)
						{
							_ = val3[i];
						}
					}
					finally
					{
						mEntryW.ValidationContext = null;
					}
				}
				
				validation.Start("Root");

				var val4 = EntryRoot;
				if(val4 == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				if(val4 != null)
				{
					// Root must be an indirect reference; a direct catalog is reported and is
					// still validated.
					if(val4.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					val4.Validate(validation);
				}
				
				validation.Start("Encrypt");

				var val5 = EntryEncrypt;
				if(val5 != null)
				{
					val5.Validate(validation);
				}
				
				validation.Start("Info");

				var val6 = EntryInfo;
				if(val6 != null)
				{
					if(val6.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					val6.Validate(validation);
				}
				
				validation.Start("ID");

				var val7 = EntryID;
				if(val7 != null)
				{
					int count = val7.Count;
					// ID must hold exactly two strings. With one string, this reports (2, 1), and
					// that one item is still read below.
					if(count != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, count);
					}
					try
					{
						mEntryID.ValidationContext = ValidationContext;
						for(int i = 0; i < count; i++)
						{
							var val8 = val7[i];
						}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
			}
			catch(System.Exception ex)
			{
				// Any exception is reported against this element and not rethrown, so validation
				// of other elements can continue.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
			
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}
		
		public string EntryType
		{
			get
			{
				return GetName("Type");
			}
			set
			{
				SetName("Type", value);
			}
		}
		
		public int? EntrySize
		{
			get
			{
				return GetNum("Size");
			}
			set
			{
				SetNum("Size", value);
			}
		}
		
		public IList<int> EntryIndex
		{
			get
			{
				// When Index is absent and the lookup returns null, the cache stays null and the
				// lookup runs again on the next read.
				if(mEntryIndex == null)
				{
					mEntryIndex = GetAtomicArrayElement<int>("Index", false, AtomicTypes.Numbers);
				}
				return mEntryIndex;
			}
			set
			{
				// Keeps the wrapper returned by the setter, so later reads return what was
				// written.
				mEntryIndex = SetAtomicArrayElement<int>("Index", AtomicTypes.Numbers, mEntryIndex, value);
			}
		}
		
		public int? EntryPrev
		{
			get
			{
				return GetNum("Prev");
			}
			set
			{
				SetNum("Prev", value);
			}
		}
		
		public IList<int> EntryW
		{
			get
			{
				if(mEntryW == null)
				{
					mEntryW = GetAtomicArrayElement<int>("W", false, AtomicTypes.Numbers);
				}
				return mEntryW;
			}
			set
			{
				mEntryW = SetAtomicArrayElement<int>("W", AtomicTypes.Numbers, mEntryW, value);
			}
		}
		
		public CatalogElement EntryRoot
		{
			get
			{
				if(mEntryRoot == null)
				{
					// Root is looked up without a factory, while Encrypt uses
					// ElementFactories.EncryptionElementFromAtom.
					mEntryRoot = GetElement<CatalogElement>("Root", true, null);
				}
				return mEntryRoot;
			}
			set
			{
				mEntryRoot = SetElement<CatalogElement>("Root", true, null, value);
			}
		}
		
		public EncryptionElement EntryEncrypt
		{
			get
			{
				if(mEntryEncrypt == null)
				{
					mEntryEncrypt = GetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom);
				}
				return mEntryEncrypt;
			}
			set
			{
				mEntryEncrypt = SetElement<EncryptionElement>("Encrypt", false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}
		
		public DocumentInformationElement EntryInfo
		{
			get
			{
				if(mEntryInfo == null)
				{
					mEntryInfo = GetElement<DocumentInformationElement>("Info", true, null);
				}
				return mEntryInfo;
			}
			set
			{
				mEntryInfo = SetElement<DocumentInformationElement>("Info", true, null, value);
			}
		}
		
		public IList<string> EntryID
		{
			get
			{
				if(mEntryID == null)
				{
					mEntryID = GetAtomicArrayElement<string>("ID", false, AtomicTypes.Strings);
				}
				return mEntryID;
			}
			set
			{
				mEntryID = SetAtomicArrayElement<string>("ID", AtomicTypes.Strings, mEntryID, value);
			}
		}
		
		public override void ClearCache()
		{
			// Dropping the cached wrappers makes the next property read rebuild them from the
			// current atoms. Type, Size and Prev need nothing here because they are read straight
			// from the dictionary each time.
			base.ClearCache();
			
			mEntryIndex = null;
			
			mEntryW = null;
			
			mEntryRoot = null;
			
			mEntryEncrypt = null;
			
			mEntryInfo = null;
			
			mEntryID = null;
		}
	}
}
