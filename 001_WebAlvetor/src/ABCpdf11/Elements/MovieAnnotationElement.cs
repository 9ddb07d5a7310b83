using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// A movie annotation with a required Subtype and Movie, and an optional A that may be a
    /// boolean or an activation dictionary.
    /// </summary>
    public class MovieAnnotationElement : AnnotationElement
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MovieElement mEntryMovie; 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA; 

		/// <summary>
		/// MovieAnnotationElement. Element representing a movie annotation.
		/// </summary>
		public MovieAnnotationElement()
		{
			// New movie annotations default to being indirect objects; the creation options can
			// still override this.
			Indirect = true;
		} 

		/// <summary>
		/// MovieAnnotationElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="atom">An indirect object.</param>
		/// <param name="host">The host.</param>
		public MovieAnnotationElement(Atom atom, IndirectObject host) : this()
		{				
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}                 		
		
		/// <summary>
		/// MovieAnnotationElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		public MovieAnnotationElement(IndirectObject obj) : this()
		{				
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}  

		/// <summary>
		/// MovieAnnotationElement. Create an element on a host.
		/// </summary>
		/// <param name="relation">The host object.</param>
		public MovieAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Element.Clone<MovieAnnotationElement>(this, Indirect);
		}

        /// <summary>
        /// GetRequiredEntries. Get the required entries.
        /// </summary>
        /// <param name="entries">The list of entries.</param>
        internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Subtype and Movie are required; the second key is the same key whose name is also
            // the only valid Subtype value.
            entries.AddRange(new string[]{am.bkj(1512964490), am.bkj(1512993155)});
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

			if (entry == am.bkj(1512964490)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512991442)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512993155)) return PDFVersion.PDF10; 
			if (entry == am.bkj(1512987307)) return PDFVersion.PDF10; 
			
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

				validation.Start(am.bkj(1512964490)); string v0 = EntrySubtype;
				if (v0 == null) validation.ReportMissingRequiredEntry();
				// Subtype must equal the movie name; a missing Subtype is reported only as
				// missing.
				if ((v0 != am.bkj(1512993155)) && (v0 != null)) validation.ReportIncorrectEntryValue(v0);
				validation.Start(am.bkj(1512991442)); string v1 = EntryT; 
				validation.Start(am.bkj(1512993155)); MovieElement v2 = EntryMovie;
				if (v2 == null) validation.ReportMissingRequiredEntry();
				// Movie is validated recursively, which means errors in the nested dictionary are
				// reported under this annotation.
				if (v2 != null) v2.Validate(validation); 
					validation.Start(am.bkj(1512987307)); Element v3 = EntryA; 
				// A boolean A is wrapped as a plain Element, and its Validate is called in the
				// same way as for a dictionary.
				if (v3 != null && v3 != null) v3.Validate(validation);
				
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
		/// The movie to play. Required entry.
		/// </summary>
		public MovieElement EntryMovie
		{
            get
            {
                if (mEntryMovie == null) mEntryMovie = GetElement<MovieElement>(am.bkj(1512993155), false);
				return mEntryMovie;
            }
			set
			{
				mEntryMovie = SetElement<MovieElement>(am.bkj(1512993155), false, value);
			}
		} 

        /// <summary>
		/// Boolean or activation dictionary. Optional entry.
		/// </summary>
		public Element EntryA
		{
            get
            {
                if (mEntryA == null) 
                { 
					Atom atom = DictAtom[am.bkj(1512987307)];
					// If A does not resolve to a boolean, it is treated as an activation
					// dictionary.
					Atom resolve = Host.Resolve(atom);
					if (resolve != null) 
					{
						if (resolve is BoolAtom) mEntryA = new Element(atom, Host);
						else mEntryA = GetElement<MovieActivationElement>(am.bkj(1512987307), false);
					}
                }
				return mEntryA;
            }
			set
			{
				if (value != null && value.Atom is BoolAtom) mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
				else if (value is MovieActivationElement) mEntryA = SetElement<MovieActivationElement>(am.bkj(1512987307), false, null, value as MovieActivationElement);
				else if (value != null) mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
				else mEntryA = SetElement<Element>(am.bkj(1512987307), false, null, null);
			}
		} 

        /// <summary>
        /// ClearCache. Clear cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryMovie = null;
            // Both cached wrappers are dropped so the next access rereads Movie and A from the
            // dictionary.
            mEntryA = null;
        }
    }
}
