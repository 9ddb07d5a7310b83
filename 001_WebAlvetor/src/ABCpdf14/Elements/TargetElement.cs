using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;


namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// -In PDF 1.5,- A Target element is a destination dictionary.<br></br><br></br>See Page 1951 (section L.3.9) of the Adobe PDF 2.0 Specification. See also TargetElement.
	/// </summary>
	public class TargetElement : Element {
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry P.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryP;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry A.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryA;
		/// <summary>
		/// Protected entry.
		/// Used internally to cache the writable value of entry T.
		/// </summary>	
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected TargetElement mEntryT;
		/// <summary>
		/// Public constructor.
		/// </summary>
        public TargetElement() {
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="atom">The PDF atom underlying this Element.</param>
        /// <param name="host">The IndirectObject into which this Element belongs.</param>
        public TargetElement(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host) : this() {
            // Assign is overridden below to demand a dictionary, so a non-dictionary atom ends in
            // this exception.
            if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
        }
        /// <summary>
        /// Public constructor. Created an Element directly from the provided IndirectObject.
        /// </summary>
        /// <param name="obj">The IndirectObject to use as a source for this Element.</param>
        public TargetElement(IndirectObject obj) : this() {
            if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
        }
        /// <summary>
        /// Public constructor.
        /// </summary>
        public TargetElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
            if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
        }
        /// <summary>
        /// Attempts to wrap an Element around the provided atom.
        /// </summary>  
        /// <param name="atom">The PDF atom underlying this Element.</param>
        /// <param name="host">The IndirectObject into which this Element belongs.</param>
        /// <returns>True if successful. Must return false if the atom or host are inappropriate for this Element class.</returns>
        public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, IndirectObject host) {
            // Atom is set by the base assignment, so the dictionary test must come after it.
            return base.Assign(atom, host) && (Atom is DictAtom);
        }
        /// <summary>
        /// Makes a deep clone of this Element.
        /// </summary>  
        /// <returns>A copy of this Element, sitting on a clone of the original IndirectObject.</returns>
        public override object Clone() {
            // The copy keeps this element's direct or indirect form.
            return Clone<TargetElement>(this, Indirect);
        }
        #region Entries
		/// <summary>
		/// -In PDF 1.5,- The relationship between the dictionary containing the R entry and the target destination.<br></br><br></br>Required.<br></br><br></br><br></br><br></br>Type is Name, and can be validated against the mask:<br></br>/C|/P<br></br><br></br>Valid as of PDF 1.5, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
        public string EntryR {
			get {
				return GetName(am.bkj(1512987189));
			}
			set {
				SetName(am.bkj(1512987189), value);
			}
		}
		/// <summary>
		/// -In PDF 1.5,- The name of the intended target destination dictionary's name tree entry. If present, the target destination dictionary contained within the P entry shall also be present; however the actual destination name might not appear in that target destination's name tree.<br></br><br></br><br></br><br></br><br></br><br></br>Type is String, and can be validated against the mask:<br></br><br></br><br></br><br></br>Valid as of PDF 1.5, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
        public string EntryN {
			get {
				return GetString(am.bkj(1512993842));
			}
			set {
				SetString(am.bkj(1512993842), value);
			}
		}
		/// <summary>
		/// -In PDF 1.5,- A number denoting the current level of nesting of the target destination, or a string containing the name of the parent target destination dictionary's name tree entry. If the R entry is A, the P entry is required.<br></br><br></br><br></br><br></br><br></br><br></br>Valid as of PDF 1.5, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public Element EntryP {
			get {
				if(mEntryP == null) {
					// The raw atom, which may be a reference, is kept for the wrapper, while the
					// resolved atom is used only to check the type. A value that is neither a
					// number nor a string leaves the entry null, so it reads as absent.
					Atom temp_atom = DictAtom[am.bkj(1512964928)]; Atom atom = Host.Resolve(temp_atom);
					if(atom != null) { if(atom is NumAtom)
					mEntryP = new Element(temp_atom, Host); else if(atom is StringAtom) mEntryP = new Element(temp_atom, Host); }
				}
				return mEntryP;
			}
			set {
				// Numbers and strings are stored through the autodetect factory. Any other
				// non-null value is stored the same way, so the setter never rejects a type, and
				// null removes the entry.
				if(value != null && value.Atom is NumAtom) { mEntryP = SetElement<Element>(am.bkj(1512964928), false, ElementFactories.AutodetectFactory, value); return; }
				if(value != null && value.Atom is StringAtom) { mEntryP = SetElement<Element>(am.bkj(1512964928), false, ElementFactories.AutodetectFactory, value); return; }
				if(value != null) mEntryP = SetElement<Element>(am.bkj(1512964928), false, ElementFactories.AutodetectFactory, value);
				else mEntryP = SetElement<Element>(am.bkj(1512964928), false, null, null);
			}
		}
		/// <summary>
		/// A number denoting the current position within its level of nesting of the target destination, or a string containing the name within the target destination dictionary's name tree.<br></br><br></br><br></br><br></br><br></br><br></br>Valid as of PDF 1.5, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public Element EntryA {
			get {
				if(mEntryA == null) {
					// As with P, only a number or a string is exposed; a value of any other kind
					// reads as null.
					Atom temp_atom = DictAtom[am.bkj(1512987307)]; Atom atom = Host.Resolve(temp_atom);
					if(atom != null) { if(atom is NumAtom)
					mEntryA = new Element(temp_atom, Host); else if(atom is StringAtom) mEntryA = new Element(temp_atom, Host); }
				}
				return mEntryA;
			}
			set {
				// A non-null value is always stored through the autodetect factory whatever its
				// atom type; null removes the entry.
				if(value != null && value.Atom is NumAtom) { mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value); return; }
				if(value != null && value.Atom is StringAtom) { mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value); return; }
				if(value != null) mEntryA = SetElement<Element>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
				else mEntryA = SetElement<Element>(am.bkj(1512987307), false, null, null);
			}
		}
		/// <summary>
		/// The child of this target destination. If R has the value A, this dictionary shall not have a T entry.<br></br><br></br><br></br><br></br><br></br><br></br>Valid as of PDF 1.5, see Adobe PDF 2.0 Specification for up to date version information.
		/// </summary>
		public TargetElement EntryT {
			get {
					if(mEntryT == null)
						mEntryT = GetElement<TargetElement>(am.bkj(1512991442), false, null);
				return mEntryT;
			}
			set {
					mEntryT = SetElement<TargetElement>(am.bkj(1512991442), false, null, value);
			}
		}
		#endregion
		#region Validation
		/// <summary>
		/// Returns PDF entries that are required by this specific Element.
		/// </summary>
		/// <param name="entries">An accumulator for the entry names. These will be validated when the dictionary atom is parsed.</param>
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			// Only R is listed as required; N, P and A depend on the value of R.
			entries.AddRange(new string[] { am.bkj(1512987189) });
		}
		/// <summary>
		/// Returns the lowest PDF version that supports the given entry name.
		/// </summary>
		/// <param name="entry">An entry name to check.</param>
		/// <returns>The lowest supporting PDF version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion ret = base.GetEntryVersion(entry);
			if(ret != PDFVersion.None)
				return ret;
			// All target entries are reported as PDF 1.0 here.
			if(entry == am.bkj(1512987189) // R
				|| entry == am.bkj(1512993842) // N
				|| entry == am.bkj(1512964928) // P
				|| entry == am.bkj(1512987307) // A
				|| entry == am.bkj(1512991442)) // T
				ret = PDFVersion.PDF10;
			return ret;
		}
		/// <summary>
		/// Scans the PDF object and validates it against the PDF specification. Entries in the dictionary are checked for type and count, required entries are checked for presence, and default values are checked to make sure they aren't redundant. Note that specification is not always a helpful guide as to what constitutes a valid PDF - readers do tend to be somewhat relaxed, and will tolerate (and clean up) certain mistakes....
		/// <seealso cref="WebAlvetor.ABCpdf14.Doc.Verify"/>
		/// <seealso cref="WebAlvetor.ABCpdf14.Elements.Element.Validate"/>
		/// </summary>
		/// <param name="validation">The Validation that receives problem reports etc.</param>
		public override void Validate(Validation validation) {
            try {
                if(!validation.Start(this))
                    return;
                base.Validate(validation);
				ValidationContext = validation;
				// R -- Name, required, and can be validated against the simple type C or P.
				validation.Start(am.bkj(1512987189));
				string r = EntryR;
				if(r == null) validation.ReportMissingRequiredEntry();
				// R is accepted only as P or C; a null R has already been reported as missing, so
				// it is not reported again as incorrect.
				if(r != am.bkj(1512964928) && r != am.bkj(1512994742) && r != null) // P, C
					validation.ReportIncorrectEntryValue(r);
				// N -- string
				validation.Start(am.bkj(1512993842));
				string n = EntryN;
				// P can be validated against either string or number (which is what the object model has).
				validation.Start(am.bkj(1512964928));
				Element p = EntryP;
				// The number and string reads only test that the value is accessible; a read that
				// fails throws and is reported below.
				if(p != null && p.Atom is NumAtom) { int pasint = ((NumAtom)p.Atom).Num; }
				if(p != null && p.Atom is StringAtom) { string passtring = ((StringAtom)p.Atom).Text; }
				// A can be validated against either string or number (which is what the object model has).
				validation.Start(am.bkj(1512987307));
				Element a = EntryA;
				if(a != null && a.Atom is NumAtom) { int aasint = ((NumAtom)a.Atom).Num; }
				if(a != null && a.Atom is StringAtom) { string aasstring = ((StringAtom)a.Atom).Text; }
				// T is a direct target dictionary.
				validation.Start(am.bkj(1512991442));
				// Nested targets are validated recursively, and the Start check on each one stops
				// a chain of references that loops back.
				TargetElement t = EntryT;
				if(t != null)
					t.Validate(validation);

			} catch(Exception ex) {
				// Errors anywhere in the chain of targets are reported against this element, and
				// Finish still runs in the finally block.
				validation.ReportException(this, ex);
			} finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Cache
		/// <summary>
		/// Clears any data cached in the element hierarchy (on this Element, the complete tree below it, or the complete try above it). Clearing the cache is rarely necessary - it is required if the underlying AtomDoc changes.
		/// </summary>
		public override void ClearCache() {
			base.ClearCache();
			// The cached wrappers for P, A and T are dropped so that they are rebuilt from the
			// current dictionary on the next read.
			mEntryP = null; // Element
			mEntryA = null; // Element
			mEntryT = null; // TargetElement
		}
		#endregion
    }
}
