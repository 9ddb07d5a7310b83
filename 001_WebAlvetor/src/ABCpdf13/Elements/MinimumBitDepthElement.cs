using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>Represent a  Minimum bit depth.</summary>
	public class MinimumBitDepthElement : Element {

        #region Constructors
        /// <summary>Create a new direct element.</summary>
        public MinimumBitDepthElement() { }
        /// <summary>Create an element for the specified atom.</summary>
        /// <param name="atom">The atom to create.</param>
        /// <param name="host">The containing host.</param>
        public MinimumBitDepthElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("Invalid atom"); }
        /// <summary>Create an element for the specified indirect object.</summary>
        /// <param name="obj">The object.</param>
        public MinimumBitDepthElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Invalid object"); }
        /// <summary>Create an element based upon another.</summary>
        /// <param name="options">The options to inherit from.</param>
        /// <param name="relation">The relation.</param>
        public MinimumBitDepthElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // Any option other than Indirect or Direct leaves the element direct as set by the
            // parameterless constructor.
            switch(options) {
                case CreationOptions.Indirect: Indirect = true; break;                
                case CreationOptions.Direct: Indirect = false; break;
            }
            Create(relation.Host);
        }       
        #endregion

        #region Fields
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
            return Element.Clone<MinimumBitDepthElement>(this,Indirect);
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
				// Type has a version but is not required; only V appears in the required list.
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
			// Type is optional, so only a present value other than MinBitDepth is reported.
			if (objType != "MinBitDepth"){ if (objType != null) validation.ReportIncorrectEntryValue(objType); }
			
			validation.Start("V");
			var objV = EntryV;
			// A missing V is reported only as missing, since comparing a null nullable int with 1
			// is false.
			if (objV == null) validation.ReportMissingRequiredEntry();
			// Bit depth must be at least 1; for example 0 or -8 is reported.
			if (objV < 1) { validation.ReportIncorrectEntryValue(objV.ToString()); }
			
			validation.Start("M");
			// M is read but not range-checked, so any integer is accepted.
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
		/// The type of resource to which the dictionary applies.
		/// </summary>
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

		/// <summary>
		/// The required bit depth expressed in bits per component.
		/// </summary>
		public int? EntryV { get { return GetNum("V"); } set { SetNum("V", value); } }

		/// <summary>
		/// The time in seconds to extend the minimum bit depth beyond the termination of the document open event.
		/// </summary>
		public int? EntryM { get { return GetNum("M"); } set { SetNum("M", value); } }
		#endregion
        #region Caching
		public override void ClearCache(){

			// Nothing is cached here, so this only clears the base class state.
			base.ClearCache ();
		}
        #endregion
    }
}
