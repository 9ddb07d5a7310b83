/*
 * Wraps one PDF atom together with the indirect object that hosts it, so typed subclasses can read
 * and write dictionary and array entries. Assign fixes the host, keeps a reference atom if one was
 * given, and resolves it to the atom that the typed views such as DictAtom and ArrayAtom cast; an
 * element must be assigned before those views are used. The Get helpers resolve references through
 * the host and, while ValidationContext is set, report wrong types and mark references as seen
 * instead of throwing; the Set helpers write new atoms or remove the key on null. Validate walks
 * the dictionary keys against GetEntryVersion, and equality, ordering and hashing all rest on the
 * underlying atom rather than on the wrapper object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// An object allowing easy manipulation of PDF object.
	/// </summary>
	[DebuggerDisplay("{DebugValue,nq}")]
	public partial class Element : ICloneable, IEquatable<Element>, IComparable<Element>
	{
		#region Protect

		/// <summary>
		/// Owns the atom; every reference read by the Get helpers is resolved through it, and
		/// Create and Clone add new objects to its Soup.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IndirectObject mHost;									// see Host
		/// <summary>
		/// Set only when Assign receives a RefAtom; it makes RefOrAtom hand out the reference, so
		/// stored entries stay indirect.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private RefAtom mRef;											// see Ref
		/// <summary>
		/// The value the element works on, after any reference has been resolved; Assign returns
		/// false when this ends up null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Atom mAtom;												// see Atom
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mIndirect;											// see Indirect
		/// <summary>
		/// When true, GetEntryVersion accepts every key that reaches this test as PDF10, so
		/// Validate reports no unknown entries.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mAnyEntryOK;										// see AnyEntryOK
		/// <summary>
		/// Keys listed here are accepted the same way as under AnyEntryOK; null means no extra
		/// keys.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private HashSet<string> mSomeEntriesOK;							// see SomeEntriesOK
		/// <summary>
		/// Set on the views made by GetStreamElement, GetFieldElement and GetWidgetElement; a
		/// non-null Owner makes those methods return null and makes Validate skip the key scan and
		/// the Seen call.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Element mOwner;											// see Owner
		/// <summary>
		/// While non-null, the Get helpers report type problems to it; while null, they return null
		/// silently. Derived Validate methods such as ArtifactAttributesElement's set it on entry
		/// and clear it in finally.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Validation mValidationContext;							// see ValidationContext

		#region Props

		/// <summary>
		/// Chooses between a new indirect object and a direct atom in both Create and Clone; the
		/// constructors change it only for the Indirect and Direct options.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected bool Indirect { get { return mIndirect; } set { mIndirect = value; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool AnyEntryOK { get { return mAnyEntryOK; } set { mAnyEntryOK = value; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal HashSet<string> SomeEntriesOK { get { return mSomeEntriesOK; } set { mSomeEntriesOK = value; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Element Owner { get { return mOwner; } set { mOwner = value; } }
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Validation ValidationContext { get { return mValidationContext; } set { mValidationContext = value; } }

		#endregion

		#region Utility

		/// <summary>
		/// The reference argument tells the factory where the atom came from: the key name for
		/// dictionary lookups, the index for array slots, or null.
		/// </summary>
		internal delegate Element Factory(Atom atom, IndirectObject host, object reference);

		/// <summary>
		/// Without a factory a plain T is built and assigned; with one, the factory's result is
		/// accepted only if it is a T, so a null or differently typed result gives null. Assign may
		/// still throw for a null atom or host.
		/// </summary>
		internal static T FromAtom<T>(Factory factory, Atom atom, IndirectObject host, object reference) where T : Element, new()
		{
			T e = default(T);
			if (factory == null)
			{
				e = new T();
				if (!e.Assign(atom, host))
				{
					return null;
				}
				return e;
			}
			Element e2 = factory(atom, host, reference);
			if (!(e2 is T))
			{
				return null;
			}
			return (T)e2;
		}

		/// <summary>
		/// Indirect elements get an empty dictionary inside a new indirect object that is added to
		/// the host's Soup and then referenced; direct ones get a bare DictAtom. Subclasses that
		/// are not dictionaries override this, as ArrayElement does with an ArrayAtom.
		/// </summary>
		protected virtual void Create(IndirectObject host)
		{
			if (Indirect)
			{
				IndirectObject io = IndirectObject.FromString("<<>>");
				host.Soup.Add(io);
				Assign(io);
			}
			else
			{
				Assign(new DictAtom(), host);
			}
		}

		#endregion

		#endregion

		#region Public

		#region Construct

		/// <summary>
		/// Initializes a new instance of an element.
		/// </summary>
		public Element()
		{
		}

		/// <summary>
		/// Initializes a new instance of an element based on an atom.
		/// </summary>
		/// <param name="atom">The atom on which to base the element.</param>
		/// <param name="host">The indirect object that owns the atom argument. 
		/// The element will likewise belong to the same host.</param>
		public Element(Atom atom, IndirectObject host)
		{
			// Assign is virtual, so a subclass's atom-type check already applies here and a wrong
			// atom type ends in ArgumentException.
			if (!Assign(atom, host)) throw new ArgumentException(ARG("WSB9X9dVhIXRbIFQfM3EzjvmgIl1"));
		}

		/// <summary>
		/// Initializes a new instance of an element based on an indirect object.
		/// </summary>
		/// <param name="obj">The object on which to base the dict.</param>
		public Element(IndirectObject obj)
		{
			if (!Assign(obj)) throw new ArgumentException(ARG("WSB9X9dVhIXRbIFQfM3EwjlhijV1"));
		}

		/// <summary>
		/// Creates a new element of the same type as the supplied element. 
		/// </summary>
		/// <param name="relation">The element used to specify the host PDF, and also the type of the new element.</param>
		/// <param name="options">Optional creation options.</param>
		public Element(Element relation, CreationOptions options = CreationOptions.Default)
		{
			// With CreationOptions.Default, Indirect keeps its current value before Create runs;
			// the new element shares only the host of relation, not its content.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Access

		/// <summary>
		/// Assigns the element to be based on an indirect object.
		/// </summary>
		/// <param name="obj">The indirect object on which the element is based.</param>
		/// <returns>True if the object was suitable, false otherwise.</returns>
		public virtual bool Assign(IndirectObject obj)
		{
			// An object with a positive ID is addressed through a new RefAtom so the element
			// remembers it is indirect; otherwise its atom is used directly.
			return Assign(obj.ID > 0 ? new RefAtom(obj) : obj.Atom, obj);
		}

		/// <summary>
		/// Assigns the element to be based on an atom, preserving the element's host, which is passed as the second argument.
		/// </summary>
		/// <param name="atom">The atom that will form the basis of the element.</param>
		/// <param name="host">The host PDF.</param>
		/// <returns>True if the element is suitable, False otherwise.</returns>
		public virtual bool Assign(Atom atom, IndirectObject host)
		{
			// Both null checks run before any field changes, so a call that throws leaves an
			// earlier assignment intact.
			if (host == null) throw new NullReferenceException(ARG("WSB9X9dVhIXRbIFQfM3E2TgJfZo="));
			if (atom == null) throw new NullReferenceException(ARG("WSB9X9dVhIXRbIFQfM3E6DglXNQ="));
			mHost = host;
			mRef = atom as RefAtom;
			// A reference to the host itself is answered with the host's atom without resolving;
			// any other reference is resolved through the host. Example: with host ID 7, a RefAtom
			// with ID 7 gives host.Atom, while one with ID 9 gives host.Resolve(ref).
			mAtom = mRef == null ? atom : mRef.ID == mHost.ID ? mHost.Atom : mHost.Resolve(mRef);
			// On false, mHost and mRef have already been replaced.
			return mAtom != null;
		}

		/// <summary>
		/// Indirect object that the dict was created from. This may be null if the dict was created directly with a DictAtom.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public IndirectObject Host { get { return mHost; } }

		/// <summary>
		/// Reference atom that the dict was created from. This may be null if the dict was created from a direct atom.
		/// </summary>
		public RefAtom Ref { get { return mRef; } }

		/// <summary>
		/// Atom atom that the dict is derived from.
		/// </summary>
		public Atom Atom { get { return mAtom; } }

		/// <summary>
		/// The reference atom if there is one, otherwise the atom that the dict is derived from.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public Atom RefOrAtom { get { return mRef != null ? (Atom)mRef : mAtom; } }

		/// <summary>
		/// The object that the element is derived from, as an indirect object.
		/// </summary>
		public IndirectObject Object
		{
			get
			{
				// Direct elements have no indirect object and give null; a reference back to the
				// host returns the host itself.
				if (mRef != null)
				{
					if (mRef.ID != mHost.ID)
					{
						return mHost.ResolveObj(mRef);
					}
					return mHost;
				}
				return null;
			}
		}

		#region Atom As

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public DictAtom DictAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				// Gives null rather than throwing when the atom is another type; the Get helpers
				// rely on that null to report a mismatch.
				return mAtom as DictAtom;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public ArrayAtom ArrayAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				return mAtom as ArrayAtom;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public NameAtom NameAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				return mAtom as NameAtom;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public NumAtom NumAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				return mAtom as NumAtom;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public StringAtom StringAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				return mAtom as StringAtom;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public BoolAtom BoolAtom
		{
			get
			{
				EnsureHaveAtomRequiringDependency();
				return mAtom as BoolAtom;
			}
		}

		private void EnsureHaveAtomRequiringDependency()
		{
			// Only an element with no atom, no reference and no host, that is one never assigned,
			// fails here; any assigned element passes even when its reference did not resolve.
			if (mAtom == null && mRef == null && mHost == null)
			{
				throw new ArgumentException(ARG("WSB9X9dVhIXRbIFQfM3Ez0/jph39cwg0BTk65/pv"));
			}
		}

		#endregion

		#region ICloneable

		private protected string GetTypeMessage()
		{
			// Strips the namespace from the runtime type name, so a type A.B.DictElement gives
			// DictElement, and wraps it in fixed message text.
			string s = GetType().ToString();
			int i = s.LastIndexOf('.');
			if (i >= 0) s = s.Substring(i + 1);
			return ARG("WSB9X9dVhIXRbIFQfM3Ez+3uPIJutw==") + s + ARG("WSB9X9dVhIXRbIFQfM3E3M3jYnF9tQAsDdHuyLpeugM=");
		}

		/// <summary>
		/// Creates a new element that is a duplicate of the current element. The new element is called a clone of the current element and the process of creating a new element is called cloning.
		/// </summary>
		public virtual object Clone()
		{
			// Subclasses override this to call Clone<T> with their own type, so the copy has the
			// same class.
			return Clone<Element>(this, Indirect);
		}

		protected static T Clone<T>(T element, bool indirect) where T : Element, new()
		{
			Atom atom = null;
			// For a referenced element only the RefAtom is cloned, not the atom it resolves to,
			// and the indirect flag is not used.
			if (element != null && element.Ref != null)
			{
				atom = element.Ref.Clone();
			}
			else if (element != null && element.Atom != null)
			{
				// A direct element cloned with indirect set gets a new indirect object holding the
				// copied atom, added to the source host's Soup and reached through a new RefAtom.
				if (indirect)
				{
					IndirectObject o = new IndirectObject();
					o.Atom = element.Atom.Clone();
					element.Host.Soup.Add(o);
					atom = new RefAtom(o);
				}
				else
				{
					atom = element.Atom.Clone();
				}
			}
			// A null element, or one with neither reference nor atom, gives null.
			if (atom == null) return null;
			T c = new T();
			c.Assign(atom, element.Host);
			return c;
		}

		#endregion

		#region IEquatable

		public override bool Equals(object other)
		{
			return Equals(other as Element);
		}

		public bool Equals(Element other)
		{
			// Compares resolved atoms with NativeSame, so a wrapper built from a reference and one
			// built from the atom it points to can compare equal.
			return other != null && Atom.NativeSame(Atom, other.Atom);
		}
		#endregion

		#region IComparable

		public int CompareTo(Element other)
		{
			IntPtr at = GetUnwrappedAtom(Atom);
			IntPtr bu = other != null ? GetUnwrappedAtom(other.Atom) : IntPtr.Zero;
			// Orders by the native pointer behind each atom, with a null other counting as pointer
			// zero. Example: pointers 0x2000 and 0x1000 give 1, equal pointers give 0.
			if (at != bu)
			{
				return at.ToInt64() > bu.ToInt64() ? 1 : -1;
			}
			return 0;
		}
		#endregion

		#region GetHashCode

		public override int GetHashCode()
		{
			// Hashes the same pointer that CompareTo orders by, so wrappers over one native atom
			// hash alike.
			return GetUnwrappedAtom(Atom).GetHashCode();
		}

		#endregion

		internal static IntPtr GetUnwrappedAtom(Atom atom)
		{
			// A null atom maps to IntPtr.Zero, so comparing and hashing an unassigned element do
			// not throw.
			return atom != null ? atom.UnwrappedAtom : IntPtr.Zero;
		}
		#endregion

		#endregion

		#region Validation Access

		#region String
		internal string GetName(string name)
		{
			// A non-dictionary element gives null; under validation the mismatch is reported with
			// the actual atom type when there is an atom.
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			// The raw entry is kept next to the resolved value: the resolved one is type-checked,
			// and the raw one, when it is a RefAtom, is passed to Seen so validation records that
			// object as reached.
			Atom a = DictAtom[name];
			Atom a2 = mHost.Resolve(a);
			if (ValidationContext != null)
			{
				ValidationContext.Seen(a as RefAtom);
			}
			// A null resolved value gives null with no report; only a present value of the wrong
			// type is reported.
			if (a2 == null)
			{
				return null;
			}
			NameAtom nameAtom = a2 as NameAtom;
			if (nameAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, a2.GetType().Name, a2);
				}
				return null;
			}
			return nameAtom.Text;
		}

		internal string GetName(ArrayAtom array, int index)
		{
			// A null array or an out-of-range index gives null without throwing; with three slots,
			// index 3 or -1 gives null.
			if (index < 0 || index >= (array != null ? array.Count : 0))
			{
				return null;
			}
			// Unlike the dictionary version, no reference in the slot is passed to Seen.
			Atom a = mHost.Resolve(array[index]);
			NameAtom nameAtom = a as NameAtom;
			if (nameAtom == null)
			{
				// A null array slot, or one whose reference does not resolve, is not a type error
				// and gives null without a report.
				if (ValidationContext != null && a != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, a.GetType().Name, a);
				}
				return null;
			}
			return nameAtom.Text;
		}

		internal void SetName(string name, string value)
		{
			// Null removes the key instead of storing a null entry.
			if (value == null)
			{
				DictAtom.Remove(name);
				return;
			}
			DictAtom[name] = new NameAtom(value);
		}

		internal void SetName(ArrayAtom array, int index, string value)
		{
			// Null clears the slot but keeps it, so later indices do not move.
			if (value == null)
			{
				array[index] = null;
				return;
			}
			array[index] = new NameAtom(value);
		}
		#endregion

		#region Int
		internal int? GetNum(string name)
		{
			// Same steps as GetName(string), checking for a NumAtom and returning its Num.
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom a = DictAtom[name];
			Atom a2 = mHost.Resolve(a);
			if (ValidationContext != null)
			{
				ValidationContext.Seen(a as RefAtom);
			}
			if (a2 == null)
			{
				return null;
			}
			NumAtom numAtom = a2 as NumAtom;
			if (numAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a2.GetType().Name, a2);
				}
				return null;
			}
			return numAtom.Num;
		}

		internal int? GetNum(ArrayAtom array, int index)
		{
			// Same bounds rule as GetName(ArrayAtom, int): a null array or out-of-range index
			// gives null.
			if (index < 0 || index >= (array != null ? array.Count : 0))
			{
				return null;
			}
			Atom a = mHost.Resolve(array[index]);
			NumAtom numAtom = a as NumAtom;
			if (numAtom == null)
			{
				if (ValidationContext != null && a != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a.GetType().Name, a);
				}
				return null;
			}
			return numAtom.Num;
		}

		internal void SetNum(string name, int? value)
		{
			if (value == null)
			{
				DictAtom.Remove(name);
				return;
			}
			DictAtom[name] = new NumAtom(value.Value);
		}

		internal void SetNum(ArrayAtom array, int index, int? value)
		{
			if (value == null)
			{
				array[index] = null;
				return;
			}
			array[index] = new NumAtom(value.Value);
		}
		#endregion

		#region Real
		internal double? GetReal(string name)
		{
			// Same steps as GetNum(string), but reads NumAtom.Real instead of Num.
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom a = DictAtom[name];
			Atom a2 = mHost.Resolve(a);
			if (ValidationContext != null)
			{
				ValidationContext.Seen(a as RefAtom);
			}
			if (a2 == null)
			{
				return null;
			}
			NumAtom numAtom = a2 as NumAtom;
			if (numAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a2.GetType().Name, a2);
				}
				return null;
			}
			return numAtom.Real;
		}

		internal double? GetReal(ArrayAtom array, int index)
		{
			if (index < 0 || index >= (array != null ? array.Count : 0))
			{
				return null;
			}
			Atom a = mHost.Resolve(array[index]);
			NumAtom numAtom = a as NumAtom;
			if (numAtom == null)
			{
				if (ValidationContext != null && a != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a.GetType().Name, a);
				}
				return null;
			}
			return numAtom.Real;
		}

		internal void SetReal(string name, double? value)
		{
			if (value == null)
			{
				DictAtom.Remove(name);
				return;
			}
			DictAtom[name] = new NumAtom(value.Value);
		}

		internal void SetReal(ArrayAtom array, int index, double? value)
		{
			if (value == null)
			{
				array[index] = null;
				return;
			}
			array[index] = new NumAtom(value.Value);
		}
		#endregion

		#region String
		internal string GetString(string name)
		{
			// Same steps as GetName(string), checking for a StringAtom and returning its Text.
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom a = DictAtom[name];
			Atom a2 = mHost.Resolve(a);
			if (ValidationContext != null)
			{
				ValidationContext.Seen(a as RefAtom);
			}
			if (a2 == null)
			{
				return null;
			}
			StringAtom stringAtom = a2 as StringAtom;
			if (stringAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(StringAtom).Name, a2.GetType().Name, a2);
				}
				return null;
			}
			return stringAtom.Text;
		}

		internal void SetString(string name, string value)
		{
			if (value == null)
			{
				DictAtom.Remove(name);
				return;
			}
			DictAtom[name] = new StringAtom(value);
		}
		#endregion

		#region Bool
		internal bool? GetBool(string name)
		{
			// Same steps again with a BoolAtom; a missing key gives null rather than false.
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom a = DictAtom[name];
			Atom a2 = mHost.Resolve(a);
			if (ValidationContext != null)
			{
				ValidationContext.Seen(a as RefAtom);
			}
			if (a2 == null)
			{
				return null;
			}
			BoolAtom boolAtom = a2 as BoolAtom;
			if (boolAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(BoolAtom).Name, a2.GetType().Name, a2);
				}
				return null;
			}
			return boolAtom.Truth;
		}

		internal void SetBool(string name, bool? value)
		{
			if (value == null)
			{
				DictAtom.Remove(name);
				return;
			}
			DictAtom[name] = new BoolAtom(value.Value);
		}
		#endregion

		#region Element
		internal T GetElement<T>(string name, bool indirect, Factory factory) where T : Element, new()
		{
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			// The entry is passed on unresolved: Assign inside FromAtom resolves a reference, and
			// the key name goes to the factory as its reference.
			Atom atom = DictAtom[name];
			if (atom == null)
			{
				return null;
			}
			// A direct value where an indirect one is wanted is reported but still read.
			if (indirect && !(atom is RefAtom) && ValidationContext != null)
			{
				ValidationContext.ReportNotIndirectObject();
			}
			T val = FromAtom<T>(factory, atom, Host, name);
			// The mismatch report gives no actual type name, only the raw atom.
			if (val == null && ValidationContext != null)
			{
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
			}
			return val;
		}

		internal T SetElement<T>(string name, bool indirect, Factory factory, T element) where T : Element, new()
		{
			if (DictAtom == null)
			{
				return null;
			}
			// An element that must be indirect needs a reference; a direct one is rejected before
			// the dictionary is touched.
			if (indirect && element != null && element.Ref == null)
			{
				throw new ArgumentException(ARG("WSB9X9dVhIXRbIFQfM3E3MujmdMikxkjd"));
			}
			if (element != null)
			{
				// RefOrAtom stores indirect elements as references in the dictionary rather than
				// placing their atom inline.
				DictAtom[name] = element.RefOrAtom;
			}
			else
			{
				DictAtom.Remove(name);
			}
			// Returning the element lets property setters store it in their cache field in the
			// same statement, as EntryMetadata does.
			return element;
		}
		#endregion

		#region Indexed Element
		internal T GetElement<T>(int index, bool indirect, Factory factory) where T : Element, new()
		{
			if (ArrayAtom == null)
			{
				return null;
			}
			Atom atom = ArrayAtom[index];
			if (atom == null)
			{
				return null;
			}
			// Validation.Start(index) comes before each report so the report is tied to this slot.
			if (indirect && !(atom is RefAtom) && ValidationContext != null)
			{
				ValidationContext.Start(index);
				ValidationContext.ReportNotIndirectObject();
			}
			T val = FromAtom<T>(factory, atom, Host, index);
			if (val == null && ValidationContext != null)
			{
				ValidationContext.Start(index);
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
			}
			return val;
		}

		internal T SetElement<T>(int index, bool indirect, Factory factory, T element) where T : Element, new()
		{
			if (ArrayAtom == null)
			{
				return null;
			}
			if (indirect && element != null && element.Ref == null)
			{
				throw new ArgumentException(ARG("WSB9X9dVhIXRbIFQfM3E3MujmdMikxkjd"));
			}
			if (element != null)
			{
				ArrayAtom[index] = element.RefOrAtom;
			}
			else
			{
				// A null element removes the slot, so later items move down by one;
				// SetName(ArrayAtom, int, string) with null keeps the slot instead.
				ArrayAtom.RemoveAt(index);
			}
			return element;
		}
		#endregion

		#region Element-valued Dict
		internal DictElement<T> GetDictElement<T>(string name, bool indirect, Factory factory) where T : Element, new()
		{
			// The dictionary itself is read without an indirect requirement; indirect and factory
			// apply to its entries and are set on the returned wrapper.
			DictElement<T> dictElement = GetElement<DictElement<T>>(name, indirect: false, null);
			if (dictElement != null)
			{
				dictElement.ElementFactory = factory;
				dictElement.ElementsIndirect = indirect;
			}
			return dictElement;
		}

		internal DictElement<T> SetDictElement<T>(string name, bool indirect, Factory factory, DictElement<T> element) where T : Element, new()
		{
			// The wrapper is stored like any element, and its entry settings are then set so later
			// reads through this object use them.
			SetElement(name, indirect: false, null, element);
			if (element != null)
			{
				element.ElementFactory = factory;
				element.ElementsIndirect = indirect;
			}
			return element;
		}

		#endregion

		#region ArrayOfTypedElements
		/// <summary>
		/// Supports an element from an array element of arbtrary type
		/// </summary>
		internal ArrayElement<T> GetArrayElement<T>(string name, bool indirect, bool allowSingular, bool allowNullable, Factory factory) where T : Element, new()
		{
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom atom = DictAtom[name];
			if (atom == null)
			{
				return null;
			}
			// A missing key or an unresolvable value gives null; only a value that already is an
			// array is passed to Seen.
			Atom atom2 = Host.Resolve(atom);
			if (atom2 == null)
			{
				return null;
			}
			ArrayAtom arrayAtom = atom2 as ArrayAtom;
			if (ValidationContext != null && arrayAtom != null)
			{
				ValidationContext.Seen(atom as RefAtom);
			}
			DictUpdate du = null;
			if (arrayAtom == null)
			{
				// With allowSingular a single value is treated as a one-element array, so an entry
				// holding one reference becomes [ref]. The raw entry is wrapped, so a reference
				// stays a reference. The dictionary is not changed here: the DictUpdate records
				// the dictionary, key and new array, and ArrayElement's methods that change the
				// array pass it to DictUpdate.Commit.
				if (!allowSingular)
				{
					return null;
				}
				arrayAtom = new ArrayAtom();
				arrayAtom.Add(atom);
				du = new DictUpdate(DictAtom, name, arrayAtom);
			}
			ArrayElement<T> arrayElement = new ArrayElement<T>(arrayAtom, Host);
			if (arrayElement == null && ValidationContext != null)
			{
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
			}
			// du stays null when the entry already was an array, since the wrapper then works on
			// the array found through the entry.
			arrayElement.DictUpdate = du;
			// These settings live only on the wrapper; each call makes a new wrapper and applies
			// them again.
			arrayElement.Nullable = allowNullable;
			arrayElement.ElementFactory = factory;
			arrayElement.ElementsIndirect = indirect;
			return arrayElement;
		}

		internal ArrayElement<T> SetArrayElement<T>(string name, bool indirect, bool allowSingular, bool allowNullable, Factory factory, ArrayElement<T> element) where T : Element, new()
		{
			if (DictAtom == null)
			{
				return null;
			}
			if (element != null)
			{
				// Any pending DictUpdate goes through Commit before this key is assigned, and the
				// element keeps the returned value.
				element.DictUpdate = DictUpdate.Commit(element.DictUpdate);
			}
			if (element != null)
			{
				DictAtom[name] = element.RefOrAtom;
			}
			else
			{
				DictAtom.Remove(name);
			}
			if (element != null)
			{
				// Settings are applied again because an element built elsewhere may carry other
				// ones.
				element.Nullable = allowNullable;
				element.ElementFactory = factory;
				element.ElementsIndirect = indirect;
			}
			return element;
		}
		#endregion

		#region ArrayOfAtomics

		/// <summary>
		/// Supports a managed collection from a value that may already be an array, or can be represented as a single-element array
		/// </summary>
		internal AtomicArrayElement<T> GetAtomicArrayElement<T>(string name, bool allowSingular, AtomicTypes types)
		{
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return null;
			}
			Atom atom = DictAtom[name];
			if (atom == null)
			{
				return null;
			}
			Atom atom2 = Host.Resolve(atom);
			if (atom2 == null)
			{
				return null;
			}
			ArrayAtom arrayAtom = atom2 as ArrayAtom;
			if (ValidationContext != null && arrayAtom != null)
			{
				ValidationContext.Seen(atom as RefAtom);
			}
			DictUpdate du = null;
			if (arrayAtom == null)
			{
				if (!allowSingular)
				{
					return null;
				}
				arrayAtom = new ArrayAtom();
				// Unlike GetArrayElement, the singular case wraps the resolved value, so the new
				// array holds the atom a reference points to, not the reference.
				arrayAtom.Add(atom2);
				du = new DictUpdate(DictAtom, name, arrayAtom);
			}
			AtomicArrayElement<T> atomicArrayElement = new AtomicArrayElement<T>(arrayAtom, Host);
			if (atomicArrayElement == null && ValidationContext != null)
			{
				ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
			}
			// Here Seen is also called when the value was not an array.
			if (ValidationContext != null)
			{
				ValidationContext.Seen(atom as RefAtom);
			}
			atomicArrayElement.DictUpdate = du;
			atomicArrayElement.AtomicTypes = types;
			return atomicArrayElement;
		}

		internal AtomicArrayElement<T> SetAtomicArrayElement<T>(string name, AtomicTypes types, AtomicArrayElement<T> element, IList<T> items)
		{
			if (DictAtom == null)
			{
				return null;
			}
			if (element != null)
			{
				// An existing element is committed, emptied and then refilled from items; the
				// dictionary entry itself is not reassigned in that case.
				element.DictUpdate = DictUpdate.Commit(element.DictUpdate);
				element.Clear();
			}
			// Null items remove the key and return null even when an element was passed, after
			// that element has been cleared.
			if (items == null)
			{
				DictAtom.Remove(name);
				return null;
			}
			// Without an element, a new empty array is stored under the key first and then filled
			// in place, so items {1, 2} end as an array of two entries added through Add.
			if (element == null)
			{
				ArrayAtom arrayAtom = new ArrayAtom();
				DictAtom[name] = arrayAtom;
				element = new AtomicArrayElement<T>(arrayAtom, Host);
				element.AtomicTypes = types;
			}
			foreach (T item in items)
			{
				element.Add(item);
			}
			return element;
		}

		#endregion

		#region StreamElements

		/// <summary>
		/// Gets a type-specific implementation for any stream we may encounter
		/// </summary>
		internal StreamElement GetStreamElement()
		{
			// Needs a dictionary that has one particular key; without it there is no stream view.
			if (DictAtom == null || DictAtom[ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw==")] == null)
			{
				return null;
			}
			StreamElement streamElement = new StreamElement();
			// The stream view shares this element's atom and host. A failed Assign drops the view
			// unless this element is a CrossReferenceStreamElement.
			if (!streamElement.Assign(RefOrAtom, Host) && !(this is CrossReferenceStreamElement))
			{
				return null;
			}
			// Owner marks the view as derived, so it makes no further views and Validate on it
			// skips the key scan.
			streamElement.Owner = this;
			return streamElement;
		}

		#endregion

		#region FieldElement

		/// <summary>
		/// Gets a type-specific object for the element if the DictAtom entry followed by possibly referenced dict is a FieldElement; otherwise, null.
		/// </summary>
		internal FieldElement GetFieldElement()
		{
			// A view that already has an owner makes no further view, which stops views of views.
			if (Owner != null)
			{
				return null;
			}
			if (DictAtom == null)
			{
				return null;
			}
			// LeafFieldFromAtom decides whether the dictionary becomes a FieldElement; any other
			// result gives null.
			FieldElement fieldElement = FromAtom<FieldElement>(ElementFactories.LeafFieldFromAtom, RefOrAtom, Host, null);
			if (fieldElement != null)
			{
				fieldElement.Owner = this;
			}
			return fieldElement;
		}

		internal WidgetAnnotationElement GetWidgetElement()
		{
			if (Owner != null)
			{
				return null;
			}
			if (DictAtom == null)
			{
				return null;
			}
			// Same pattern as GetFieldElement, with WidgetFromAtom deciding whether a
			// WidgetAnnotationElement results.
			WidgetAnnotationElement fieldElement = FromAtom<WidgetAnnotationElement>(ElementFactories.WidgetFromAtom, RefOrAtom, Host, null);
			if (fieldElement != null)
			{
				fieldElement.Owner = this;
			}
			return fieldElement;
		}
		#endregion

		#region PrivateName

		/// <summary>
		/// Gets whether the specified entry is a private name.
		/// </summary>
		internal bool GetEntryIsPrivateName(string entry)
		{
			// A fifth character of '_' marks a private name, so "ABCD_Key" with '_' at index 4
			// passes; keys shorter than five characters, such as "Type", skip this test.
			if (entry.Length >= 5 && entry[4] == '_')
			{
				return true;
			}
			// Keys starting with one fixed prefix also count as private.
			if (entry.StartsWith(ARG("WSB9X9dVhIXRbIFQfM3E3MVhiSh72WvCR6cAtQtUm")))
			{
				return true;
			}
			return false;
		}

		#endregion

		#region HasReferences

		/// <summary>
		/// Gets whether the specified entry contains references within depth 100.
		/// </summary>
		internal bool GetEntryHasReferences(string name)
		{
			if (DictAtom == null)
			{
				if (ValidationContext != null)
				{
					ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : ARG("WSB9X9dVhIXRbIFQfM3EzM/8dHw="), Atom);
				}
				return false;
			}
			// Depth 100 bounds the recursion over nested arrays and dictionaries in this entry's
			// value.
			return GetAtomHasReferences(DictAtom[name], 100);
		}

		/// <summary>
		/// Gets whether an atom contains references at the specified depth.
		/// </summary>
		internal bool GetAtomHasReferences(Atom atom, int depth)
		{
			// The depth test comes before the type test, so any atom reached with depth below 0
			// throws instead of giving false; starting at 100, an atom inside 101 levels of nested
			// containers is checked with depth -1 and throws.
			if (depth < 0)
			{
				throw new Exception(ARG("WSB9X9dVhIXRbIFQfM3E3M8jaAIots37ih6P+sFinzJ2v7Ggt1wHKEmLLk07r"));
			}
			// A reference counts at once; the object it points to is not looked into.
			if (atom is RefAtom)
			{
				return true;
			}
			if (atom is ArrayAtom)
			{
				foreach (Atom item in (ArrayAtom)atom)
				{
					if (GetAtomHasReferences(item, depth - 1))
					{
						return true;
					}
				}
			}
			else if (atom is DictAtom)
			{
				foreach (KeyValuePair<string, Atom> item2 in (DictAtom)atom)
				{
					if (GetAtomHasReferences(item2.Value, depth - 1))
					{
						return true;
					}
				}
			}
			// Leaves, null atoms and containers without references give false.
			return false;
		}

		#endregion
		#endregion

		#region Validation

		/// <summary>
		/// Gets the required entries.
		/// </summary>
		internal virtual void GetRequiredEntries(List<string> entries)
		{
		}

		/// <summary>
		/// Gets the minimum version of the spec for the specified entry.
		/// </summary>
		public virtual PDFVersion GetEntryVersion(string entry)
		{
			// This key, the one EntryMetadata uses, is accepted as PDFVersion.PDF14 before any
			// other rule.
			if (entry == ARG("WSB9X9dVhIXRbIFQfM3EzZG/Vu7WLAaz2VfVWWndEtN3"))
			{
				return PDFVersion.PDF14;
			}
			// Next come keys allowed by AnyEntryOK or SomeEntriesOK, then private names, all as
			// PDF10; None means the key is unknown. Subclasses call this first and test their own
			// keys only when it gives None.
			if (AnyEntryOK || (SomeEntriesOK != null && SomeEntriesOK.Contains(entry)))
			{
				return PDFVersion.PDF10;
			}
			if (GetEntryIsPrivateName(entry))
			{
				return PDFVersion.PDF10;
			}
			return PDFVersion.None;
		}

		/// <summary>
		/// Validates the element using the specified validation context.
		/// </summary>
		public virtual void Validate(Validation validation)
		{
			try
			{
				// When Start gives false nothing is checked, but the finally block still calls
				// Finish, and Seen for an unowned element.
				if (!validation.Start(this))
				{
					return;
				}
				// Only an unowned dictionary element scans its keys: each key with a known version
				// is reported with that version, and any other key as unknown.
				if (Owner == null && DictAtom != null)
				{
					foreach (KeyValuePair<string, Atom> item in DictAtom)
					{
						PDFVersion entryVersion = GetEntryVersion(item.Key);
						if (entryVersion != PDFVersion.None)
						{
							validation.ReportEntryVersion(item.Key, entryVersion);
						}
						else
						{
							validation.ReportUnknownEntryName(item.Key);
						}
					}
					// Metadata is read through EntryMetadata, so the lookup result is cached.
					MetadataStreamElement entryMetadata = EntryMetadata;
					if (entryMetadata != null)
					{
						entryMetadata.Validate(validation);
					}
				}
			}
			catch (Exception ex)
			{
				// An exception from any check is reported against this element and not rethrown,
				// so a caller walking many objects carries on.
				validation.ReportException(this, ex);
			}
			finally
			{
				if (Owner == null)
				{
					// For a direct element Ref is null.
					validation.Seen(Ref);
				}
				validation.Finish(this);
			}
		}

		#endregion

		/// <summary>
		/// Cache behind EntryMetadata; a change made through DictAtom directly is not seen until
		/// ClearCache resets it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MetadataStreamElement mEntryMetadata;

		/// <summary>
		///	Clears any cache in elements.
		/// </summary>
		public virtual void ClearCache()
		{
			// Subclasses that cache entries override this and call the base first, as
			// ArtifactAttributesElement does.
			mEntryMetadata = null;
		}

		public MetadataStreamElement EntryMetadata
		{
			get
			{
				// Only a non-null result is kept, so a missing entry is looked up again on every
				// read.
				if (mEntryMetadata == null)
				{
					mEntryMetadata = GetElement<MetadataStreamElement>(ARG("WSB9X9dVhIXRbIFQfM3EzZG/Vu7WLAaz2VfVWWndEtN3"), indirect: true, null);
				}
				return mEntryMetadata;
			}
			set
			{
				// The entry must be indirect: a direct metadata element without a reference makes
				// SetElement throw, while null removes the entry and clears the cache.
				mEntryMetadata = SetElement(ARG("WSB9X9dVhIXRbIFQfM3EzZG/Vu7WLAaz2VfVWWndEtN3"), indirect: true, null, value);
			}
		}
	}
}
