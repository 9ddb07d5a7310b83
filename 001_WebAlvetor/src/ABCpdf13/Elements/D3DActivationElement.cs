using System;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics;

using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements {
	/// <summary>
	/// 3D Activation Element
	/// </summary>
	public class D3DActivationElement : Element {
		/// <summary>
		/// Cached wrapper for the Window entry, filled on first read of EntryWindow; ClearCache
		/// must reset it or a stale wrapper outlives changes to the dictionary.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected RichMediaWindowElement mEntryWindow;
public D3DActivationElement() { }

		#region Construction

		/// <summary>
		/// Recommended signature for Factory use.
		/// </summary>
		/// <param name="atom">Element atom.</param>
		/// <param name="host">IndirectObject owning the element.</param>
		public D3DActivationElement(Atom atom, IndirectObject host) : this() {
			// Assign returns false when the base rejects the pair or the atom is not a dictionary,
			// so construction fails rather than yielding an element with no usable entries.
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		/// <summary>
		/// Constructs a new element root object for this element within the same pdf file.
		/// </summary>
		/// <param name="obj">IndirectObject that should root this element.</param>
		public D3DActivationElement(IndirectObject obj) : this() {
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		/// <summary>
		/// Creates a new element prototype based on <c>relation</c>. If possible this will be within the same pdf file (otherwise it will be in a new doc).
		/// </summary>
		/// <param name="relation">The element to query as a model for this one. This need not be the same type, but the it must be a sub-type of your <c>T</c> (to avoid exceptions on read back).</param>
		/// <param name="options">Indicates whether a direct or indirect object should be returned. By default direct objects are returned.</param>
		public D3DActivationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() {
			// CreationOptions.Default matches neither test, so Indirect keeps whatever value the
			// parameterless constructor left.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only the host of relation is used, so the new dictionary lands in the same document;
			// relation's own entries are not copied.
			Create(relation.Host);
		}

		#endregion

		#region Adoption

		/// <summary>
		/// Adopts the supplied atom and host.
		/// </summary>
		/// <param name="atom">The atom to adopt</param>
		/// <param name="host">The host object to use.</param>
		/// <returns>True if the assignment was successull, false otherwise.</returns>
		public override bool Assign(Atom atom, IndirectObject host) {
			// The base check runs first so that Atom is set before it is tested below.
			if (!base.Assign(atom, host))
				return (false);
			// Every entry accessor reads and writes dictionary keys, so any other atom type is
			// refused here.
			if (!(Atom is DictAtom))
				return (false);
			return (true);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		/// <returns>A copy of this element.</returns>
		public override object Clone() {
			// The copy keeps this element's direct or indirect state.
			return (Element.Clone<D3DActivationElement>(this, Indirect));
		}

		#endregion

		#region Versioning

		/// <summary>
		/// Returns the minimum valid PDF version where <c>entry</c> is legal.
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>The minimum entry version.</returns>
		public override PDFVersion GetEntryVersion(string entry) {
			// A version fixed by the base class wins; the switch below only decides names the base
			// reports as Any.
			PDFVersion rslt = base.GetEntryVersion(entry);
			if (rslt != PDFVersion.Any)
				return (rslt);
            // A null entry, or a name matched by no case, leaves the result as Any.
            if (entry != null)
                switch(entry.Length) {
                    case 1:
                        // One-character names need no further comparison, because 'A' and 'D' can
                        // only be A or D.
                        switch(entry[0]) { // A D
                            case 'A':
                            case 'D':
                                rslt = PDFVersion.PDF10;
                                break;
                        }
                        break;
                    case 3:
                        switch(entry[0]) { // AIS DIS
                            case 'A':
                                if (entry == am.bkj(1512998513)) // AIS
                                    rslt = PDFVersion.PDF10;
                                break;
                            case 'D':
                                if (entry == am.bkj(1512998479)) // DIS
                                    rslt = PDFVersion.PDF10;
                                break;
                        }
                        break;
                    case 2:
                        switch(entry[0]) { // TB NP
                            case 'N':
                                if (entry == am.bkj(1512998482)) // NP
                                    rslt = PDFVersion.PDF17;
                                break;
                            case 'T':
                                if (entry == am.bkj(1512998469)) // TB
                                    rslt = PDFVersion.PDF17;
                                break;
                        }
                        break;
                    case 5:
                        if (entry == am.bkj(1512998443)) // Style
                            rslt = PDFVersion.PDF17Extension3;
                        break;
                    case 6:
                        if (entry == am.bkj(1512998439)) // Window
                            rslt = PDFVersion.PDF17Extension3;
                        break;
                    case 11:
                        if (entry == am.bkj(1512998448)) // Transparent
                            rslt = PDFVersion.PDF17Extension3;
                        break;
                } // switch
			return rslt;
		}

		#endregion

		#region Validation

		/// <summary>
		/// Determines if an element is valid and returns an indication of any issues via the supplied validation object.
		/// </summary>
		/// <param name="validation">The validation object to use.</param>
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// Each Start names the entry that the reports which follow belong to, so it must
				// come before that entry's checks.
				validation.Start(am.bkj(1512987307)); // A
				{
					string value = EntryA;
					// A null value means the entry is absent, and that is accepted: A is optional.
					if (value != am.bkj(1512994401) && value != am.bkj(1512994423) && value != am.bkj(1512998406) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512998513)); // AIS
				{
					string value = EntryAIS;
					if (value != am.bkj(1512993850) && value != am.bkj(1512998431) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512994389)); // D
				{
					string value = EntryD;
					if (value != am.bkj(1512994430) && value != am.bkj(1512994380) && value != am.bkj(1512998423) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512998479)); // DIS
				{
					string value = EntryDIS;
					if (value != am.bkj(1512994349) && value != am.bkj(1512993850) && value != am.bkj(1512998431) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				// TB, NP and Transparent have no allowed-value list; reading them only runs the
				// getter inside the try, so a read failure is reported as an exception.
				validation.Start(am.bkj(1512998469)); // TB
				{ var rit = EntryTB; }
				validation.Start(am.bkj(1512998482)); // NP
				{ var rit = EntryNP; }
				validation.Start(am.bkj(1512998443)); // Style
				{
					string value = EntryStyle;
					if (value != am.bkj(1512998892) && value != am.bkj(1512998911) && value != null)
						validation.ReportIncorrectEntryValue(value);
				}
				validation.Start(am.bkj(1512998439)); // Window
				{
					// The nested Window dictionary is validated against the same validation
					// object, so its issues are reported under this element.
					RichMediaWindowElement value = EntryWindow;
					if (value != null) // Optional
						value.Validate(validation);
				}
				validation.Start(am.bkj(1512998448)); // Transparent
				{ var rts = EntryTransparent; }
			} catch (Exception excep) {
				validation.ReportException(this, excep);
			} finally {
				// ValidationContext is cleared and Finish is called even after an early failure,
				// keeping Start and Finish paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entries

		#region A (Atom name)
		/// <summary>
		/// Returns null when the key is absent; assigning null goes through SetName with that null.
		/// </summary>
		public string EntryA {
			get {
				return GetName(am.bkj(1512987307)); // A
			}
			set {
				SetName(am.bkj(1512987307), value); // A
			}
		}
		#endregion
		#region AIS (Atom name)
		public string EntryAIS {
			get {
				return GetName(am.bkj(1512998513)); // AIS
			}
			set {
				SetName(am.bkj(1512998513), value); // AIS
			}
		}
		#endregion
		#region D (Atom name)
		public string EntryD {
			get {
				return GetName(am.bkj(1512994389)); // D
			}
			set {
				SetName(am.bkj(1512994389), value); // D
			}
		}
		#endregion
		#region DIS (Atom name)
		public string EntryDIS {
			get {
				return GetName(am.bkj(1512998479)); // DIS
			}
			set {
				SetName(am.bkj(1512998479), value); // DIS
			}
		}
		#endregion
		#region TB (Atom bool)
		/// <summary>
		/// A null value means the key is absent, which is not the same as false.
		/// </summary>
		public bool? EntryTB {
			get {
				return GetBool(am.bkj(1512998469)); // TB
			}
			set {
				SetBool(am.bkj(1512998469), value); // TB
			}
		}
		#endregion
		#region NP (Atom bool)
		public bool? EntryNP {
			get {
				return GetBool(am.bkj(1512998482)); // NP
			}
			set {
				SetBool(am.bkj(1512998482), value); // NP
			}
		}
		#endregion
		#region Style (Atom name)
		public string EntryStyle {
			get {
				return GetName(am.bkj(1512998443)); // Style
			}
			set {
				SetName(am.bkj(1512998443), value); // Style
			}
		}
		#endregion
		#region Window (Atom type)
		public RichMediaWindowElement EntryWindow {
			get {
				// update inner cache
				if (mEntryWindow == null)
					mEntryWindow = GetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null); // Window
				return (mEntryWindow);
			}
			set {
				// The wrapper returned by SetElement replaces the cache, so the next read returns
				// the element just set.
				mEntryWindow = SetElement<RichMediaWindowElement>(am.bkj(1512998439), false, null, value); // Window
			}
		}
		#endregion
		#region Transparent (Atom bool)
		public bool? EntryTransparent {
			get {
				return GetBool(am.bkj(1512998448)); // Transparent
			}
			set {
				SetBool(am.bkj(1512998448), value); // Transparent
			}
		}
		#endregion

		#endregion

		#region Cache

		/// <summary>
		/// Flushes any locally cached values of element entries.
		/// </summary>
		public override void ClearCache() {
			// The base cache is flushed first, then the Window wrapper, so the next EntryWindow
			// read rebuilds from the dictionary.
			base.ClearCache();
			mEntryWindow = null;
		}

		#endregion
	}
}
