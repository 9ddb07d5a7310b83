/*
 * Wraps a PDF movie action dictionary and exposes its S, Annot, T and Operation keys as typed
 * properties on top of ActionElement. Validate walks these keys in order, reporting a missing or
 * non-Movie S, a directly embedded annotation, and an Operation outside Play, Stop, Pause or
 * Resume. The Annot element is fetched lazily into a cached field, which ClearCache drops so the
 * next read goes back to the dictionary. GetEntryVersion gives the base class the first answer and
 * only maps its own four keys when the base returns Unknown.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>Represent a  Movie Action.</summary>
	public class MovieActionElement : ActionElement {

        #region Constructors
        /// <summary>Create a new direct element.</summary>
        public MovieActionElement() { }
        /// <summary>Create an element for the specified atom.</summary>
        /// <param name="atom">The atom to create.</param>
        /// <param name="host">The containing host.</param>
        public MovieActionElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("Invalid atom"); }
        /// <summary>Create an element for the specified indirect object.</summary>
        /// <param name="obj">The object.</param>
        public MovieActionElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Invalid object"); }
        /// <summary>Create an element based upon another.</summary>
        /// <param name="options">The options to inherit from.</param>
        /// <param name="relation">The relation.</param>
        public MovieActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Only Indirect and Direct change the flag; any other option keeps its current value
            // before Create builds the object in the relation's host.
            switch(options) {
                case CreationOptions.Indirect: Indirect = true; break;                
                case CreationOptions.Direct: Indirect = false; break;
            }
            Create(relation.Host);
        }       
        #endregion

        #region Fields
		/// <summary>
		/// Cache behind EntryAnnotation; the setter replaces it and ClearCache resets it to null.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected MovieAnnotationElement mEntryAnnotation;
        #endregion
        
        #region Overrides
        public override object Clone() {
            return Element.Clone<MovieActionElement>(this,Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
			// S is added after whatever keys the base class already requires.
			entries.AddRange (new string[]{
				"S" 
			});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            // Any key that neither the base nor the four checks below recognise comes back as
            // Unknown.
            if (version != PDFVersion.Unknown) return version;
				if (entry ==  "S") return PDFVersion.PDF10;
				if (entry ==  "Annot") return PDFVersion.PDF10;
				if (entry ==  "T") return PDFVersion.PDF10;
				if (entry ==  "Operation") return PDFVersion.PDF10;
            return version;
        }
        public override void Validate (Validation validation){
            try {
                // Returning here still runs the finally block, so Finish is called even when Start
                // declines this element.
                if (!validation.Start(this)) return;
                base.Validate (validation);
			
				ValidationContext = validation;
			
			validation.Start("S");
			var objS = EntryS;
			if (objS == null) validation.ReportMissingRequiredEntry();
			// A null S is reported only as missing, not also as an incorrect value; a value such
			// as Launch is reported as incorrect.
			if (objS != "Movie"){ if (objS != null) validation.ReportIncorrectEntryValue(objS); }
			
			validation.Start("Annot");
			var objAnnotation = EntryAnnotation;
			if (objAnnotation != null) {
				// A null Ref means the annotation is a direct dictionary; this is reported, but
				// the annotation is still validated.
				if (objAnnotation.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
				objAnnotation.Validate(validation);
			}
			
			validation.Start("T");
			var objT = EntryT;
			
			validation.Start("Operation");
			var objOperation = EntryOperation;
			// An absent Operation passes; a value such as Rewind is reported.
			if (objOperation != "Play" && objOperation != "Stop" && objOperation != "Pause" && objOperation != "Resume"){ if (objOperation != null) validation.ReportIncorrectEntryValue(objOperation); }
			
                return;
            }
            catch(Exception ex){
                // Any exception thrown while checking is reported against this element instead of
                // propagating.
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
		/// <summary>
		/// An indirect reference to the movie annotation containing the movie to be played
		/// </summary>
		public MovieAnnotationElement EntryAnnotation { get { if (mEntryAnnotation == null) mEntryAnnotation = GetElement<MovieAnnotationElement> ("Annot", true, null); return mEntryAnnotation; } set { mEntryAnnotation = SetElement<MovieAnnotationElement> ("Annot", true, null, value); } }

		/// <summary>
		/// Optional named movie to be played
		/// </summary>
		public string EntryT { get { return GetString("T"); } set { SetString("T", value); } }

		/// <summary>
		/// The operation to be performed on the movie
		/// </summary>
		public string EntryOperation { get { return GetName("Operation"); } set { SetName("Operation", value); } }
		#endregion
        #region Caching
		public override void ClearCache(){

			base.ClearCache ();
			// The next EntryAnnotation read fetches Annot again from the dictionary.
			mEntryAnnotation=null;
		}
        #endregion
    }
}
