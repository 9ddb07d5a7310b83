using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>Represent a  Minimum screen size.</summary>
	public class MinimumScreenSizeElement : Element {

        #region Constructors
        /// <summary>Create a new direct element.</summary>
        public MinimumScreenSizeElement() { }
        /// <summary>Create an element for the specified atom.</summary>
        /// <param name="atom">The atom to create.</param>
        /// <param name="host">The containing host.</param>
        public MinimumScreenSizeElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("Invalid atom"); }
        /// <summary>Create an element for the specified indirect object.</summary>
        /// <param name="obj">The object.</param>
        public MinimumScreenSizeElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Invalid object"); }
        /// <summary>Create an element based upon another.</summary>
        /// <param name="options">The options to inherit from.</param>
        /// <param name="relation">The relation.</param>
        public MinimumScreenSizeElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            switch(options) {
                case CreationOptions.Indirect: Indirect = true; break;                
                case CreationOptions.Direct: Indirect = false; break;
            }
            Create(relation.Host);
        }       
        #endregion

        #region Fields
		/// <summary>
		/// Cached wrapper for the V array; it is reset by ClearCache and rebuilt on the next read
		/// of EntryV.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)] protected AtomicArrayElement<int> mEntryV;
        #endregion
        
        #region Overrides
        /// <summary>Assign an atom.</summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The parent object.</param>
        /// <returns>True if the atom is valid.</returns>
        public override bool Assign (Atom atom, IndirectObject host){
            return base.Assign (atom, host) && Atom is DictAtom;
        }
        public override object Clone() {
            return Element.Clone<MinimumScreenSizeElement>(this,Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
			entries.AddRange (new string[]{
				"V" 
			});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
				if (entry ==  "Type") return PDFVersion.PDF10;
				if (entry ==  "V") return PDFVersion.PDF10;
				if (entry ==  "M") return PDFVersion.PDF10;
            return version;
        }
        public override void Validate (Validation validation){
            try {
                if (!validation.Start(this)) return;
                base.Validate (validation);
			
				ValidationContext = validation;
			
			validation.Start("Type");
			var objType = EntryType;
			// Type is optional, so only a present value other than MinScreenSize is reported.
			if (objType != "MinScreenSize"){ if (objType != null) validation.ReportIncorrectEntryValue(objType); }
			
			validation.Start("V");
			int cntV; int iterV;
			var objV = EntryV;
			if (objV == null) validation.ReportMissingRequiredEntry();
			if (objV != null) {
				cntV = objV.Count;
				// V should hold a width and a height; for example [1024] is reported as 1 entry
				// where 2 are expected.
				if (cntV !=  2) { validation.ReportIncorrectNumberOfEntries(2, cntV); }
				
			// Reading EntryV has filled mEntryV, so it is not null here while objV is not null.
			try {mEntryV.ValidationContext = ValidationContext;
				for (iterV = 0; iterV < cntV; iterV++) {
					var value = objV[iterV];
							// Only negative sizes are reported, so zero width or height passes.
							if (value < 0) { validation.ReportIncorrectEntryValue(value.ToString()); }
						}
				} finally {mEntryV.ValidationContext = null;}
			}
			
			validation.Start("M");
			var objM = EntryM;
			
                return;
            }
            catch(Exception ex){
                validation.ReportException(this, ex);
            } finally {
                ValidationContext = null;
                validation.Finish(this);
            }
        }
        #endregion
        #region Entries
		/// <summary>
		/// The type of resource to which the dictionary applies
		/// </summary>
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

		/// <summary>
		/// The required pixel width and height of the output device
		/// </summary>
		public IList<int> EntryV { get { if (mEntryV == null) mEntryV = GetAtomicArrayElement<int> ("V", false, AtomicTypes.Numbers); return mEntryV; } set { mEntryV = SetAtomicArrayElement<int> ("V", AtomicTypes.Numbers, mEntryV, value); } }

		/// <summary>
		/// The treatment of documents with the MinScreenSize restriction.
		/// </summary>
		public int? EntryM { get { return GetNum("M"); } set { SetNum("M", value); } }
		#endregion
        #region Caching
		public override void ClearCache(){

			base.ClearCache ();
			// Forgets the cached V array so that a later read reflects the underlying dictionary.
			mEntryV=null;
		}
        #endregion
    }
}
