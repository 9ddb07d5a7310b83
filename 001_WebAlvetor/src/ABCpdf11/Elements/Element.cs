/*
 * Wraps one PDF atom and the IndirectObject that hosts it, and gives typed get and set access to
 * dictionary entries and array slots. Assign is the entry point: it records the host, keeps any
 * RefAtom, and resolves it to the atom that all accessors then read. The scalar and element
 * getters follow one pattern: look up the entry, resolve it through the host, and return null on a
 * type mismatch. They also report to ValidationContext when one is attached. Validate walks the
 * dictionary keys against GetEntryVersion, which subclasses override. Owner marks elements that
 * are views over another element's atom, and Validate skips entry checks for them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    [DebuggerDisplay("{DebugValue,nq}")]
    public partial class Element : ICloneable, IEquatable<Element>, IComparable<Element>
    {

        #region ctors
        public Element()
        {
        }
        /// <summary>
        /// Throws when Assign cannot resolve the atom, so a constructed element always has a
        /// non-null Atom.
        /// </summary>
        public Element(Atom atom, IndirectObject host)
        {
            if (!Assign(atom, host))
                throw new ArgumentException("A conflicting IndirectObject already exists in the Host's ObjectSoup. Consider using IndirectObject.Create().");
        }
        public Element(IndirectObject obj)
        {
            if (!Assign(obj))
                throw new ArgumentException("A conflicting IndirectObject already exists in the Host's ObjectSoup. Consider using IndirectObject.Create().");
        }
        /// <summary>
        /// Only the Host is taken from relation. Default leaves the Indirect flag as it is, and
        /// Create then builds a new indirect object or a bare dictionary from it.
        /// </summary>
        public Element(Element relation, CreationOptions options = CreationOptions.Default)
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
            if (options == CreationOptions.Direct)
                Indirect = false;
            Create(
                relation.Host
            );
        }
        #endregion

        #region fields
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndirectObject mHost;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RefAtom mRef;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Atom mAtom;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mIndirect;

        /// <summary>
        /// AnyEntryOK and SomeEntriesOK widen GetEntryVersion so that any key, or just the listed
        /// keys, count as known PDF 1.0 entries.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool mAnyEntryOK;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private HashSet<string> mSomeEntriesOK;

        /// <summary>
        /// Set when this element is a second typed view over another element's atom (see
        /// GetStreamElement, GetFieldElement, GetWidgetElement). Validate then skips the entry
        /// checks and Seen call.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Element mOwner;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Validation mValidationContext;
        #endregion

        #region static methods
        /// <summary>
        /// The reference argument receives the dictionary key or array index the atom came from, as
        /// passed by GetElement.
        /// </summary>
        internal delegate Element Factory(Atom atom, IndirectObject host, object reference);

        /// <summary>
        /// Without a factory, a new T is assigned directly and null is returned if the atom does
        /// not resolve. With a factory, its result is returned only when it is a T. A null or
        /// differently typed result gives null.
        /// </summary>
        internal static T FromAtom<T>(Factory factory, Atom atom, IndirectObject host, object reference) where T: Element, new()
        {
            T t = default;

            if (factory == null)
            {
                t = new T();
                if (!t.Assign(atom, host))
                    return null;
                return t;
            }

            Element element = factory(atom, host, reference);

            if (!(element is T))
                return null;

            return (T)element;
        }
        #endregion

        #region Atom creation
        protected virtual void Create(IndirectObject host)
        {
            if (Indirect)
            {
                // The new object is added to the host's soup before Assign. Assign(IndirectObject)
                // then holds a RefAtom if the object has a positive ID.
                IndirectObject obj = IndirectObject.FromString("X " + Font.ExtID + " obj . endobj");
                host.Soup.Add(obj);
                Assign(obj);
            }
            else
            {
                // A direct element lives inside the host and starts as an empty dictionary.
                Assign(
                    new DictAtom(),
                    host
                );
            }
        }
        #endregion

        #region IsIndirect logic
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected bool Indirect
        {
            get
            {
                return mIndirect;
            }
            set
            {
                mIndirect = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal bool AnyEntryOK
        {
            get
            {
                return mAnyEntryOK;
            }
            set
            {
                mAnyEntryOK = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal HashSet<string> SomeEntriesOK
        {
            get
            {
                return mSomeEntriesOK;
            }
            set
            {
                mSomeEntriesOK = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Element Owner
        {
            get
            {
                return mOwner;
            }
            set
            {
                mOwner = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal Validation ValidationContext
        {
            get
            {
                return mValidationContext;
            }
            set
            {
                mValidationContext = value;
            }
        }
        #endregion

        #region host/self access
        /// <summary>
        /// An object with ID greater than zero is referenced through a RefAtom. Otherwise its atom
        /// is used directly and Ref stays null.
        /// </summary>
        public virtual bool Assign(IndirectObject obj)
        {
            return Assign(
                obj.ID > 0 ? new RefAtom(obj) : obj.Atom,
                obj
            );
        }

        /// <summary>
        /// Host and Ref are overwritten even when resolution fails and false is returned. A RefAtom
        /// whose ID equals the host's ID maps to the host's own atom without a lookup. Other
        /// references go through Host.Resolve.
        /// </summary>
        public virtual bool Assign(Atom atom, IndirectObject host)
        {
            if (null == host)
                throw new NullReferenceException();
            if (null == atom)
                throw new NullReferenceException();

            mHost = host;
            mRef = atom as RefAtom;
            mAtom = mRef == null ? atom : mRef.ID == mHost.ID ? mHost.Atom : mHost.Resolve(mRef);

            return mAtom != null;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public IndirectObject Host
        {
            get
            {
                return mHost;
            }
        }

        public RefAtom Ref
        {
            get
            {
                return mRef;
            }
        }

        public Atom Atom
        {
            get
            {
                return mAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public Atom RefOrAtom
        {
            get
            {
                // This is what gets written into a parent dictionary or array, so indirect
                // elements are stored as references and direct ones inline.
                return mRef != null ? mRef : mAtom;
            }
        }

        /// <summary>
        /// Null for direct elements. A reference to the host itself returns the host, and any other
        /// reference is resolved through the host.
        /// </summary>
        public IndirectObject Object
        {
            get
            {
                IndirectObject obj = null;
                if (mRef != null)
                {
                    obj = mRef.ID != mHost.ID ? mHost.ResolveObj(mRef) : mHost;
                }

                return obj;
            }
        }

        /// <summary>
        /// The typed views return null when the atom is another kind, and throw only when the
        /// element was never assigned.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public DictAtom DictAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as DictAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ArrayAtom ArrayAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as ArrayAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public NameAtom NameAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as NameAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public NumAtom NumAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as NumAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public StringAtom StringAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as StringAtom;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public BoolAtom BoolAtom
        {
            get
            {
                CheckAssigned();
                return mAtom as BoolAtom;
            }
        }

        private void CheckAssigned()
        {
            // All three fields must be null to throw, so an element whose Assign failed after
            // setting Host passes this check.
            if (mAtom == null && mRef == null && mHost == null)
                throw new ArgumentException("An Element must be assigned/created before use.");
        }

        /// <summary>
        /// Uses the text after the last dot of the runtime type name, e.g.
        /// "WebAlvetor.ABCpdf11.Elements.Element" gives "[Element]".
        /// </summary>
        private protected string GetTypeLabel()
        {
            string s = this.GetType().ToString();
            int n = s.LastIndexOf('.');
            if (n >= 0)
                s = s.Substring(n + 1);
            return "[" + s + "]";
        }
        #endregion

        #region operations
        public virtual object Clone()
        {
            // Passes this element's Indirect flag, so a direct element created with
            // CreationOptions.Indirect is cloned into a new indirect object.
            return Element.Clone<Element>(this, Indirect);
        }

        /// <summary>
        /// An element with a Ref gets its RefAtom cloned, not the resolved atom. A direct element
        /// with indirect true gets its atom copied into a new IndirectObject, added to the same
        /// host's soup and referenced. Otherwise the atom itself is cloned. A null element, or one
        /// with neither Ref nor Atom, gives null.
        /// </summary>
        protected static T Clone<T>(T element, bool indirect) where T: Element, new()
        {
            Atom atom = null;
            if (element != null && element.Ref != null)
            {
                atom = element.Ref.Clone();
            }
            else if (element != null && element.Atom != null)
            {
                if (indirect)
                {
                    IndirectObject map = new IndirectObject();
                    map.Atom = element.Atom.Clone();
                    element.Host.Soup.Add(map);
                    atom = new RefAtom(map);
                }
                else
                {
                    atom = element.Atom.Clone();
                }
            }

            if (atom == null)
                return null;

            T t = new T();
            t.Assign(atom, element.Host);
            return t;
        }

        public override bool Equals(object other)
        {
            return Equals(other as Element);
        }

        public bool Equals(Element other)
        {
            // Equality compares the resolved atoms with Atom.NativeSame, so two elements that
            // reach the same atom through different references can be equal.
            return other != null && Atom.NativeSame(Atom, other.Atom);
        }

        /// <summary>
        /// Orders by the unwrapped atom pointer, with a null other counting as IntPtr.Zero. For
        /// example, pointers 0x20 and 0x10 give 1, and equal pointers give 0.
        /// </summary>
        public int CompareTo(Element other)
        {
            IntPtr a = GetUnwrappedAtom(Atom);
            IntPtr b = other != null ? GetUnwrappedAtom(other.Atom) : IntPtr.Zero;

            if (a != b)
            {
                return a.ToInt64() > b.ToInt64() ? 1 : -1;
            }
            else
            {
                return 0;
            }
        }

        public override int GetHashCode()
        {
            return GetUnwrappedAtom(Atom).GetHashCode();
        }

        /// <summary>
        /// A null atom maps to IntPtr.Zero, so unassigned elements compare and hash alike.
        /// </summary>
        internal static IntPtr GetUnwrappedAtom(Atom atom)
        {
            if (atom == null)
                return IntPtr.Zero;

            return atom.UnwrappedAtom;
        }
        #endregion

        #region scalar array access
        /// <summary>
        /// A missing key returns null silently. A wrong type returns null and reports to
        /// ValidationContext. For example, with /Type /Page this returns "Page" for "Type", while a
        /// string value under that key returns null.
        /// </summary>
        internal string GetName(string name)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom a = DictAtom[name];
            // Resolve follows an indirect reference so callers see the target value. Seen is then
            // given the original RefAtom, or null for inline values.
            Atom b = mHost.Resolve(a);

            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);

            if (b == null)
                return null;

            if (b is NameAtom)
                return ((NameAtom)b).Text;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, b.GetType().Name, b);

            return null;
        }

        /// <summary>
        /// An index outside 0..Count-1, or a null array, gives null without any report. Array reads
        /// do not call Seen.
        /// </summary>
        internal string GetName(ArrayAtom array, int index)
        {
            int count = array != null ? array.Count : 0;
            if (index < 0 || index >= count)
                return null;

            Atom a = mHost.Resolve(array[index]);
            if (a == null)
                return null;

            if (a is NameAtom)
                return ((NameAtom)a).Text;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NameAtom).Name, a.GetType().Name, a);

            return null;
        }

        /// <summary>
        /// Null removes the key rather than storing a null. Requires Atom to be a dictionary, since
        /// DictAtom is used without a null check.
        /// </summary>
        internal void SetName(string name, string value)
        {
            if (value == null)
            {
                DictAtom.Remove(name);
            }
            else
            {
                DictAtom[name] = new NameAtom(value);
            }
        }

        /// <summary>
        /// Unlike the dictionary setter, null clears the slot but keeps it, so the array's length
        /// does not change.
        /// </summary>
        internal void SetName(ArrayAtom array, int index, string value)
        {
            if (value == null)
            {
                array[index] = null;
            }
            else
            {
                array[index] = new NameAtom(value);
            }
        }

        internal int? GetNum(string name)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom a = DictAtom[name];
            Atom b = mHost.Resolve(a);

            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);

            if (b == null)
                return null;

            // Returns NumAtom.Num. GetReal reads Real from the same atom type, so an entry holding
            // 2.5 is read through GetReal.
            if (b is NumAtom)
                return ((NumAtom)b).Num;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, b.GetType().Name, b);

            return null;
        }

        internal int? GetNum(ArrayAtom array, int index)
        {
            int count = array != null ? array.Count : 0;
            if (index < 0 || index >= count)
                return null;

            Atom a = mHost.Resolve(array[index]);
            if (a == null)
                return null;

            if (a is NumAtom)
                return ((NumAtom)a).Num;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a.GetType().Name, a);

            return null;
        }

        /// <summary>
        /// A value of 3 is written as a new NumAtom(3), replacing any reference that was stored
        /// under the key.
        /// </summary>
        internal void SetNum(string name, int? value)
        {
            if (value == null)
            {
                DictAtom.Remove(name);
            }
            else
            {
                DictAtom[name] = new NumAtom(value.Value);
            }
        }

        internal void SetNum(ArrayAtom array, int index, int? value)
        {
            if (value == null)
            {
                array[index] = null;
            }
            else
            {
                array[index] = new NumAtom(value.Value);
            }
        }

        internal double? GetReal(string name)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom a = DictAtom[name];
            Atom b = mHost.Resolve(a);

            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);

            if (b == null)
                return null;

            if (b is NumAtom)
                return ((NumAtom)b).Real;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, b.GetType().Name, b);

            return null;
        }

        internal double? GetReal(ArrayAtom array, int index)
        {
            int count = array != null ? array.Count : 0;
            if (index < 0 || index >= count)
                return null;

            Atom a = mHost.Resolve(array[index]);
            if (a == null)
                return null;

            if (a is NumAtom)
                return ((NumAtom)a).Real;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(NumAtom).Name, a.GetType().Name, a);

            return null;
        }

        /// <summary>
        /// Writes a NumAtom built from the double, so the same key can later be read with GetNum or
        /// GetReal.
        /// </summary>
        internal void SetReal(string name, double? value)
        {
            if (value == null)
            {
                DictAtom.Remove(name);
            }
            else
            {
                DictAtom[name] = new NumAtom(value.Value);
            }
        }

        internal void SetReal(ArrayAtom array, int index, double? value)
        {
            if (value == null)
            {
                array[index] = null;
            }
            else
            {
                array[index] = new NumAtom(value.Value);
            }
        }

        internal string GetString(string name)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom a = DictAtom[name];
            Atom b = mHost.Resolve(a);

            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);

            if (b == null)
                return null;

            if (b is StringAtom)
                return ((StringAtom)b).Text;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(StringAtom).Name, b.GetType().Name, b);

            return null;
        }

        /// <summary>
        /// Null removes the key. Any other text replaces the entry with a new StringAtom.
        /// </summary>
        internal void SetString(string name, string value)
        {
            if (value == null)
            {
                DictAtom.Remove(name);
            }
            else
            {
                DictAtom[name] = new StringAtom(value);
            }
        }

        /// <summary>
        /// Returns BoolAtom.Truth, or null when the key is absent or holds another type.
        /// </summary>
        internal bool? GetBool(string name)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom a = DictAtom[name];
            Atom b = mHost.Resolve(a);

            if (ValidationContext != null)
                ValidationContext.Seen(a as RefAtom);

            if (b == null)
                return null;

            if (b is BoolAtom)
                return ((BoolAtom)b).Truth;

            if (ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(BoolAtom).Name, b.GetType().Name, b);

            return null;
        }

        internal void SetBool(string name, bool? value)
        {
            if (value == null)
            {
                DictAtom.Remove(name);
            }
            else
            {
                DictAtom[name] = new BoolAtom(value.Value);
            }
        }
        #endregion

        #region generic element access
        /// <summary>
        /// The indirect flag only triggers a validation report when the entry is stored inline. The
        /// element is still built. FromAtom resolves the reference through Assign and receives the
        /// key as its reference.
        /// </summary>
        internal T GetElement<T>(string name, bool indirect, Factory factory) where T : Element, new()
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom atom = DictAtom[name];
            if (atom == null)
                return null;

            if (indirect && !(atom is RefAtom) && ValidationContext != null)
                ValidationContext.ReportNotIndirectObject();

            T t = FromAtom<T>(factory, atom, Host, name);
            if (t == null && ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);

            return t;
        }

        /// <summary>
        /// Indirect slots require an element that has a Ref. The stored value is RefOrAtom, and
        /// null removes the key. Returns null without writing when this is not a dictionary.
        /// </summary>
        internal T SetElement<T>(string name, bool indirect, Factory factory, T element) where T : Element, new()
        {
            if (DictAtom == null)
                return null;

            if (indirect && element != null && element.Ref == null)
                throw new ArgumentException("The element must be indirect, but it is not. Add it to the host IndirectObject's ObjectSoup, or construct it with an explicit IndirectObject or [IndexedObject] reference instead.");

            if (element != null)
            {
                DictAtom[name] = element.RefOrAtom;
            }
            else
            {
                DictAtom.Remove(name);
            }

            return element;
        }

        internal T GetElement<T>(int index, bool indirect, Factory factory) where T : Element, new()
        {
            if (ArrayAtom == null)
                return null;

            Atom atom = ArrayAtom[index];
            if (atom == null)
                return null;

            // Start(index) is called before each report so the report is attributed to that array
            // slot.
            if (indirect && !(atom is RefAtom) && ValidationContext != null)
            {
                ValidationContext.Start(index);
                ValidationContext.ReportNotIndirectObject();
            }

            T t = FromAtom<T>(factory, atom, Host, index);
            if (t == null && ValidationContext != null)
            {
                ValidationContext.Start(index);
                ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
            }

            return t;
        }

        /// <summary>
        /// Null removes the slot, which differs from SetName and SetNum for arrays, where null
        /// keeps the slot empty.
        /// </summary>
        internal T SetElement<T>(int index, bool indirect, Factory factory, T element) where T : Element, new()
        {
            if (ArrayAtom == null)
                return null;

            if (indirect && element != null && element.Ref == null)
                throw new ArgumentException("The element must be indirect, but it is not. Add it to the host IndirectObject's ObjectSoup, or construct it with an explicit IndirectObject or [IndexedObject] reference instead.");

            if (element != null)
            {
                ArrayAtom[index] = element.RefOrAtom;
            }
            else
            {
                ArrayAtom.RemoveAt(index);
            }

            return element;
        }
        #endregion

        #region typed array access
        /// <summary>
        /// The dictionary container is always read with indirect false and no factory. The caller's
        /// indirect and factory settings go onto the returned element and govern its entries
        /// instead.
        /// </summary>
        internal DictElement<T> GetDictElement<T>(string name, bool indirect, Factory factory) where T : Element, new()
        {
            DictElement<T> t = GetElement<DictElement<T>>(name, false, null);

            if (t != null)
            {
                t.ElementFactory = factory;
                t.ElementsIndirect = indirect;
            }

            return t;
        }

        /// <summary>
        /// The container is written as is. The factory and indirect flag are then set on it for
        /// later reads of its entries.
        /// </summary>
        internal DictElement<T> SetDictElement<T>(string name, bool indirect, Factory factory, DictElement<T> element) where T : Element, new()
        {
            SetElement<DictElement<T>>(name, false, null, element);

            if (element != null)
            {
                element.ElementFactory = factory;
                element.ElementsIndirect = indirect;
            }

            return element;
        }

        /// <summary>
        /// A non-array value is wrapped in a new one-item array only when allowSingular is true.
        /// The wrap is recorded in a DictUpdate for this key. For example, /Filter /FlateDecode is
        /// read as [/FlateDecode].
        /// </summary>
        internal ArrayElement<T> GetArrayElement<T>(string name, bool indirect, bool allowSingular, bool allowNullable, Factory factory) where T : Element, new()
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom atom = DictAtom[name];
            if (atom == null)
                return null;

            Atom arr = Host.Resolve(atom);

            if (arr == null)
                return null;

            ArrayAtom array = arr as ArrayAtom;

            if (ValidationContext != null && array != null)
                ValidationContext.Seen(atom as RefAtom);

            DictUpdate dictUpdate = null;

            if (array == null)
            {
                if (!allowSingular)
                    return null;

                array = new ArrayAtom();
                // The array holds the original entry, so a singular value stored by reference
                // stays a reference inside it.
                array.Add(atom);
                dictUpdate = new DictUpdate(DictAtom, name, array);
            }

            ArrayElement<T> element = new ArrayElement<T>(array, Host);
            if (element == null && ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);

            element.DictUpdate = dictUpdate;
            element.Nullable = allowNullable;
            element.ElementFactory = factory;
            element.ElementsIndirect = indirect;
            return element;
        }

        /// <summary>
        /// Commits any pending DictUpdate from GetArrayElement first, then writes the element under
        /// the key. Null removes the key.
        /// </summary>
        internal ArrayElement<T> SetArrayElement<T>(string name, bool indirect, bool allowSingular, bool allowNullable, Factory factory, ArrayElement<T> element) where T : Element, new()
        {
            if (DictAtom == null)
                return null;

            if (element != null)
                element.DictUpdate = DictUpdate.Commit(element.DictUpdate);

            if (element != null)
                DictAtom[name] = element.RefOrAtom;
            else
                DictAtom.Remove(name);

            if (element != null)
            {
                element.Nullable = allowNullable;
                element.ElementFactory = factory;
                element.ElementsIndirect = indirect;
            }

            return element;
        }

        /// <summary>
        /// Unlike GetArrayElement, a singular value is wrapped after resolution, so the array holds
        /// the target value rather than its reference.
        /// </summary>
        internal AtomicArrayElement<T> GetAtomicArrayElement<T>(string name, bool allowSingular, AtomicTypes types)
        {
            if (DictAtom == null)
            {
                if (ValidationContext != null)
                    ValidationContext.ReportIncorrectItemType(typeof(DictAtom).Name, Atom != null ? Atom.GetType().Name : "null", Atom);
                return null;
            }

            Atom atom = DictAtom[name];
            if (atom == null)
                return null;

            Atom arr = Host.Resolve(atom);
            if (arr == null)
                return null;

            ArrayAtom array = arr as ArrayAtom;

            if (ValidationContext != null && array != null)
                ValidationContext.Seen(atom as RefAtom);

            DictUpdate dictUpdate = null;

            if (array == null)
            {
                if (!allowSingular)
                    return null;

                array = new ArrayAtom();
                array.Add(arr);
                dictUpdate = new DictUpdate(DictAtom, name, array);
            }

            AtomicArrayElement<T> element = new AtomicArrayElement<T>(array, Host);
            if (element == null && ValidationContext != null)
                ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);

            if (ValidationContext != null)
                ValidationContext.Seen(atom as RefAtom);

            element.DictUpdate = dictUpdate;
            element.AtomicTypes = types;
            return element;
        }

        /// <summary>
        /// An existing element has its DictUpdate committed and its items cleared before it is
        /// refilled. Null items remove the key and return null. Without an element, a new empty
        /// array is stored under the key before items are added.
        /// </summary>
        internal AtomicArrayElement<T> SetAtomicArrayElement<T>(string name, AtomicTypes types, AtomicArrayElement<T> element, IList<T> items)
        {
            if (DictAtom == null)
                return null;

            if (element != null)
            {
                element.DictUpdate = DictUpdate.Commit(element.DictUpdate);
                element.Clear();
            }

            if (items == null)
            {
                DictAtom.Remove(name);
                return null;
            }

            if (element == null)
            {
                ArrayAtom atom = new ArrayAtom();
                DictAtom[name] = atom;
                element = new AtomicArrayElement<T>(atom, Host);
                element.AtomicTypes = types;
            }

            foreach (T item in items)
            {
                element.Add(item);
            }

            return element;
        }
        #endregion

        #region element helpers
        /// <summary>
        /// Only dictionaries with a Length entry are treated as streams. The stream view shares
        /// this element's atom and is marked as owned. An Assign failure is ignored only for a
        /// CrossReferenceStreamElement.
        /// </summary>
        internal StreamElement GetStreamElement()
        {
            if (DictAtom == null || DictAtom["Length"] == null)
                return null;

            StreamElement e = new StreamElement();
            if (!e.Assign(RefOrAtom, Host) && !(this is CrossReferenceStreamElement))
                return null;

            e.Owner = this;
            return e;
        }

        /// <summary>
        /// Returns null when this element is itself an owned view, so views are never built on top
        /// of other views.
        /// </summary>
        internal FieldElement GetFieldElement()
        {
            if (Owner != null)
                return null;

            if (DictAtom == null)
                return null;

            FieldElement field = FromAtom<FieldElement>(ElementFactories.LeafFieldFromAtom, RefOrAtom, Host, null);

            if (field != null)
                field.Owner = this;

            return field;
        }

        internal WidgetAnnotationElement GetWidgetElement()
        {
            if (Owner != null)
                return null;

            if (DictAtom == null)
                return null;

            WidgetAnnotationElement widget = FromAtom<WidgetAnnotationElement>(ElementFactories.WidgetFromAtom, RefOrAtom, Host, null);

            if (widget != null)
                widget.Owner = this;

            return widget;
        }

        /// <summary>
        /// Keys whose fifth character is an underscore, such as "ABCD_Key", or that start with
        /// "ABCpdf_", count as private names.
        /// </summary>
        internal bool GetEntryIsPrivateName(string entry)
        {
            if (entry.Length >= 5 && entry[4] == '_')
                return true;

            if (entry.StartsWith("ABCpdf_"))
                return true;

            return false;
        }

        /// <summary>
        /// The base class adds no required entries. Subclasses append their own keys to the list.
        /// </summary>
        internal virtual void GetRequiredEntries(List<string> entries)
        {
        }

        /// <summary>
        /// Subclasses override this to list their own keys. None makes Validate report the key as
        /// unknown, and the base accepts only Metadata, allow-listed keys and private names.
        /// </summary>
        public virtual PDFVersion GetEntryVersion(string entry)
        {
            if (entry == "Metadata")
                return PDFVersion.PDF14;

            if (AnyEntryOK || (SomeEntriesOK != null && SomeEntriesOK.Contains(entry)))
                return PDFVersion.PDF10;

            if (GetEntryIsPrivateName(entry))
                return PDFVersion.PDF10;

            return PDFVersion.None;
        }

        public virtual void Validate(Validation validation)
        {
            try
            {
                // When Start returns false, the finally block still runs Seen and Finish.
                if (!validation.Start(this))
                    return;

                // Owned views share the dictionary with their owner, so only the owner checks its
                // keys and marks its reference seen.
                if (Owner == null && DictAtom != null)
                {

                    foreach (KeyValuePair<string, Atom> kvp in DictAtom)
                    {
                        PDFVersion version = GetEntryVersion(kvp.Key);
                        if (version != PDFVersion.None)
                            validation.ReportEntryVersion(kvp.Key, version);
                        else
                            validation.ReportUnknownEntryName(kvp.Key);
                    }

                    // Reading EntryMetadata fills the metadata cache as a side effect of
                    // validation.
                    MetadataStreamElement metadata = EntryMetadata;
                    if (metadata != null)
                    {
                        metadata.Validate(validation);
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the validation rather than rethrown, so validating
                // one element does not stop the caller's walk.
                validation.ReportException(this, ex);
            }
            finally
            {
                if (Owner == null)
                    validation.Seen(Ref);

                validation.Finish(this);
            }
        }
        #endregion

    }
}
