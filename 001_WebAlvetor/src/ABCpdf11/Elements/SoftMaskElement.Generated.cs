/*
 * Wraps a dictionary atom with typed properties: EntryType and EntryS are names, EntryG is an
 * XObject, EntryBC is a list of numbers, and EntryTR is either a name or a function. EntryG,
 * EntryBC and EntryTR cache their wrappers in protected fields, and ClearCache resets them.
 * Validate requires EntryS and EntryG, accepts only two names for EntryS, reports EntryG when it
 * is stored directly, and checks a name-form EntryTR against one allowed name. GetEntryVersion
 * maps all five keys to PDF10.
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
using WebAlvetor.ABCpdf11.Interfaces;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// SoftMaskElement Element.
    /// </summary>
	public class SoftMaskElement : Element
	{
		#region ivars

		/// <summary>
		/// Cached wrapper for EntryG, built with the autodetect factory; null until first read or
		/// after ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected XObjectElement mEntryG;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryBC;
		/// <summary>
		/// Typed as plain Element because the entry can hold either a name or a FunctionElement.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTR;

		#endregion

		#region Object Management

        /// <summary>
        /// Initialize a new <i>SoftMaskElement</i>.
        /// </summary>
		public SoftMaskElement() {}
        /// <summary>
        /// Copy an existing <i>SoftMaskElement</i>.
        /// </summary>
		public SoftMaskElement(Atom atom, IndirectObject host) : this()
        {
            // set a new atom,
            if (!Assign(atom, host)) throw new ArgumentException(StringTable.Get(1512992882));
        }
        /// <summary>
        /// Copy an existing <i>SoftMaskElement</i>.
        /// </summary>
        public SoftMaskElement(IndirectObject obj) : this()
        {
            // set a new object,
            if (!Assign(obj)) throw new ArgumentException(StringTable.Get(1512992830));
        }

		/// <summary>
		/// Initialize a new <i>SoftMaskElement</i>.
		/// </summary>
        public SoftMaskElement(Element relation, CreationOptions options= CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect= true;
            if (options == CreationOptions.Direct) Indirect= false;
            // The new element is created in relation's host; a null relation throws
            // NullReferenceException.
            Create(relation.Host);
		}

		/// <summary>
		/// Assign an <i>SoftMaskElement</i>.
		/// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only a dictionary atom is accepted; on false, the atom and IndirectObject
            // constructors throw ArgumentException.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        public override object Clone()
        {
            return Clone<SoftMaskElement>(this, Indirect);
        }

        #endregion

        #region Core Operations

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Adds the keys read by EntryS and EntryG to the base list.
			entries.AddRange(new string[] {StringTable.Get(1512988249),StringTable.Get(1512973970)});

		}

		/// <summary>
		/// Return the PDF Version in which the requested entry was introduced.
		/// </summary>
		/// <param name="entry">The entry.</param>
		/// <returns>Required PDF Version</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-None base result is kept; only keys the base leaves at None use the table
			// below.
			PDFVersion r= base.GetEntryVersion(entry);
			// The base version takes priority; every entry here maps to PDF10.
			if (r != PDFVersion.None) return(r);

			if (entry == StringTable.Get(1512978064)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512988249)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512973970)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1512993890)) r= PDFVersion.PDF10;
			else if (entry == StringTable.Get(1513007404)) r= PDFVersion.PDF10;

			return (r);
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// A false result returns at once, but the finally block still clears the context
				// and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
                ValidationContext= validation;

				validation.Start(StringTable.Get(1512978064));
{
string __sv= EntryType;
// Null passes; only a present value that differs from the expected name is reported.
if (__sv != StringTable.Get(1512975231) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1512988249));
{
string __sv= EntryS;
if (__sv == null) validation.ReportMissingRequiredEntry();
// Either of two names is accepted; a null value was already reported as missing above and is not
// reported again here.
if (__sv != StringTable.Get(1513018163) && __sv != StringTable.Get(1512994597) && __sv != null) validation.ReportIncorrectEntryValue(__sv);
}


				validation.Start(StringTable.Get(1512973970));
{
XObjectElement __sv= EntryG;
if (__sv == null) validation.ReportMissingRequiredEntry();
// A G entry with no Ref is reported as not indirect and then validated anyway.
if (__sv != null) { if (__sv.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); __sv.Validate(validation); }
}


				validation.Start(StringTable.Get(1512993890));
{
// Reading EntryBC fills mEntryBC, which the loop below relies on when it sets ValidationContext.
IList<double> __e= EntryBC;
if (__e != null)
{
int __c= __e.Count;
try 
{
mEntryBC.ValidationContext= ValidationContext; 
for (int i= 0; i < __c; i++)
{
double __ei= __e[i];
} 
} 
finally 
{
mEntryBC.ValidationContext= null;
}
}
}


				validation.Start(StringTable.Get(1513007404));
{
Element __sv= EntryTR;
// Only the name form is checked against the single allowed name; a function form goes straight to
// the Validate call below.
if (__sv != null && __sv.Atom is NameAtom)
{
string nm= ((NameAtom)__sv.Atom).Text;
if (nm != StringTable.Get(1512983572) && nm != null) validation.ReportIncorrectEntryValue(nm);
}
if (__sv != null) __sv.Validate(validation);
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
		/// Entry <b>/S</b>: Unknown Encoding {Name( )}
        /// </summary>
		public string EntryS
		{
			get { return(GetName(StringTable.Get(1512988249))); }
			set { SetName(StringTable.Get(1512988249), value); }
		}

        /// <summary>
		/// Entry <b>/G</b>: Unknown Encoding {XObject( )}
        /// </summary>
		public XObjectElement EntryG
		{
			get { if (mEntryG == null) mEntryG = GetElement<XObjectElement>(StringTable.Get(1512973970), true, ElementFactories.AutodetectFactory);
            return (mEntryG); }
			set { mEntryG = SetElement(StringTable.Get(1512973970), true, ElementFactories.AutodetectFactory, value); }
		}

        /// <summary>
		/// Entry <b>/BC</b>: Unknown Encoding {[Number( ) ]}
        /// </summary>
		public IList<double> EntryBC
		{
			get { if (mEntryBC == null) mEntryBC = GetAtomicArrayElement<double>(StringTable.Get(1512993890), false, AtomicTypes.Numbers);
            return (mEntryBC); }
			set { mEntryBC = SetAtomicArrayElement(StringTable.Get(1512993890), AtomicTypes.Numbers, mEntryBC, value); }
		}

        /// <summary>
		/// Entry <b>/TR</b>: Unknown Encoding {Function()|Name(Identity)}
        /// </summary>
		public Element EntryTR
		{
			// The raw atom is resolved to decide its form: a name gets a plain Element over the
			// atom as stored, and anything else is loaded as a FunctionElement. A missing entry
			// leaves the cache null, so the next read tries again.
			get { if (mEntryTR == null) {
Atom t= DictAtom[StringTable.Get(1513007404)];
Atom t_ind= Host.Resolve(t);
if (t_ind != null) {
{
if (t_ind is NameAtom)
{
// Wraps t rather than t_ind, so the element keeps the atom exactly as the dictionary holds it.
mEntryTR= new Element(t, Host);
}
else
{
{
mEntryTR= GetElement<FunctionElement>(StringTable.Get(1513007404), false, ElementFactories.AutodetectFactory);
}
}
}
}
}
            return (mEntryTR); }
			set {
{
// A name-valued element, a FunctionElement and any other non-null element are each stored through
// SetElement with the autodetect factory; null goes through with a null factory and value.
if (value != null && value.Atom is NameAtom)
{
mEntryTR= SetElement(StringTable.Get(1513007404), false, ElementFactories.AutodetectFactory, value);
}
else
{
if (value is FunctionElement)
{
mEntryTR= SetElement(StringTable.Get(1513007404), false, ElementFactories.AutodetectFactory, value as FunctionElement);
}
else
{
if (value != null) mEntryTR= SetElement(StringTable.Get(1513007404), false, ElementFactories.AutodetectFactory, value);
else mEntryTR= SetElement(StringTable.Get(1513007404), false, null, null);
}
}
}
}
		}

		#endregion

        #region Cache Management

        /// <summary>
        /// Resets the three cached wrappers so that the next property read rebuilds them from the
        /// dictionary.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();

			mEntryG= null;
			mEntryBC= null;
			mEntryTR= null;
        }

        #endregion
    }
}
