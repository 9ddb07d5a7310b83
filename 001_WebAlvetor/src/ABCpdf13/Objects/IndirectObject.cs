/*
 * Wraps a native PDF indirect object handle and exposes its identity (ID, generation, revision),
 * its atom, its info properties, equality and hashing. Nearly every member calls through
 * mIndirectObject and then calls GC.KeepAlive on the wrapper, so the finalizer, which deletes the
 * native object, cannot run while a native call is still using the handle. mObjects links the
 * object to its ObjectSoup. Resolving references, reaching the Doc and storing indirect objects
 * need that soup; without it they return null or throw. The static resource helpers read and build
 * resource dictionaries by walking page, parent, annotation appearance, pattern and XObject links.
 * Typed nullable getters and setters store values as info strings under a path plus a suffix.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects {
    /// <summary>
    /// A PDF Indirect Object.
    /// </summary>
    [Category("Component"), Description("A PDF Indirect Object.")]
    [DebuggerDisplay("ID {ID} {ToString()}")]
    public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject> {
        /// <summary>
        /// Native handle that owns the object data. Dispose deletes it, and every property reads or
        /// writes through it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal NIndirectObject mIndirectObject;
        /// <summary>
        /// Owning soup, or null for a detached object. Resolve, ResolveRef, ResolveObj, Doc and
        /// AddIndirectObject all branch on whether it is null.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ObjectSoup mObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] internal ObjectType mCreationType;

        /// <summary>
        /// Wraps a handle that already exists, such as one the factory or the soup hands over.
        /// Nothing is copied or added to the soup here.
        /// </summary>
        internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects) {
            mIndirectObject = inIndirectObject;
            mObjects = objects;
            GC.KeepAlive(this);
        }
        internal IndirectObject(string value) : this(value, null) { }
        /// <summary>
        /// Parses the string into a new native object. The soup is only recorded and is not told
        /// about the object.
        /// </summary>
        internal IndirectObject(string value, ObjectSoup objects) {
            mIndirectObject = NIndirectObject.NewFromString(value);
            mObjects = objects;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// IndirectObject constructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject constructor.")]
        public IndirectObject() {
            // Creates an empty native object by passing null to the same parser that FromString
            // uses. The object stays detached until a soup adds it.
            mIndirectObject = NIndirectObject.NewFromString(null);
            mObjects = null;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(string value) {
            // Goes through the factory so the returned instance can be a subclass chosen for the
            // parsed content, not always the base IndirectObject.
            return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(string value, ObjectSoup soup) {
            // Builds a detached object first and then adds it to the given soup. The soup must be
            // non-null.
            IndirectObject io = IndirectObject.FromString(value);
            soup.Add(io);
            return io;
        }

        /// <summary>
        /// IndirectObject destructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject destructor.")]
        ~IndirectObject() {
            // Runs on finalization when Dispose was never called. It frees the native handle
            // through the same path as an explicit Dispose.
            Dispose(false);
        }

        /// <summary>
        /// Whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Whether the two IndirectObjects are the same.")]
        public override bool Equals(object obj) {
            // An exact runtime type match is required, so a base IndirectObject never equals a
            // subclass instance, even over the same native object.
            if (obj == null || GetType() != obj.GetType()) { return false; }
            IndirectObject other = (IndirectObject)obj;
            // Compares native identity, not content. Two objects parsed from the same string are
            // different native objects.
            bool result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this); GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other) {
            if (other == null) { return false; }
            bool result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this); GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public bool Equals(IndirectObject other, ComparisonType type) {
            if (other == null) { return false; }
            // When the Object flag is set, it overrides every other flag and only native identity
            // is checked. With no flags set, the method falls through and returns true.
            if ((type & ComparisonType.Object) == ComparisonType.Object) { return Equals(other); }
            // Each flag adds one more test, and the method stops at the first test that fails. For
            // example, ID|Data returns false on differing IDs before any data comparison runs.
            if (((type & ComparisonType.ID) == ComparisonType.ID) && this.ID != other.ID) { return false; }
            if (((type & ComparisonType.Atom) == ComparisonType.Atom) && !this.Atom.Equals(other.Atom)) { return false; }
            // The data comparison runs only when the Data flag is set. The call is wrapped in
            // KeepAlive so this object stays reachable until the native compare returns.
            return (((type & ComparisonType.Data) != ComparisonType.Data) || XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject)));
        }

        /// <summary>
        /// Creates a deep copy of the current IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Creates a deep copy of the current IndirectObject.")]
        public IndirectObject Clone() {
            // Copies from the native handle alone and passes no soup, so the clone does not carry
            // this object's mObjects.
            IndirectObject rv = IndirectObjectFactory.Copy(mIndirectObject);
            GC.KeepAlive(this);
            return rv;
        }

        /// <summary>
        /// Transcodes and reloads the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Transcodes and reloads the IndirectObject.")]
        public IndirectObject Transcode() {
            // Unlike Clone, the soup is handed over, so the factory has it available when it
            // rebuilds the object.
            IndirectObject rv = IndirectObjectFactory.Transcode(mIndirectObject, mObjects);
            GC.KeepAlive(this);
            return rv;
        }

        /// <summary>
        /// A hash code for the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code for the IndirectObject.")]
        public override int GetHashCode() {
            // The hash comes from the native object, matching the identity-based Equals(object).
            return XUtils.KeepAlive(this, mIndirectObject.Hash);
        }

        /// <summary>
        /// A hash code derived from this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code derived from this IndirectObject.")]
        public int GetHashCode(ComparisonType type) {
            if ((type & ComparisonType.Object) == ComparisonType.Object) { return GetHashCode(); }
            // Starts from 17 and folds in only the selected parts, mirroring Equals(other, type).
            // With no flags set, every object hashes to 17.
            int h = 17;
            h = (((type & ComparisonType.ID) == ComparisonType.ID) ? Utilities.CombineHash(h, this.ID) : h);
            h = (((type & ComparisonType.Atom) == ComparisonType.Atom) ? Utilities.CombineHash(h, this.Atom.GetHashCode()) : h);
            // Uses a native data hash property instead of hashing the atom, so the Data flag does
            // not serialize the content here.
            h = (((type & ComparisonType.Data) == ComparisonType.Data) ? Utilities.CombineHash(h, XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : h);
            return h;
        }
        /// <summary>
        /// The string representation of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The string representation of the IndirectObject.")]
        public override string ToString() {
            // Reads the native Value string property, which is the object's serialized text.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
        }

        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        public void Dispose() {
            Dispose(true);
            // The native handle is already released, so the finalizer has nothing left to do and
            // is suppressed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        protected virtual void Dispose(bool disposing) {
            // The disposing flag is ignored, so explicit and finalizer disposal behave the same
            // way. The handle is deleted only when it is not null, and it is then replaced with a
            // default-constructed handle.
            if (!mIndirectObject.IsNull) { mIndirectObject.Delete(); mIndirectObject = new NIndirectObject(); }
            GC.KeepAlive(this);
        }
        internal static bool NativeSame(IndirectObject v0, IndirectObject v1) {
            // Static identity test where two nulls count as the same, and a null against a
            // non-null does not. Only when both are non-null is the native handle comparison made.
            bool rv = (v0 == null) ? (v1 == null) : ((v1 != null) && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject));
            GC.KeepAlive(v0); GC.KeepAlive(v1);
            return rv;
        }

        /// <summary>
        /// The ID of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The ID of the PDF object.")]
        public int ID { get { return XUtils.KeepAlive(this, mIndirectObject.ID); } }

        /// <summary>
        /// The Generation of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The Generation of the PDF object.")]
        public int Gen { get { return XUtils.KeepAlive(this, mIndirectObject.Gen); } }

        /// <summary>
        /// The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.
        /// </summary>
        [Category("Settings"), Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
        public int Revision { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); } }

        /// <summary>
        /// The minimum version of the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum version of the PDF specification required to support this object.")]
        public int Version { get { return XUtils.KeepAlive(this, mIndirectObject.Version); } set { mIndirectObject.Version = value; GC.KeepAlive(this); } }

        /// <summary>
        /// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
        public int[] AdbeExtLevel {
            get {
                int ae0 = 0, ae1 = 0;
                // When the native side reports no extension level, the getter returns null instead
                // of an array. Otherwise it returns a two-element array.
                if (!mIndirectObject.get_AdbeExtLevel(ref ae0, ref ae1)) { return null; }
                GC.KeepAlive(this);
                return new int[] { ae0, ae1 };
            }
            set {
                // Null is passed down as 0 and int.MinValue. A non-null array with fewer than two
                // items, a first value of zero or less, or a negative second value is ignored
                // without error.
                if (value == null) { mIndirectObject.set_AdbeExtLevel(0, int.MinValue); }
                else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0) { mIndirectObject.set_AdbeExtLevel(value[0], value[1]); }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether the IndirectObject is currently alive.
        /// </summary>
        [Category("Settings"), Description("Whether the IndirectObject is currently alive.")]
        public bool Alive { get { return (XUtils.KeepAlive(this, mIndirectObject.Alive) != 0); } }

        /// <summary>
        /// The atom contained by the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The atom contained by the IndirectObject.")]
        public Atom Atom {
            // Wraps the raw native atom pointer in a managed Atom on each read, so every read
            // returns a new wrapper.
            get { return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom())); }
            set {
                if (this.Equals(value)) { return; }
                // The atom stored is whatever GetInsertable returns, not necessarily the caller's
                // instance. Later edits to the caller's atom therefore need not show up in this
                // object.
                value = value.GetInsertable();
                mIndirectObject.set_Atom(value.mAtom);
                GC.KeepAlive(this); GC.KeepAlive(value);
            }
        }

        #region ICloneable Members

        Object ICloneable.Clone() {
            return this.Clone();
        }

        #endregion

        /// <summary>
        /// Resolves any indirect references and returns the Atom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the Atom.")]
        public Atom Resolve(Atom atom) {
            // Without a soup a reference cannot be followed, so a RefAtom yields null. Any other
            // atom, direct values included, is returned unchanged.
            return (mObjects == null) ? ((atom is RefAtom) ? null : atom) : mObjects.Resolve(atom);
        }

        /// <summary>
        /// Resolves any indirect references and returns the final RefAtom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final RefAtom.")]
        public RefAtom ResolveRef(Atom atom) {
            // Following to the final reference needs the soup, so a detached object always gets
            // null.
            return (mObjects == null) ? null : mObjects.ResolveRef(atom);
        }

        /// <summary>
        /// Resolves any indirect references and returns the final IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final IndirectObject.")]
        public IndirectObject ResolveObj(Atom atom) {
            return (mObjects == null) ? null : mObjects.ResolveObject(atom);
        }

        /// <summary>
        /// The Doc containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The Doc containing this IndirectObject.")]
        public Doc Doc {
            get { return (mObjects == null) ? null : mObjects.Doc; }
        }

        /// <summary>
        /// The ObjectSoup containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The ObjectSoup containing this IndirectObject.")]
        public ObjectSoup Soup {
            get { return mObjects; }
        }

        internal DecompressedStream GetStreamRawData(bool release = false) {
            DecompressedStream rv = mIndirectObject.GetStreamRawData(release);
            GC.KeepAlive(this);
            return rv;
        }
        internal void ClearStreamRawData() {
            mIndirectObject.ClearStreamRawData();
            GC.KeepAlive(this);
        }

        internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
            return MakeArray<IndirectObject>(inIDs, inObjects);
        }
        internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject {
            // The result has one slot per ID, in the same order as the input.
            ObjT[] result = new ObjT[inIDs.Length];

            for (int i = 0; i < inIDs.Length; ++i) {
                IndirectObject temp = inObjects[inIDs[i]];
                // An object of another type, or a missing ID, leaves null in that slot instead of
                // throwing.
                result[i] = temp as ObjT;
            }
            return result;
        }

        /// <summary>
        /// Schedules the next object in a depth-first walk. It returns the ID to visit next and
        /// pushes the previous candidate onto the pending stack. The stack is created lazily, so it
        /// stays null until a second candidate shows up.
        /// </summary>
        private static int PushNext(ref Stack<int> pending, int current, IndirectObject io, ISet<int> seen) {
            // A null object maps to ID 0, which the walk treats as "nothing to visit".
            int id = ((io == null) ? 0 : io.ID);
            // Adding to seen both marks the object as visited and rejects repeats. This stops
            // cycles such as a page whose parent chain leads back to itself.
            if ((id == 0) || !seen.Add(id)) { return current; }
            // Example: with current 12 and a new object 15, 12 is pushed and 15 becomes current.
            // With current 0, the new ID simply becomes current.
            if (current != 0) {
                if (pending == null) { pending = new Stack<int>(); }
                pending.Push(current);
            }
            return id;
        }
        internal static void SetResource(IndirectObject item, string type, string name, IndirectObject rez) {
            // Reads the object's resource dictionary and resolves it in case it is stored as a
            // reference.
            DictAtom idx = item.Resolve(Atom.GetItem(item.Atom, am.bkj(1512976504))) as DictAtom; //Resources
            // Creates and attaches an empty resource dictionary when none exists or the entry is
            // not a dictionary. Any non-dictionary value there is overwritten.
            if (idx == null) {
                idx = new DictAtom();
                Atom.SetItem(item.Atom, am.bkj(1512976504), idx); //Resources
            }
            // Gets or creates the sub-dictionary for the given resource type inside the resource
            // dictionary.
            DictAtom idx1 = item.Resolve(Atom.GetItem(idx, type)) as DictAtom; //type
            if (idx1 == null) {
                idx1 = new DictAtom();
                Atom.SetItem(idx, type, idx1);
            }
            // Stores the resource as a reference under the name and replaces any existing entry
            // with that name.
            Atom.SetItem(idx1, name, new RefAtom(rez)); //name
        }
        internal static void RemoveResource(IndirectObject item, string type, string name) {
            DictAtom idx = item.Resolve(Atom.GetItem(item.Atom, am.bkj(1512976504))) as DictAtom; //Resources
            // Nothing is created here. The resource and type dictionaries are looked up and
            // resolved, and the name is removed from the type dictionary.
            Atom.RemoveItem(item.Resolve(Atom.GetItem(idx, type)) as DictAtom, name);
        }
        internal static IndirectObject GetResource(IndirectObject item, Page page, string type, string name) {
            // Lookup goes through the Resorcerer, which receives the page, and the resulting atom
            // is resolved to an object through this item's soup.
            return item.ResolveObj(Operations.Resorcerer.GetRez(item, page, type, name));
        }
        internal static IndirectObject GetResource(IndirectObject item, string type, string name) { //returns an IndirectObject
            return item.ResolveObj(Operations.Resorcerer.GetRez(item, null, type, name));
        }
        internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, System.Collections.Generic.ISet<int> skip, System.Collections.Generic.ISet<Atom> set, IDictionary<string, Atom> map) {
            System.Collections.Generic.List<DictAtom> da = new System.Collections.Generic.List<DictAtom>();
            GetResourcesByType(objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, da);
            // Fills the dictionary list first, then flattens every key/value pair into the
            // optional set and the optional map.
            foreach (DictAtom d in da) { //we will build up the IDs in a bunch of dictionaries and add as we go
                foreach (System.Collections.Generic.KeyValuePair<string, Atom> kvp in d) {
                    if (set != null) { set.Add(kvp.Value); }
                    // The first dictionary that holds a name wins in the map. The starting
                    // object's own resources come first, so they take priority over later entries.
                    if (map != null && !map.ContainsKey(kvp.Key)) { map[kvp.Key] = kvp.Value; }
                }
            }
        }

        internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, System.Collections.Generic.ISet<int> skip, System.Collections.Generic.IList<DictAtom> resources) {
            int i;
            // ID 0 or an already skipped starting object ends the walk at once. Otherwise the
            // start is marked as seen before the loop begins.
            if (objWithResID == 0 || !skip.Add(objWithResID)) { return; }
            IndirectObject io2;
            Stack<int> pending = null;
            do {
                // ID 0 here means the previous step found nothing new to visit. The loop condition
                // then guarantees that pending has an entry to pop.
                if (objWithResID == 0) {
                    objWithResID = pending.Pop();
                }
                IndirectObject t;
                // The soup is indexed by ID. An ID with no object is dropped, and continue jumps
                // straight to the loop test.
                IndirectObject io = mObjects[objWithResID];
                if (io == null) { objWithResID = 0; continue; }
                DictAtom idx = io.Resolve(Atom.GetItem(io.Atom, am.bkj(1512976504))) as DictAtom; //Resources
                // Collects only the dictionary for the requested type. The resource dictionary
                // itself is kept in idx for the pattern and XObject steps below.
                DictAtom idx1 = io.Resolve(Atom.GetItem(idx, type)) as DictAtom; //type
                if (idx1 != null) { resources.Add(idx1); }
                // Cleared before any follow-on links are scheduled, so PushNext starts from "no
                // current" and pushes nothing for the first link it finds.
                objWithResID = 0;
                // Follows the object's parent link when parents are requested, so inherited
                // resources are collected as well.
                if (includeParents) { IndirectObject io1 = io.ResolveObj(Atom.GetItem(io.Atom, am.bkj(1512976456))); objWithResID = PushNext(ref pending, objWithResID, io1, skip); }//P
                if (includeAnnots) {
                    // For each annotation, each entry of its appearance dictionary is followed.
                    // Entries that are references go straight onto the walk.
                    ArrayAtom array = io.Resolve(Atom.GetItem(io.Atom, am.bkj(1512964983))) as ArrayAtom; //Annots
                    if (array != null) {
                        int count = array.Count;
                        for (i = 0; i < count; i++) {
                            t = io.ResolveObj(array[i]);
                            if (t != null) {
                                DictAtom idx2 = io.Resolve(Atom.GetItem(t.Atom, am.bkj(1512976453))) as DictAtom; //AP
                                if (idx2 != null) {
                                    foreach (KeyValuePair<string, Atom> kvp in idx2) {
                                        io2 = io.ResolveObj(kvp.Value);
                                        if (io2 != null) {
                                            objWithResID = PushNext(ref pending, objWithResID, io2, skip);
                                        } //probably not valid but accept is beneficial
                                        else {
                                            // An appearance entry that is a plain dictionary is
                                            // opened one level deeper, and each of its values is
                                            // scheduled as a separate object.
                                            DictAtom d = io.Resolve(kvp.Value) as DictAtom;
                                            if (d != null) {
                                                foreach (KeyValuePair<string, Atom> kvpu in d) {
                                                    io2 = io.ResolveObj(kvpu.Value);
                                                    objWithResID = PushNext(ref pending, objWithResID, io2, skip);
                                                }
                                            }
                                        }
                                    } //kvp
                                }
                            }
                        }
                    }
                }
                {
                    if (includePatterns) {
                        // Patterns listed in the resource dictionary are walked so that their own
                        // resources are gathered as well.
                        DictAtom idx3 = io.Resolve(Atom.GetItem(idx, am.bkj(1512979390))) as DictAtom; //Pattern
                        if (idx3 != null) {
                            foreach (KeyValuePair<string, Atom> kvp in idx3) {
                                io2 = io.ResolveObj(kvp.Value);
                                objWithResID = PushNext(ref pending, objWithResID, io2, skip);
                            }
                        }
                    }
                    {
                        if (includeXObj) {
                            // XObjects in the resource dictionary are walked the same way, which
                            // reaches the resources of nested form content.
                            DictAtom idx4 = io.Resolve(Atom.GetItem(idx, am.bkj(1512967730))) as DictAtom; //XObject
                            if (idx4 != null) {
                                foreach (KeyValuePair<string, Atom> kvp in idx4) {
                                    IndirectObject io3 = io.ResolveObj(kvp.Value);//use outer object
                                    objWithResID = PushNext(ref pending, objWithResID, io3, skip);
                                }
                            }
                        }
                    }
                }
            } while (objWithResID != 0 || (pending != null && pending.Count > 0));
        }
        internal string AddResourceInternal(IndirectObject container, IndirectObject resource, string holder, string type, string name) {
            // One set serves as the skip list for the whole walk, so each object is visited once.
            System.Collections.Generic.SortedSet<int> set = new System.Collections.Generic.SortedSet<int>(); //track seen objects to avoid looping
            System.Collections.Generic.Dictionary<string, Atom> map = new System.Collections.Generic.Dictionary<string, Atom>();
            // Only the container's own resources of this type are gathered, with every follow-on
            // link type turned off.
            GetResourcesByType(container.ID, type, false, false, false, false, set, null, map);
            // When the same object, matched by ID and generation, is already registered, its
            // existing name is returned and nothing is added.
            foreach (KeyValuePair<string, Atom> kvp in map) {
                RefAtom r = kvp.Value as RefAtom;
                if (r != null && r.ID == resource.ID && r.Gen == resource.Gen) { return kvp.Key; } //fair bit of state info that maybe should be included...
            }
            // Builds an info path from holder, type and name, joined by a separator.
            string path = holder + am.bkj(1512976466) + type + am.bkj(1512976466) + name;
            string format;
            // Tries the bare name first, then suffixes 1, 2 and so on until a free path is found.
            // For example, if "Im" is taken and "Im1" is free, the resource is stored as Im1 and
            // "Im1" is returned.
            for (int i = 0; ; i++) {
                format = path + ((i == 0) ? string.Empty : i.ToString());
                // An empty info value marks the slot as free. The new resource ID is written under
                // that path plus a suffix.
                if (this.Doc.GetInfo(container.ID, format).Length == 0) {
                    this.Doc.SetInfo(container.ID, format + am.bkj(1512967601), resource.ID);
                    return name + ((i == 0) ? string.Empty : i.ToString());
                }
            }
        }
        internal static DictAtom MakeResourcesSelfContained(IndirectObject io) {
            // The atom is cast directly, so an object whose atom is not a dictionary throws here.
            DictAtom t = (DictAtom)io.Atom;
            DictAtom rez = InlineDict(io, t, am.bkj(1512976504));
            // With no resource dictionary, an empty one is attached and returned, and no sub-keys
            // are processed.
            if (rez == null) { return (DictAtom)Atom.SetItem(t, am.bkj(1512976504), new DictAtom()); }
            // Only these eight sub-entries are inlined. Their contents stay shared at any deeper
            // level.
            string[] keys = new string[] { am.bkj(1512977546), am.bkj(1512977562), am.bkj(1512979390), am.bkj(1512977515), am.bkj(1512967730), am.bkj(1512967825), am.bkj(1513021315), am.bkj(1513021362) };//We don't want to peek into other namespaces, build without a fuller copy, or go too deep.
            // Each listed sub-entry that is a reference to a dictionary is replaced by a copy.
            // Direct dictionaries and missing keys are left as they are.
            foreach (string s in keys) { InlineDict(io, rez, s); }
            return rez;
        }
        private static DictAtom InlineDict(IndirectObject io, DictAtom dict, string key) {
            // Lets callers chain calls safely when an earlier InlineDict returned null.
            if (dict == null) { return null; }
            Atom item = Atom.GetItem(dict, key);
            // An item that is not a reference is returned only if it is already a dictionary.
            // Other values give null.
            if (!(item is RefAtom)) { return item as DictAtom; }
            DictAtom res = io.Resolve(item) as DictAtom;
            if (res == null) { return null; }
            // The resolved dictionary is cloned before it is stored. Edits to this object then no
            // longer change the shared referenced dictionary.
            return Atom.SetItem(dict, key, res.Clone()) as DictAtom;
        }
        internal IndirectObject AddIndirectObject(IndirectObject io) {
            if (io != null) {
                // Storing a link to an object needs a soup on this side, so a detached owner
                // throws.
                if (mObjects == null) { throw new InvalidOperationException(am.bkj(1512976427)); }
                // A detached object is adopted into this soup. An object that already belongs to a
                // different soup is rejected instead of being linked across documents.
                if (io.mObjects == null) { mObjects.Add(io); } else if (io.mObjects != mObjects) { throw new InvalidOperationException(am.bkj(1512976401)); }
            }
            return io;
        }
        internal IndirectObject GetIndirectObject(string path) {
            int value;
            // Reads an ID from the info path. An ID that does not parse gives null, and a valid ID
            // is looked up in the soup.
            if (Utilities.TryParseInt32(this.GetInfo(path + am.bkj(1512967601)), out value)) { return mObjects[value]; }
            return null;
        }
        internal void SetIndirectObject(string path, IndirectObject io) {
            // Null is stored by writing an empty value under a different suffix from the one that
            // holds the ID.
            if (io == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            this.AddIndirectObject(io);
            this.SetInfo(path + am.bkj(1512967601), io.ID.ToString());
        }
        internal string GetNullableString(string path) {
            // Reads the string through the same path-plus-suffix scheme and leaves the null
            // conversion to ObjectUtils.
            return ObjectUtils.GetNullableString(this.GetInfo(path + am.bkj(1512976809)));
        }
        internal void SetNullableString(string path, string value) {
            if (value == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            this.SetInfo(path + am.bkj(1512976824), value);
        }
        internal string GetNullableName(string path) {
            string value = this.GetInfo(path + am.bkj(1512976778));
            // An empty or missing name is reported as null, so an empty name cannot be told apart
            // from an absent one.
            return (string.IsNullOrEmpty(value) ? null : value);
        }
        internal void SetNullableName(string path, string value) {
            if (value == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            this.SetInfo(path + am.bkj(1512976775), value);
        }
        internal int? GetNullableInt(string path) {
            int value;
            // A value that does not parse, including an empty one, is returned as null.
            if (Utilities.TryParseInt32(this.GetInfo(path + am.bkj(1512976787)), out value)) { return value; }
            return null;
        }
        internal void SetNullableInt(string path, int? value) {
            if (value == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            this.SetInfo(path + am.bkj(1512976751), value.Value.ToString());
        }
        internal DateTime? GetNullableDateTime(string path) {
            string value = this.GetInfo(path + am.bkj(1512980303));
            // Empty strings are treated as absent before any parsing is tried.
            if (string.IsNullOrEmpty(value)) { return null; }
            DateTime result = Utilities.ParsePdfDate(value, false);
            // ParsePdfDate returning DateTime.MinValue is treated as a failed parse, so that value
            // comes back as null.
            if (result == DateTime.MinValue) { return null; }
            return result;
        }
        internal void SetNullableDateTime(string path, DateTime? value) {
            if (value == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            this.SetInfo(path + am.bkj(1512980303), Utilities.FormatPdfDate(value.Value));
        }
        internal bool? GetNullableBool(string path) {
            string value = this.GetInfo(path + am.bkj(1512976762));
            // Only the two exact ordinal strings are recognized, and anything else, different case
            // included, gives null.
            if (value.Equals(am.bkj(1512976754), StringComparison.Ordinal)) { return true; }    //"True"
            if (value.Equals(am.bkj(1512976713), StringComparison.Ordinal)) { return false; }   //"False"
            return null;
        }
        internal void SetNullableBool(string path, bool? value) {
            if (value == null) { this.SetInfo(path + am.bkj(1512967593), string.Empty); return; }
            // Writes one of the same two strings that GetNullableBool compares against, so a
            // written value reads back unchanged.
            this.SetInfo(path + am.bkj(1512976762), (value.Value ? am.bkj(1512976754) : am.bkj(1512976713)));
        }
        internal string GetInfo(string type) {
            // Asks the native object for the info value, passing null as the second argument. All
            // typed getters above read through this method.
            return XUtils.KeepAlive(this, this.mIndirectObject.GetInfo(type, null));
        }
        internal int GetInfoInt(string type) {
            int rv;
            // The parse result is ignored and rv is returned as the helper left it.
            Utilities.TryParseInt32(this.GetInfo(type), out rv);
            return rv;
        }
        internal long GetInfoInt64(string type) {
            long rv;
            Utilities.TryParseInt64(this.GetInfo(type), out rv);
            return rv;
        }
        internal DateTime GetInfoDate(string type) {
            return GetInfoDate(type, false);
        }
        internal DateTime GetInfoDate(string type, bool allowLocal) {
            // The allowLocal flag is passed straight to ParsePdfDate. The one-argument overload
            // always passes false.
            return Utilities.ParsePdfDate(this.GetInfo(type), allowLocal);
        }
        internal void SetInfo(string type, string value) {
            // The native call gets the string as it is, with no conversion here. All typed setters
            // end up in this method.
            mIndirectObject.SetInfo(type, value);
            GC.KeepAlive(this);
        }
        internal void SetInfoInt(string type, int info) {
            this.SetInfo(type, info.ToString());
        }
        internal void SetInfoDate(string type, DateTime info) {
            this.SetInfo(type, Utilities.FormatPdfDate(info));
        }
    }
}
