/*
 * Wraps a dictionary atom, since Assign rejects anything else, and exposes its entries as typed
 * properties: EntryCert, EntryCRL and EntryOCSP are stream arrays, EntryTS is one stream, and
 * EntryType and EntryTU are strings. The array and stream properties load their wrappers lazily
 * into the protected fields on first read, and ClearCache empties those fields so the next read
 * goes back to the dictionary. Validate visits the entries in a fixed sequence, opening each with
 * validation.Start on its key. It lends ValidationContext to each array only while that array is
 * looped over.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// SignatureValidationRelatedInformationElement Element.
    /// </summary>
	public class SignatureValidationRelatedInformationElement : Element
	{
		#region ivars

		/// <summary>
		/// Cache for EntryCert's wrapper; null means it has not been read yet or ClearCache has
		/// reset it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCert;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryCRL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<StreamElement> mEntryOCSP;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryTS;

		#endregion

		#region Object Management

        /// <summary>
        /// Initialize a new <i>SignatureValidationRelatedInformationElement</i>.
        /// </summary>
		public SignatureValidationRelatedInformationElement() {}
        /// <summary>
        /// Copy an existing <i>SignatureValidationRelatedInformationElement</i>.
        /// </summary>
		public SignatureValidationRelatedInformationElement(Atom atom, IndirectObject host) : this()
        {
            // set a new atom,
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
        }
        /// <summary>
        /// Copy an existing <i>SignatureValidationRelatedInformationElement</i>.
        /// </summary>
        public SignatureValidationRelatedInformationElement(IndirectObject obj) : this()
        {
            // set a new object,
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
        }

		/// <summary>
		/// Initialize a new <i>SignatureValidationRelatedInformationElement</i>.
		/// </summary>
        public SignatureValidationRelatedInformationElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			// CreationOptions.Default matches neither test, so Indirect keeps the value it already
			// had.
			if (options == CreationOptions.Indirect) Indirect= true;
            if (options == CreationOptions.Direct) Indirect= false;
            // Create uses relation.Host, so the new element joins the same host as relation; a
            // null relation throws NullReferenceException here.
            Create(relation.Host);
		}

		/// <summary>
		/// Assign an <i>SignatureValidationRelatedInformationElement</i>.
		/// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // && short-circuits, so Atom is only tested after the base assign has succeeded; a
            // non-dictionary atom returns false, which makes both copying constructors throw
            // ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            // Passing the current Indirect flag keeps the copy in the same direct or indirect form
            // as this element.
            return Clone<SignatureValidationRelatedInformationElement>(this, Indirect);
        }

        #endregion

        #region Core Operations

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Adds the keys used by EntryCRL and EntryOCSP to the list that base has already
			// filled.
			entries.AddRange(new string[] {StringTable.Get(1513018202),StringTable.Get(1513018192)});

		}

		/// <summary>
		/// Return the PDF Version in which the requested entry was introduced.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>Required PDF Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version already set by the base class for this key wins; this table is consulted
			// only when the base reports None.
			PDFVersion r= base.GetEntryVersion(entry);
			if (r != PDFVersion.None) return(r);

			// Each of the six keys read by the properties maps to PDF20, and any other key stays
			// None; for example, the key read by EntryTS returns PDF20.
			if (entry == StringTable.Get(1512978064)) r= PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513010317)) r= PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513018202)) r= PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513018192)) r= PDFVersion.PDF20;
			else if (entry == StringTable.Get(1513011918)) r= PDFVersion.PDF20;
			else if (entry == StringTable.Get(1512998790)) r= PDFVersion.PDF20;

			return (r);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start refuses.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                // Set after base.Validate, so the entry checks below and the
                // ReportNotIndirectObject call for EntryTS report through this validation.
                ValidationContext= validation;

				validation.Start(StringTable.Get(1512978064));
{
string __sv= EntryType;
// A missing value (null) passes; any other value that differs from the expected name is reported
// with its own text.
if (__sv != StringTable.Get(1513012846) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1513010317));
{
// Reading EntryCert fills mEntryCert, which is why the loop can set mEntryCert.ValidationContext
// directly.
ArrayElement<StreamElement> __e= EntryCert;
if (__e != null)
{
int __c= __e.Count;
try 
{
// The context is lent to the array only for the loop; the finally block resets it even if an
// item's Validate throws.
mEntryCert.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
StreamElement __ei= __e[i];
// Null items are skipped rather than reported.
if (__ei != null) __ei.Validate(validation);
} 
} 
finally 
{
mEntryCert.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513018202));
{
ArrayElement<StreamElement> __e= EntryCRL;
if (__e != null)
{
int __c= __e.Count;
try 
{
mEntryCRL.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
StreamElement __ei= __e[i];
if (__ei != null) __ei.Validate(validation);
} 
} 
finally 
{
mEntryCRL.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513018192));
{
ArrayElement<StreamElement> __e= EntryOCSP;
if (__e != null)
{
int __c= __e.Count;
try 
{
mEntryOCSP.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
StreamElement __ei= __e[i];
if (__ei != null) __ei.Validate(validation);
} 
} 
finally 
{
mEntryOCSP.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513011918));
{
string __sv= EntryTU;
}


				validation.Start(StringTable.Get(1512998790));
{
StreamElement __sv= EntryTS;
// A TS stream with no Ref, meaning it is stored directly, is reported as not indirect but is still
// validated.
if (__sv != null) { if (__sv.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); __sv.Validate(validation); }
}


			}
			catch (Exception exception) { validation.ReportException(this, exception); }
            finally
            {
                // Clearing the context stops the element from holding on to a validation that has
                // finished; Finish is called after it.
                ValidationContext= null;
                validation.Finish(this);
            }
		}

        #endregion

        #region Entries

        /// <summary>
		/// Entry <b>/Type</b>: Unknown Encoding {Name( )}
        /// </summary>
		public string EntryType
		{
			get { return(GetName(StringTable.Get(1512978064))); }
			set { SetName(StringTable.Get(1512978064), value); }
		}

        /// <summary>
		/// Entry <b>/Cert</b>: Unknown Encoding {[Stream( ) ]}
        /// </summary>
		public ArrayElement<StreamElement> EntryCert
		{
			// Loads the wrapper on first access only; its first flag is false, while EntryCRL and
			// EntryOCSP pass true.
			get { if (mEntryCert == null) mEntryCert = GetArrayElement<StreamElement>(StringTable.Get(1513010317), false, false, false, null);
            return (mEntryCert); }
			// The cache takes whatever SetArrayElement returns, so the field and the dictionary
			// stay in step.
			set { mEntryCert = SetArrayElement(StringTable.Get(1513010317), false, false, false, null, value); }
		}

        /// <summary>
		/// Entry <b>/CRL</b>: Unknown Encoding {[Stream( ) ]}
        /// </summary>
		public ArrayElement<StreamElement> EntryCRL
		{
			get { if (mEntryCRL == null) mEntryCRL = GetArrayElement<StreamElement>(StringTable.Get(1513018202), true, false, false, null);
            return (mEntryCRL); }
			set { mEntryCRL = SetArrayElement(StringTable.Get(1513018202), true, false, false, null, value); }
		}

        /// <summary>
		/// Entry <b>/OCSP</b>: Unknown Encoding {[Stream( ) ]}
        /// </summary>
		public ArrayElement<StreamElement> EntryOCSP
		{
			get { if (mEntryOCSP == null) mEntryOCSP = GetArrayElement<StreamElement>(StringTable.Get(1513018192), true, false, false, null);
            return (mEntryOCSP); }
			set { mEntryOCSP = SetArrayElement(StringTable.Get(1513018192), true, false, false, null, value); }
		}

        /// <summary>
		/// Entry <b>/TU</b>: Unknown Encoding {Text}
        /// </summary>
		public string EntryTU
		{
			get { return(GetString(StringTable.Get(1513011918))); }
			set { SetString(StringTable.Get(1513011918), value); }
		}

        /// <summary>
		/// Entry <b>/TS</b>: Unknown Encoding {Stream( )}
        /// </summary>
		public StreamElement EntryTS
		{
			// Loaded lazily in the same way as the arrays; later reads return the cached wrapper
			// until ClearCache runs.
			get { if (mEntryTS == null) mEntryTS = GetElement<StreamElement>(StringTable.Get(1512998790), true, null);
            return (mEntryTS); }
			set { mEntryTS = SetElement(StringTable.Get(1512998790), true, null, value); }
		}

		#endregion

        #region Cache Management

        /// <summary>
        /// Nulls all four cached wrappers so that after the dictionary changes, the getters re-read
        /// it instead of returning stale objects.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

			mEntryCert= null;
			mEntryCRL= null;
			mEntryOCSP= null;
			mEntryTS= null;
        }

        #endregion
    }
}
