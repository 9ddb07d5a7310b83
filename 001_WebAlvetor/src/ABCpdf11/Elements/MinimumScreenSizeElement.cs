using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Wraps a dictionary that gives the smallest screen size at which a movie may play; only the V
    /// entry is required, and Validate reports it when absent.
    /// </summary>
    public class MinimumScreenSizeElement : Element
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryV; 

		/// <summary>
		/// MinimumScreenSizeElement. Element representing the minimum screen size required for a multimedia element.
		/// </summary>
		public MinimumScreenSizeElement()
		{
		} 

		/// <summary>
		/// MinimumScreenSizeElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="atom">An indirect object.</param>
		/// <param name="host">The host.</param>
		public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this()
		{				
			// A failed Assign throws, so an instance built from an atom always wraps a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}                 		
		
		/// <summary>
		/// MinimumScreenSizeElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		public MinimumScreenSizeElement(IndirectObject obj) : this()
		{				
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}  

		/// <summary>
		/// MinimumScreenSizeElement. Create an element on a host.
		/// </summary>
		/// <param name="relation">The host object.</param>
		public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect as it is; only the explicit Indirect and Direct options
			// change it before Create.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}                

		/// <summary>
		/// Assign. Assign a wrapped atom.
		/// </summary>
		/// <param name="atom">A wrapped atom.</param>
		/// <param name="host">The host.</param>
		/// <returns>True if the atom was assigned.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{	
			// Assignment succeeds only when the base accepts the atom and the atom is a
			// dictionary, so the dictionary-based getters can rely on DictAtom.
			return base.Assign(atom, host) && (Atom is DictAtom);
		}    

		/// <summary>
		/// Clone. Create a clone of this object.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Element.Clone<MinimumScreenSizeElement>(this, Indirect);
		}

        /// <summary>
        /// GetRequiredEntries. Get the required entries.
        /// </summary>
        /// <param name="entries">The list of entries.</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // The base entries are collected first so that this type only appends its own required
            // key.
            entries.AddRange(new string[] { am.bkj(1512991402) });
        }

		/// <summary>
		/// GetEntryVersion. Get the PDF version from an entry.
		/// </summary>
		/// <param name="entry">The entry to get.</param>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// Keys known to the base type take precedence; only keys the base leaves undefined
			// fall through to this type's table.
			if (v != PDFVersion.Undefined) return v;

			if (entry == am.bkj(1512978064)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512991402)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512994750)) return PDFVersion.PDF10; 
			
			return PDFVersion.Undefined;
		} 

		/// <summary>
		/// Validate this object.
		/// </summary>
		/// <param name="validation">A validation context.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false means this object needs no validation, and the finally
				// block still calls Finish.
				if (!validation.Start(this)) return;

				base.Validate(validation);
				// Set after base validation so that base.Validate does not run with this type's
				// context.
				ValidationContext = validation;

				validation.Start(am.bkj(1512978064)); string v0 = EntryType;
				if ((v0 != am.bkj(1513010080)) && (v0 != null)) validation.ReportIncorrectEntryValue(v0);
				validation.Start(am.bkj(1512991402)); System.Collections.Generic.IList<int> v1 = EntryV;
				if (v1 == null) validation.ReportMissingRequiredEntry();
				// Exactly two values are expected; a count other than 2 is reported but each value
				// present is still checked.
				if (v1 != null) { int n1 = v1.Count; if (n1 != 2) validation.ReportIncorrectNumberOfEntries(2, n1);
				// The array's context is set only for the loop and is cleared in finally, even if
				// reading an element throws.
				try { mEntryV.ValidationContext = ValidationContext; for (int i1 = 0; i1 < n1; i1++) { int v2 = v1[i1];
				// Zero is accepted and only negative sizes are reported, so [0, 0] passes.
				if (v2 < 0) validation.ReportIncorrectEntryValue(v2.ToString());
				}} finally { mEntryV.ValidationContext = null; }}
				// M is read so a malformed value can surface as an exception, but no range check
				// is applied.
				validation.Start(am.bkj(1512994750)); int? v3 = EntryM; 
				
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// Cleared in finally so that a failed validation leaves no context on the element.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
        
        /// <summary>
		/// Type of the dictionary. Optional entry.
		/// </summary>
		public string EntryType
		{
            get
            {
				return GetName(am.bkj(1512978064));
            }
			set
			{
				SetName(am.bkj(1512978064), value);
			}
		} 

        /// <summary>
		/// Minimum width and height in points in the default user space. Required entry.
		/// </summary>
		public System.Collections.Generic.IList<int> EntryV
		{
            get
            {
                // The array wrapper is cached, so ClearCache must drop it after the underlying
                // dictionary changes.
                if (mEntryV == null) mEntryV = GetAtomicArrayElement<int>(am.bkj(1512991402), false, AtomicTypes.Numbers);
				return mEntryV;
            }
			set
			{
				// The cached wrapper is passed in so the setter can reuse or replace it, and the
				// result becomes the new cache.
				mEntryV = SetAtomicArrayElement<int>(am.bkj(1512991402), AtomicTypes.Numbers, mEntryV, value);
			}
		} 

        /// <summary>
		/// Monitor specifier. Optional entry.
		/// </summary>
		public int? EntryM
		{
            get
            {
				return GetNum(am.bkj(1512994750));
            }
			set
			{
				SetNum(am.bkj(1512994750), value);
			}
		} 

        /// <summary>
        /// ClearCache. Clear cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only V is cached here; the scalar entries are read from the dictionary on each
            // access.
            mEntryV = null;
        }
    }
}
