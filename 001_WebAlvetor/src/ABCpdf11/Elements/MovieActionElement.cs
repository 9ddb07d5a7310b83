using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A movie action whose S entry must be the movie name, and whose optional Annotation must be
    /// an indirect reference.
    /// </summary>
    public class MovieActionElement : ActionElement
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MovieAnnotationElement mEntryAnnotation; 

		/// <summary>
		/// MovieActionElement. Element representing a movie action.
		/// </summary>
		public MovieActionElement()
		{
		} 

		/// <summary>
		/// MovieActionElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="atom">An indirect object.</param>
		/// <param name="host">The host.</param>
		public MovieActionElement(Atom atom, IndirectObject host) : this()
		{				
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}                 		
		
		/// <summary>
		/// MovieActionElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		public MovieActionElement(IndirectObject obj) : this()
		{				
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}  

		/// <summary>
		/// MovieActionElement. Create an element on a host.
		/// </summary>
		/// <param name="relation">The host object.</param>
		public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}                

		/// <summary>
		/// Clone. Create a clone of this object.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Element.Clone<MovieActionElement>(this, Indirect);
		}

        /// <summary>
        /// GetRequiredEntries. Get the required entries.
        /// </summary>
        /// <param name="entries">The list of entries.</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // S is the only key this type adds to the base list of required entries.
            entries.AddRange(new string[] { am.bkj(1512988249) });
        }

		/// <summary>
		/// GetEntryVersion. Get the PDF version from an entry.
		/// </summary>
		/// <param name="entry">The entry to get.</param>
		/// <returns>The PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.Undefined) return v;

			if (entry == am.bkj(1512988249)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1513005626)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512991442)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1513005579)) return PDFVersion.PDF10; 
			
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
				if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(am.bkj(1512988249)); string v0 = EntryS;
				if (v0 == null) validation.ReportMissingRequiredEntry();
				// A missing S is reported once, as a missing entry, and not again as an incorrect
				// value.
				if ((v0 != am.bkj(1512993155)) && (v0 != null)) validation.ReportIncorrectEntryValue(v0);
				validation.Start(am.bkj(1513005626)); MovieAnnotationElement v1 = EntryAnnotation; 
				// An annotation stored directly instead of by reference is reported, but its
				// contents are still validated.
				if (v1 != null) { if (v1.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); v1.Validate(validation);}
					validation.Start(am.bkj(1512991442)); string v2 = EntryT; 
				validation.Start(am.bkj(1513005579)); string v3 = EntryOperation;
				// Operation may be absent, or it may be one of four names; any other name is
				// reported.
				if ((v3 != am.bkj(1513005595)) && (v3 != am.bkj(1513005590)) && (v3 != am.bkj(1513006061)) && (v3 != am.bkj(1513006073)) && (v3 != null)) validation.ReportIncorrectEntryValue(v3);
				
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
        
        /// <summary>
		/// Movie annotation associated with the movie but not necessarily in view. Optional entry, indirect reference.
		/// </summary>
		public MovieAnnotationElement EntryAnnotation
		{
            get
            {
                // The second argument marks the annotation as held by indirect reference, which
                // matches the check in Validate.
                if (mEntryAnnotation == null) mEntryAnnotation = GetElement<MovieAnnotationElement>(am.bkj(1513005626), true);
				return mEntryAnnotation;
            }
			set
			{
				mEntryAnnotation = SetElement<MovieAnnotationElement>(am.bkj(1513005626), true, value);
			}
		} 

        /// <summary>
		/// Title of the movie. Optional entry.
		/// </summary>
		public string EntryT
		{
            get
            {
				return GetString(am.bkj(1512991442));
            }
			set
			{
				SetString(am.bkj(1512991442), value);
			}
		} 

        /// <summary>
		/// Operation to perform. Optional entry.
		/// </summary>
		public string EntryOperation
		{
            get
            {
				return GetName(am.bkj(1513005579));
            }
			set
			{
				SetName(am.bkj(1513005579), value);
			}
		} 

        /// <summary>
        /// ClearCache. Clear cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // The annotation wrapper is cached, so clearing it forces a reread from the
            // dictionary.
            mEntryAnnotation = null;
        }
    }
}
