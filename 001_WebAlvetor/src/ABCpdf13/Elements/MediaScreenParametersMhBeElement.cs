using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>Represent a  Media Screen Parameter.</summary>
	public class MediaScreenParametersMhBeElement : Element {

        #region Constructors
        /// <summary>Create a new direct element.</summary>
        public MediaScreenParametersMhBeElement() { }
        /// <summary>Create an element for the specified atom.</summary>
        /// <param name="atom">The atom to create.</param>
        /// <param name="host">The containing host.</param>
        public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("Invalid atom"); }
        /// <summary>Create an element for the specified indirect object.</summary>
        /// <param name="obj">The object.</param>
        public MediaScreenParametersMhBeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Invalid object"); }
        /// <summary>Create an element based upon another.</summary>
        /// <param name="options">The options to inherit from.</param>
        /// <param name="relation">The relation.</param>
        public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Options other than Indirect or Direct leave the current Indirect setting, which for
            // this class starts as direct.
            switch(options) {
                case CreationOptions.Indirect: Indirect = true; break;                
                case CreationOptions.Direct: Indirect = false; break;
            }
            // Only the host of the relation is used; none of its entries are copied into the new
            // element.
            Create(relation.Host);
        }       
        #endregion

        #region Fields
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<double> mEntryB;
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected FloatingWindowParametersElement mEntryF;
        #endregion
        
        #region Overrides
        /// <summary>Assign an atom.</summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The parent object.</param>
        /// <returns>True if the atom is valid.</returns>
        public override bool Assign (Atom atom, IndirectObject host){
            // Rejects any atom that is not a dictionary, so the constructors taking an atom or
            // object throw for arrays, numbers or streams.
            return base.Assign (atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Element.Clone<MediaScreenParametersMhBeElement>(this,Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
			// F is the only entry listed as required here, yet Validate treats F as optional and
			// reports nothing when it is absent.
			entries.AddRange (new string[]{
				"F" 
			});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version known to the base class wins; the local table is consulted only when the
            // base returns Unknown.
            if (version != PDFVersion.Unknown) return version;
				if (entry ==  "W") return PDFVersion.PDF10;
				if (entry ==  "B") return PDFVersion.PDF10;
				if (entry ==  "O") return PDFVersion.PDF10;
				if (entry ==  "M") return PDFVersion.PDF10;
				if (entry ==  "F") return PDFVersion.PDF10;
            return version;
        }
        public override void Validate (Validation validation){
            try {
                if (!validation.Start(this)) return;
                base.Validate (validation);
			
				ValidationContext = validation;
			
			// W and M are only read here, so a value of the wrong type can still raise through the
			// getter and end up in ReportException.
			validation.Start("W");
			var objW = EntryW;
			
			validation.Start("B");
			int cntB; int iterB;
			var objB = EntryB; //optional
			if (objB != null) {
				cntB = objB.Count;
				// A wrong count is reported but the loop still runs over every element present, so
				// out-of-range components are also reported.
				if (cntB !=  3) { validation.ReportIncorrectNumberOfEntries(3, cntB); }
				
			// The array's context is set only for the loop and cleared in finally, so an exception
			// thrown mid-loop cannot leave it attached.
			try {mEntryB.ValidationContext = ValidationContext;
				for (iterB = 0; iterB < cntB; iterB++) {
					var value = objB[iterB];
							// Each component must lie in the range 0 to 1; for example 1.5 or -0.2
							// is reported, while 0 and 1 pass.
							if (value < 0) { validation.ReportIncorrectEntryValue(value.ToString()); }
							if (value > 1) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
				} finally {mEntryB.ValidationContext = null;}
			}
			
			validation.Start("O");
			var objO = EntryO;
			// A missing O gives null, and both comparisons on a null nullable double are false, so
			// absence is not reported.
			if (objO < 0) { validation.ReportIncorrectEntryValue(objO.ToString()); }
			if (objO > 1) { validation.ReportIncorrectEntryValue(objO.ToString()); }
			
			validation.Start("M");
			var objM = EntryM;
			
			validation.Start("F");
			// EntryF reads the F key, so the property name matches the dictionary key it
			// maps to.
			var objTF = EntryF; //optional
			if (objTF != null) {
				objTF.Validate(validation);
				}
                return;
            }
            catch(Exception ex){
                validation.ReportException(this, ex);
            } finally {
                // Cleared in finally so the context does not outlive this call, including after an
                // early return or an exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
		/// <summary>
		/// A flag specifying whether to constrain the position of the media window to be onscreen.
		/// </summary>
		public int? EntryW { get { return GetNum("W"); } set { SetNum("W", value); } }

		/// <summary>
		/// The media window's background color
		/// </summary>
		public IList<double> EntryB { get { if (mEntryB == null) mEntryB = GetAtomicArrayElement<double> ("B", false, AtomicTypes.Numbers); return mEntryB; } set { mEntryB = SetAtomicArrayElement<double> ("B", AtomicTypes.Numbers, mEntryB, value); } }

		/// <summary>
		/// The media window's opacity level
		/// </summary>
		public double? EntryO { get { return GetReal("O"); } set { SetReal("O", value); } }

		/// <summary>
		/// The window type to use for a floating window
		/// </summary>
		public int? EntryM { get { return GetNum("M"); } set { SetNum("M", value); } }

		/// <summary>
		/// A dictionary specifying the title and control options for a floating window
		/// </summary>
		public FloatingWindowParametersElement EntryF { get { if (mEntryF == null) mEntryF = GetElement<FloatingWindowParametersElement> ("F", false, null); return mEntryF; } set { mEntryF = SetElement<FloatingWindowParametersElement> ("F", false, null, value); } }
		#endregion
        #region Caching
		public override void ClearCache(){

			base.ClearCache ();
			// Dropping the cached wrappers makes the next property read rebuild them from the
			// current dictionary.
			mEntryB=null;
			mEntryF=null;
		}
        #endregion
    }
}
