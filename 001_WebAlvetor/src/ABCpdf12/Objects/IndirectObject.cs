/*
 * Wraps a native PDF indirect object handle (NIndirectObject) in a managed class that can belong
 * to an ObjectSoup, and adds identity comparison, cloning, reference resolution, resource
 * discovery and typed access to path-keyed info strings. Nearly every member forwards to the
 * native handle and then calls GC.KeepAlive on the wrapper, because the finalizer deletes that
 * handle and must not run while a native call is still using it. Resolution and resource lookup
 * depend on mObjects, since references are followed through the owning soup; without a soup they
 * yield null. The nullable getters and setters build on GetInfo and SetInfo by adding a type
 * suffix such as .Int or .Bool to a path. IndirectObjectEnumerator walks an ObjectSoup by index
 * and throws if the soup shrinks during the walk.
 */
namespace WebAlvetor.ABCpdf12.Objects
{
    using WebAlvetor.ABCpdf12.Atoms;
    using WebAlvetor.ABCpdf14.Internal;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// A PDF Indirect Object.
    /// </summary>
    [Category("Component"), Description("A PDF Indirect Object."), DebuggerDisplay("ID {ID} {ToString()}")]
    public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject>
    {
        /// <summary>
        /// Native handle owned by this wrapper; Dispose deletes it and resets it to default, after
        /// which IsNull is true and further Dispose calls do nothing.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NIndirectObject mIndirectObject;
        /// <summary>
        /// Owning soup, or null for a free-standing object; Resolve, ResolveRef, ResolveObj, Doc
        /// and the resource helpers all depend on it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectSoup mObjects;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectType mCreationType;

        /// <summary>
        /// Wraps an existing native handle as given, so disposing or finalizing this wrapper
        /// deletes that handle.
        /// </summary>
        internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
        {
            this.mIndirectObject = inIndirectObject;
            this.mObjects = objects;
            GC.KeepAlive(this);
        }

        internal IndirectObject(String value)
            : this(value, null)
        {
        }

        /// <summary>
        /// Parses value into a new native object; the wrapper's class is whichever class is being
        /// constructed, whereas FromString lets the factory pick the class.
        /// </summary>
        internal IndirectObject(String value, ObjectSoup objects)
        {
            this.mIndirectObject = NIndirectObject.NewFromString(value);
            this.mObjects = objects;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// IndirectObject constructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject constructor.")]
        public IndirectObject()
        {
            this.mIndirectObject = NIndirectObject.NewFromString(null);
            this.mObjects = null;
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(String value)
        {
            // The factory chooses the wrapper class from the parsed native object; no soup is
            // passed, so references inside the result cannot be resolved through it.
            return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
        }

        /// <summary>
        /// Construct an appropriate type of IndirectObject given a string value.
        /// </summary>
        [Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
        public static IndirectObject FromString(String value, ObjectSoup soup)
        {
            // The object is built without a soup and then passed to soup.Add, so soup must not be
            // null here.
            IndirectObject result = FromString(value);
            soup.Add(result);
            return result;
        }

        /// <summary>
        /// IndirectObject destructor.
        /// </summary>
        [Category("Settings"), Description("IndirectObject destructor.")]
        ~IndirectObject()
        {
            // Runs only if Dispose was never called, releasing the native handle that would
            // otherwise outlive the wrapper.
            Dispose(false);
        }

        /// <summary>
        /// Whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Whether the two IndirectObjects are the same.")]
        public override Boolean Equals(Object obj)
        {
            // An exact runtime type match is required, so a derived wrapper never equals a base
            // IndirectObject around the same native object here; identity is then decided
            // natively.
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            IndirectObject io = (IndirectObject)obj;
            Boolean result = NIndirectObject.NativeSame(mIndirectObject, io.mIndirectObject);
            // Both wrappers stay reachable until NativeSame returns, so neither finalizer can
            // delete a handle in the middle of the comparison.
            GC.KeepAlive(this);
            GC.KeepAlive(io);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public Boolean Equals(IndirectObject other)
        {
            // Unlike Equals(Object) there is no type check, so wrappers of different classes
            // around the same native object compare equal.
            if (other == null) return false;
            Boolean result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
            GC.KeepAlive(other);
            return result;
        }

        /// <summary>
        /// Test whether the two IndirectObjects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
        public Boolean Equals(IndirectObject other, ComparisonType type)
        {
            // Object takes precedence and means native identity; otherwise each of ID, Atom and
            // Data that is set must match, and a type with none of these flags is true for any
            // non-null other. For example ID|Atom needs equal IDs and equal atoms but ignores
            // Data.
            if (other == null) return false;
            if ((type & ComparisonType.Object) == ComparisonType.Object) return Equals(other);
            if ((type & ComparisonType.ID) == ComparisonType.ID && this.ID != other.ID) return false;
            if ((type & ComparisonType.Atom) == ComparisonType.Atom && !this.Atom.Equals(other.Atom)) return false;
            if ((type & ComparisonType.Data) == ComparisonType.Data && !XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject))) return false;
            return true;
        }

        /// <summary>
        /// Creates a deep copy of the current IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Creates a deep copy of the current IndirectObject.")]
        public IndirectObject Clone()
        {
            // The factory builds the copy from the native handle; the wrapper is kept alive until
            // Copy has finished with it.
            IndirectObject result = IndirectObjectFactory.Copy(this.mIndirectObject);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Transcodes and reloads the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Transcodes and reloads the IndirectObject.")]
        public IndirectObject Transcode()
        {
            // Unlike Clone, the current soup is passed to the factory along with the handle.
            IndirectObject result = IndirectObjectFactory.Transcode(this.mIndirectObject, this.mObjects);
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// A hash code for the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code for the IndirectObject.")]
        public override Int32 GetHashCode()
        {
            // The hash comes from the native object, the same side that decides identity in
            // Equals.
            return XUtils.KeepAlive(this, this.mIndirectObject.Hash);
        }

        /// <summary>
        /// A hash code derived from this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("A hash code derived from this IndirectObject.")]
        public Int32 GetHashCode(ComparisonType type)
        {
            // Mirrors Equals(other, type): Object defers to the native hash; otherwise the
            // selected parts are folded into a seed of 17 in ID, Atom, Data order. With no flags
            // the result is 17, and with only ID it is CombineHash(17, ID).
            if ((type & ComparisonType.Object) == ComparisonType.Object) return GetHashCode();
            Int32 result = 17;
            result = (type & ComparisonType.ID) == ComparisonType.ID ? Utilities.CombineHash(result, this.ID) : result;
            result = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(result, Atom.GetHashCode()) : result;
            result = (type & ComparisonType.Data) == ComparisonType.Data ? Utilities.CombineHash(result, XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : result;
            return result;
        }

        /// <summary>
        /// The string representation of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The string representation of the IndirectObject.")]
        public override String ToString()
        {
            // The text is read from the native Value property on every call, so it reflects the
            // current native content.
            return XUtils.KeepAlive(this, this.mIndirectObject.get_PropString(ObjectMethod.Value, 0));
        }

        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is suppressed, so it does not call
            // Dispose(false) again later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Dispose of the IndirectObject.")]
        protected virtual void Dispose(Boolean disposing)
        {
            // The disposing flag is not consulted: both the explicit and the finalizer path delete
            // the handle, and resetting it to default makes repeated calls harmless.
            if (!mIndirectObject.IsNull)
            {
                mIndirectObject.Delete();
                mIndirectObject = default(NIndirectObject);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The ID of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The ID of the PDF object.")]
        public Int32 ID
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.ID); }
        }

        /// <summary>
        /// The Generation of the PDF object.
        /// </summary>
        [Category("Settings"), Description("The Generation of the PDF object.")]
        public Int32 Gen
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.Gen); }
        }

        /// <summary>
        /// The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.
        /// </summary>
        [Category("Settings"), Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
        public Int32 Revision
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); }
        }

