/*
 * Wraps a native PDF object handle (NIndirectObject) and the ObjectSoup it belongs to, and exposes
 * its ID, generation, version, atom content and disposal. It also supports equality and hashing
 * under selectable comparison flags. Nearly every member forwards to the native handle and then
 * keeps the wrapper alive until that call has returned. Reference resolution, Doc access, array
 * building and resource registration all go through the soup, and without a soup they return null
 * or throw. The nullable getters and setters store typed values as info strings under a path plus
 * a suffix. A companion enumerator walks a soup by position and fails if the soup's count changes
 * during iteration.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf10.Objects;
namespace WebAlvetor.ABCpdf10.Objects 
{
    /// <summary>
    /// A PDF Indirect Object.
    /// </summary>
    [DescriptionAttribute("A PDF Indirect Object.")]
    [Category("Component")]
    [DebuggerDisplay("ID {ID} {ToString()}")]
    public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject>
    {
        /// <summary>
        /// Native handle owned by this wrapper; Dispose deletes it and resets it to default, so
        /// IsNull marks a disposed object.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal NIndirectObject mIndirectObject;
        /// <summary>
        /// The soup this object lives in, or null for a free-standing object; Resolve, ResolveRef,
        /// ResolveObj, Doc and AddIndirectObject all depend on it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal ObjectSoup mObjects;
        /// <summary>
        /// Wraps an existing native handle without copying it, so the wrapper takes over its
        /// deletion on Dispose or finalization.
        /// </summary>
        internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
        {
            mIndirectObject = inIndirectObject;
            mObjects = objects;
            // Because the finalizer calls Dispose(false), which deletes the native handle, members
            // call GC.KeepAlive(this) after using mIndirectObject so the wrapper cannot be
            // collected and finalized while a native call is still running.
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Parses the string into a new native object with no soup attached.
        /// </summary>
        internal IndirectObject(string value) : this(value, null)
        {
        }
        internal IndirectObject(string value, ObjectSoup objects)
        {
            mIndirectObject = NIndirectObject.NewFromString(value);
            mObjects = objects;
            GC.KeepAlive(this);
        }
		/// <summary>
		/// IndirectObject constructor.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("IndirectObject constructor.")]
        public IndirectObject()
        {
            // Passing null asks NIndirectObject.NewFromString for the object it builds from no
            // text; the result belongs to no soup.
            mIndirectObject = NIndirectObject.NewFromString(null);
            mObjects = null;
            GC.KeepAlive(this);
        }
		/// <summary>
		/// Construct an appropriate type of IndirectObject given a string value. 
		/// </summary>
		/// <param name="value">The string.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			// The factory, not this class, picks the concrete subclass for the parsed object; the
			// result has no soup, so reference resolution on it returns null.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

		/// <summary>
		/// IndirectObject destructor.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("IndirectObject destructor.")]
        ~IndirectObject()
        {
            // The finalizer path runs Dispose(false), which still deletes the native handle if
            // Dispose was never called.
            Dispose(false);
        }
		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Whether the two IndirectObjects are the same.")]
        override public bool Equals(object obj)
        {
			// Requires the exact same runtime type, so an ImageLayer never equals a plain
			// IndirectObject even if both share one native handle.
			if (obj == null || this.GetType() != obj.GetType())
			{
				return false;
			}
			IndirectObject other = (IndirectObject) obj;
			// Equality is decided by NIndirectObject.NativeSame on the two handles, not by ID or
			// content; use Equals(other, type) for those.
			bool result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
        }
		/// <summary>
		/// Test whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="other">The IndirectObject to compare.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other)
		{
			if (other == null)
			{
				return false;
			}
			bool result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
            GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}
		/// <summary>
		/// Test whether the two IndirectObjects are the same.  
		/// </summary>
		/// <param name="other">The IndirectObject to compare.</param>
		/// <param name="type">The type of comparison to perform.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other, ComparisonType type)
		{
			if (other == null)
			{
				return false;
			}
			// The Object flag overrides every other flag and falls back to handle identity.
			if ((type & ComparisonType.Object) == ComparisonType.Object)
			{
				return Equals(other);
			}
			// The remaining flags are tested in turn, and each one set adds a check that must
			// pass. For example, ID|Data requires matching IDs and then DataEquals; with no flags
			// set the method returns true.
			if ((type & ComparisonType.ID) == ComparisonType.ID && ID != other.ID)
			{
				return false;
			}
			if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Atom.Equals(other.Atom))
			{
				return false;
			}
			// The data comparison runs last, only when the Data flag is present, after the cheaper
			// ID and Atom checks have passed.
			return ((type & ComparisonType.Data) != ComparisonType.Data) || XUtils.KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject));
		}
		/// <summary>
		/// Creates a deep copy of the current IndirectObject.  
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Creates a deep copy of the current IndirectObject.")]
        public IndirectObject Clone()
        {
            // Only the native handle is passed to the factory copy.
            IndirectObject result = IndirectObjectFactory.Copy(mIndirectObject);
            GC.KeepAlive(this);
            return result;
        }
		/// <summary>
		/// Transcodes and reloads the IndirectObject.  
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Transcodes and reloads the IndirectObject.")]
		public IndirectObject Transcode()
		{
			IndirectObject result = IndirectObjectFactory.Transcode(mIndirectObject, mObjects);
			GC.KeepAlive(this);
			return result;
		}
		/// <summary>
		/// A hash code for the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("A hash code for the IndirectObject.")]
        override public int GetHashCode()
        {
            return XUtils.KeepAlive(this, mIndirectObject.Hash);
        }
		/// <summary>
		/// A hash code derived from this IndirectObject.  
		/// </summary>
		/// <param name="type">The type of comparison to perform.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("A hash code derived from this IndirectObject.")]
		public int GetHashCode(ComparisonType type)
		{
			if ((type & ComparisonType.Object) == ComparisonType.Object)
			{
				return GetHashCode();
			}
			// Mirrors the flag handling of Equals(other, type): it starts at 17 and folds in each
			// selected part, so with no flags set the hash is 17.
			int code = 17;
			code = ((type & ComparisonType.ID) == ComparisonType.ID) ? Utilities.CombineHash(code, ID) : code;
			code = ((type & ComparisonType.Atom) == ComparisonType.Atom) ? Utilities.CombineHash(code, Atom.GetHashCode()) : code;
			// The data part uses the hash the native object reports for its data rather than
			// hashing the data here.
			code = ((type & ComparisonType.Data) == ComparisonType.Data) ? Utilities.CombineHash(code, XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : code;
			return code;
		}
		/// <summary>
		/// The string representation of the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The string representation of the IndirectObject.")]
        override public string ToString()
        {
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
        }
		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Dispose of the IndirectObject.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
		/// <summary>
		/// Dispose of the IndirectObject.
		/// </summary>
		/// <param name="disposing">Whether this is an explicit call.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
        {
            // The IsNull check makes repeated Dispose calls, or a finalizer after an explicit
            // Dispose, do nothing further to the native side.
            if (!mIndirectObject.IsNull)
            {
                mIndirectObject.Delete();
                // Resetting to default marks the handle as gone so later calls see IsNull.
                mIndirectObject = default(NIndirectObject);
            }
			GC.KeepAlive(this);
        }
		internal static bool NativeSame(IndirectObject v0, IndirectObject v1) 
		{
			// Two null wrappers count as the same and exactly one null counts as different; only
			// two non-null wrappers reach the native comparison.
			bool result = ((v0 == null) ? v1 == null : (v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject)));
            GC.KeepAlive(v0);
            GC.KeepAlive(v1);
            return result;
        }
		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The ID of the PDF object.")]
        public int ID 
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.ID); }
        }
		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The Generation of the PDF object.")]
		public int Gen
		{
			get { return XUtils.KeepAlive(this, mIndirectObject.Gen); }
		}	

        /// <summary>
        /// The revision of the document in which this object is stored.
        /// One is the oldest update and larger values are more recent.
        /// A value of zero indicates that the object was not read from
        /// stream.
        /// </summary>
        [CategoryAttribute("Settings")]
        [DescriptionAttribute("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
        public int Revision
        {
            get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); }
        }	

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The minimum version of the PDF specification required to support this object.")]
		public int Version
		{
			// The native version is stored offset by ten. For example, a stored 17 reads back as
			// 7, and setting 7 stores 17.
			get { return XUtils.KeepAlive(this, mIndirectObject.Version) - 10; }
			set
			{
				// Adds the same offset of ten that the getter removes.
				mIndirectObject.Version = value + 10;
				GC.KeepAlive(this);
			}
		}	

		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification 
		/// required to support this object. 
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel
		{
			get
			{
				int a1 = 0, b1 = 0;
				// Returns null when the native side reports no extension level; otherwise the
				// first element has ten removed, as with Version.
				if (!mIndirectObject.get_AdbeExtLevel(ref a1, ref b1)) { return null; }
				GC.KeepAlive(this);
				return new int[] { a1 - 10, b1 };
			}
			set
			{
				// Null clears the level by writing 0 and int.MinValue.
				if (value == null)
				{
					mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				}
				else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
				{
					// Only arrays of length two or more with a positive first and non-negative
					// second element are stored, plus ten on the first; other values are ignored
					// without an error.
					mIndirectObject.set_AdbeExtLevel(value[0] + 10, value[1]);
				}
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether the IndirectObject is currently alive.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Whether the IndirectObject is currently alive.")]
        public bool Alive
        {
            // The native flag is an integer, and any non-zero value means alive.
            get { return XUtils.KeepAlive(this, mIndirectObject.Alive) != 0; }
        }
		/// <summary>
		/// The atom contained by the IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get
			{
				return Atom.CreateFromIntPtr(XUtils.KeepAlive(this, mIndirectObject.get_Atom()));
			}
			set
			{
				// The new atom goes through GetInsertable before its native atom is stored into
				// this object.
				if (!this.Equals(value))
				{
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}
		object ICloneable.Clone() 
		{
			return Clone();
		}
		/// <summary>
		/// Resolves any indirect references and returns the Atom.
		/// </summary>
		/// <param name="atom">The atom to resolve.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom)
		{
			if (mObjects == null)
			{
				// Without a soup a reference cannot be followed, so a RefAtom yields null while
				// any other atom is returned unchanged.
				return atom is RefAtom ? null : atom;
			}
			return mObjects.Resolve(atom);
		}
		/// <summary>
		/// Resolves any indirect references and returns the final RefAtom.
		/// </summary>
		/// <param name="atom">The atom to resolve.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom)
		{
			// Both ResolveRef and ResolveObj need a soup and return null when there is none.
			return mObjects == null ? null : mObjects.ResolveRef(atom);
		}
		/// <summary>
		/// Resolves any indirect references and returns the final IndirectObject.
		/// </summary>
		/// <param name="atom">The atom to resolve.</param>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom)
		{
			return mObjects == null ? null : mObjects.ResolveObject(atom);
		}
		/// <summary>
		/// The Doc containing this IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The Doc containing this IndirectObject.")]
        public Doc Doc
		{
			get
			{
				// A free-standing object has no Doc, so the members that call Doc.GetInfo or
				// Doc.SetInfo need a soup.
				return mObjects == null ? null : mObjects.Doc;
			}
		}		
		/// <summary>
		/// The ObjectSoup containing this IndirectObject.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The ObjectSoup containing this IndirectObject.")]
		public ObjectSoup Soup
		{
			get
			{
				return mObjects;
			}
		}	
        internal DecompressedStream GetStreamRawData(bool release = false)
        {
            // The release flag is passed to the native call unchanged.
            DecompressedStream stream = mIndirectObject.GetStreamRawData(release);
            GC.KeepAlive(this);
            return stream;
        }
        internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects) 
        {
            return MakeArray<IndirectObject>(inIDs, inObjects);
        }
        internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT: IndirectObject
        {
            // One slot per ID, in the order given; an empty ID array gives an empty result.
            ObjT[] result = new ObjT[inIDs.Length];
            for (int nI = 0; nI < inIDs.Length; nI++)
            {
                IndirectObject tmpTmp = inObjects[inIDs[nI]];            
                // The as cast leaves a null slot when the soup returns nothing for an ID or an
                // object that is not an ObjT, rather than throwing.
                result[nI] = tmpTmp as ObjT;
            }
            return result;
        }

		/// <summary>
		/// Schedules a container for the resource walk. It returns the ID to process next and
		/// pushes the previously scheduled ID onto test so it is not lost.
		/// </summary>
		static int VisitContainer(ref Stack<int> test, int objWithResID, IndirectObject container, ISet<int> skip)
		{
            // A null container, or one whose ID is zero, is treated as absent.
            int id = container == null ? 0 : container.ID;
            // skip.Add returns false for an ID already seen, which stops cycles and repeat visits
            // and leaves the current choice unchanged.
            if (id == 0 || !skip.Add(id)) return objWithResID;
			// Zero means nothing is scheduled yet, so there is nothing to push; the stack is
			// created only on first need.
			if (objWithResID != 0)
			{
                if (test == null) test = new Stack<int>();
				test.Push(objWithResID);
			}
			return id;
		}
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set, IDictionary<string, Atom> map)
		{
			// The starting container is marked in skip as well, so VisitContainer will not
			// schedule it again.
			if (objWithResID == 0 || !skip.Add(objWithResID)) return;
            Stack<int> test = null;
			// Walks containers depth first without recursion. objWithResID holds the next
			// container and test holds deferred ones. For example, with a parent P and XObjects X1
			// and X2, P is scheduled, then X1 pushes P, then X2 pushes X1. The next passes handle
			// X2, then X1, then P. The loop ends when nothing is scheduled and the stack is empty.
			do
			{
				// Zero here means the last pass scheduled nothing, so the next deferred ID is
				// taken from the stack; the loop condition guarantees the stack is non-empty.
				if (objWithResID == 0)
				{
					objWithResID = test.Pop();
				}
				// An ID missing from the soup is skipped, and the walk moves on to the stack.
				var container = mObjects[objWithResID];
				if (container == null)
				{
					objWithResID = 0;
					continue;
				}
				// The dictionary held in resources is looked up under a key from am.bkj in the
				// container's own atom, and the entry matching type is then read from it.
				var resources = container.Resolve(Atom.GetItem(container.Atom, am.bkj(1512976504))) as DictAtom;
				var regList = container.Resolve(Atom.GetItem(resources, type)) as DictAtom;
				if (regList != null)
				{
					foreach (var kv in regList)
					{
						if (set != null)
						{
							set.Add(kv.Value);
						}
						// The first key seen wins, so entries from the starting container shadow
						// same-named entries from containers visited later.
						if (map != null && !map.ContainsKey(kv.Key))
						{
							map[kv.Key] = kv.Value;
						}
					}
				}
				// Cleared before scheduling children, so the first child scheduled is not pushed
				// and replaces it directly.
				objWithResID = 0;
				if (includeParents)
				{
					// Each of these branches runs only when its include flag is set; each follows
					// the listed objects and schedules them through VisitContainer.
					var parent = container.ResolveObj(Atom.GetItem(container.Atom, am.bkj(1512976456)));
					objWithResID = VisitContainer(ref test, objWithResID, parent, skip);
				}
				if (includeAnnots)
				{
					var annots = container.Resolve(Atom.GetItem(container.Atom, am.bkj(1512964983))) as ArrayAtom;
					if (annots != null)
					{
						for (int idx = 0, annotCount = annots.Count; idx < annotCount; idx++)
						{
							var curAnnot = container.ResolveObj(annots[idx]);
							if (curAnnot != null)
							{
								var curAnnotAppearances = container.Resolve(Atom.GetItem(curAnnot.Atom, am.bkj(1512976453))) as DictAtom;
								if (curAnnotAppearances != null)
								{
									foreach (var kv in curAnnotAppearances)
									{
										// An appearance entry may be an object itself, which is
										// visited directly, or a dictionary of objects, whose
										// entries are each visited.
										var appearance = container.ResolveObj(kv.Value);
										if (appearance != null)
										{
											objWithResID = VisitContainer(ref test, objWithResID, appearance, skip);
										}
										else
										{
											// Entries that resolve to no object are passed to
											// VisitContainer as null and ignored there.
											var subNrAppearances = container.Resolve(kv.Value) as DictAtom;
											if (subNrAppearances != null)
											{
												foreach (var kv2 in subNrAppearances)
												{
													appearance = container.ResolveObj(kv2.Value);
													objWithResID = VisitContainer(ref test, objWithResID, appearance, skip);
												}
											}
										}
									}
								}
							}
						}
					}
				}
				if (includePatterns)
				{
					// Patterns and XObjects are read from the same resources dictionary as the
					// typed entries, each under its own key from am.bkj.
					var patterns = container.Resolve(Atom.GetItem(resources, am.bkj(1512979390))) as DictAtom;
					if (patterns != null)
					{
						foreach (var kv in patterns)
						{
							var pattern = container.ResolveObj(kv.Value);
							objWithResID = VisitContainer(ref test, objWithResID, pattern, skip);
						}
					}
				}
				if (includeXObj)
				{
					var xobjects = container.Resolve(Atom.GetItem(resources, am.bkj(1512967730))) as DictAtom;
					if (xobjects != null)
					{
						foreach (var kv in xobjects)
						{
							var xobject = container.ResolveObj(kv.Value);
							objWithResID = VisitContainer(ref test, objWithResID, xobject, skip);
						}
					}
				}
			} while (objWithResID != 0 || (test != null && test.Count > 0));
		}
		internal string AddResourceInternal(IndirectObject container, IndirectObject resource, string holder, string type, string name)
		{
			// The sorted set serves as the skip set; with every include flag false, only the
			// container itself is read.
			var set = new SortedSet<int>();
			var map = new Dictionary<string, Atom>();
			GetResourcesByType(container.ID, type, false, false, false, false, set, null, map);
			// Reuses an existing name when a reference with the same ID and generation as the
			// resource is already listed.
			foreach (var kv in map)
			{
				var recref = kv.Value as RefAtom;
				if (recref != null && recref.ID == resource.ID && recref.Gen == resource.Gen)
				{
					return kv.Key;
				}
			}
			// Otherwise numbers are tried from one upward under holder, type and name joined by a
			// separator. For example, with name "R" and the slots for R1 and R2 already filled, R3
			// is written and "R3" is returned.
			var num = 1;
			var basePath = holder + am.bkj(1512976466) + type + am.bkj(1512976466) + name;
			for (;; num++)
			{
			    // A non-empty info value means the numbered slot is taken.
			    if (Doc.GetInfo(container.ID, basePath + num).Length != 0) continue;
			    // Stores the resource's ID under the new slot, using the same suffix that
			    // GetIndirectObject reads.
			    Doc.SetInfo(container.ID, basePath + num + am.bkj(1512967601), resource.ID);
			    return name + num;
			}
		}
		internal IndirectObject AddIndirectObject(IndirectObject io)
		{
			// Null passes through unchanged; otherwise this object must belong to a soup.
			if (io != null)
			{
				if (mObjects == null)
				{
					throw new InvalidOperationException(am.bkj(1512976427));
				}

				// An object with no soup is added to this one, an object already in this soup is
				// left as is, and one from another soup is refused.
				if (io.mObjects == null)
				{
					mObjects.Add(io);
				}
				else if (io.mObjects != mObjects)
				{
					throw new InvalidOperationException(am.bkj(1512976401));
				}
			}
			return io;
		}
		internal IndirectObject GetIndirectObject(string path)
		{
			int iid;
			// Returns null when the stored text does not parse as an integer; otherwise the parsed
			// ID is looked up in the soup.
			return Utilities.TryParseInt32(GetInfo(path + am.bkj(1512967601)), out iid) ? mObjects[iid] : null;
		}
		internal void SetIndirectObject(string path, IndirectObject io)
		{
			// Null is stored as an empty string under the suffix that every nullable setter in
			// this class uses for its null case.
			if ((io == null))
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			// Adding first makes sure the object is in this soup before its ID is recorded.
			AddIndirectObject(io);
			SetInfo(path + am.bkj(1512967601), io.ID.ToString());
		}
		internal string GetNullableString(string path)
		{
			// The raw info text goes through ObjectUtils.GetNullableString, which decides what
			// counts as null.
			return ObjectUtils.GetNullableString(GetInfo(path + am.bkj(1512976809)));
		}
		internal void SetNullableString(string path, string value)
		{
			if (value == null)
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			SetInfo(path + am.bkj(1512976824), value);
		}
		internal string GetNullableName(string path)
		{
			var name = GetInfo(path + am.bkj(1512976778));
		    // Empty text reads back as null, so an empty name cannot be told apart from a missing
		    // one.
		    return string.IsNullOrEmpty(name) ? null : name;
		}
		internal void SetNullableName(string path, string value)
		{
			if (value == null)
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			SetInfo(path + am.bkj(1512976775), value);
		}
		internal int? GetNullableInt(string path)
		{
			int result;
			// Text that does not parse as an integer reads back as null.
			return Utilities.TryParseInt32(GetInfo(path + am.bkj(1512976787)), out result) ? result : (int?) null;
		}
		internal void SetNullableInt(string path, int? value)
		{
			if ((value == null))
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			SetInfo(path + am.bkj(1512976751), value.Value.ToString());
		}
		internal DateTime? GetNullableDateTime(string path)
		{
			var text = GetInfo(path + am.bkj(1512980303));
			if (string.IsNullOrEmpty(text))
			{
				return null;
			}
			var result = Utilities.ParsePdfDate(text, false);
			// Utilities.ParsePdfDate returning DateTime.MinValue is taken as no date, so that
			// exact value cannot round-trip.
			return (result == DateTime.MinValue) ? (DateTime?) null : result;
		}
		internal void SetNullableDateTime(string path, DateTime? value)
		{
			if ((value == null))
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			SetInfo(path + am.bkj(1512980303), Utilities.FormatPdfDate(value.Value));
		}
		internal bool? GetNullableBool(string path)
		{
			var tmp = GetInfo(path + am.bkj(1512976762));
			// Only the two exact strings written by SetNullableBool map to true and false,
			// compared ordinally; any other text reads as null.
			if (tmp.Equals(am.bkj(1512976754), StringComparison.Ordinal))
			{
				return true;
			}
			return tmp.Equals(am.bkj(1512976713), StringComparison.Ordinal) ? (bool?) false : null;
		}
		internal void SetNullableBool(string path, bool? value)
		{
			if ((value == null))
			{
				SetInfo(path + am.bkj(1512967593), string.Empty);
				return;
			}
			// Writes the same two strings that GetNullableBool matches, so true and false
			// round-trip.
			SetInfo(path + am.bkj(1512976762), value.Value ? am.bkj(1512976754) : am.bkj(1512976713));
		}
		internal string GetInfo(string type)
		{
			return XUtils.KeepAlive(this, mIndirectObject.GetInfo(type, null));
		}
		internal int GetInfoInt(string type)
		{
			int result;
			// The value Utilities.TryParseInt32 leaves in result is returned whether or not
			// parsing succeeded.
			Utilities.TryParseInt32(GetInfo(type), out result);
			return result;
		}
		internal DateTime GetInfoDate(string type)
		{
			// The default does not allow a local time in parsing.
			return GetInfoDate(type, false);
		}
		internal DateTime GetInfoDate(string type, bool allowLocal)
		{
			return Utilities.ParsePdfDate(GetInfo(type), allowLocal);
		}
		internal void SetInfo(string type, string value)
		{
			// Writes the value straight through to the native object's info store under the given
			// key.
			mIndirectObject.SetInfo(type, value); GC.KeepAlive(this);
		}
		internal void SetInfoInt(string type, int info)
		{
			SetInfo(type, info.ToString());
		}
		internal void SetInfoDate(string type, DateTime info)
		{
			SetInfo(type, Utilities.FormatPdfDate(info));
		}
	}
	// Helper class to make IndirectObjects iteratable
    internal sealed class IndirectObjectEnumerator: IEnumerator<IndirectObject>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ObjectSoup mSoup;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int mCount;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndirectObject mCurrent;

        /// <summary>
        /// Starts before the first item, with the soup's count taken once as a snapshot.
        /// </summary>
        public IndirectObjectEnumerator(ObjectSoup col)
        {
            mSoup = col;
            mIndex = -1;
            mCount = mSoup.Count;
            mCurrent = null;
        }

        void IDisposable.Dispose() { }

        public IndirectObject Current { get { return mCurrent; } }
        object System.Collections.IEnumerator.Current { get { return Current; } }

        public bool MoveNext()
        {
            mIndex++;
            mCurrent = null;
            // Any change in the soup's count since construction aborts iteration with
            // InvalidOperationException.
            if (mCount != mSoup.Count) { throw new InvalidOperationException(); }
            // Past the end, MoveNext keeps returning false and Current stays null.
            if (mIndex < 0 || mIndex >= mCount) { return false; }
            // Items are read by position from zero up to the snapshot count through the soup's
            // integer indexer.
            mCurrent = mSoup[mIndex];
            return true;
        }
        public void Reset()
        {
            // Reset returns to before the first item; the count snapshot is kept, so a soup that
            // has changed size still throws on the next MoveNext.
            mIndex = -1;
            mCurrent = null;
        }
    }
}
