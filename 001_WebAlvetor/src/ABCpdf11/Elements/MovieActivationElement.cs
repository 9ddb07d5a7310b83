using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// An activation dictionary whose entries are all flagged as obsolescent from PDF 1.7 onward.
    /// </summary>
    public class MovieActivationElement : Element
    {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryStart; 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDuration; 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryFWScale; 
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryFWPosition; 

		/// <summary>
		/// MovieActivationElement. Element representing the activation dictionary of a multimedia element.			
		/// </summary>
		public MovieActivationElement()
		{
		} 

		/// <summary>
		/// MovieActivationElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="atom">An indirect object.</param>
		/// <param name="host">The host.</param>
		public MovieActivationElement(Atom atom, IndirectObject host) : this()
		{				
			if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}                 		
		
		/// <summary>
		/// MovieActivationElement. Create an element from a wrapped atom.
		/// </summary>
		/// <param name="obj">An indirect object.</param>
		public MovieActivationElement(IndirectObject obj) : this()
		{				
			if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}  

		/// <summary>
		/// MovieActivationElement. Create an element on a host.
		/// </summary>
		/// <param name="relation">The host object.</param>
		public MovieActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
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
			return base.Assign(atom, host) && (Atom is DictAtom);
		}    

		/// <summary>
		/// Clone. Create a clone of this object.
		/// </summary>
		/// <returns>A clone.</returns>
		public override object Clone()
		{
			return Element.Clone<MovieActivationElement>(this, Indirect);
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

			// Each known key reports PDF 1.0 together with the obsolescent flag, so callers can
			// tell both facts apart.
			if (entry == am.bkj(1513012988)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513006026)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513006021)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513005999)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513006008)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513006032)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513005967)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513005981)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			if (entry == am.bkj(1513005935)) return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent; 
			
			// Unknown keys are reported as undefined, so callers and subclasses can tell them
			// apart from known entries.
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

				validation.Start(am.bkj(1513012988)); Element v0 = EntryStart;
				// Start may be a number, a string or an array, so each form is checked separately;
				// only a number is range-checked, and it must not be negative.
				if (v0 != null && v0.Atom is NumAtom) { int? v1 = ((NumAtom)v0.Atom).Num;
				if (v1 != null) {  if (((int?)v1) < 0) validation.ReportIncorrectEntryValue(v1.ToString()); }}
				if (v0 != null && v0.Atom is StringAtom) { string v2 = ((StringAtom)v0.Atom).Text; }
				// For an array form, each element is validated recursively, and null elements are
				// skipped.
				if (v0 != null && v0.GetType().IsGenericType && v0.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) { var v3 = (System.Collections.Generic.IList<Element>)v0; if (v3 != null){ int n3 = v3.Count; for (int i3 = 0; i3 < n3; i3++) { Element v4 = v3[i3];
				if (v4 != null) v4.Validate(validation);
				}}}
				validation.Start(am.bkj(1513006026)); Element v5 = EntryDuration;
				// A numeric duration is read but has no range check, unlike Start.
				if (v5 != null && v5.Atom is NumAtom) { int v6 = ((NumAtom)v5.Atom).Num; }
				if (v5 != null && v5.Atom is StringAtom) { string v7 = ((StringAtom)v5.Atom).Text; }
				if (v5 != null && v5.GetType().IsGenericType && v5.GetType().GetGenericTypeDefinition() == typeof(ArrayElement<>)) { var v8 = (System.Collections.Generic.IList<Element>)v5; if (v8 != null){ int n8 = v8.Count; for (int i8 = 0; i8 < n8; i8++) { Element v9 = v8[i8];
				if (v9 != null) v9.Validate(validation);
				}}}
				validation.Start(am.bkj(1513006021)); double? v10 = EntryRate; 
				validation.Start(am.bkj(1513005999)); double? v11 = EntryVolume;
				// Volume must lie between 0 and 1 inclusive, and each bound is reported on its
				// own.
				if (v11 != null) {  if (((double?)v11) < 0) validation.ReportIncorrectEntryValue(v11.ToString());
				if (((double?)v11) > 1) validation.ReportIncorrectEntryValue(v11.ToString());
				}
				validation.Start(am.bkj(1513006008)); bool? v12 = EntryShowControls; 
				validation.Start(am.bkj(1513006032)); string v13 = EntryMode;
				// Mode may be absent, or it may be one of four names.
				if ((v13 != am.bkj(1513005948)) && (v13 != am.bkj(1513005899)) && (v13 != am.bkj(1513005894)) && (v13 != am.bkj(1513005907)) && (v13 != null)) validation.ReportIncorrectEntryValue(v13);
				validation.Start(am.bkj(1513005967)); bool? v14 = EntrySynchronous; 
				validation.Start(am.bkj(1513005981)); System.Collections.Generic.IList<int> v15 = EntryFWScale;
				// FWScale needs two values of at least 1, so [0, 2] reports the first value.
				if (v15 != null) { int n15 = v15.Count; if (n15 != 2) validation.ReportIncorrectNumberOfEntries(2, n15);
				try { mEntryFWScale.ValidationContext = ValidationContext; for (int i15 = 0; i15 < n15; i15++) { int v16 = v15[i15];
				if (v16 < 1) validation.ReportIncorrectEntryValue(v16.ToString());
				}} finally { mEntryFWScale.ValidationContext = null; }}
				validation.Start(am.bkj(1513005935)); System.Collections.Generic.IList<double> v17 = EntryFWPosition;
				// FWPosition needs two fractions in the range 0 to 1 inclusive, so [0.5, 1.2]
				// reports 1.2.
				if (v17 != null) { int n17 = v17.Count; if (n17 != 2) validation.ReportIncorrectNumberOfEntries(2, n17);
				try { mEntryFWPosition.ValidationContext = ValidationContext; for (int i17 = 0; i17 < n17; i17++) { double v18 = v17[i17];
				if (v18 < 0) validation.ReportIncorrectEntryValue(v18.ToString());
				if (v18 > 1) validation.ReportIncorrectEntryValue(v18.ToString());
				}} finally { mEntryFWPosition.ValidationContext = null; }}
				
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
		/// String or Integer or Array. Start time of the action. Optional entry.
		/// </summary>
		public Element EntryStart
		{
            get
            {
                if (mEntryStart == null) 
                { 
					Atom atom = DictAtom[am.bkj(1513012988)];
					// The entry may be an indirect reference, so its type is decided on the
					// resolved value, while the unresolved atom is the one wrapped.
					Atom resolve = Host.Resolve(atom);
					if (resolve != null) 
					{
						// A value of any other type is neither cached nor returned, so the getter
						// yields null.
						if (resolve is NumAtom) mEntryStart = new Element(atom, Host);
						else if (resolve is StringAtom) mEntryStart = new Element(atom, Host);
						else if (resolve is ArrayAtom) mEntryStart = GetArrayElement<Element>(am.bkj(1513012988), false, false, false, ElementFactories.AutodetectFactory);
					}
                }
				return mEntryStart;
            }
			set
			{
				// The kind of wrapper chosen depends on the value's atom; a non-array element that
				// is not a number or a string reaches the array setter, where the as cast gives
				// null.
				if (value != null && value.Atom is NumAtom) mEntryStart = SetElement<Element>(am.bkj(1513012988), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryStart = SetElement<Element>(am.bkj(1513012988), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryStart = SetArrayElement<Element>(am.bkj(1513012988), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else mEntryStart = SetElement<Element>(am.bkj(1513012988), false, null, null);
			}
		} 

        /// <summary>
		/// Integer or string or array. Duration in seconds of the action. Optional entry.
		/// </summary>
		public Element EntryDuration
		{
            get
            {
                if (mEntryDuration == null) 
                { 
					Atom atom = DictAtom[am.bkj(1513006026)];
					// This follows the same resolve-then-dispatch scheme as Start.
					Atom resolve = Host.Resolve(atom);
					if (resolve != null) 
					{
						if (resolve is NumAtom) mEntryDuration = new Element(atom, Host);
						else if (resolve is StringAtom) mEntryDuration = new Element(atom, Host);
						else if (resolve is ArrayAtom) mEntryDuration = GetArrayElement<Element>(am.bkj(1513006026), false, false, false, ElementFactories.AutodetectFactory);
					}
                }
				return mEntryDuration;
            }
			set
			{
				if (value != null && value.Atom is NumAtom) mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, ElementFactories.AutodetectFactory, value);
				else if (value != null && value.Atom is StringAtom) mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, ElementFactories.AutodetectFactory, value);
				else if (value != null) mEntryDuration = SetArrayElement<Element>(am.bkj(1513006026), false, false, false, ElementFactories.AutodetectFactory, value as ArrayElement<Element>);
				else mEntryDuration = SetElement<Element>(am.bkj(1513006026), false, null, null);
			}
		} 

        /// <summary>
		/// Playback rate. Optional entry.
		/// </summary>
		public double? EntryRate
		{
            get
            {
				return GetReal(am.bkj(1513006021));
            }
			set
			{
				SetReal(am.bkj(1513006021), value);
			}
		} 

        /// <summary>
		/// Volume for the playing sound. Optional entry.
		/// </summary>
		public double? EntryVolume
		{
            get
            {
				return GetReal(am.bkj(1513005999));
            }
			set
			{
				SetReal(am.bkj(1513005999), value);
			}
		} 

        /// <summary>
		/// Indicates whether to show the player controller while playing. Optional entry.
		/// </summary>
		public bool? EntryShowControls
		{
            get
            {
				return GetBool(am.bkj(1513006008));
            }
			set
			{
				SetBool(am.bkj(1513006008), value);
			}
		} 

        /// <summary>
		/// Specifies the play mode. Optional entry.
		/// </summary>
		public string EntryMode
		{
            get
            {
				return GetName(am.bkj(1513006032));
            }
			set
			{
				SetName(am.bkj(1513006032), value);
			}
		} 

        /// <summary>
		/// Indicates whether the playback operation waits until playing has completed. Optional entry.
		/// </summary>
		public bool? EntrySynchronous
		{
            get
            {
				return GetBool(am.bkj(1513005967));
            }
			set
			{
				SetBool(am.bkj(1513005967), value);
			}
		} 

        /// <summary>
		/// Array of two integer numbers that represent the size in pixels of the cropped window. Optional entry.
		/// </summary>
		public System.Collections.Generic.IList<int> EntryFWScale
		{
            get
            {
                if (mEntryFWScale == null) mEntryFWScale = GetAtomicArrayElement<int>(am.bkj(1513005981), false, AtomicTypes.Numbers);
				return mEntryFWScale;
            }
			set
			{
				mEntryFWScale = SetAtomicArrayElement<int>(am.bkj(1513005981), AtomicTypes.Numbers, mEntryFWScale, value);
			}
		} 

        /// <summary>
		/// Array of two real numbers that represent the relative position of the rectangle that will receive the cropped window. Optional entry.
		/// </summary>
		public System.Collections.Generic.IList<double> EntryFWPosition
		{
            get
            {
                if (mEntryFWPosition == null) mEntryFWPosition = GetAtomicArrayElement<double>(am.bkj(1513005935), false, AtomicTypes.Numbers);
				return mEntryFWPosition;
            }
			set
			{
				mEntryFWPosition = SetAtomicArrayElement<double>(am.bkj(1513005935), AtomicTypes.Numbers, mEntryFWPosition, value);
			}
		} 

        /// <summary>
        /// ClearCache. Clear cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Every cached wrapper must be dropped, or a getter would return data that no longer
            // matches the dictionary.
            mEntryStart = null;
            mEntryDuration = null;
            mEntryFWScale = null;
            mEntryFWPosition = null;
        }
    }
}
