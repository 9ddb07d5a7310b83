/*
 * Wraps a dictionary atom as typed properties: the text EntryU, which is the only required entry;
 * EntryL and EntryH, which are integer lists with the flags EntryLI and EntryHI; and EntryOS, a
 * list of strings. The three lists cache their wrappers in protected fields, which ClearCache
 * resets. Validate checks EntryType against one expected name, reports a missing EntryU, and
 * reports any negative value in EntryL or EntryH. It reads EntryLI, EntryHI and EntryOS without
 * checking them, and GetEntryVersion maps all seven keys to PDF10.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operations;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// SoftwareIdentifierElement Element.
    /// </summary>
	public class SoftwareIdentifierElement : Element
	{
		#region ivars

		/// <summary>
		/// Cached wrapper for EntryL; null until it is first read or after ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryL;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryH;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryOS;

		#endregion

		#region Object Management

        /// <summary>
        /// Initialize a new <i>SoftwareIdentifierElement</i>.
        /// </summary>
		public SoftwareIdentifierElement() {}
        /// <summary>
        /// Copy an existing <i>SoftwareIdentifierElement</i>.
        /// </summary>
		public SoftwareIdentifierElement(Atom atom, IndirectObject host) : this()
        {
            // set a new atom,
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
        }
        /// <summary>
        /// Copy an existing <i>SoftwareIdentifierElement</i>.
        /// </summary>
        public SoftwareIdentifierElement(IndirectObject obj) : this()
        {
            // set a new object,
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
        }

		/// <summary>
		/// Initialize a new <i>SoftwareIdentifierElement</i>.
		/// </summary>
        public SoftwareIdentifierElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect= true;
            if (options == CreationOptions.Direct) Indirect= false;
            Create(relation.Host);
		}

		/// <summary>
		/// Assign an <i>SoftwareIdentifierElement</i>.
		/// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Returns false for a non-dictionary atom, and that makes the copying constructors
            // throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<SoftwareIdentifierElement>(this, Indirect);
        }

        #endregion

        #region Core Operations

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Only the key read by EntryU is added to the base list.
			entries.AddRange(new string[] {StringTable.Get(1512994349)});

		}

		/// <summary>
		/// Return the PDF Version in which the requested entry was introduced.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>Required PDF Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion r= base.GetEntryVersion(entry);
			// The base version is returned if it is not None; every key in this table is
			// PDF10.
			if (r != PDFVersion.None) return(r);

			// Keys not in this table stay None, for example any key not read by a property here.
			if (entry == StringTable.Get(1512978064)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512994349)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512998431)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513018127)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512991810)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513018116)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513019822)) r= PDFVersion.PDF10;

			return (r);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// Even on this early return, the finally block runs Finish and clears
				// ValidationContext.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext= validation;

				validation.Start(StringTable.Get(1512978064));
{
string __sv= EntryType;
if (__sv != StringTable.Get(1513010147) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1512994349));
{
string __sv= EntryU;
// A null from GetString counts as missing and is reported; an empty string is not null and passes
// this check.
if (__sv == null) validation.ReportMissingRequiredEntry();
}


				validation.Start(StringTable.Get(1512998431));
{
IList<int> __e= EntryL;
if (__e != null)
{
int __c= __e.Count;
try 
{
// Reading EntryL filled mEntryL, so the context can be lent to it for the loop and reset in
// finally.
mEntryL.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
int __ei= __e[i];
// Each negative item is reported by its decimal text; for example, -3 is reported as "-3", while 0
// and positive values pass.
if (__ei < 0) validation.ReportIncorrectEntryValue(__ei.ToString());
} 
} 
finally 
{
mEntryL.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513018127));
{
bool? __sv= EntryLI;
}


				validation.Start(StringTable.Get(1512991810));
{
IList<int> __e= EntryH;
if (__e != null)
{
int __c= __e.Count;
try 
{
mEntryH.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
int __ei= __e[i];
// Same rule as EntryL: items below zero are reported one by one, so two negative items give two
// reports.
if (__ei < 0) validation.ReportIncorrectEntryValue(__ei.ToString());
} 
} 
finally 
{
mEntryH.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513018116));
{
bool? __sv= EntryHI;
}


				validation.Start(StringTable.Get(1513019822));
{
IList<string> __e= EntryOS;
if (__e != null)
{
int __c= __e.Count;
try 
{
mEntryOS.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
string __ei= __e[i];
} 
} 
finally 
{
mEntryOS.ValidationContext= null;
}
}
}


			}
			catch (Exception exception) { validation.ReportException(this, exception); }
            finally
            {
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
		/// Entry <b>/U</b>: Unknown Encoding {Text}
        /// </summary>
		public string EntryU
		{
			get { return(GetString(StringTable.Get(1512994349))); }
			set { SetString(StringTable.Get(1512994349), value); }
		}

        /// <summary>
		/// Entry <b>/L</b>: Unknown Encoding {[Number( ) ]}
        /// </summary>
		public IList<int> EntryL
		{
			// The wrapper is built on first read with AtomicTypes.Numbers, and later reads return
			// the cached one.
			get { if (mEntryL == null) mEntryL = GetAtomicArrayElement<int>(StringTable.Get(1512998431), false, AtomicTypes.Numbers);
            return (mEntryL); }
			// The cached wrapper is passed in with the new value, and whatever comes back replaces
			// it.
			set { mEntryL = SetAtomicArrayElement(StringTable.Get(1512998431), AtomicTypes.Numbers, mEntryL, value); }
		}

        /// <summary>
		/// Entry <b>/LI</b>: Unknown Encoding {Bool}
        /// </summary>
		public bool? EntryLI
		{
			// Nullable, so a null result stays distinct from false.
			get { return(GetBool(StringTable.Get(1513018127))); }
			set { SetBool(StringTable.Get(1513018127), value); }
		}

        /// <summary>
		/// Entry <b>/H</b>: Unknown Encoding {[Number( ) ]}
        /// </summary>
		public IList<int> EntryH
		{
			get { if (mEntryH == null) mEntryH = GetAtomicArrayElement<int>(StringTable.Get(1512991810), false, AtomicTypes.Numbers);
            return (mEntryH); }
			set { mEntryH = SetAtomicArrayElement(StringTable.Get(1512991810), AtomicTypes.Numbers, mEntryH, value); }
		}

        /// <summary>
		/// Entry <b>/HI</b>: Unknown Encoding {Bool}
        /// </summary>
		public bool? EntryHI
		{
			get { return(GetBool(StringTable.Get(1513018116))); }
			set { SetBool(StringTable.Get(1513018116), value); }
		}

        /// <summary>
		/// Entry <b>/OS</b>: Unknown Encoding {[Text]}
        /// </summary>
		public IList<string> EntryOS
		{
			// Built with AtomicTypes.Strings, unlike the integer lists, which use
			// AtomicTypes.Numbers.
			get { if (mEntryOS == null) mEntryOS = GetAtomicArrayElement<string>(StringTable.Get(1513019822), false, AtomicTypes.Strings);
            return (mEntryOS); }
			set { mEntryOS = SetAtomicArrayElement(StringTable.Get(1513019822), AtomicTypes.Strings, mEntryOS, value); }
		}

		#endregion

        #region Cache Management

        /// <summary>
        /// Resets the three cached list wrappers so that the getters rebuild them from the
        /// dictionary on the next read.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

			mEntryL= null;
			mEntryH= null;
			mEntryOS= null;
        }

        #endregion
    }
}
