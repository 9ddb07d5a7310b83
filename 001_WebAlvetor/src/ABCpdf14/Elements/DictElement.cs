/*
 * Presents a PDF dictionary atom as a string-keyed dictionary of elements of type T, implementing
 * both generic and non-generic dictionary contracts over the same storage. The element's Atom,
 * cast to DictAtom, is the only store: every read, write, count and removal goes straight to it.
 * Values are built lazily by ConvertAtom, which turns an entry atom into T through FromAtom and
 * caches the result per atom instance. Writes store the value's RefOrAtom back into the atom. The
 * key and value collections and all enumerators are thin wrappers that walk the DictAtom anew each
 * time. Validate walks every entry with ValidationContext set, so conversion failures are reported
 * instead of passing silently.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements {
    /// <summary>
    /// This class represents PDF DictElement Classes.
    /// </summary>
    [Serializable]
    [System.Diagnostics.DebuggerDisplay("{DebugValue,nq}")]
    [System.Diagnostics.DebuggerTypeProxy(typeof(DictionaryElementDebugView<>))]
    public sealed class DictElement<T> : Element, IDictionary<string, T>, IDictionary where T : Element, new() {
        /// <summary>
        /// Every constructor chains here, so each instance starts with AnyEntryOK set on the base
        /// before any assignment is attempted.
        /// </summary>
        public DictElement() : base() { base.AnyEntryOK = true; }
        /// <summary>
        /// Assign the element to existing dictionary content in a Atom and
        /// IndirectObject.
        /// </summary>
        /// <param name="atom">the atom containing the content.</param>
        /// <param name="host">the host for the atom.</param>
        public DictElement(Atom atom, IndirectObject host) : this() {
            // Assign returns false both when the base rejects the atom and when the atom is not a
            // DictAtom, so either case ends in an ArgumentException.
            if (!Assign(atom, host)) {
                throw new ArgumentException(am.bkj(1512992882));
            }
        }
        /// <summary>
        /// Assign the element to a IndirectObject whose content is expected
        /// to be a dictionary. If it is not a dictionary an exception is thrown.
        /// </summary>
        /// <param name="obj">the IndirectObject to assign to.</param>
        public DictElement(IndirectObject obj)
            : this() {
            // The single-argument Assign overload is used here; a false result means the object
            // could not be taken as this element, and construction is abandoned with an exception.
            if (!Assign(obj)) {
                throw new ArgumentException(am.bkj(1512992830));
            }
        }
        /// <summary>
        /// Create a new DictElement with the same base directness (direct or
        /// indirect flag) as another Element, and associate it with the 
        /// document of that object.
        /// </summary>
        /// <param name="relation">The Element to use as a reference for
        /// directness and hosting assignment</param>
        public DictElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this() {
            // Only the Indirect and Direct options change Indirect; CreationOptions.Default falls
            // through and leaves whatever directness the base set.
            switch (options) {
                case CreationOptions.Indirect:
                    this.Indirect = true;
                    break;
                case CreationOptions.Direct:
                    this.Indirect = false;
                    break;
            }
            // Creation happens after directness is chosen, so Create sees the final Indirect flag;
            // a null relation fails here on the Host access.
            Create(relation.Host);
        }
        /// <summary>
        /// Assigns the Element to the provided atom and host.
        /// Passing a null atom will cause the element to take
        /// the 'empty' state, i.e. with an Atom. Passing null
        /// host is permitted so long as the Atom passed does
        /// not contain any Ref atoms to IndirectObjects.
        /// </summary>
        /// <param name="atom">The atom to assign.</param>
        /// <param name="host">The host for the atom.</param>
        /// <returns>True if the assignment succeeded, false otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host) {
            // The base assignment runs first and the type test applies only if it succeeded;
            // nothing here undoes the base assignment when the new Atom turns out not to be a
            // dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Returns the factory to use with the dictionary. This should be null except when
        /// it needs to be used within constructors cast from IndirectObject.
        /// </summary>
        internal Element.Factory ElementFactory { get; set; }
        /// <summary>
        /// Get the type of the entries in the dictionary
        /// </summary>
        public Type ElementType {
            // Reports the generic argument; GetDebugValue and the error text in ConvertAtom both
            // use its name.
            get { return typeof(T); }
        }
        /// <summary>
        /// Return true to assert that the dictionary's contents should be
        /// Indirect.
        /// </summary>
        public bool ElementsIndirect {
            // Enforced only when an entry is read through ConvertAtom, not when one is written
            // through the indexer or Add.
            get;
            set;
        }
        /// <summary>
        /// Ask the element to validate itself (and force the construction
        /// of any sub element that it contains).
        /// </summary>
        /// <param name="validation">a Validation context in which to
        /// validate.</param>
        public override void Validate(Validation validation) {
            // Any exception from the base validation or from a sub-element is caught and reported
            // against this element, so one bad entry does not stop the caller's validation run.
            try {
                // An early return here still passes through the finally block, so Finish is called
                // even when Start declines this element.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                // Set context
                ValidationContext = validation;
                // Validate all subelements
                foreach (var kv in this) {
                    // Enumeration goes through ConvertAtom while ValidationContext is set, so
                    // entries that cannot become T are reported there and arrive here as null.
                    if (kv.Value != null) {
                        kv.Value.Validate(validation);
                    }
                }
            } catch (Exception e) {
                validation.ReportException(this, e);
            } finally {
                // Release
                ValidationContext = null;
                // ValidationContext is cleared before Finish, so conversions made after validation
                // no longer report problems.
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Convert an Atom to a value of type T, using the cache if it is non-null.
        /// If the item could not be recognized as type T during validation, the
        /// problem is reported to the validation context and null is returned.
        /// </summary>
        /// <param name="a">Atom to convert.</param>
        /// <param name="key">The key to use for associating the item in the cache.</param>
        /// <returns>The converted element.</returns>
        T ConvertAtom(Atom a, string key) {
            // A null atom gives null without touching the cache.
            if (a == null) return null;
            T r = null;
            // The cache is keyed by atom instance, so reading the same entry twice returns the
            // same T object; a different atom stored under the same key is converted afresh.
            _cache.TryGetValue(a, out r);
            if (r != null) return r;
            r = FromAtom<T>(ElementFactory, a, Host, key);
            // A failed conversion during validation is reported under the entry's key and returned
            // without caching; outside validation the null falls through and is cached, but the r
            // != null test above means the next read tries converting again.
            if (r == null) {
                if (ValidationContext != null) {
                    ValidationContext.Start(key);
                    ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, a);
                    return null;
                }
            }
            _cache[a] = r;
            // If we considered the element indirect then check that the item
            // in the dictionary is indeed indirect.
            if (r != null && ElementsIndirect && !(a is RefAtom)) {
                throw new ArgumentException(ElementType.Name + am.bkj(1512993814), am.bkj(1512994242));
            }
            return r;
        }
        /// <summary>
        /// Return the type of the dictionary and number of
        /// entries as a string. Used for debugging.
        /// </summary>
        /// <returns>String to display in debug window.</returns>
        private string GetDebugValue() {
            // Keeps only the text after the last dot, so a type whose full name is A.B.C shows as
            // C; a name without a dot is used whole.
            string s = ElementType.ToString();
            var i = s.LastIndexOf('.');
            if (i >= 0) {
                s = s.Substring(i + 1);
            }
            return am.bkj(1512993793) + s + am.bkj(1512969525) + Count.ToString() + am.bkj(1512993817);
        }

        // Changes to an atom based item in the dictionary may or may not
        // be synchronized with a cache of the dictionary.
        // To ensure that nothing is missed we always update the dictionary
        // through helper methods.
        // Atom based item, always accessed and set through the atom
        DictAtom DictAtom { get { return (DictAtom)Atom; } }
        /// <summary>
        /// Maps entry atoms to their converted elements; Remove, Clear and the indexer setter do
        /// not touch it, since it is keyed by atom rather than by dictionary key.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        DictElement<T>.KeyCollection _keys = null;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        DictElement<T>.ValueCollection _values = null;

        /// <summary>
        /// Created on first use and then reused; the collection holds no copy, so it always
        /// reflects the current DictAtom.
        /// </summary>
        public KeyCollection Keys {
            get {
                if (_keys == null) {
                    _keys = new KeyCollection(this);
                }
                return _keys;
            }
        }

        /// <summary>
        /// Like Keys, built once and live; enumerating it converts every entry through ConvertAtom.
        /// </summary>
        public ValueCollection Values {
            get {
                if (_values == null) {
                    _values = new ValueCollection(this);
                }
                return _values;
            }
        }

        /// <summary>
        /// Uses Equals on the argument, so a null value throws; each call walks and converts every
        /// entry, so the cost grows with Count.
        /// </summary>
        public bool ContainsValue(T value) {
            foreach (T v in Values) {
                if (value.Equals(v)) return true;
            }
            return false;
        }

        ICollection<string> IDictionary<string, T>.Keys {
            get { return Keys; }
        }

        ICollection<T> IDictionary<string, T>.Values {
            get { return Values; }
        }

        /// <summary>
        /// TryGetValue returns true for any present key even when conversion fails, so the getter
        /// can return null for an existing entry; only an absent key throws KeyNotFoundException.
        /// </summary>
        public T this[string key] {
            get {
                T value;
                if (!TryGetValue(key, out value)) throw new KeyNotFoundException(am.bkj(1512966322));
                return value;
            }
            set {
                // The setter writes value.RefOrAtom straight into the atom, replacing any existing
                // entry, so a null value fails on that member access; the cache is left alone
                // because a new atom gets its own entry.
                if (key == null) throw new ArgumentNullException(am.bkj(1513011327));
                // Set the atom if we need to...
                DictAtom[key] = value.RefOrAtom;
            }
        }

        /// <summary>
        /// Presence is decided by the atom alone, with no conversion, so it stays true for entries
        /// that cannot become T.
        /// </summary>
        public bool ContainsKey(string key) {
            if (key == null) throw new ArgumentNullException(am.bkj(1513011274));
            return DictAtom.Contains(key);
        }

        /// <summary>
        /// Value is set to null before the null-key check, so the out parameter is defined even
        /// when an exception is thrown.
        /// </summary>
        public bool TryGetValue(string key, out T value) {
            value = null;
            if (key == null) throw new ArgumentNullException(am.bkj(1513011265));
            if (DictAtom.Contains(key)) {
                value = ConvertAtom(DictAtom[key], key);
                return true;
            }
            return false;
        }

        /// <summary>
        /// ContainsKey rejects a null key before the duplicate test, so Add never reaches the
        /// setter with a null key.
        /// </summary>
        public void Add(string key, T value) {
            if (ContainsKey(key)) throw new ArgumentException(am.bkj(1512967486), am.bkj(1513011292));
            this[key] = value;
        }

        /// <summary>
        /// Returns whether the key was present before removal; an absent key leaves the atom
        /// unchanged and returns false.
        /// </summary>
        public bool Remove(string key) {
            bool r = ContainsKey(key);
            if (r) DictAtom.Remove(key);
            return r;
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public int Count {
            // Counts atom entries, including ones that would not convert to T.
            get { return DictAtom.Count; }
        }

        bool ICollection<KeyValuePair<string, T>>.IsReadOnly {
            get { return false; }
        }

        /// <summary>
        /// Compares by reference, so a distinct element equal in content does not match; a present
        /// entry that fails to convert matches only a null item value.
        /// </summary>
        bool ICollection<KeyValuePair<string, T>>.Contains(KeyValuePair<string, T> item) {
            T value = null;
            return (TryGetValue(item.Key, out value) && (object)value == (object)item.Value);
        }

        void ICollection<KeyValuePair<string, T>>.Add(KeyValuePair<string, T> item) {
            Add(item.Key, item.Value);
        }

        public void Clear() {
            DictAtom.Clear();
        }

        /// <summary>
        /// Removal happens only when the stored element is the same object as the pair's value,
        /// using the same reference test as Contains.
        /// </summary>
        bool ICollection<KeyValuePair<string, T>>.Remove(KeyValuePair<string, T> item) {
            bool r = false;
            T value = null;
            if (TryGetValue(item.Key, out value)) {
                r = ((object)value == (object)item.Value);
            }
            if (r) Remove(item.Key);
            return r;
        }

        /// <summary>
        /// For example, with an array of length 5 and Count 3, index 2 fits exactly, while index 3
        /// throws because 3 + 3 &gt; 5; index equal to the array length passes only when Count is
        /// 0.
        /// </summary>
        void ICollection<KeyValuePair<string, T>>.CopyTo(KeyValuePair<string, T>[] array, int index) {
            if (array == null) throw new ArgumentNullException(am.bkj(1513011243));
            if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011238));
            if (index + Count > array.Length) throw new ArgumentException(am.bkj(1512966684));

            // Each key costs an indexer lookup and conversion, so an entry that fails conversion
            // is copied with a null value.
            foreach (string key in Keys) {
                array[index++] = new KeyValuePair<string, T>(key, this[key]);
            }
        }

        bool IDictionary.IsFixedSize {
            get { return false; }
        }

        bool IDictionary.IsReadOnly {
            get { return false; }
        }

        ICollection IDictionary.Keys {
            get { return Keys; }
        }

        ICollection IDictionary.Values {
            get { return Values; }
        }

        /// <summary>
        /// Unlike the generic indexer, a non-string key or an absent key gives null here instead of
        /// throwing; only a null key throws.
        /// </summary>
        object IDictionary.this[object key] {
            get {
                if (key == null) throw new ArgumentNullException(am.bkj(1513011261));
                if (!(key is string)) return null;
                T value = null;
                TryGetValue((string)key, out value);
                return value;
            }
            set {
                if (key == null)
                    throw new ArgumentNullException(am.bkj(1513011208));
                if (!(key is string)) {
                    throw new System.ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(DictElement<T>)), am.bkj(1513011207));
                }
                // A null value also fails this type test, so it is rejected with ArgumentException
                // before the generic setter is reached.
                if (!(value is T)) {
                    throw new System.ArgumentException(string.Format(am.bkj(1512964777), value, typeof(T), typeof(DictElement<T>)), am.bkj(1513011218));
                }
                this[(string)key] = (T)value;
            }
        }

        bool IDictionary.Contains(object key) {
            if (key == null) throw new ArgumentNullException(am.bkj(1513011689));
            if (!(key is string)) return false;
            return ContainsKey((string)key);
        }

        /// <summary>
        /// Same checks as the indexer setter, then the generic Add, which adds the duplicate-key
        /// check.
        /// </summary>
        void IDictionary.Add(object key, object value) {
            if (key == null) throw new ArgumentNullException(am.bkj(1513011684));
            if (!(key is string)) {
                throw new System.ArgumentException(string.Format(am.bkj(1512964777), key, typeof(string), typeof(DictElement<T>)), am.bkj(1513011699));
            }
            if (!(value is T)) {
                throw new System.ArgumentException(string.Format(am.bkj(1512964777), value, typeof(T), typeof(DictElement<T>)), am.bkj(1513011662));
            }
            Add((string)key, (T)value);
        }

        /// <summary>
        /// Non-string keys are ignored without error, and absent string keys are ignored too
        /// because the generic Remove reports through its return value, which is dropped.
        /// </summary>
        void IDictionary.Remove(object key) {
            if (key == null) throw new ArgumentNullException(am.bkj(1513011653));
            if (key is string) Remove((string)key);
        }

        bool ICollection.IsSynchronized {
            get { return false; }
        }

        object ICollection.SyncRoot {
            // KeyCollection and ValueCollection return this same object, so all three share one
            // lock object.
            get { return this; }
        }

        void ICollection.CopyTo(Array array, int index) {
            if (array == null) throw new ArgumentNullException(am.bkj(1513011664));
            if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011631));
            if (index + Count > array.Length) throw new ArgumentException(am.bkj(1512966684));

            foreach (string key in Keys) {
                array.SetValue(new DictionaryEntry(key, this[key]), index++);
            }
        }

        /// <summary>
        /// Wraps an iterator that reads keys first and then indexes each one, so every step
        /// performs a lookup and conversion.
        /// </summary>
        public Enumerator GetEnumerator() {
            return new Enumerator(_getEnumerator());
        }

        IEnumerator<KeyValuePair<string, T>> IEnumerable<KeyValuePair<string, T>>.GetEnumerator() {
            return GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        IDictionaryEnumerator IDictionary.GetEnumerator() {
            return GetEnumerator();
        }

        IEnumerator<KeyValuePair<string, T>> _getEnumerator() {
            // Each pair's value comes from the indexer, so entries that fail conversion are
            // yielded with a null value.
            foreach (string key in Keys) yield return new KeyValuePair<string, T>(key, this[key]);
        }

        /// <summary>
        /// Struct wrapper so foreach over the public type binds to this enumerator; a default
        /// instance has no inner enumerator and fails on first use.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        public struct Enumerator : IEnumerator<KeyValuePair<string, T>>, IDictionaryEnumerator {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            IEnumerator<KeyValuePair<string, T>> _enumerator;
            internal Enumerator(IEnumerator<KeyValuePair<string, T>> enumerator) { _enumerator = enumerator; }
            public void Dispose() { _enumerator.Dispose(); }
            public KeyValuePair<string, T> Current {
                get { return _enumerator.Current; }
            }

            public bool MoveNext() { return _enumerator.MoveNext(); }

            /// <summary>
            /// The non-generic paths box each pair as a DictionaryEntry, which IDictionary
            /// consumers expect instead of KeyValuePair.
            /// </summary>
            object IEnumerator.Current {
                get {
                    var e = _enumerator.Current;
                    return new DictionaryEntry(e.Key, e.Value);
                }
            }

            DictionaryEntry IDictionaryEnumerator.Entry {
                get {
                    var e = _enumerator.Current;
                    return new DictionaryEntry(e.Key, e.Value);
                }
            }

            /// <summary>
            /// The inner enumerator comes from a C# iterator block, whose Reset throws
            /// NotSupportedException.
            /// </summary>
            void IEnumerator.Reset() { _enumerator.Reset(); }

            object IDictionaryEnumerator.Key {
                get { return _enumerator.Current.Key; }
            }

            object IDictionaryEnumerator.Value {
                get { return _enumerator.Current.Value; }
            }

        }

        /// <summary>
        /// Read-only view whose only state is the owning dictionary; counts and contents are read
        /// from it on each call.
        /// </summary>
        public sealed class KeyCollection : ICollection<string>, ICollection {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            DictElement<T> _dictionary;
            public KeyCollection(DictElement<T> dictionary) {
                _dictionary = dictionary;
            }

            public int Count {
                get { return _dictionary.Count; }
            }

            bool ICollection<string>.IsReadOnly {
                get { return true; }
            }

            bool ICollection.IsSynchronized {
                get { return false; }
            }

            object ICollection.SyncRoot {
                get { return ((ICollection)_dictionary).SyncRoot; }
            }

            bool ICollection<string>.Contains(string item) {
                return _dictionary.ContainsKey(item);
            }

            /// <summary>
            /// Add, Clear and Remove all throw, so keys change only through the owning dictionary.
            /// </summary>
            void ICollection<string>.Clear() {
                throw new NotSupportedException(am.bkj(1512966780));
            }

            void ICollection<string>.Add(string item) {
                throw new NotSupportedException(am.bkj(1512966780));
            }

            bool ICollection<string>.Remove(string item) {
                throw new NotSupportedException(am.bkj(1512966780));
            }

            /// <summary>
            /// Same bounds rules as the dictionary's CopyTo: index may range from 0 to the array
            /// length, and Count must fit after it.
            /// </summary>
            public void CopyTo(string[] array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1513011415));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011362));
                if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));

                foreach (string key in this) {
                    array[index++] = key;
                }
            }

            void ICollection.CopyTo(Array array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1513011385));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011380));
                if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                // After the argument checks, an empty dictionary returns without touching the
                // array.
                if (_dictionary.Count <= 0) return;

                foreach (string key in this) {
                    array.SetValue(key, index++);
                }
            }

            public Enumerator GetEnumerator() {
                return new Enumerator(_getEnumerator());
            }

            IEnumerator<string> IEnumerable<string>.GetEnumerator() {
                return GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }

            IEnumerator<string> _getEnumerator() {
                // Walks the atom's key list directly, so no entry is converted during key
                // enumeration.
                foreach (string key in _dictionary.DictAtom.Keys) {
                    yield return key;
                }
            }

            /// <summary>
            /// Struct wrapper around the key iterator; Reset, as for any iterator block, throws
            /// NotSupportedException.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<string> {
                [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
                IEnumerator<string> _enumerator;
                internal Enumerator(IEnumerator<string> enumerator) { _enumerator = enumerator; }

                public void Dispose() {
                    _enumerator.Dispose();
                }

                public string Current {
                    get { return _enumerator.Current; }
                }

                public bool MoveNext() { return _enumerator.MoveNext(); }

                object IEnumerator.Current {
                    get { return _enumerator.Current; }
                }

                void IEnumerator.Reset() { _enumerator.Reset(); }
            }

        }

        /// <summary>
        /// Read-only view over converted values; unlike keys, each read converts atoms through
        /// ConvertAtom.
        /// </summary>
        public sealed class ValueCollection : ICollection<T>, ICollection {
            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            DictElement<T> _dictionary;
            public ValueCollection(DictElement<T> dictionary) {
                _dictionary = dictionary;
            }

            public int Count {
                get { return _dictionary.Count; }
            }

            bool ICollection<T>.IsReadOnly {
                get { return true; }
            }

            bool ICollection.IsSynchronized {
                get { return false; }
            }

            object ICollection.SyncRoot {
                get { return ((ICollection)_dictionary).SyncRoot; }
            }

            /// <summary>
            /// Delegates to ContainsValue, which uses Equals on the item, unlike the dictionary's
            /// pair Contains, which compares references.
            /// </summary>
            bool ICollection<T>.Contains(T item) {
                return _dictionary.ContainsValue(item);
            }

            /// <summary>
            /// Mutators throw because values change only through the owning dictionary.
            /// </summary>
            void ICollection<T>.Clear() {
                throw new NotSupportedException(am.bkj(1512967060));
            }

            void ICollection<T>.Add(T item) {
                throw new NotSupportedException(am.bkj(1512967060));
            }

            bool ICollection<T>.Remove(T item) {
                throw new NotSupportedException(am.bkj(1512967060));
            }

            public void CopyTo(T[] array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1513011331));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011358));
                if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                // Returns early for an empty dictionary only after the bounds checks, so bad
                // arguments still throw when Count is 0.
                if (_dictionary.Count <= 0) return;

                foreach (T value in this) {
                    array[index++] = value;
                }
            }

            void ICollection.CopyTo(Array array, int index) {
                if (array == null) throw new ArgumentNullException(am.bkj(1513011349));
                if (index < 0 || index > array.Length) throw new ArgumentOutOfRangeException(am.bkj(1513011296));
                if (index + _dictionary.Count > array.Length) throw new ArgumentException(am.bkj(1512966684));
                if (_dictionary.Count <= 0) return;

                foreach (T value in this) {
                    array.SetValue(value, index++);
                }
            }

            public Enumerator GetEnumerator() {
                return new Enumerator(_getEnumerator());
            }

            IEnumerator<T> IEnumerable<T>.GetEnumerator() {
                return GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() {
                return GetEnumerator();
            }

            IEnumerator<T> _getEnumerator() {
                foreach (var kv in _dictionary.DictAtom) {
                    // Passing the key lets conversion failures during validation be reported under
                    // that entry; failed entries yield null here.
                    yield return _dictionary.ConvertAtom(kv.Value, kv.Key);
                }
            }

            /// <summary>
            /// Struct wrapper for the value iterator, following the same pattern as the key and
            /// pair enumerators.
            /// </summary>
            [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
            public struct Enumerator : IEnumerator<T> {
                [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
                IEnumerator<T> _enumerator;
                internal Enumerator(IEnumerator<T> enumerator) { _enumerator = enumerator; }

                public void Dispose() {
                    _enumerator.Dispose();
                }

                public T Current {
                    get { return _enumerator.Current; }
                }

                public bool MoveNext() { return _enumerator.MoveNext(); }

                object IEnumerator.Current {
                    get { return _enumerator.Current; }
                }

                void IEnumerator.Reset() { _enumerator.Reset(); }
            }

        }
    }
}
