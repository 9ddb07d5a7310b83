/*
 * Wraps a native indirect-object handle together with the ObjectSoup that owns it, and routes
 * identity, equality, hashing, cloning, transcoding and property access through that handle.
 * Nearly every member touches the handle and then calls GC.KeepAlive, or returns through the
 * KeepAlive helper, because the finalizer deletes the handle and the wrapper must stay reachable
 * until the native call has finished. Reference resolution, Doc access and the resource walks all
 * go through mObjects, so they return null or fall back when the object has not been added to a
 * soup. The resource helpers gather Resources dictionaries across Parent chains, annotation
 * appearances, patterns and XObjects using an explicit stack and a visited set, and they can copy
 * inherited or referenced resources into an object so it stands alone. Path-based Get/Set helpers
 * read and write typed values through GetInfo and SetInfo, and they clear an entry by writing an
 * empty ".Type".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using static WebAlvetor.ABCpdf14.Internal.XUtils;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// Represents a PDF indirect object (a composite object which can be referenced from other objects).
	/// </summary>
	[Category("Component"), Description("A PDF Indirect Object.")]
	[DebuggerDisplay("ID {ID} {ToString()}")]
	public class IndirectObject : ICloneable, IDisposable, IEquatable<IndirectObject>
	{
		/// <summary>
		/// Native handle behind this wrapper; every property and comparison goes through it. After
		/// Dispose it holds a default NIndirectObject, which is what the IsNull guard tests.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NIndirectObject mIndirectObject;
		/// <summary>
		/// Soup that owns this object, or null for a free-standing object. Resolve, ResolveRef,
		/// ResolveObj, Doc and the resource walks depend on it.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ObjectSoup mObjects;

		#region Internal
		
		//////////////////////////////////////////////////////////////
		// Internal
		//////////////////////////////////////////////////////////////
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal ObjectType mCreationType;

		// Internal constructor
		internal IndirectObject(NIndirectObject inIndirectObject, ObjectSoup objects)
		{
			// Adopts the given handle as is; the wrapper does not create a new native object here.
			mIndirectObject = inIndirectObject;
			mObjects = objects;
			GC.KeepAlive(this);
		}

		// Constructor from string
		internal IndirectObject(string value) : this(value, null)
		{
		}

		// Constructor from string
		internal IndirectObject(string value, ObjectSoup objects)
		{
			// Parses the string into a new native object and records the soup, but does not add
			// the object to it. FromString(value, soup) is the form that calls soup.Add.
			mIndirectObject = NIndirectObject.NewFromString(value);
			mObjects = objects;
			GC.KeepAlive(this);
		}
		
		#endregion

		//////////////////////////////////////////////////////////////
		// Constructors and Destructor
		//////////////////////////////////////////////////////////////
		/// <summary>
		/// The IndirectObject constructor.
		/// </summary>
		[Category("Settings"), Description("IndirectObject constructor.")]
		public IndirectObject()
		{
			// A null string yields an empty native object with no soup attached.
			mIndirectObject = NIndirectObject.NewFromString(null);
			mObjects = null;
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Construct an IndirectObject from a string.
		/// </summary>
		/// <param name="value"></param>
		[Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value)
		{
			// Builds the wrapper through IndirectObjectFactory rather than this class's
			// constructor, so the instance returned can be a derived type such as the ones
			// MakeArray and MakeResourcesSelfContained test for.
			return IndirectObjectFactory.Create(NIndirectObject.NewFromString(value), null);
		}

		/// <summary>
		/// Construct an IndirectObject from a string, and inserts the object into the soup.
		/// </summary>
		/// <param name="value"></param>
		[Category("Settings"), Description("Construct an appropriate type of IndirectObject given a string value.")]
		public static IndirectObject FromString(string value, ObjectSoup soup)
		{
			// The object is created with no soup and only then added, so the soup argument must be
			// non-null or the Add call throws.
			IndirectObject obj = FromString(value);
			soup.Add(obj);
			return obj;
		}
		
		/// <summary>
		/// The IndirectObject destructor.
		/// </summary>
		[Category("Settings"), Description("IndirectObject destructor.")]
		~IndirectObject()
		{
			// Passes false, but Dispose(bool) ignores the flag, so the finalizer also deletes the
			// native handle if it is still set.
			Dispose(false);
		}

		//////////////////////////////////////////////////////////////
		// Public Methods
		//////////////////////////////////////////////////////////////
		/// <summary>
		/// Whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="obj">The IndirectObject to test against.</param>
		/// <returns>true if the objects are the same, false otherwise</returns>
		[Category("Settings"), Description("Whether the two IndirectObjects are the same.")]
		public override bool Equals(object obj)
		{
			// Requires an exact runtime type match, so a base and a derived wrapper around the
			// same native object are unequal here. Equals(IndirectObject) has no such check.
			if (obj == null || GetType() != obj.GetType())
				return false;
			IndirectObject obj2 = (IndirectObject)obj;
			// Compares native identity through NativeSame, not content; Equals with
			// ComparisonType.Data is the content comparison.
			bool result = NIndirectObject.NativeSame(mIndirectObject, obj2.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(obj2);
			return result;
		}

		/// <summary>
		/// Test whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="other">The IndirectObject to test against.</param>
		/// <returns>true if the objects are the same, false otherwise</returns>
		[Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other)
		{
			// Unlike Equals(object) there is no runtime type check, only native identity.
			if (other == null)
				return false;
			bool result = NIndirectObject.NativeSame(mIndirectObject, other.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(other);
			return result;
		}

		/// <summary>
		/// Test whether the two IndirectObjects are the same.
		/// </summary>
		/// <param name="other">The IndirectObject to test against.</param>
		/// <param name="type">How to compare.</param>
		/// <returns>true if the objects are the same, false otherwise</returns>
		[Category("Settings"), Description("Test whether the two IndirectObjects are the same.")]
		public bool Equals(IndirectObject other, ComparisonType type)
		{
			if (other == null)
				return false;
			// The Object flag short-circuits to identity and ignores the other flags. Otherwise
			// each set flag adds one requirement, so a type with none of ID, Atom or Data set
			// returns true for any non-null other. For example, ID|Atom needs equal IDs and equal
			// atoms.
			if ((type & ComparisonType.Object) == ComparisonType.Object)
				return Equals(other);
			if ((type & ComparisonType.ID) == ComparisonType.ID && ID != other.ID)
				return false;
			if ((type & ComparisonType.Atom) == ComparisonType.Atom && !Atom.Equals(other.Atom))
				return false;
			// KeepAlive(this, x) returns x after keeping this wrapper alive, so the native data
			// comparison finishes before the wrapper can be collected.
			if ((type & ComparisonType.Data) == ComparisonType.Data && !KeepAlive(this, mIndirectObject.DataEquals(other.mIndirectObject)))
				return false;
			return true;
		}

		/// <summary>
		/// Create a deep copy of the current IndirectObject.
		/// </summary>
		/// <returns>A copy of the IndirectObject.</returns>
		[Category("Settings"), Description("Creates a deep copy of the current IndirectObject.")]
		public IndirectObject Clone()
		{
			// Only the native handle is passed to the factory, not mObjects.
			IndirectObject result = IndirectObjectFactory.Copy(mIndirectObject);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Create a copy of the current IndirectObject that has been transcoded, and reloaded.
		/// </summary>
		/// <returns>A transcoded copy of the IndirectObject.</returns>
		[Category("Settings"), Description("Transcodes and reloads the IndirectObject.")]
		public IndirectObject Transcode()
		{
			// Unlike Clone, passes the soup along with the handle.
			IndirectObject result = IndirectObjectFactory.Transcode(mIndirectObject, mObjects);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// The hash code for the IndirectObject.
		/// </summary>
		/// <returns>A hash code for the current IndirectObject.</returns>
		[Category("Settings"), Description("A hash code for the IndirectObject.")]
		public override int GetHashCode()
		{
			// The hash comes from the native object, in the same way that Equals compares native
			// identity.
			return KeepAlive(this, mIndirectObject.Hash);
		}

		/// <summary>
		/// The hash code for the IndirectObject.
		/// </summary>
		/// <param name="type">How to combine the hashes</param>
		/// <returns>A hash code for the current IndirectObject.</returns>
		[Category("Settings"), Description("A hash code derived from this IndirectObject.")]
		public int GetHashCode(ComparisonType type)
		{
			// Same flag handling as Equals(IndirectObject, ComparisonType): Object wins outright,
			// and the other flags each fold one hash in.
			if ((type & ComparisonType.Object) == ComparisonType.Object)
				return GetHashCode();
			// Seed 17, then ID, Atom and Data are combined in that fixed order, each only when its
			// flag is set. With no flags the result is 17.
			int hc = 17;
			hc = (type & ComparisonType.ID) == ComparisonType.ID ? Utilities.CombineHash(hc, ID) : hc;
			hc = (type & ComparisonType.Atom) == ComparisonType.Atom ? Utilities.CombineHash(hc, Atom.GetHashCode()) : hc;
			hc = (type & ComparisonType.Data) == ComparisonType.Data ? Utilities.CombineHash(hc, KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.DataHash, 0))) : hc;
			return hc;
		}

		/// <summary>
		/// Returns the string representation of the IndirectObject.
		/// </summary>
		/// <returns>The value of the current IndirectObject as a string that can be printed into a PDF file.</returns>
		[Category("Settings"), Description("The string representation of the IndirectObject.")]
		public override string ToString()
		{
			// Returns the native Value string, which the summary describes as printable into a PDF
			// file.
			return KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Value, 0));
		}

		/// <summary>
		/// Releases all resources used by the current IndirectObject.
		/// </summary>
		[Category("Settings"), Description("Dispose of the IndirectObject.")]
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases all resources used by the current IndirectObject.
		/// </summary>
		[Category("Settings"), Description("Dispose of the IndirectObject.")]
		protected virtual void Dispose(bool disposing)
		{
			// The handle is deleted once and then replaced by a default one, so a second Dispose,
			// or the finalizer after Dispose, finds IsNull and does nothing.
			if (!mIndirectObject.IsNull)
			{
				mIndirectObject.Delete();
				mIndirectObject = new NIndirectObject();
			}
			GC.KeepAlive(this);
		}

		#region Internal

		//////////////////////////////////////////////////////////////
		// Internal Methods
		//////////////////////////////////////////////////////////////
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal System.IntPtr UnwrappedObject { get { return KeepAlive(this, mIndirectObject.UnwrappedObject); } }

		internal static bool NativeSame(IndirectObject v0, IndirectObject v1)
		{
			// Null-aware identity test: two nulls match, one null never matches, and otherwise the
			// native handles are compared.
			bool result = v0 == null ? v1 == null : (v1 != null && NIndirectObject.NativeSame(v0.mIndirectObject, v1.mIndirectObject));
			GC.KeepAlive(v0);
			GC.KeepAlive(v1);
			return result;
		}

		//////////////////////////////////////////////////////////////
		// Public Properties
		//////////////////////////////////////////////////////////////
		/// <summary>
		/// The ID of the PDF object.
		/// </summary>
		[Category("Settings"), Description("The ID of the PDF object.")]
		public int ID { get { return KeepAlive(this, mIndirectObject.ID); } }

		/// <summary>
		/// The Generation of the PDF object.
		/// </summary>
		[Category("Settings"), Description("The Generation of the PDF object.")]
		public int Gen { get { return KeepAlive(this, mIndirectObject.Gen); } }

		/// <summary>
		/// The revison of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from a PDF (for example it was programatically created).
		/// </summary>
		[Category("Settings"), Description("The revision of the document in which this object is stored. One is the oldest update and larger values are more recent. A value of zero indicates that the object was not read from stream.")]
		public int Revision { get { return KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Revision, 0)); } }

		/// <summary>
		/// The minimum version of the PDF specification required to support this object.
		/// </summary>
		[Category("Settings"), Description("The minimum version of the PDF specification required to support this object.")]
		public int Version { get { return KeepAlive(this, mIndirectObject.Version); } set { mIndirectObject.Version = value; GC.KeepAlive(this); } }

		/// <summary>
		/// The minimum extension level of Adobe Supplement to the PDF specification required to support this object, or null if not defined.
		/// </summary>
		[Category("Settings"), Description("The minimum extension level of Adobe Supplement to the PDF specification required to support this object.")]
		public int[] AdbeExtLevel
		{
			get
			{
				// Both values start at zero and are filled by reference from the native getter.
				int level = 0;
				int revision = 0;
				// A false return means no extension level is defined, so the getter returns null
				// rather than a pair. Otherwise the result is { level, revision }.
				if (!mIndirectObject.get_AdbeExtLevel(ref level, ref revision))
					return null;
				GC.KeepAlive(this);
				return new int[] { level, revision };
			}
			set
			{
				// Null clears the level by writing (0, int.MinValue). A pair is stored only when
				// it has at least two entries, a level above 0 and a revision of 0 or more; for
				// example {3, 0} is stored, while {0, 1} or {3} is ignored without an error.
				if (value == null)
					mIndirectObject.set_AdbeExtLevel(0, int.MinValue);
				else if (value.Length >= 2 && value[0] > 0 && value[1] >= 0)
					mIndirectObject.set_AdbeExtLevel(value[0], value[1]);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Whether the IndirectObject is alive.
		/// </summary>
		[Category("Settings"), Description("Whether the IndirectObject is currently alive.")]
		public bool Alive { get { return KeepAlive(this, mIndirectObject.Alive) != 0; } }

		/// <summary>
		/// The Atom contained by the IndirectObject.
		/// </summary>
		[Category("Settings"), Description("The atom contained by the IndirectObject.")]
		public Atom Atom
		{
			get
			{
				// Each read wraps the native atom pointer in a new managed Atom through
				// CreateFromIntPtr.
				return Atom.CreateFromIntPtr(KeepAlive(this, mIndirectObject.get_Atom()));
			}
			set
			{
				if (!Equals(value))
				{
					// The insertable form returned by GetInsertable replaces value, and its mAtom
					// is what the native set receives.
					value = value.GetInsertable();
					mIndirectObject.set_Atom(value.mAtom);
					GC.KeepAlive(this);
					GC.KeepAlive(value);
				}
			}
		}

		/// <summary>
		/// Explicit interface form, which returns the strongly typed Clone.
		/// </summary>
		object ICloneable.Clone()
		{
			return Clone();
		}

		//////////////////////////////////////////////////////////////
		// Creation
		//////////////////////////////////////////////////////////////
		/// <summary>
		/// Resolves any indirect references and returns the final result.
		/// </summary>
		/// <param name="atom">The Atom to be resolved.</param>
		/// <returns>The resolved object.</returns>
		[Category("Settings"), Description("Resolves any indirect references and returns the Atom.")]
		public Atom Resolve(Atom atom)
		{
			// With no soup a reference cannot be followed, so a RefAtom yields null and any other
			// atom comes back unchanged.
			if (mObjects == null)
				return atom is RefAtom ? null : atom;
			return mObjects.Resolve(atom);
		}

		/// <summary>
		/// Resolves any indirect references and returns the final result.
		/// </summary>
		/// <param name="atom">The Atom to be resolved.</param>
		/// <returns>The resolved object.</returns>
		[Category("Settings"), Description("Resolves any indirect references and returns the final RefAtom.")]
		public RefAtom ResolveRef(Atom atom)
		{
			// With no soup there is nothing to resolve against, so the result is null for any
			// input.
			if (mObjects == null)
				return null;
			return mObjects.ResolveRef(atom);
		}

		/// <summary>
		/// Resolves any indirect references and returns the final result.
		/// </summary>
		/// <param name="atom">The Atom to be resolved.</param>
		/// <returns>The resolved object.</returns>
		[Category("Settings"), Description("Resolves any indirect references and returns the final IndirectObject.")]
		public IndirectObject ResolveObj(Atom atom)
		{
			// Same no-soup rule as ResolveRef; otherwise the soup returns the object the chain of
			// references ends at.
			if (mObjects == null)
				return null;
			return mObjects.ResolveObject(atom);
		}

		/// <summary>
		/// The owner of the object stream
		/// </summary>
		[Category("Settings"), Description("The Doc containing this IndirectObject.")]
		public Doc Doc
		{
			get
			{
				// A free-standing object has no Doc; otherwise the soup's Doc is returned.
				if (mObjects == null)
					return null;
				else
					return mObjects.Doc;
			}
		}

		/// <summary>
		/// The owner of the object soup.
		/// </summary>
		[Category("Settings"), Description("The ObjectSoup containing this IndirectObject.")]
		public ObjectSoup Soup
		{
			get
			{
				return mObjects;
			}
		}

		//////////////////////////////////////////////////////////////
		// Internal Methods
		//////////////////////////////////////////////////////////////
		internal DecompressedStream GetStreamRawData(bool release = false)
		{
			// The release flag is passed straight to the native call.
			DecompressedStream result = mIndirectObject.GetStreamRawData(release);
			GC.KeepAlive(this);
			return result;
		}

		/// <summary>
		/// Clears the raw stream data cached on the native object.
		/// </summary>
		internal void ClearStreamRawData()
		{
			mIndirectObject.ClearStreamRawData();
			GC.KeepAlive(this);
		}

		internal static IndirectObject[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<IndirectObject>(inIDs, inObjects);
		}

		internal static ObjT[] MakeArray<ObjT>(int[] inIDs, ObjectSoup inObjects) where ObjT : IndirectObject
		{
			// The output has one slot per input ID, in the same order. A slot is null when the
			// soup gives null for that ID or the object found is not an ObjT.
			ObjT[] objs = new ObjT[inIDs.Length];
			for (int i = 0; i < inIDs.Length; i++)
			{
				IndirectObject obj = inObjects[inIDs[i]];
				objs[i] = obj as ObjT;
			}
			return objs;
		}

		private static int QueueObject(ref Stack<int> s, int currentID, IndirectObject child, ISet<int> todo)
		{
			int nextID = child == null ? 0 : child.ID;
			if (nextID == 0 || !todo.Add(nextID))
				return currentID;
			if (currentID != 0)
			{
				if (s == null)
					s = new Stack<int>();
				s.Push(currentID);
			}
			return nextID;
		}

		/// <summary>
		/// Resolves Resources and then the type sub-dictionary, creating either one when the lookup
		/// does not give a dictionary. It then stores a reference to rez under name, replacing any
		/// entry with that name.
		/// </summary>
		internal static void SetResource(IndirectObject item, string type, string name, IndirectObject rez)
		{
			DictAtom resourceDict = item.Resolve(Atom.GetItem(item.Atom, "Resources")) as DictAtom;
			if (resourceDict == null)
			{
				resourceDict = new DictAtom();
				Atom.SetItem(item.Atom, "Resources", resourceDict);
			}
			DictAtom resourceSubDict = item.Resolve(Atom.GetItem(resourceDict, type)) as DictAtom;
			if (resourceSubDict == null)
			{
				resourceSubDict = new DictAtom();
				Atom.SetItem(resourceDict, type, resourceSubDict);
			}
			Atom.SetItem(resourceSubDict, name, new RefAtom(rez));
		}
		
		/// <summary>
		/// Unlike SetResource, this creates nothing; it only removes name from the resolved type
		/// sub-dictionary.
		/// </summary>
		internal static void RemoveResource(IndirectObject item, string type, string name)
		{
			DictAtom resourceDict = item.Resolve(Atom.GetItem(item.Atom, "Resources")) as DictAtom;
			Atom.RemoveItem(item.Resolve(Atom.GetItem(resourceDict, type)) as DictAtom, name);
		}

		/// <summary>
		/// Flattens every collected type dictionary into set and/or map, each optional. The map
		/// keeps the first value seen for a name, and the starting object's own dictionary is
		/// collected first.
		/// </summary>
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, ISet<Atom> set, IDictionary<string, Atom> map)
		{
			List<DictAtom> resources = new List<DictAtom>();
			GetResourcesByType(objWithResID, type, includeAnnots, includeXObj, includePatterns, includeParents, skip, resources);
			foreach (DictAtom dict in resources)
			{
				foreach (KeyValuePair<string, Atom> kvp in dict)
				{
					if (set != null)
						set.Add(kvp.Value);
					if (map != null && !map.ContainsKey(kvp.Key))
						map[kvp.Key] = kvp.Value;
				}
			}
		}

		/// <summary>
		/// skip serves as the visited set and is updated in place, so IDs marked in one call are
		/// also skipped by later calls that share it. A start ID of 0 or one already visited
		/// returns at once. This instance must belong to a soup, because objects are looked up
		/// through mObjects.
		/// </summary>
		internal void GetResourcesByType(int objWithResID, string type, bool includeAnnots, bool includeXObj, bool includePatterns, bool includeParents, ISet<int> skip, IList<DictAtom> resources)
		{
			if (objWithResID == 0 || !skip.Add(objWithResID))
				return;
			Stack<int> s = null;

			do
			{
				// An ID of 0 means the current branch is finished, so the next pending ID comes
				// off the stack. The loop condition ensures the stack is not empty here.
				if (objWithResID == 0)
					objWithResID = s.Pop();
				// An ID the soup cannot produce just ends this branch.
				IndirectObject currentObj = mObjects[objWithResID];
				if (currentObj == null)
					objWithResID = 0;
				else
				{
					DictAtom resourceDict = currentObj.Resolve(Atom.GetItem(currentObj.Atom, "Resources")) as DictAtom;
					// Adds the type sub-dictionary, for example Font, only when it resolves to a
					// dictionary.
					if (currentObj.Resolve(Atom.GetItem(resourceDict, type)) is DictAtom toAdd)
						resources.Add(toAdd);
					// Reset before queueing, so the first child queued becomes the next object
					// without a push and any later children push the one before them.
					objWithResID = 0;
					if (includeParents)
					{
						// Following Parent brings in inherited resources from the page tree.
						IndirectObject parentObject = currentObj.ResolveObj(Atom.GetItem(currentObj.Atom, "Parent"));
						objWithResID = QueueObject(ref s, objWithResID, parentObject, skip);
					}
					if (includeAnnots)
					{
						ArrayAtom annots = currentObj.Resolve(Atom.GetItem(currentObj.Atom, "Annots")) as ArrayAtom;
						if (annots != null)
						{
							for (int c = annots.Count, i = 0; i < c; i++)
							{
								IndirectObject annot = currentObj.ResolveObj(annots[i]);
								if (annot == null)
									continue;
								// AP entries are either streams, queued directly, or state
								// dictionaries whose values are streams, which the branch below
								// queues one level deeper.
								DictAtom appearance = currentObj.Resolve(Atom.GetItem(annot.Atom, "AP")) as DictAtom;
								if (appearance == null)
									continue;
								foreach (KeyValuePair<string, Atom> kvp in appearance)
								{
									IndirectObject child = currentObj.ResolveObj(kvp.Value);
									if (child != null)
										objWithResID = QueueObject(ref s, objWithResID, child, skip);
									else
									{
										DictAtom childDict = currentObj.Resolve(kvp.Value) as DictAtom;
										if (childDict != null)
											foreach (KeyValuePair<string, Atom> kvp2 in childDict)
											{
												child = currentObj.ResolveObj(kvp2.Value);
												objWithResID = QueueObject(ref s, objWithResID, child, skip);
											}
									}
								}
							}
						}
					}
					if (includePatterns)
					{
						// Patterns are queued so the resources of the pattern objects are
						// collected as well.
						DictAtom patternDict = currentObj.Resolve(Atom.GetItem(resourceDict, "Pattern")) as DictAtom;
						if (patternDict != null)
						{
							foreach (KeyValuePair<string, Atom> kvp in patternDict)
							{
								IndirectObject child = currentObj.ResolveObj(kvp.Value);
								objWithResID = QueueObject(ref s, objWithResID, child, skip);
							}
						}
					}
					if (includeXObj)
					{
						// XObjects are queued the same way, so nested forms add their own
						// resources.
						DictAtom xobjectDict = currentObj.Resolve(Atom.GetItem(resourceDict, "XObject")) as DictAtom;
						if (xobjectDict != null)
						{
							foreach (KeyValuePair<string, Atom> kvp in xobjectDict)
							{
								IndirectObject child = currentObj.ResolveObj(kvp.Value);
								objWithResID = QueueObject(ref s, objWithResID, child, skip);
							}
						}
					}
				}
			} while (objWithResID != 0 || (s != null && s.Count > 0));
		}

		/// <summary>
		/// Returns the name under which the container's own resources, with no parents or children,
		/// already reference the resource, matching both ID and Gen. Otherwise it reserves a new
		/// name by probing Doc info paths.
		/// </summary>
		internal string AddResourceInternal(IndirectObject container, IndirectObject resource, string holder, string type, string name)
		{
			SortedSet<int> skip = new SortedSet<int>();
			Dictionary<string, Atom> map = new Dictionary<string, Atom>();
			// All inclusion flags are false, so only the container's own dictionary of this type
			// is searched.
			GetResourcesByType(container.ID, type, false, false, false, false, skip, null, map);
			foreach (KeyValuePair<string, Atom> kvp in map)
			{
				RefAtom reference = kvp.Value as RefAtom;
				if (reference != null && reference.ID == resource.ID && reference.Gen == resource.Gen)
					return kvp.Key;
			}
			int count = 0;
			string path = holder + "." + type + "." + name;
			string result;
			do
			{
				// The first try has no suffix, and later tries append the counter. For example,
				// with holder "Page", type "Font" and name "F", the paths tried are "Page.Font.F",
				// then "Page.Font.F1", and so on.
				result = path + (count == 0 ? string.Empty : count.ToString());
				// An empty info string marks the slot as free. The resource ID is recorded there,
				// and the name with the same suffix is returned, such as "F1".
				if (Doc.GetInfo(container.ID, result).Length == 0)
				{
					Doc.SetInfo(container.ID, result + ".ID", resource.ID);
					return name + (count == 0 ? string.Empty : count.ToString());
				}
				count++;
			} while (true);
		}

		/// <summary>
		/// Gives the object a direct Resources dictionary of its own. A Page first merges in what
		/// its ancestors define, then each listed category that is a reference is replaced by a
		/// copy of its target.
		/// </summary>
		internal static DictAtom MakeResourcesSelfContained(IndirectObject io)
		{
			DictAtom root = (DictAtom)io.Atom;
			// Only Page objects get inherited resources merged from the Parent chain.
			if (io is Page)
				SanitiseResources(io, root);
			DictAtom res = SanitiseResources(io, root, "Resources");
			// A missing, non-dictionary or unresolvable Resources is replaced by a new empty
			// dictionary, which is returned with no categories to check.
			if (res == null)
				return (DictAtom)Atom.SetItem(root, "Resources", new DictAtom());
			// subelements to check
			string[] checks = new string[] {
				"ExtGState", 
				"ColorSpace",
				"Pattern", 
				"Shading", 
				"XObject", 
                "Font", 
				"ProcSet",
                "Properties"};
			// Each category that is stored as a reference becomes a direct clone, so edits to it
			// do not reach a dictionary shared with other objects.
			foreach (var s in checks)
				SanitiseResources(io, res, s);
			return res;
		}

		private static void SanitiseResources(IndirectObject io, DictAtom root)
		{
			IndirectObject superParent;
			HashSet<int> skip = new HashSet<int>();
			// Seeding with the object's own ID, and then adding each ancestor, stops the Parent
			// walk when the chain loops.
			skip.Add(io.ID);
			List<DictAtom> resources = new List<DictAtom>();
			// Ancestors are collected nearest first, and the merge below never overwrites an
			// existing key, so the nearer ancestor's entry wins.
			for (superParent = io.ResolveObj(Atom.GetItem(root, "Parent")); superParent != null && skip.Add(superParent.ID); superParent = superParent.ResolveObj(Atom.GetItem(superParent.Atom, "Parent")))
            {
				if (superParent.Resolve(Atom.GetItem(superParent.Atom, "Resources")) is DictAtom ra)
					resources.Add(ra);
			}
			// When nothing is inherited the object is left exactly as it was, without even an
			// empty Resources.
			if (resources.Count == 0)
				return;
			// Making the object's own Resources direct first means the merged entries go into its
			// own copy and not into a referenced dictionary.
			DictAtom resource = SanitiseResources(io, root, "Resources");
			if (resource == null)
				resource = (DictAtom)Atom.SetItem(root, "Resources", new DictAtom());

			foreach (var ra in resources)
			{
				foreach (var k in ra.GetKeys())
				{
					var o = io.Resolve(ra[k]);
					var d = o as DictAtom;
					if (d == null)
					{
						// A non-dictionary value, such as a ProcSet array, is cloned in only when
						// the key is absent.
						if (o != null && !resource.Contains(k))
							resource[k] = o.Clone();
					}	
					else
					{
						var rd = SanitiseResources(io, resource, k);
						if (rd == null)
						{
							// The key is present but is not a dictionary, so that category is left
							// alone.
							if (resource.Contains(k))
								continue;
							rd = (DictAtom)Atom.SetItem(resource, k, new DictAtom());
						}
						// bring any resources that we don't have
						foreach (var rk in d.GetKeys())
						{
							// Names already defined locally are kept; only missing ones are cloned
							// in from the ancestor.
							if (!rd.Contains(rk))
								rd[rk] = d[rk].Clone();
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the dictionary at key as a direct object. A reference is replaced in d by a
		/// clone of its target. The result is null for a null d, a non-dictionary value or a
		/// reference that does not resolve to a dictionary.
		/// </summary>
		private static DictAtom SanitiseResources(IndirectObject io, DictAtom d, string key)
		{
			if (d == null)
				return null;
			var a = Atom.GetItem(d, key);
			if (!(a is RefAtom))
				return a as DictAtom;
			var res = io.Resolve(a) as DictAtom;
			if (res == null)
				return null;
			return Atom.SetItem(d, key, res.Clone()) as DictAtom;
		}

		/// <summary>
		/// Null passes through. A free object is adopted into this soup, and an object already in
		/// this soup is left alone. The call throws when this object has no soup or when io belongs
		/// to another soup. io is returned so calls can be chained.
		/// </summary>
		internal IndirectObject AddIndirectObject(IndirectObject io)
		{
			if (io != null)
			{
				if (mObjects == null)
					throw new InvalidOperationException("Object can not have IndirectObjects attached because it has not been added to an ObjectSoup.");
				else if (io.mObjects == null)
					mObjects.Add(io);
				else if (io.mObjects != mObjects)
					throw new InvalidOperationException("IndirectObject is already attached to another ObjectSoup.");
			}
			return io;
		}

		internal IndirectObject GetIndirectObject(string path)
		{
			int id;
			// Reads the ID stored at path.ID; a value that does not parse gives null.
			if (Utilities.TryParseInt32(GetInfo(path + ".ID"), out id))
				return mObjects[id];
			return null;
		}

		internal void SetIndirectObject(string path, IndirectObject io)
		{
			if (io == null)
			{
				// A null object clears the entry by writing an empty ".Type" rather than an ID.
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			// Makes sure io is in this soup, and throws otherwise, before its ID is recorded, so
			// GetIndirectObject can look it up in the same soup.
			AddIndirectObject(io);
			SetInfo(path + ".ID", io.ID.ToString());
		}

		internal string GetNullableString(string path)
		{
			// Reads the ".String" entry, while SetNullableString writes ".String.Text".
			return ObjectUtils.GetNullableString(GetInfo(path + ".String"));
		}

		internal void SetNullableString(string path, string value)
		{
			if (value == null)
			{
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			SetInfo(path + ".String.Text", value);
		}

		/// <summary>
		/// Null and empty both give null, so an empty name reads the same as an absent one.
		/// </summary>
		internal string GetNullableName(string path)
		{
			string value = GetInfo(path + ".Name");
			if (string.IsNullOrEmpty(value))
				return null;
			return value;
		}

		internal void SetNullableName(string path, string value)
		{
			if (value == null)
			{
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			SetInfo(path + ".Name.Text", value);
		}

		internal int? GetNullableInt(string path)
		{
			string value = GetInfo(path + ".Number");
			int result;
			// Any value that does not parse as Int32 gives null.
			return Utilities.TryParseInt32(value, out result) ? result : (int?)null;
		}

		internal void SetNullableInt(string path, int? value)
		{
			if (value == null)
			{
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			SetInfo(path + ".Number.Text", value.Value.ToString());
		}

		internal DateTime? GetNullableDateTime(string path)
		{
			string dateString = GetInfo(path + ".Date");
			if (string.IsNullOrEmpty(dateString))
				return null;
			DateTime value = Utilities.ParsePdfDate(dateString, false);
			// DateTime.MinValue from ParsePdfDate is taken as a failed parse and gives null.
			if (value == DateTime.MinValue)
				return null;
			return value;
		}

		internal void SetNullableDateTime(string path, DateTime? value)
		{
			if (value == null)
			{
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			SetInfo(path + ".Date", Utilities.FormatPdfDate(value.Value));
		}

		internal bool? GetNullableBool(string path)
		{
			string value = GetInfo(path + ".Bool");
			// Only the exact lowercase strings "true" and "false" count, compared ordinally;
			// anything else gives null.
			if (value.Equals("true", StringComparison.Ordinal))
				return true;
			if (value.Equals("false", StringComparison.Ordinal))
				return false;
			return null;
		}

		internal void SetNullableBool(string path, bool? value)
		{
			if (value == null)
			{
				SetInfo(path + ".Type", string.Empty);
				return;
			}
			SetInfo(path + ".Bool", value.Value ? "true" : "false");
		}

		internal string GetInfo(string type)
		{
			// Native lookup by info path, with null passed as the second argument.
			return KeepAlive(this, mIndirectObject.GetInfo(type, null));
		}

		internal int GetInfoInt(string type)
		{
			int result;
			// The parse result is ignored, so on failure the method returns whatever TryParseInt32
			// leaves in its out argument.
			Utilities.TryParseInt32(GetInfo(type), out result);
			return result;
		}

		internal long GetInfoInt64(string type)
		{
			long result;
			Utilities.TryParseInt64(GetInfo(type), out result);
			return result;
		}
		internal DateTime GetInfoDate(string type)
		{
			// allowLocal defaults to false.
			return GetInfoDate(type, false);
		}

		internal DateTime GetInfoDate(string type, bool allowLocal)
		{
			return Utilities.ParsePdfDate(GetInfo(type), allowLocal);
		}

		internal void SetInfo(string type, string value)
		{
			// Writes the info path on the native object; the Nullable setters clear an entry by
			// writing an empty string to ".Type".
			mIndirectObject.SetInfo(type, value);
			GC.KeepAlive(this);
		}

		internal void SetInfoInt(string type, int info)
		{
			SetInfo(type, info.ToString());
		}

		internal void SetInfoDate(string type, DateTime info)
		{
			// Stored in the same PDF date format that GetInfoDate parses.
			SetInfo(type, Utilities.FormatPdfDate(info));
		}

		#endregion
	}
}
