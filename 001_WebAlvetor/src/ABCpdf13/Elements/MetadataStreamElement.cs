using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Operations;

namespace WebAlvetor.ABCpdf13.Elements {

    /// <summary>Represent a  Metadata stream.</summary>
	public class MetadataStreamElement : Element {

        #region Constructors
        /// <summary>Create a new indirect element.</summary>
        public MetadataStreamElement() { Indirect = true; }
        /// <summary>Create an element for the specified atom.</summary>
        /// <param name="atom">The atom to create.</param>
        /// <param name="host">The containing host.</param>
        public MetadataStreamElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException("Invalid atom"); }
        /// <summary>Create an element for the specified indirect object.</summary>
        /// <param name="obj">The object.</param>
        public MetadataStreamElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException("Invalid object"); }
        /// <summary>Create an element based upon another.</summary>
        /// <param name="options">The options to inherit from.</param>
        /// <param name="relation">The relation.</param>
        public MetadataStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            // This class defaults to indirect, so only CreationOptions.Direct changes the result.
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
        protected override void Create(IndirectObject host) {
            // Creates a new stream object in the host's soup rather than a dictionary atom, so the
            // element is always backed by a stream.
            Assign(new StreamObject(host.Soup));
        }
        /// <summary>Assign an atom.</summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The parent object.</param>
        /// <returns>True if the atom is valid.</returns>
        public override bool Assign (Atom atom, IndirectObject host){
            // Checks Object, not Atom, so only atoms held in a stream object are accepted.
            return base.Assign (atom, host) && Object is StreamObject;
        }
        public override object Clone() {
            return Element.Clone<MetadataStreamElement>(this,Indirect);
        }
        internal override void GetRequiredEntries(List<string> entries) {
            base.GetRequiredEntries(entries);
			entries.AddRange (new string[]{
				"Type", 
				"Subtype" 
			});
        }
        public override PDFVersion GetEntryVersion(string entry) {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Unknown) return version;
            // The stream's own entries are looked up after the base class and before the Type and
            // Subtype entries.
            var objStreamElement = StreamElement;
            if (objStreamElement != null) {
                version = objStreamElement.GetEntryVersion(entry);
                if (version != PDFVersion.Unknown) return version;
            }
				if (entry ==  "Type") return PDFVersion.PDF10;
				if (entry ==  "Subtype") return PDFVersion.PDF10;
            return version;
        }
        public override void Validate (Validation validation){
            try {
                if (!validation.Start(this)) return;
                base.Validate (validation);
			
				ValidationContext = validation;
			
            var objStreamElement = StreamElement;
			if (objStreamElement != null) objStreamElement.Validate(validation);
			// A missing stream part is reported as a missing required entry before any named entry
			// is checked.
			if (objStreamElement == null) validation.ReportMissingRequiredEntry();
			
			validation.Start("Type");
			var objType = EntryType;
			if (objType == null) validation.ReportMissingRequiredEntry();
			// A missing Type is reported only once, because the value check is skipped when Type
			// is null.
			if (objType != "Metadata"){ if (objType != null) validation.ReportIncorrectEntryValue(objType); }
			
			validation.Start("Subtype");
			var objSubtype = EntrySubtype;
			if (objSubtype == null) validation.ReportMissingRequiredEntry();
			// Subtype must be the name XML; any other name is reported with its own value.
			if (objSubtype != "XML"){ if (objSubtype != null) validation.ReportIncorrectEntryValue(objSubtype); }
			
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
		/// Not cached, so every read calls GetStreamElement again.
		/// </summary>
		public StreamElement StreamElement { get { return GetStreamElement(); } }

		/// <summary>
		/// The type of PDF object that this dictionary describes; must be Metadata for a metadata stream.
		/// </summary>
		public string EntryType { get { return GetName("Type"); } set { SetName("Type", value); } }

		/// <summary>
		/// The subtype of the metadata stream; must be XML.
		/// </summary>
		public string EntrySubtype { get { return GetName("Subtype"); } set { SetName("Subtype", value); } }
		#endregion
        #region Caching
		public override void ClearCache(){

			base.ClearCache ();
		}
        #endregion
    }
}