        /// <summary>
        /// Null-aware identity test: two nulls count as the same, a null and a non-null do not, and
        /// otherwise the native handles decide.
        /// </summary>
        internal static Boolean NativeSame(IndirectObject v0, IndirectObject v1)
        {
            Boolean result;
            if (v0 == null)
            {
                result = v1 == null;
            }
            else
            {
                result = v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject);
            }

            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            return result;
        }

        /// <summary>
        /// The minimum version of the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum version of the PDF specification required to support this object.")]
        public Int32 Version
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.Version); }

            set
            {
                // The value is written straight to the native object with no range check here.
                mIndirectObject.Version = value;
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// The minimum extension level of Adobe Supplement to the PDF specification required to support this object.
        /// </summary>
        [Category("Settings"), Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
        public Int32[] AdbeExtLevel
        {
            get
            {
                // The native getter fills both values through ref parameters; when it returns
                // false the property yields null instead of a two-element array.
                Int32 baseVer = 0, extensionLevel = 0;
                if (!mIndirectObject.get_AdbeExtLevel(ref baseVer, ref extensionLevel)) return null;
                GC.KeepAlive(this);
                return new Int32[2] { baseVer, extensionLevel };
            }

            set
            {
                // Null clears the level by passing base 0 and Int32.MinValue; an array shorter
                // than two, a base below 1 or a negative level is ignored and the native value is
                // left as it was, so {5, 3} is stored but {0, 3} is not.
                if (value == null)
                {
                    mIndirectObject.set_AdbeExtLevel(0, Int32.MinValue);
                }
                else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
                {
                    mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
                }
                GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Whether the IndirectObject is currently alive.
        /// </summary>
        [Category("Settings"), Description("Whether the IndirectObject is currently alive.")]
        public Boolean Alive
        {
            get
            {
                // The native Alive value is an integer; any nonzero value counts as alive.
                return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0;
            }
        }

        /// <summary>
        /// The atom contained by the IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The atom contained by the IndirectObject.")]
        public Atom Atom
        {
            get
            {
                // The native atom pointer from get_Atom is wrapped through Atom.CreateFromIntPtr
                // on each read.
                return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom()));
            }

            set
            {
                if (!Equals((Object)value))
                {
                    // The value is swapped for its insertable form before its native atom is
                    // handed over, and both wrappers stay alive until set_Atom returns.
                    value = value.GetInsertable();
                    mIndirectObject.set_Atom(value.mAtom);
                    GC.KeepAlive(this);
                    GC.KeepAlive(value);
                }
            }
        }

        /// <summary>
        /// The explicit interface member returns the same result as the typed Clone.
        /// </summary>
        Object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Resolves any indirect references and returns the Atom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the Atom.")]
        public Atom Resolve(Atom atom)
        {
            // Without a soup a RefAtom cannot be followed and yields null, while any other atom is
            // returned unchanged; with a soup the soup does the resolving.
            return mObjects == null ? (atom is RefAtom ? null : atom) : mObjects.Resolve(atom);
        }

        /// <summary>
        /// Resolves any indirect references and returns the final RefAtom.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final RefAtom.")]
        public RefAtom ResolveRef(Atom atom)
        {
            // Returns null when there is no soup to look references up in.
            return mObjects == null ? null : mObjects.ResolveRef(atom);
        }

        /// <summary>
        /// Resolves any indirect references and returns the final IndirectObject.
        /// </summary>
        [Category("Settings"), Description("Resolves any indirect references and returns the final IndirectObject.")]
        public IndirectObject ResolveObj(Atom atom)
        {
            // Like ResolveRef, a free-standing object can never reach another object and gets
            // null.
            return mObjects == null ? null : mObjects.ResolveObject(atom);
        }

        /// <summary>
        /// The Doc containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The Doc containing this IndirectObject.")]
        public Doc Doc
        {
            // The Doc is reached through the soup, so a free-standing object reports none.
            get { return mObjects == null ? null : mObjects.Doc; }
        }

        /// <summary>
        /// The ObjectSoup containing this IndirectObject.
        /// </summary>
        [Category("Settings"), Description("The ObjectSoup containing this IndirectObject.")]
        public ObjectSoup Soup
        {
            get { return mObjects; }
        }

        internal DecompressedStream GetStreamRawData(Boolean release = false)
        {
            DecompressedStream result = mIndirectObject.GetStreamRawData(release);
            GC.KeepAlive(this);
            return result;
        }

        internal void ClearStreamRawData()
        {
            mIndirectObject.ClearStreamRawData();
            GC.KeepAlive(this);
        }

        internal static IndirectObject[] MakeArray(Int32[] inIDs, ObjectSoup inObjects)
        {
            return MakeArray<IndirectObject>(inIDs, inObjects);
        }

        /// <summary>
        /// The result has one slot per ID in the same order; a slot is null when the soup's lookup
        /// gives null or the object is not an ObjT, so callers must check each entry.
        /// </summary>
        internal static ObjT[] MakeArray<ObjT>(Int32[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
        {
            ObjT[] result = new ObjT[inIDs.Length];
            for (Int32 i = 0; i < inIDs.Length; i++)
            {
                IndirectObject io = inObjects[inIDs[i]];
                result[i] = io as ObjT;
            }
            return result;
        }

        /// <summary>
        /// Chooses the next object for the resource walk: a null object, ID 0 or an ID already in
        /// skip leaves current unchanged; otherwise the previous current, if any, is pushed onto
        /// pending (created on first use) and the new ID becomes current. With current 0, finding
        /// object 12 returns 12; finding 15 next pushes 12 and returns 15, so later finds are
        /// visited first.
        /// </summary>
        private static Int32 QueueObject(ref Stack<Int32> pending, Int32 current, IndirectObject obj, ISet<Int32> skip)
        {
            Int32 id = obj == null ? 0 : obj.ID;
            // skip.Add both tests and marks, so each ID is queued at most once across the whole
            // walk.
            if (id == 0 || !skip.Add(id)) return current;
            if (current != 0)
            {
                if (pending == null) pending = new Stack<Int32>();
                pending.Push(current);
            }
            return id;
        }

        /// <summary>
        /// Walks the Parent chain from item, looking up Resources, then the type category, then
        /// name at each level; the first level that resolves to an object wins, so a nearer
        /// definition shadows an inherited one, and null comes back once ResolveObj ends the chain.
        /// </summary>
        internal static IndirectObject GetResource(IndirectObject item, String type, String name)
        {
            for (; item != null; item = item.ResolveObj(Atom.GetItem(item.Atom, "Parent")))
            {
                DictAtom res = item.Resolve(Atom.GetItem(item.Atom, "Resources")) as DictAtom;
                DictAtom cat = item.Resolve(Atom.GetItem(res, type)) as DictAtom;
                IndirectObject obj = item.ResolveObj(Atom.GetItem(cat, name));
                if (obj != null) return obj;
            }
            return null;
        }

        /// <summary>
        /// Flattens every category dictionary found by the walk below: set collects every value,
        /// while map keeps only the first value met for each key, so the starting object's own
        /// entries win over those found later.
        /// </summary>
        internal void GetResourcesByType(Int32 objWithResID, String type, Boolean includeAnnots, Boolean includeXObj, Boolean includePatterns, Boolean includeParents, ISet<Int32> skip, ISet<Atom> set, IDictionary<String, Atom> map)
        {
            List<DictAtom> list = new List<DictAtom>();
            GetResourcesByType(objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, list);
            foreach (DictAtom dict in list) foreach (KeyValuePair<String, Atom> item in dict)
                {
                    if (set != null) set.Add(item.Value);
                    if (map != null && !map.ContainsKey(item.Key)) map[item.Key] = item.Value;
                }
        }

        /// <summary>
        /// Iterative walk from objWithResID that collects the type category dictionary from each
        /// visited object's Resources. Depending on the flags it also visits the Parent, the
        /// appearance entries of Kids, and the objects listed under Pattern and XObject, so nested
        /// resources are included. skip records visited IDs and keeps cycles from looping.
        /// </summary>
        internal void GetResourcesByType(Int32 objWithResID, String type, Boolean includeAnnots, Boolean includeXObj, Boolean includePatterns, Boolean includeParents, ISet<Int32> skip, IList<DictAtom> resources)
        {
            // A zero start or an already visited start does nothing; the start is marked here so
            // QueueObject never queues it again.
            if (objWithResID == 0 || !skip.Add(objWithResID)) return;
            IndirectObject io;
            Stack<Int32> pending = null;
            do
            {
                // Pop is reached only when current is zero, and the loop condition guarantees
                // pending then holds an entry, so it never meets a null or empty stack.
                if (objWithResID == 0) objWithResID = pending.Pop();
                io = mObjects[objWithResID];
                // An ID the soup cannot supply is dropped; continue in a do-while jumps to the
                // condition, which then moves on to the next pending ID.
                if (io == null)
                {
                    objWithResID = 0;
                    continue;
                }
                DictAtom parent1 = io.Resolve(Atom.GetItem(io.Atom, "Resources")) as DictAtom;
                DictAtom sat1 = io.Resolve(Atom.GetItem(parent1, type)) as DictAtom;
                // Only dictionaries actually found are added, so resources can be shorter than the
                // number of objects visited.
                if (sat1 != null) resources.Add(sat1);
                // Current is cleared before queuing so the first object found in this pass becomes
                // the next to visit instead of being pushed.
                objWithResID = 0;
                if (includeParents)
                {
                    IndirectObject parent2 = io.ResolveObj(Atom.GetItem(io.Atom, "Parent"));
                    objWithResID = QueueObject(ref pending, objWithResID, parent2, skip);
                }
                if (includeAnnots)
                {
                    ArrayAtom kids = io.Resolve(Atom.GetItem(io.Atom, "Kids")) as ArrayAtom;
                    // Each kid's AP entries are either direct references to appearance objects or
                    // nested dictionaries of them; both shapes are queued.
                    if (kids != null) for (Int32 j = kids.Count, e = 0; e < j; e++)
                        {
                            IndirectObject kid = io.ResolveObj(kids[e]);
                            if (kid != null)
                            {
                                DictAtom storage1 = io.Resolve(Atom.GetItem(kid.Atom, "AP")) as DictAtom;
                                if (storage1 != null) foreach (KeyValuePair<String, Atom> item in storage1)
                                    {
                                        IndirectObject intermediate1 = io.ResolveObj(item.Value);
                                        if (intermediate1 != null) objWithResID = QueueObject(ref pending, objWithResID, intermediate1, skip);
                                        else
                                        {
                                            DictAtom list = io.Resolve(item.Value) as DictAtom;
                                            if (list != null) foreach (KeyValuePair<String, Atom> item2 in list)
                                                {
                                                    intermediate1 = io.ResolveObj(item2.Value);
                                                    objWithResID = QueueObject(ref pending, objWithResID, intermediate1, skip);
                                                }
                                        }
                                    }
                            }
                        }
                }
                if (includePatterns)
                {
                    // Pattern and XObject are read from this object's own Resources dictionary,
                    // parent1, not from the type category.
                    DictAtom parent3 = io.Resolve(Atom.GetItem(parent1, "Pattern")) as DictAtom;
                    if (parent3 != null) foreach (KeyValuePair<String, Atom> item3 in parent3)
                        {
                            IndirectObject intermediate2 = io.ResolveObj(item3.Value);
                            objWithResID = QueueObject(ref pending, objWithResID, intermediate2, skip);
                        }
                }
                if (includeXObj)
                {
                    DictAtom sat2 = io.Resolve(Atom.GetItem(parent1, "XObject")) as DictAtom;
                    if (sat2 != null) foreach (KeyValuePair<String, Atom> item4 in sat2)
                        {
                            IndirectObject intermediate3 = io.ResolveObj(item4.Value);
                            objWithResID = QueueObject(ref pending, objWithResID, intermediate3, skip);
                        }
                }
            }
            while (objWithResID != 0 || (pending != null && pending.Count > 0));
        }

        /// <summary>
        /// Returns the resource name under which resource is reachable from container, reusing an
        /// existing entry that points to the same object. Only the container's own category is
        /// searched, since every include flag is passed as false.
        /// </summary>
        internal String AddResourceInternal(IndirectObject container, IndirectObject resource, String holder, String type, String name)
        {
            SortedSet<Int32> visited = new SortedSet<Int32>();
            Dictionary<String, Atom> map = new Dictionary<String, Atom>();
            GetResourcesByType(container.ID, type, false, false, false, false, visited, null, map);
            foreach (KeyValuePair<String, Atom> kvp in map)
            {
                RefAtom ra = kvp.Value as RefAtom;
                // Both ID and Gen must match, so a reference to a different generation of the same
                // object number is not reused.
                if (ra != null && ra.ID == resource.ID && ra.Gen == resource.Gen) return kvp.Key;
            }
            // Otherwise names are probed with a numeric suffix: with holder Resources, type Font
            // and name F, if Resources.Font.F is taken the ID is stored under Resources.Font.F1
            // and F1 is returned.
            Int32 id = 0;
            String prefix = holder + "." + type + "." + name, path;
            while (true)
            {
                path = prefix + (id == 0 ? String.Empty : id.ToString());
                // An empty GetInfo result marks a free slot; the loop has no other exit, so it
                // keeps incrementing the suffix until one is found.
                if (this.Doc.GetInfo(container.ID, path).Length == 0)
                {
                    this.Doc.SetInfo(container.ID, path + ".ID", resource.ID);
                    return name + (id == 0 ? String.Empty : id.ToString());
                }
                ++id;
            }
        }

        /// <summary>
        /// Ownership rule: an object without a soup is added to this object's soup, one already in
        /// the same soup is accepted as is, and one owned by a different soup is rejected; null
        /// passes through. This object must itself have a soup.
        /// </summary>
        internal IndirectObject AddIndirectObject(IndirectObject io)
        {
            if (io != null)
            {
                if (mObjects == null) throw new InvalidOperationException("Can't add object to main Doc directly; please Add through ObjectSoup.");
                if (io.mObjects == null) mObjects.Add(io);
                else if (io.mObjects != mObjects) throw new InvalidOperationException("Another ObjectSoup already owns this object.");
            }
            return io;
        }

        internal IndirectObject GetIndirectObject(String path)
        {
            // The ID stored at path.ID is parsed and looked up in the soup; empty or unparseable
            // text gives null.
            if (Utilities.TryParseInt32(GetInfo(path + ".ID"), out Int32 id)) return mObjects[id];
            return null;
        }

        internal void SetIndirectObject(String path, IndirectObject io)
        {
            // Null is recorded by writing an empty string to path.$ instead of an ID; a non-null
            // object is first added to the soup through AddIndirectObject before its ID is stored.
            if (io == null) { SetInfo(path + ".$", String.Empty); return; }
            AddIndirectObject(io);
            SetInfo(path + ".ID", io.ID.ToString());
        }

        internal String GetNullableString(String path)
        {
            // Each typed getter reads path plus the same suffix its setter writes (.Value, .Name,
            // .Int, .Date, .Bool).
            return ObjectUtils.GetNullableString(GetInfo(path + ".Value"));
        }

        internal void SetNullableString(String path, String value)
        {
            // As in every nullable setter here, null writes an empty string to path.$ rather than
            // to the typed key.
            if (value == null) { SetInfo(path + ".$", String.Empty); return; }
            SetInfo(path + ".Value", value);
        }

        internal String GetNullableName(String path)
        {
            String result = GetInfo(path + ".Name");
            // An empty name is reported as null, so an empty name and an absent one cannot be told
            // apart.
            return String.IsNullOrEmpty(result) ? null : result;
        }

        internal void SetNullableName(String path, String value)
        {
            if (value == null) { SetInfo(path + ".$", String.Empty); return; }
            SetInfo(path + ".Name", value);
        }

        internal Int32? GetNullableInt(String path)
        {
            // Any text that does not parse as an Int32 yields null.
            return Utilities.TryParseInt32(GetInfo(path + ".Int"), out Int32 value) ? (Int32?)value : null;
        }

        internal void SetNullableInt(String path, Int32? value)
        {
            if (value == null) { SetInfo(path + ".$", String.Empty); return; }
            SetInfo(path + ".Int", value.Value.ToString());
        }

        internal DateTime? GetNullableDateTime(String path)
        {
            String dt = GetInfo(path + ".Date");
            if (String.IsNullOrEmpty(dt)) return null;
            DateTime value = Utilities.ParsePdfDate(dt, false);
            // A parsed DateTime.MinValue is treated like a missing date and returns null.
            if (value == DateTime.MinValue) return null;
            return value;
        }

        internal void SetNullableDateTime(String path, DateTime? value)
        {
            if (value == null) { SetInfo(path + ".$", String.Empty); return; }
            SetInfo(path + ".Date", Utilities.FormatPdfDate(value.Value));
        }

        internal Boolean? GetNullableBool(String path)
        {
            String value = GetInfo(path + ".Bool");
            // Only exact lowercase true or false are recognised; any other text, including True,
            // gives null.
            return value.Equals("true", StringComparison.Ordinal) ? (Boolean?)true : value.Equals("false", StringComparison.Ordinal) ? (Boolean?)false : null;
        }

        internal void SetNullableBool(String path, Boolean? value)
        {
            if (value == null) { SetInfo(path + ".$", String.Empty); return; }
            // Lowercase literals are written so the getter's ordinal match reads them back.
            SetInfo(path + ".Bool", value.Value ? "true" : "false");
        }

        internal String GetInfo(String type)
        {
            // Every path-based getter ends here, reading the value for the given key from the
            // native object.
            return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null));
        }

        internal Int32 GetInfoInt(String type)
        {
            // The success flag from TryParseInt32 is ignored, so the caller gets whatever it
            // leaves in result on failure and cannot tell that from a stored value.
            Utilities.TryParseInt32(GetInfo(type), out Int32 result);
            return result;
        }

        /// <summary>
        /// Implements PdfDate datatype.
        /// </summary>
        internal DateTime GetInfoDate(String type)
        {
            return GetInfoDate(type, false);
        }

        /// <summary>
        /// Implements PdfDate datatype.
        /// </summary>
        internal DateTime GetInfoDate(String type, Boolean allowLocal)
        {
            // allowLocal goes to ParsePdfDate unchanged; the one-argument overload passes false.
            return Utilities.ParsePdfDate(GetInfo(type), allowLocal);
        }

        internal void SetInfo(String type, String value)
        {
            // Every path-based setter ends here; the wrapper is kept alive until the native write
            // returns.
            mIndirectObject.SetInfo(type, value);
            GC.KeepAlive(this);
        }

        internal void SetInfoInt(String type, Int32 info)
        {
            SetInfo(type, info.ToString());
        }

        internal void SetInfoDate(String type, DateTime info)
        {
            // Dates are written with FormatPdfDate so GetInfoDate and GetNullableDateTime can read
            // them back with ParsePdfDate.
            SetInfo(type, Utilities.FormatPdfDate(info));
        }
    }

    /// <summary>
    /// Index-based enumerator over an ObjectSoup that takes a snapshot of Count when it is created.
    /// </summary>
    sealed class IndirectObjectEnumerator : System.Collections.Generic.IEnumerator<IndirectObject>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectSoup mCollection;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 mCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndirectObject mCurrent;

        public IndirectObjectEnumerator(ObjectSoup col)
        {
            mCollection = col;
            mIndex = -1;
            // Count is captured once; items added later are not visited, while a drop below this
            // count is detected in MoveNext.
            mCount = mCollection.Count;
            mCurrent = null;
        }

        /// <summary>
        /// Nothing to release; the enumerator holds no native handle.
        /// </summary>
        void IDisposable.Dispose()
        {
        }

        public IndirectObject Current
        {
            get { return mCurrent; }
        }

        Object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public Boolean MoveNext()
        {
            mIndex++;
            mCurrent = null;
            // Throws as soon as the soup has fewer items than at creation, even before the end is
            // reached; growth is not detected.
            if (mCount > mCollection.Count) throw new InvalidOperationException();
            if (mIndex < 0 || mIndex >= mCount) return false;
            // The soup indexer is called with the position, and its result becomes Current even
            // when it is null.
            mCurrent = mCollection[mIndex];
            return true;
        }

        public void Reset()
        {
            // Reset keeps the original count snapshot, so a soup that shrank since creation still
            // makes the next MoveNext throw.
            mIndex = -1;
            mCurrent = null;
        }
    }
}
