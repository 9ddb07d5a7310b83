/*
 * Wraps one PDF atom together with the indirect object that hosts it, and optionally the reference
 * atom through which it was reached. Assign resolves a reference against the host, and the typed
 * properties cast the resolved atom. The Get and Set helpers read and write entries of the wrapped
 * dictionary or array, resolving references as they go. When ValidationContext is set, those
 * helpers also report wrong types and mark references as seen. Validate checks each top-level
 * dictionary key through GetEntryVersion, while equality, ordering and hashing all compare the
 * underlying native atom pointers.
 */
using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Wraps an <c>Atom</c> instance. Derive to wrap more complex structures.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("{DebugValue,nq}")]
	public class Element: ICloneable, IEquatable<Element>, IComparable<Element> {
		/// <summary>
		/// Indirect object that owns the atom; every reference lookup in this class resolves
		/// against it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] IndirectObject mHost;
		/// <summary>
		/// Non-null only when Assign was given a RefAtom; RefOrAtom and Object depend on it to tell
		/// referenced elements from direct ones.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] RefAtom mRef;
		/// <summary>
		/// Result of resolving the assigned atom; it is null after a failed Assign.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] Atom mAtom;
		/// <summary>
		/// Read by Create and Clone to choose between a new indirect object and a direct atom.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] Boolean mIndirect;
		/// <summary>
		/// Consulted by GetEntryVersion before the private-name check.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] Boolean mAnyEntryOK;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] HashSet<String> mSomeEntriesOK;
		/// <summary>
		/// Set by GetStreamElement, GetFieldElement and GetWidgetElement to the element they were
		/// derived from; a non-null owner skips entry checks in Validate and blocks further field
		/// or widget derivation.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] Element mOwner;
		/// <summary>
		/// When non-null, the getters report type problems to it and mark references they read as
		/// seen.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] Validation mValidationContext;
		/// <summary>
		/// Lazy cache for EntryMetadata, emptied by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)] protected MetadataStreamElement mEntryMetadata;

		/// <summary>
		/// Create new <c>Element</c>.
		/// </summary>
		public Element() {
		}

		/// <summary>
		/// Create new <c>Element</c>.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Document.</param>
		public Element(Atom atom, IndirectObject host) {
			// Assign returns false when the atom resolves to null, and the constructor turns that
			// into an exception.
			if (!Assign(atom, host)) {
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		
		/// <summary>
		/// Create new <c>Element</c>.
		/// </summary>
		/// <param name="obj">Object to wrap.</param>
		public Element(IndirectObject obj) {
			// Same rule as above: an object whose atom cannot be resolved is rejected.
			if (!Assign(obj)) {
				throw new ArgumentException(am.bkj(1512992830));
			}
		}

		/// <summary>
		/// Create new <c>Element</c>.
		/// </summary>
		/// <param name="relation">Relation from which to discover document, or document itself.</param>
		/// <param name="options">Creation options.</param>
		public Element(Element relation, CreationOptions options = CreationOptions.Default) {
			// With Default the flag keeps its initial false value, so the base Create builds a
			// direct dictionary.
			if (options == CreationOptions.Indirect) {
				Indirect = true;
			}
			if (options == CreationOptions.Direct) {
				Indirect = false;
			}
			// Only the relation's host is used; relation must already be assigned, and Create is
			// virtual, so derived types may build something else.
			Create(relation.Host);
		}
		
		/// <summary>
        /// Create indirect objects.
        /// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Boolean Indirect { get{ return mIndirect; } set{ mIndirect = value; } }
		
		/// <summary>
		/// Entry filling.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Boolean AnyEntryOK { get{ return mAnyEntryOK; } set{ mAnyEntryOK = value; } }

		/// <summary>
		/// Entry filling.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal HashSet<String> SomeEntriesOK { get{ return mSomeEntriesOK; } set{ mSomeEntriesOK = value; } }

		/// <summary>
		/// Links elements and fields.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Element Owner { get{ return mOwner; } set{ mOwner = value; } }

		/// <summary>
		/// References seen during validation.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		internal Validation ValidationContext { get{ return mValidationContext; } set{ mValidationContext = value; } }
	
		/// <summary>
		/// The reference argument is passed through to the factory unchanged: an entry name, an
		/// array index or null. A factory result of another Element type is discarded as null
		/// rather than cast.
		/// </summary>
		internal static T FromAtom<T>(Factory factory, Atom atom, IndirectObject host, Object reference) where T: Element, new() {
			if (factory == null) {
				T result = new T();
				// Without a factory a fresh T is built, and it is returned only if Assign resolved
				// a non-null atom.
				return result.Assign(atom, host)? result: null;
			}

			Element result2 = factory(atom, host, reference);
			return (result2 is T)? (T)result2: null;
		}

		/// <summary>
		/// The indirect path parses a new object from a fixed string and adds it to the host's
		/// Soup. Assign(obj) then wraps it in a RefAtom when its ID is positive. The direct path
		/// builds an empty DictAtom that is not stored anywhere until a caller inserts it, for
		/// example through SetElement.
		/// </summary>
		protected virtual void Create(IndirectObject host) {
			if (Indirect) {
				IndirectObject obj = IndirectObject.FromString(am.bkj(1513012827));
				host.Soup.Add(obj);
				this.Assign(obj);
			} else {
				this.Assign(new DictAtom(), host);
			}
		}
		
		/// <summary>
		/// Assign an object to this instance.
		/// </summary>
		/// <param name="obj">Object to wrap.</param>
		/// <returns>Successful assignment made.</returns>
		public virtual Boolean Assign(IndirectObject obj) {
			// A positive ID means the object is addressable, so a RefAtom is wrapped and Ref gets
			// set. Otherwise the object's own atom is wrapped directly, with the object as host.
			return this.Assign(obj.ID > 0? (Atom)new RefAtom(obj): obj.Atom, obj);
		}

		/// <summary>
		/// Assign an object to this instance.
		/// </summary>
		/// <param name="atom">Atom to wrap.</param>
		/// <param name="host">Document.</param>
		/// <returns>Successful assignment made.</returns>
		public virtual Boolean Assign(Atom atom, IndirectObject host) {
			// Both arguments are required, and either one missing throws before any field changes.
			if (host == null) {
				throw new NullReferenceException(am.bkj(1513012822));
			}
			if (atom == null) {
				throw new NullReferenceException(am.bkj(1513012789));
			}

			this.mHost = host;
			this.mRef = atom as RefAtom;
			// A direct atom is kept as is, and a reference to the host itself reuses host.Atom
			// without a lookup. Any other reference goes through host.Resolve. Example: Assign(new
			// RefAtom(obj), obj) with obj.ID 7 matches 7 == 7, so mAtom becomes obj.Atom.
			this.mAtom = (this.mRef == null)? atom: (this.mRef.ID == this.mHost.ID)? this.mHost.Atom: this.mHost.Resolve(this.mRef);
			// The fields are already overwritten, so a failed Assign still leaves mHost and mRef
			// set, with mAtom null.
			return this.mAtom != null;
		}
		
		/// <summary>
		/// Object model.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public IndirectObject Host { get{ return this.mHost; } }
		
		/// <summary>
		/// Indirect member.
		/// </summary>
		public RefAtom Ref { get{ return this.mRef; } }

		/// <summary>
		/// Wrapped atom.
		/// </summary>
		public Atom Atom { get{ return this.mAtom; } }

		/// <summary>
		/// Ref or atom.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public Atom RefOrAtom { get{ return this.mRef == null? this.mAtom: this.mRef; } }
		
		/// <summary>
		/// The wrapped indirect object.
		/// </summary>
		public IndirectObject Object { get{ return (this.mRef != null)? (this.mRef.ID != this.mHost.ID)? this.mHost.ResolveObj(this.mRef): this.mHost: null; } }
		
		/// <summary>
		/// Wrapped dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public DictAtom DictAtom { get{ CheckAssigned(); return this.mAtom as DictAtom; } }

		/// <summary>
		/// Wrapped array.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public ArrayAtom ArrayAtom { get{ CheckAssigned(); return this.mAtom as ArrayAtom; } }

		/// <summary>
		/// Wrapped name.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public NameAtom NameAtom { get{ CheckAssigned(); return this.mAtom as NameAtom; } }

		/// <summary>
		/// Wrapped number.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public NumAtom NumAtom { get{ CheckAssigned(); return this.mAtom as NumAtom; } }

		/// <summary>
		/// Wrapped string.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public StringAtom StringAtom { get{ CheckAssigned(); return this.mAtom as StringAtom; } }

		/// <summary>
		/// Wrapped boolean.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public BoolAtom BoolAtom { get{ CheckAssigned(); return this.mAtom as BoolAtom; } }

		/// <summary>
		/// Throws only for an element that was never assigned. After a failed Assign, mHost is set,
		/// so the typed properties return null instead of throwing.
		/// </summary>
		void CheckAssigned() {
			if (this.mAtom == null && this.mRef == null && this.mHost == null) {
				throw new ArgumentException(am.bkj(1513013224));
			}
		}
		
		/// <summary>
		/// Feeds the DebuggerDisplay attribute with the short runtime type name framed by two fixed
		/// strings.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private protected string DebugValue {
			get{
				String typeName = GetType().ToString();
				// Keeps only the text after the last dot, so a type printed as A.B.Element shows
				// as Element.
				int dot = typeName.LastIndexOf('.');
				if (dot >= 0) {
					typeName = typeName.Substring(dot + 1);
				}
				return am.bkj(1512993793) + typeName + am.bkj(1513013065);
			}
		}

		/// <summary>
		/// Duplicates the instance. If <c>Indirect</c> is true a new indirect object is created.
		/// </summary>
		/// <returns>Duplicated instance.</returns>
		public virtual object Clone() {
			// Always builds a base Element, whatever the runtime type, using this instance's
			// Indirect flag.
			return Clone<Element>(this, Indirect);
		}
		
		/// <summary>
		/// A referenced element copies only its RefAtom, so the clone points at the same indirect
		/// object. A direct atom is deep-copied with Atom.Clone. When indirect is true, that copy
		/// is placed in a new IndirectObject added to the host's Soup and referenced. A null
		/// element or one with neither Ref nor Atom yields null.
		/// </summary>
		protected static T Clone<T>(T element, Boolean indirect) where T: Element, new() {
			Atom atom = null;

			if (element != null && element.Ref != null) {
				atom = element.Ref.Clone();
			} else if (element != null && element.Atom != null) {
				if (indirect) {
					IndirectObject obj2 = new IndirectObject();
					obj2.Atom = element.Atom.Clone();
					element.Host.Soup.Add(obj2);
					atom = new RefAtom(obj2);
				} else {
					atom = element.Atom.Clone();
				}
			}

			if (atom == null) {
				return null;
			}

			T result = new T();
			// The clone shares the original's host, and the result of Assign is not checked.
			result.Assign(atom, element.Host);
			return result;
		}

		/// <summary>
		/// Compare with another Element.
		/// </summary>
		/// <param name="other">Other element.</param>
		/// <returns>Equal.</returns>
		public override bool Equals(object other) {
			// A non-Element argument becomes null through the cast, and null yields false.
			return Equals(other as Element);
		}
		
		/// <summary>
        /// Compare with another Element.
        /// </summary>
		/// <param name="other">Other element.</param>
		/// <returns>Equal.</returns>
		public bool Equals(Element other) {
			// Compares the resolved atoms through Atom.NativeSame; Ref and Host are not compared.
			return other != null && Atom.NativeSame(Atom, other.Atom);
		}
		
		/// <summary>
		/// Compare with another Element.
		/// </summary>
		/// <param name="other">Other element.</param>
		/// <returns>Sense.</returns>
		public int CompareTo(Element other) {
			// Orders by native pointer value, and a null atom or null other counts as IntPtr.Zero.
			// Example: this pointer 0x20 against a null other gives 0x20 > 0, so the result is 1.
			IntPtr atom1 = GetUnwrappedAtom(Atom);
			IntPtr atom2 = other != null? GetUnwrappedAtom(other.Atom): IntPtr.Zero;
			return atom1 == atom2? 0: atom1.ToInt64() <= atom2.ToInt64()? -1: 1;
		}
		
		public override int GetHashCode() {
			// Hashes the same pointer that CompareTo orders by.
			return GetUnwrappedAtom(Atom).GetHashCode();
		}
		
		internal static IntPtr GetUnwrappedAtom(Atom atom) {
			return (atom == null)? IntPtr.Zero: atom.UnwrappedAtom;
		}

		/// <summary>
		/// Requires a wrapped dictionary and reports otherwise, naming the actual atom type or a
		/// fixed text when Atom is null. The entry is resolved, and a RefAtom is marked seen
		/// because Seen receives null for direct values. A missing entry returns null without a
		/// report, and a non-name value is reported and returns null.
		/// </summary>
		internal string GetName(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}

			Atom refOrAtom = DictAtom[name];
			Atom atom = Host.Resolve(refOrAtom);
			if (ValidationContext != null) {
				ValidationContext.Seen(refOrAtom as RefAtom);
			}

			if (atom == null) {
				return null;
			}
			
			if (atom is NameAtom) {
				return ((NameAtom)atom).Text;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// A null array counts as empty, so any index returns null; unlike the dictionary version,
		/// nothing is marked seen.
		/// </summary>
		internal string GetName(ArrayAtom array, int index) {
			int count = (array != null)? array.Count: 0;
			if (index < 0 || index >= count) {
				return null;
			}

			Atom atom = Host.Resolve(array[index]);
			if (atom == null) {
				return null;
			}

			if (atom is NameAtom) {
				return ((NameAtom)atom).Text;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// The wrapped atom must be a dictionary; a null value removes the entry instead of storing
		/// an empty name.
		/// </summary>
		internal void SetName(String name, String value) {
			if (value == null) {
				DictAtom.Remove(name);
			}
			else {
				DictAtom[name] = new NameAtom(value);
			}
		}

		/// <summary>
		/// A null value stores a null slot rather than removing it, so later indices keep their
		/// positions.
		/// </summary>
		internal void SetName(ArrayAtom array, int index, String value) {
			if (value == null) {
				array[index] = null;
			} else {
				array[index] = new NameAtom(value);
			}
		}
		
		/// <summary>
		/// Follows the same read-and-report steps as GetName(String), but accepts a NumAtom and
		/// returns its Num.
		/// </summary>
		internal Int32? GetNum(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom refOrAtom = DictAtom[name];
			Atom atom = Host.Resolve(refOrAtom);
			if (ValidationContext != null) {
				ValidationContext.Seen(refOrAtom as RefAtom);
			}
			
			if (atom == null) {
				return null;
			}
			
			if (atom is NumAtom) {
				return ((NumAtom)atom).Num;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// Follows the same bounds and type rules as GetName(ArrayAtom, int), for numbers.
		/// </summary>
		internal Int32? GetNum(ArrayAtom array, int index) {
			int count = (array != null)? array.Count: 0;
			if (index < 0 || index >= count) {
				return null;
			}

			Atom atom = Host.Resolve(array[index]);			
			if (atom == null) {
				return null;
			}

			if (atom is NumAtom) {
				return ((NumAtom)atom).Num;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// A null value removes the entry; otherwise it replaces the entry with a new integer
		/// NumAtom.
		/// </summary>
		internal void SetNum(String name, Int32? value) {
			if (value == null) {
				DictAtom.Remove(name);
			}
			else {
				DictAtom[name] = new NumAtom((Int32)value);
			}
		}
		
		/// <summary>
		/// A null value leaves a null slot at index rather than shifting the array.
		/// </summary>
		internal void SetNum(ArrayAtom array, int index, Int32? value) {
			if (value == null) {
				array[index] = null;
			} else {
				array[index] = new NumAtom((Int32)value);
			}
		}

		/// <summary>
		/// Works like GetNum but returns NumAtom.Real, stored through the Double constructor by
		/// SetReal.
		/// </summary>
		internal Double? GetReal(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom refOrAtom = DictAtom[name];
			Atom atom = Host.Resolve(refOrAtom);
			if (ValidationContext != null) {
				ValidationContext.Seen(refOrAtom as RefAtom);
			}
			
			if (atom == null) {
				return null;
			}
			
			if (atom is NumAtom) {
				return ((NumAtom)atom).Real;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// Follows the same bounds and type rules as the integer array getter, reading Real.
		/// </summary>
		internal Double? GetReal(ArrayAtom array, int index) {
			int count = (array != null)? array.Count: 0;
			if (index < 0 || index >= count) {
				return null;
			}

			Atom atom = Host.Resolve(array[index]);			
			if (atom == null) {
				return null;
			}

			if (atom is NumAtom) {
				return ((NumAtom)atom).Real;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// A null value removes the entry; otherwise it replaces the entry with a NumAtom built
		/// from the double.
		/// </summary>
		internal void SetReal(String name, Double? value) {
			if (value == null) {
				DictAtom.Remove(name);
			}
			else {
				DictAtom[name] = new NumAtom((Double)value);
			}
		}
		
		/// <summary>
		/// A null value clears the slot; otherwise the slot gets a new real NumAtom.
		/// </summary>
		internal void SetReal(ArrayAtom array, int index, Double? value) {
			if (value == null) {
				array[index] = null;
			} else {
				array[index] = new NumAtom((Double)value);
			}
		}

		/// <summary>
		/// Follows the same dictionary-read pattern, accepting only a StringAtom and returning its
		/// Text.
		/// </summary>
		internal String GetString(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom refOrAtom = DictAtom[name];
			Atom atom = Host.Resolve(refOrAtom);
			if (ValidationContext != null) {
				ValidationContext.Seen(refOrAtom as RefAtom);
			}
			
			if (atom == null) {
				return null;
			}
			
			if (atom is StringAtom) {
				return ((StringAtom)atom).Text;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(StringAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// A null value removes the entry; otherwise it replaces the entry with a new StringAtom.
		/// </summary>
		internal void SetString(String name, String value) {
			if (value == null) {
				DictAtom.Remove(name);
			}
			else {
				DictAtom[name] = new StringAtom(value);
			}
		}
		
		/// <summary>
		/// Follows the same dictionary-read pattern, accepting only a BoolAtom and returning its
		/// Truth.
		/// </summary>
		internal Boolean? GetBool(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom refOrAtom = DictAtom[name];
			Atom atom = Host.Resolve(refOrAtom);
			if (ValidationContext != null) {
				ValidationContext.Seen(refOrAtom as RefAtom);
			}
			
			if (atom == null) {
				return null;
			}
			
			if (atom is BoolAtom) {
				return ((BoolAtom)atom).Truth;
			}

			if (ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(BoolAtom).Name, atom.GetType().Name, atom);
			}
			return null;
		}
		
		/// <summary>
		/// A null value removes the entry; otherwise it replaces the entry with a new BoolAtom.
		/// </summary>
		internal void SetBool(String name, Boolean? value) {
			if (value == null) {
				DictAtom.Remove(name);
			}
			else {
				DictAtom[name] = new BoolAtom((Boolean)value);
			}
		}
		
		/// <summary>
		/// The raw entry is passed to FromAtom without resolving, so a referenced entry yields an
		/// element whose Ref is set. The indirect flag only triggers a report and does not reject a
		/// direct value. The entry name goes to the factory as its reference argument.
		/// </summary>
		internal T GetElement<T>(String name, Boolean indirect = false, Factory factory = null) where T: Element, new() {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom refOrAtom = DictAtom[name];
			if (refOrAtom == null) {
				return null;
			}

			if (indirect && !(refOrAtom is RefAtom)) {
				if (ValidationContext != null) {
					ValidationContext.ReportNotIndirectObject();
				}
			}

			T result = FromAtom<T>(factory, refOrAtom, Host, name);
			if (result == null && ValidationContext != null) {
				// A failed conversion is reported with a null actual type name, because the raw
				// atom may still be a reference.
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, refOrAtom);
			}
			
			return result;
		}
		
		/// <summary>
		/// When indirect is required, the element must already carry a Ref or an ArgumentException
		/// is thrown. Storing RefOrAtom keeps the reference rather than copying the object, and
		/// null removes the entry. The element is returned so callers such as EntryMetadata can
		/// cache it.
		/// </summary>
		internal T SetElement<T>(String name, Boolean indirect, Factory factory, T element) where T: Element, new() {
			if (DictAtom == null) {
				return null;
			}
			
			if (indirect && element != null && element.Ref == null) {
				throw new ArgumentException(am.bkj(1513013057));
			}

			if (element != null) {
				DictAtom[name] = element.RefOrAtom;
			} else {
				DictAtom.Remove(name);
			}
			return element;
		}

		/// <summary>
		/// Returns null with no report when the wrapped atom is not an array; the index is passed
		/// to the factory as its reference.
		/// </summary>
		internal T GetElement<T>(int index, Boolean indirect = false, Factory factory = null) where T: Element, new() {
			if (ArrayAtom == null) {
				return null;
			}

			Atom refOrAtom = ArrayAtom[index];
			if (refOrAtom == null) {
				return null;
			}

			if (indirect && !(refOrAtom is RefAtom)) {
				if (ValidationContext != null) {
					// Start(index) comes before each report so that the report is attributed to
					// this array slot.
					ValidationContext.Start(index);
					ValidationContext.ReportNotIndirectObject();
				}
			}

			T result = FromAtom<T>(factory, refOrAtom, Host, index);
			if (result == null && ValidationContext != null) {
				ValidationContext.Start(index);
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, refOrAtom);
			}

			return result;
		}
		
		/// <summary>
		/// A null element removes the slot with RemoveAt, which shifts later items down, unlike the
		/// array SetName and SetNum.
		/// </summary>
		internal T SetElement<T>(int index, Boolean indirect, Factory factory, T element) where T: Element, new() {
			if (ArrayAtom == null) {
				return null;
			}
			
			if (indirect && element != null && element.Ref == null) {
				throw new ArgumentException(am.bkj(1513013057));
			}

			if (element != null) {
				ArrayAtom[index] = element.RefOrAtom;
			} else {
				ArrayAtom.RemoveAt(index);
			}
			return element;
		}

		internal DictElement<T> GetDictElement<T>(String name, Boolean indirect = false, Factory factory = null) where T: Element, new() {
			// The dictionary itself is fetched as a direct element with no factory. The caller's
			// indirect and factory settings then govern how the dictionary's own entries are
			// built.
			DictElement<T> result = GetElement<DictElement<T>>(name, false, null);
			if (result != null) {
				result.ElementFactory = factory;
				result.ElementsIndirect = indirect;
			}
			return result;
		}
		
		internal DictElement<T> SetDictElement<T>(String name, Boolean indirect, Factory factory, DictElement<T> element) where T: Element, new() {
			// Stores the dictionary as an ordinary entry, then configures how its members are
			// built, as GetDictElement does.
			SetElement<DictElement<T>>(name, false, null, element);
			if (element != null) {
				element.ElementFactory = factory;
				element.ElementsIndirect = indirect;
			}
			return element;
		}
				
		/// <summary>
		/// Resolves the entry and marks a referenced array as seen. A non-array value is rejected
		/// unless allowSingular is set. In that case the original entry, reference included, is
		/// wrapped in a fresh ArrayAtom that is not yet stored, and a DictUpdate records the
		/// pending replacement. Example: an entry holding one name with allowSingular true yields a
		/// one-item ArrayElement while the dictionary is unchanged.
		/// </summary>
		internal ArrayElement<T> GetArrayElement<T>(String name, Boolean indirect = false, Boolean allowSingular = false, Boolean allowNullable = false, Factory factory = null) where T: Element, new() {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom RefOrAtom = DictAtom[name];
			if (RefOrAtom == null) {
				return null;
			}
			
			Atom atom = Host.Resolve(RefOrAtom);
			if (atom == null) {
				return null;
			}
			
			ArrayAtom array = atom as ArrayAtom;
			if (ValidationContext != null && array != null) {
				ValidationContext.Seen(RefOrAtom as RefAtom);
			}
			
			DictUpdate dictUpdate = null;

			// handle single item as array of 1
			if (array == null) {
				if (!allowSingular) {
					return null;
				}

				array = new ArrayAtom();
				array.Add(RefOrAtom);
				dictUpdate = new DictUpdate(DictAtom, name, array);
			}

			ArrayElement<T> result = new ArrayElement<T>(array, Host);
			if (result == null && ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, RefOrAtom);
			}
			
			// The element carries the pending update so that SetArrayElement can commit it later.
			result.DictUpdate = dictUpdate;
			result.Nullable = allowNullable;
			result.ElementFactory = factory;
			result.ElementsIndirect = indirect;
			return result;
		}
		
		/// <summary>
		/// Passing back an element from GetArrayElement first hands any pending single-item update
		/// to DictUpdate.Commit, then stores its RefOrAtom under name. A null element removes the
		/// entry.
		/// </summary>
		internal ArrayElement<T> SetArrayElement<T>(String name, Boolean indirect, Boolean allowSingular, Boolean allowNullable, Factory factory, ArrayElement<T> element) where T: Element, new() {
			if (DictAtom == null) {
				return null;
			}

			if (element != null) {
				element.DictUpdate = DictUpdate.Commit(element.DictUpdate);
			}

			if (element != null) {
				DictAtom[name] = element.RefOrAtom;
			} else {
				DictAtom.Remove(name);
			}

			if (element != null) {
				element.Nullable = allowNullable;
				element.ElementFactory = factory;
				element.ElementsIndirect = indirect;
			}
			
			return element;
		}

		/// <summary>
		/// Works like GetArrayElement, but a single value is wrapped after resolution, so the array
		/// holds the target atom rather than the reference. For an array entry, Seen is called a
		/// second time further down.
		/// </summary>
		internal AtomicArrayElement<T> GetAtomicArrayElement<T>(String name, Boolean allowSingular, AtomicTypes types) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return null;
			}
			
			Atom RefOrAtom = DictAtom[name];
			if (RefOrAtom == null) {
				return null;
			}

			Atom atom = Host.Resolve(RefOrAtom);
			if (atom == null) {
				return null;
			}

			ArrayAtom array = atom as ArrayAtom;
			if (ValidationContext != null && array != null) {
				ValidationContext.Seen(RefOrAtom as RefAtom);
			}

			DictUpdate dictUpdate = null;

			// handle single item as array of 1
			if (array == null) {
				if (!allowSingular) {
					return null;
				}

				array = new ArrayAtom();
				array.Add(atom);
				dictUpdate = new DictUpdate(DictAtom, name, array);
			}

			AtomicArrayElement<T> result = new AtomicArrayElement<T>(array, Host);
			if (result == null && ValidationContext != null) {
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, RefOrAtom);
			}

			if (ValidationContext != null) {
				ValidationContext.Seen(RefOrAtom as RefAtom);
			}
			
			result.DictUpdate = dictUpdate;
			// Records which atomic types this array accepts.
			result.AtomicTypes = types;
			return result;
		}
		
		/// <summary>
		/// Any existing element has its pending update committed and its items cleared before items
		/// is examined. A null items list then removes the entry and returns null. With no element,
		/// a new empty ArrayAtom is stored in the dictionary immediately and filled from items, so
		/// an empty list leaves an empty array.
		/// </summary>
		internal AtomicArrayElement<T> SetAtomicArrayElement<T>(String name, AtomicTypes types, AtomicArrayElement<T> element, IList<T> items) {
			if (DictAtom == null) {
				return null;
			}
			
			// do this early to make sure we save the dict update if not already saved
			if (element != null) {
				element.DictUpdate = DictUpdate.Commit(element.DictUpdate);
				element.Clear();
			}
			
			if  (items == null) {
				DictAtom.Remove(name);
				return null;
			} else {
				// easy to remove an array by clearing, but we may need to make a fresh one
				if (element == null) {
					ArrayAtom array = new ArrayAtom();
					DictAtom[name] = array;
					element = new AtomicArrayElement<T>(array, Host);
					element.AtomicTypes = types;
				}

				foreach (T item in items) {
					element.Add(item);
				}
			}
			
			return element;
		}

		/// <summary>
		/// Needs a dictionary that has one specific entry, and the stream wraps the same RefOrAtom
		/// and host as this element. A failed Assign is tolerated only when this is a
		/// CrossReferenceStreamElement. Setting Owner makes the stream skip entry checks in
		/// Validate.
		/// </summary>
		internal StreamElement GetStreamElement() {
			if (DictAtom == null || DictAtom[am.bkj(1512997131)] == null) {
				return null;
			}
			StreamElement result = new StreamElement();
			if (!result.Assign(RefOrAtom, Host) && !(this is CrossReferenceStreamElement)) {
				return null;
			}
			result.Owner = this;
			return result;
		}

		/// <summary>
		/// Only an unowned dictionary yields a field. The factory decides the concrete type, and
		/// the result is owned by this element, so calling this on the result returns null.
		/// </summary>
		internal FieldElement GetFieldElement() {
			if (Owner != null) {
				return null;
			}
			if (DictAtom == null) {
				return null;
			}
			FieldElement result = FromAtom<FieldElement>(ElementFactories.LeafFieldFromAtom, RefOrAtom, Host, null);
			if (result != null) {
				result.Owner = this;
			}
			return result;
		}

		/// <summary>
		/// Follows the same ownership rule as GetFieldElement, building a widget annotation through
		/// its factory.
		/// </summary>
		internal WidgetAnnotationElement GetWidgetElement() {
			if (Owner != null) {
				return null;
			}
			if (DictAtom == null) {
				return null;
			}
			WidgetAnnotationElement result = FromAtom<WidgetAnnotationElement>(ElementFactories.WidgetFromAtom, RefOrAtom, Host, null);
			if (result != null) {
				result.Owner = this;
			}
			return result;
		}

		/// <summary>
		/// An entry counts as private when its fifth character is an underscore or it starts with a
		/// fixed prefix. Example: "ABCD_X" has '_' at index 4, so the result is true. Names shorter
		/// than five characters can only match the prefix.
		/// </summary>
		internal Boolean GetEntryIsPrivateName(String entry) {
			if (entry.Length >= 5 && entry[4] == '_') {
				return true;
			}
			if (entry.StartsWith(am.bkj(1513013053))) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Starts the recursive search with a nesting budget of 100.
		/// </summary>
		internal Boolean GetEntryHasReferences(String name) {
			if (DictAtom == null) {
				if (ValidationContext != null) {
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, (Atom != null)? Atom.GetType().Name: am.bkj(1512991438), Atom);
				}
				return false;
			}
			return GetAtomHasReferences(DictAtom[name], 100);
		}

		/// <summary>
		/// Only RefAtoms found directly inside nested arrays and dictionaries count, and references
		/// are not followed. Each level of nesting uses one unit of depth, and going below zero
		/// throws. Example: an array inside an array holding a RefAtom checks depth 100, then 99,
		/// then finds the RefAtom at 98 and returns true.
		/// </summary>
		internal Boolean GetAtomHasReferences(Atom atom, int depth) {
			if (depth < 0) {
				throw new Exception(am.bkj(1513026664));
			}
			if (atom is RefAtom) {
				return true;
			}
			if (atom is ArrayAtom) {
				foreach (Atom item in (ArrayAtom)atom) {
					if (GetAtomHasReferences(item, depth - 1)) {
						return true;
					}
				}
			} else if (atom is DictAtom) {
				foreach (KeyValuePair<String, Atom> pair in (DictAtom)atom) {
					if (GetAtomHasReferences(pair.Value, depth - 1)) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The base class adds no entries, so derived elements append the names they require.
		/// </summary>
		internal virtual void GetRequiredEntries(List<String> entries) {
		}

		/// <summary>
		/// Get the PDF version in which an entry was introduced.
		/// </summary>
		/// <param name="entry">Entry name.</param>
		/// <returns>Version, or none if the entry is unknown.</returns>
		public virtual PDFVersion GetEntryVersion(String entry) {
			// This fixed name, the same key EntryMetadata reads, is checked first, so it maps to
			// PDF 1.4 even when AnyEntryOK is set. Other accepted names map to PDF 1.0, and None
			// makes Validate report the key as unknown.
			if (entry == am.bkj(1512990833)) {
				return PDFVersion.PDF14;
			}
			if (AnyEntryOK || (SomeEntriesOK != null && SomeEntriesOK.Contains(entry))) {
				return PDFVersion.PDF10;
			}
			if (GetEntryIsPrivateName(entry)) {
				return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		/// <summary>
		/// Validate this element.
		/// </summary>
		/// <param name="validation">Validation results.</param>
		public virtual void Validate(Validation validation) {
			// The return inside try still runs finally, so Finish is called even when Start
			// declines. Exceptions are reported rather than rethrown. Only unowned dictionaries
			// have their keys checked, and only unowned elements mark their Ref as seen.
			try {
				if (!validation.Start(this)) {
					return;
				}
				if (Owner == null && DictAtom != null) {
					foreach (KeyValuePair<String, Atom> pair in DictAtom) {
						PDFVersion version = GetEntryVersion(pair.Key);
						if (version != PDFVersion.None) {
							validation.ReportEntryVersion(pair.Key, version);
						} else {
							validation.ReportUnknownEntryName(pair.Key);
						}
					}
					// Reading EntryMetadata may fill the cache and report through
					// ValidationContext if one is set.
					MetadataStreamElement metadata = EntryMetadata;
					if (metadata != null) {
						metadata.Validate(validation);
					}
				}
			} catch (Exception ex) {
				validation.ReportException(this, ex);
			} finally {
				if (Owner == null) {
					validation.Seen(Ref);
				}
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Clear cached entries.
		/// </summary>
		public virtual void ClearCache() {
			// The base class clears only the metadata cache, so the next read of EntryMetadata
			// reads the dictionary again.
			mEntryMetadata = null;
		}

		/// <summary>
		/// Metadata stream.
		/// </summary>
		public MetadataStreamElement EntryMetadata {
			get {
				if (mEntryMetadata == null) {
					// A missing entry leaves the cache null, so every read looks it up again. A
					// direct value is only reported, not rejected.
					mEntryMetadata = GetElement<MetadataStreamElement>(am.bkj(1512990833), true, null);
				}
				return mEntryMetadata;
			}
			set {
				// The setter requires an element that already has a Ref; null removes the entry
				// and also clears the cache through the returned null.
				mEntryMetadata = SetElement<MetadataStreamElement>(am.bkj(1512990833), true, null, value);
			}
		}

		/// <summary>
		/// These convenience overloads forward to the full methods with indirect false, no factory,
		/// and allowSingular and allowNullable false unless given.
		/// </summary>
		internal T SetElement<T>(String name, T element) where T: Element, new() { return SetElement<T>(name, false, null, element); }
		internal T SetElement<T>(String name, Boolean indirect, T element) where T: Element, new() { return SetElement<T>(name, indirect, null, element); }
		internal T SetElement<T>(int index, Boolean indirect, T element) where T: Element, new() { return SetElement<T>(index, indirect, null, element); }
		internal DictElement<T> SetDictElement<T>(String name, DictElement<T> element) where T: Element, new() { return SetDictElement<T>(name, false, null, element); }
		internal ArrayElement<T> SetArrayElement<T>(String name, ArrayElement<T> element) where T: Element, new() { return SetArrayElement<T>(name, false, false, false, null, element); }
		internal ArrayElement<T> SetArrayElement<T>(String name, Boolean indirect, ArrayElement<T> element) where T: Element, new() { return SetArrayElement<T>(name, indirect, false, false, null, element); }
		internal ArrayElement<T> SetArrayElement<T>(String name, Boolean indirect, Boolean allowSingular, ArrayElement<T> element) where T: Element, new() { return SetArrayElement<T>(name, indirect, allowSingular, false, null, element); }

		/// <summary>
		/// Builds an element from a raw atom and its host. Reference is the entry name, the array
		/// index, or null for field and widget derivation.
		/// </summary>
		internal delegate Element Factory(Atom atom, IndirectObject host, Object reference);
	}
}
