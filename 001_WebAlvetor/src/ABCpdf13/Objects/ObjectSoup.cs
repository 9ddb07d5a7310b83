/*
 * Presents a PDF's indirect objects, held behind an NSoup handle, as a list whose indexes are
 * object IDs. Managed wrappers are cached in an ObjMap dictionary that is handed to XUtils for
 * lookups. Adding or assigning an object that already belongs to a soup stores a clone of it, and
 * the stored wrapper is then tied to this soup through mObjects. The nested Eof type reads
 * revision positions from the soup and registers itself in a weak-reference table, so that the
 * soup's Dispose can release every live Eof. Eof then lazily walks the chain of cross-reference
 * sections through XRef objects that share one position-keyed cache in Eof.Objects.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// The collection of IndirectObjects for a PDF.
	/// </summary>
	[Category("Component"), Description("The collection of IndirectObjects for a PDF.")]
	public sealed partial class ObjectSoup : IList<IndirectObject>, IList, IDisposable
	{
		/// <summary>
		/// ObjectSoup constructor.
		/// </summary>
		internal ObjectSoup(NSoup inSoup, Doc inOwner) 
		{ 
			this.mSoup = inSoup; 
			this.mDoc = inOwner;
			// The cache starts as an empty dictionary. Dispose swaps it for a default ObjMap whose
			// dictionary is null.
			this.mItems  = new ObjMap( new Dictionary<int, IndirectObject>() );
			this.Convert = new Converter(this);
		}

		/// <summary>
		/// ObjectSoup destructor.
		/// </summary>
		[Category("Settings"), Description("ObjectSoup destructor.")]
		~ObjectSoup()
		{
			// The finalizer runs the same teardown as Dispose().
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the Collection.
		/// </summary>
		[Category("Settings"), Description("Dispose of the Collection.")]
		public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }

		/// <summary>
		/// Registered Eofs are dropped first, then the native soup handle, then the cached
		/// wrappers. mDoc is cleared only after it has been checked, so an owned soup's handle is
		/// replaced by an empty one without Delete being called.
		/// </summary>
		internal void Dispose(bool disposing)
		{
			if (eOfs != null)
			{
				foreach(var kv in eOfs)
				{
					var wr = kv.Value;
					var eof = wr.Target;
					// Passing false stops Eof.Dispose from calling eofIdUnregister. That call
					// would change eOfs while this foreach is still enumerating it, which would
					// throw.
					if (eof is Eof loaded)
						loaded.Dispose(false);
					if (eof != null)
						wr.Target = null;
				}
				eOfs = null;
			}
			if (!this.mSoup.IsNull)
			{
				if (this.mDoc == null)
				{
					this.mSoup.Delete();
				}
				this.mSoup = new NSoup();
			}
			this.mDoc = null;
			if (!this.mItems.IsNull())
			{
				foreach(var kv in this.mItems.items)
				{
					IndirectObject obj = kv.Value;
					if (obj != null)
						obj.Dispose();
				}
				this.mItems = new ObjMap();
			}
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Gets a converter which can be used for accessing and resolving Atom values.")]
		public Converter Convert
		{
			get { return mConverter; }
			private set { mConverter = value; }
		}
		[NonSerialized, DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Converter mConverter;

		[Category("Settings"), Description("Gets the number of items in the Collection.")]
		public int Count
		{
			// The count comes from the native soup, not from the wrapper cache, so objects that
			// were never fetched are counted too.
			get { return XUtils.KeepAlive(this, this.mSoup.Count); }
		}

		[Category("Settings"), Description("Gets the number of incremental updates. No object in the collection will have a Revision higher than this.")]
		public int Revisions
		{
			get { return XUtils.KeepAlive(this, this.mSoup.Revisions); }
		}

		/// <summary>
		/// Returns one end-of-file offset per revision, with the main EOF in the last slot. Earlier
		/// slots are filled by GetRevisionEOFs, and any it leaves unfilled become -1. Example: 3
		/// revisions with mainEOF 5000, where GetRevisionEOFs returns 1, gives [first value, -1,
		/// 5000].
		/// </summary>
		public long[] RevisionEOFs
		{
			get
			{
				long mainEOF = 0;
				var res = new long[mSoup.GetRevisions(ref mainEOF)];
				if (res.Length > 0)
				{
					res[res.Length-1] = mainEOF;
					if (res.Length > 1)
					{
						var n = mSoup.GetRevisionEOFs(1, res, res.Length - 1);
						while (n < res.Length - 1)
							res[n++] = -1;
					}
				}
				GC.KeepAlive(this);
				return res;
			}
		}

		internal ReadOnlyCollection<IndirectObject> Items
		{ 
			// A new read-only wrapper is created on each call, and its reads go through this
			// collection's indexer.
			get { return new ReadOnlyCollection<IndirectObject>(this); }
		}

		[Category("Settings"), Description("Copies the objects in the Collection to an Array.")]
		public void CopyTo(IndirectObject[] array, int index) 
		{
			// Count is read once before the loop, so Count items are written starting at array
			// position index, soup index 0 included.
			int c = this.mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < c; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		[Category("Settings"), Description("Gets or sets the object at the specified index.")]
		public IndirectObject this[int index] 
		{
			get 
			{
				// Lookups go through XUtils using the wrapper cache, so repeated reads of one
				// index can share a wrapper.
				return XUtils.GetObject<ObjMap, IndirectObject, ObjectSoup>(this.mItems.GetMap(), this.mItems, this, this.mSoup, index, true, null);
			}
			set 
			{
				if (index < 0)
				{
					throw new ArgumentOutOfRangeException("index");
				}
				// Assigning to index 0 is silently ignored, and negative indexes throw.
				if (index == 0)
				{
					return;
				}
				// An object already owned by a soup is cloned, so its current owner is left
				// unchanged. A null value stores an empty handle.
				if (value != null && value.mObjects != null)
				{
					value = value.Clone();
				}
				NIndirectObject obj = value == null ? new NIndirectObject() : value.mIndirectObject;
				this.mSoup.put_Item(index, obj);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
				if (value != null)
				{
					// Ownership is recorded only after the handle is stored, so a failed put_Item
					// leaves the wrapper unowned.
					value.mObjects = this;
				}
			}
		}

		internal IndirectObject GetObjectOfType(int index, ObjectType[] types)
		{
			// A null types array is passed with a count of 0. An empty handle from the lookup
			// becomes a null result.
			NIndirectObject obj = XUtils.GetObjectOfType(this.mSoup, index, true, false, types, types == null ? 0 : types.Length);
			GC.KeepAlive(this);
			return obj.IsNull ? null : IndirectObjectFactory.Create(obj, this);
		}

		internal StreamObject GetStreamObjectOfType(int index, ObjectType[] types)
		{
			NIndirectObject obj = XUtils.GetObjectOfType(this.mSoup, index, true, true, types, types == null ? 0 : types.Length);
			GC.KeepAlive(this);
			// Differs from GetObjectOfType only in the flag passed to XUtils and in the cast,
			// which yields null when the result is not a StreamObject.
			return obj.IsNull ? null : IndirectObjectFactory.Create(obj, this) as StreamObject;
		}

		/// <summary>
		/// Indexes of 0 or below give an empty handle without a lookup, and a -1 result is also
		/// turned into an empty handle, so callers only need to test IsNull.
		/// </summary>
		internal NIndirectObject GetObjectPtr(int index)
		{
			NIndirectObject obj = new NIndirectObject();
			if (index > 0)
			{
				obj = this.mSoup.get_Item(index, null);
				GC.KeepAlive(this);
				if (obj.IsMinusOne)
				{
					obj = new NIndirectObject();
				}
			}
			return obj;
		}

		internal RefAtom ResolveRef(Atom atom)
		{
			RefAtom outRefAtom;
			// The resolved IndirectObject is disposed at once, because only the reference atom is
			// wanted; using tolerates a null result.
			using(ResolveObject(ref atom, out outRefAtom)) { }
			return outRefAtom; 
		}

		internal Atom Resolve(Atom atom)
		{
			RefAtom outRefAtom;
			// Returns the atom as rewritten by ResolveObject, and returns any non-RefAtom input
			// unchanged.
			using(ResolveObject(ref atom, out outRefAtom)) { }
			return atom; 
		}

		internal IndirectObject ResolveObject(Atom atom)
		{
			RefAtom outRefAtom;
			return ResolveObject(ref atom, out outRefAtom);
		}

		internal IndirectObject ResolveObject(ref Atom atom, out RefAtom outRefAtom)
		{
			// Atoms that are not references are not looked up, and both outputs are null.
			if (!(atom is RefAtom))
			{
				outRefAtom = null;
				return null;
			}

			IndirectObject io = null;
			NIndirectObject obj = new NIndirectObject();
			NAtom atomPtr = atom.mAtom;
			NAtom outRefPtr = new NAtom();
			// The finally block builds the outputs even when the native call throws, in which case
			// obj is still the empty handle and no wrapper is created.
			try
			{
				obj = XUtils.ResolveObject(this.mSoup, ref atomPtr, out outRefPtr);
				GC.KeepAlive(this);
				GC.KeepAlive(atom);
			}
			finally
			{
				// When the returned reference is the caller's own atom handle, the caller's
				// instance is reused instead of wrapping the handle again.
				outRefAtom = outRefPtr.IsNull ? null : (RefAtom)(outRefPtr == atom.mAtom ? atom : Atom.CreateFromIntPtr(outRefPtr));
				// The caller's atom is replaced only when resolution moved the pointer, and a null
				// pointer makes it null.
				if (atomPtr != atom.mAtom)
				{
					atom = atomPtr.IsNull ? null : Atom.CreateFromIntPtr(atomPtr);
				}
				if (!obj.IsNull)
				{
					io = IndirectObjectFactory.Create(obj, this);
				}
			}
			return io;
		}

		[Category("Settings"), Description("Adds an object to the Collection.")]
		public int Add(IndirectObject value) 
		{
			if (value != null && value.mObjects != null)
			{
				value = value.Clone();
			}
			NIndirectObject obj = value == null ? new NIndirectObject() : value.mIndirectObject;
			int ret = this.mSoup.Add(obj);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value != null)
			{
				value.mObjects = this;
			}
			return ret;
		}

		[Category("Settings"), Description("Removes all objects from the Collection.")]
		public void Clear() 
		{
			// Removes IDs 1 to Count-1 using the count read beforehand. Slot 0 is never removed,
			// and Remove's return value is not checked.
			int c = this.Count;
			for (int i = 1; i < c; i++)
			{
				this.mSoup.Remove(i);
			}
			GC.KeepAlive(this);
		}

		[Category("Settings"), Description("Determines whether the Collection contains a specific object.")]
		public bool Contains(IndirectObject value) 
		{
			bool ret = this.mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return ret;
		}

		[Category("Settings"), Description("Determines the index of a specific object.")]
		public int IndexOf(IndirectObject value) 
		{
			// Returns the object's ID instead of a list position, because indexes in this
			// collection are object IDs.
			return (this.Contains(value) ? value.ID : -1);
		}

		[Category("Settings"), Description("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index, IndirectObject value) 
		{
			// Positions are object IDs assigned by the soup, so objects cannot be inserted at a
			// chosen place.
			throw new NotSupportedException();
		}

		[Category("Settings"), Description("Removes an object from the Collection.")]
		public bool Remove(IndirectObject value) 
		{
			if (!this.Contains(value))
			{
				return false;
			}
			// Removal is by the object's ID, which IndexOf also reports.
			this.RemoveAt(value.ID);
			return true;
		}

		[Category("Settings"), Description("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) 
		{
			// mSoup.Remove returns an index, and any value other than the requested one is
			// reported as an out-of-range index.
			int res = this.mSoup.Remove(index);
			GC.KeepAlive(this);
			if (res != index)
			{
				throw new ArgumentOutOfRangeException("index");
			}
		}

		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<IndirectObject> GetEnumerator() 
		{
			return new IndirectObjectEnumerator(this);
		}

		[Category("Settings"), Description("The Catalog for the document.")]
		public Catalog Catalog
		{
			get
			{
				// Returns null without an owning Doc, or when the Root object is not a Catalog.
				return this.mDoc == null ? null : this[this.mDoc.Root] as Catalog;
			}
		}

		[Category("Settings"), Description("The Trailer or XRef for the document.")]
		public StreamObject Trailer
		{
			get
			{
				// The as cast yields null when the trailer object is not a StreamObject.
				return XUtils.GetTrailer<ObjMap, IndirectObject, ObjectSoup>(this.mItems.GetMap(), this.mItems, this, this.mSoup, null) as StreamObject;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<IndirectObject>.IsReadOnly
		{
			get { return false; }
		}

		void ICollection<IndirectObject>.Add(IndirectObject value) 
		{
			Add(value);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize 
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly 
		{
			get { return false; }
		}
		
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (IndirectObject)value; }
		}

		int IList.Add(object value) 
		{
			return Add((IndirectObject)value);
		}

		bool IList.Contains(object value) 
		{
			// Values of other types return false (or -1 in IndexOf) without a lookup, and null is
			// passed through to the typed overload.
			return (value == null || value is IndirectObject) ? this.Contains((IndirectObject)value) : false;
		}
		
		int IList.IndexOf(object value) 
		{
			return (value == null || value is IndirectObject) ? this.IndexOf((IndirectObject)value) : -1;
		}
		
		void IList.Insert(int index, object value) 
		{
			Insert(index, (IndirectObject)value);
		}

		void IList.Remove(object value) 
		{
			// Values of other types are ignored without an error.
			if (value == null || value is IndirectObject)
			{
				Remove((IndirectObject)value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized 
		{
			get { return false; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot 
		{
			// SyncRoot is the owning Doc, which is null when there is no owner or after Dispose.
			get { return mDoc; }
		}

		void ICollection.CopyTo(Array array, int index) 
		{
			int c = this.mSoup.Count;
			GC.KeepAlive(this);
			for (int i = 0; i < c; i++)
			{
				array.SetValue(this[i], index);
				index++;
			}
		}

		IEnumerator IEnumerable.GetEnumerator() 
		{
			return this.GetEnumerator();
		}

		/// <internalonly />
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Doc Doc
		{
			get { return this.mDoc; }
		}

		[NonSerialized, DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal NSoup mSoup;
		[NonSerialized, DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Doc mDoc;
		[NonSerialized, DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObjMap mItems;

		/// <summary>
		/// A struct wrapper around the cache dictionary that lets XUtils generic helpers reach it.
		/// A default instance has a null dictionary.
		/// </summary>
		private struct ObjMap : XUtils.ObjMap<IndirectObject, ObjectSoup>
		{
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			public readonly Dictionary<int, IndirectObject> items;
			public ObjMap(Dictionary<int, IndirectObject> a)
			{
				items = a; 
			}
		}

		// These are non-atomic
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<int, WeakReference> eOfs;
		/// <summary>
		/// The next ID to try. It only ever increases and wraps around through int overflow.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int eofLastFree;
		/// <summary>
		/// Tries IDs from eofLastFree upward. A taken ID whose weak target has died is reused by
		/// retargeting the existing WeakReference. Example: eofLastFree is 5 and slot 5 holds a
		/// dead reference, so the Eof gets ID 5 and eofLastFree becomes 6. OverflowException is
		/// thrown only after the counter has cycled back to where it started.
		/// </summary>
		private int eofIdRegister(Eof eof)
		{
			if (eOfs == null)
				eOfs = new Dictionary<int, WeakReference>();
			int id;
			var start = eofLastFree;
			id = eofLastFree++;
			for (var newWR = new WeakReference(eof); !eOfs.TryAdd(id, newWR); id = eofLastFree++)
			{
				var oldWR = eOfs[id];
				if (oldWR.Target == null)
				{
					// recycling
					oldWR.Target = eof;
					// The new WeakReference is discarded because the old one was reused.
					newWR.Target = null;
					return id;
				}
				if (eofLastFree == start)
					throw new OverflowException();
			}
			return id;
		}
		/// <summary>
		/// The entry is removed only while it still points at this Eof. A dead entry is pruned but
		/// still returns false, and an entry held by another live Eof is left alone. This relies on
		/// eOfs existing, which the registration in Load ensures.
		/// </summary>
		private bool eofIdUnregister(int id, Eof eof)
		{
			if (!eOfs.TryGetValue(id, out var wr))
				return false;
			var r = wr.Target;
			if (r == eof)
			{
				// recycling
				wr.Target = null;
				return eOfs.Remove(id);
			}
			if (r == null)
				eOfs.Remove(id);
			return false;
		}

		/// <summary>
		/// Grants access to "last EOFs" in the document.
		/// </summary>
		public sealed partial class Eof : IDisposable
		{
			// non-atomic fields
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Eof.Objects eofs;
			/// <summary>
			/// The ID from eofIdRegister, which is needed to unregister this Eof.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private int eofId;
			/// <summary>
			/// 0 while unloaded, positive once loaded, and -1 after Dispose; the getters use -1 as
			/// the disposed marker.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long atPos;
			/// <summary>
			/// 0 means not yet known, and StartXRef then fetches it lazily.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long startXRef;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long prevXRef;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XRef xRef;

			public Eof()
			{}

			/// <summary>
			/// Refuses a second Load while loaded, but an Eof that has been disposed can be loaded
			/// again.
			/// </summary>
			public void Load(ObjectSoup soup)
			{
				if (soup == null)
					throw new ArgumentNullException(nameof(soup));
				if (this.eofs != null)
					throw new InvalidOperationException("Load/Dispose");
				// startXRef is set to -2 before the call, and the call's result must equal -2 or
				// the load is rejected.
				this.startXRef = -2;
				if (soup.mSoup.GetRevisions(ref this.atPos, ref this.startXRef, ref this.prevXRef) != -2)
				{
					throw WebAlvetor.ABCpdf14.PDFException.Create("Failed to decode EOF discovery: revisions number mismatch.");
				}
				GC.KeepAlive(soup);
				if (this.atPos <= 0)
				{
					// On failure atPos is reset to 0, so the Eof counts as unloaded rather than
					// disposed.
					this.atPos = 0;
					throw WebAlvetor.ABCpdf14.PDFException.Create("EOF position provided by soup is invalid.");
				}
				// Registration happens last, so a Load that throws leaves nothing registered in
				// the soup.
				this.eofs = new Objects(soup);
				this.eofId = soup.eofIdRegister(this);
			}

			public void Dispose()
			{
				this.Dispose(true);
			}

			/// <summary>
			/// The soup's own Dispose passes false because it is already clearing the table. A
			/// second call does nothing, because eofs is null by then.
			/// </summary>
			internal void Dispose(bool removeFromSoup)
			{
				if (eofs != null)
				{
					this.xRef = null;
					if (removeFromSoup)
						eofs.Soup.eofIdUnregister(eofId, this);
					this.eofs.Dispose(true);
					this.startXRef = 0;
					this.prevXRef = 0;
					this.atPos = -1;
					this.eofs = null;
				}
			}

			public bool IsLoaded => eofs != null;

			public long Position
			{
				get {
					// A never-loaded Eof returns 0, and only a disposed one throws.
					if (this.eofs == null && this.atPos < 0)
						throw new ObjectDisposedException(GetType().Name);
					return this.atPos;
				}
			}

			public long StartXRef
			{
				get {
					// An unloaded Eof with atPos 0 returns 0 here instead of querying the soup.
					if (this.startXRef == 0)
					{
						if (this.eofs == null)
						{
							if (this.atPos < 0)
								throw new ObjectDisposedException(GetType().Name);
						}
						else
						{
							string err = null;
							// Asks the soup to locate the startxref value from the EOF position.
							// An error string or a zero result is raised as a PDFException.
							this.startXRef = this.eofs.Soup.mSoup.GetXREFPosFromEOF(atPos, out err);
							GC.KeepAlive(this.eofs.Soup);
							if (err != null)
							{
								throw WebAlvetor.ABCpdf14.PDFException.Create(err);
							}
							if (this.startXRef == 0)
							{
								throw WebAlvetor.ABCpdf14.PDFException.Create("This document does not appear to contain an XREF.");
							}
						}
					}
					return this.startXRef;
				}
			}

			public XRef XRef
			{
				get 
				{
					if (this.xRef == null)
					{
						// prevXRef takes precedence over StartXRef. If both are 0 the result stays
						// null and is looked up again on the next call.
						long a = prevXRef != 0 ? prevXRef : StartXRef;
						if (a != 0)
							xRef = eofs.GetXRef(a, XRefRef.StartXRef);
					}
					return this.xRef;
				}
			}

			internal sealed partial class Objects
			{
				public readonly ObjectSoup Soup;
				/// <summary>
				/// Passed into each GetXREFFromPos call and replaced by its result, so reader state
				/// carries over between lookups.
				/// </summary>
				public NSoup.NXRefReader XRefReader;
				/// <summary>
				/// Sections are keyed by file position. A null value marks a position that has been
				/// seen but produced no section.
				/// </summary>
				public SortedList<long, XRef> XRefMap;

				public Objects(ObjectSoup soup)
				{
					this.Soup = soup;
				}

				~Objects()
				{
					Dispose(false);
				}

				public XRef GetXRef(long pos, XRefRef srcRef)
				{
					if (this.XRefMap == null)
						XRefMap = new SortedList<long, XRef>();
					XRef xref;
					// On a cache hit, a section first reached as TableXRefStm is relabelled with
					// the newer source. This clears its cached Prev offset through the SrcRef
					// setter.
					if (XRefMap.TryGetValue(pos, out xref))
					{
						if (xref != null && xref.SrcRef == XRefRef.TableXRefStm && srcRef != XRefRef.TableXRefStm)
							xref.SrcRef = srcRef;
					}
					else
					{
						long prevXRefPos = 0;
						string err = null;
						long contentPos = 0, contentEnd = 0, trailerPos = 0, xrefStmPos = 0;
						NIndirectObject trailerObj;
						// The source kind is mapped to the mode numbers 2, 6 or 0 expected by the
						// native reader.
						this.XRefReader = this.Soup.mSoup.GetXREFFromPos(
							this.XRefReader,
							srcRef == XRefRef.TableXRefStm ? 2 : srcRef == XRefRef.StreamPurePrev ? 6 : 0,
							pos, out trailerObj, ref prevXRefPos, ref contentPos, ref contentEnd, ref trailerPos, ref xrefStmPos, out err);
						GC.KeepAlive(this.Soup);
						GC.KeepAlive(this);
						if (err != null)
						{
							throw WebAlvetor.ABCpdf14.PDFException.Create(err);
						}
						if (trailerObj.IsNull)
						{
							// If prevXRefPos is already cached, TryGetValue leaves that cached
							// section in xref, so it is returned and stored under pos as well.
							// Otherwise a null placeholder is added.
							if (prevXRefPos != pos && prevXRefPos != 0 && !XRefMap.TryGetValue(prevXRefPos, out xref))
								XRefMap.Add(prevXRefPos, null);
						}
						else
						{
							var trailer = IndirectObjectFactory.Create(trailerObj, this.Soup);
							var stream = trailer as StreamObject;
							// A trailer that is not a stream is disposed, and null is cached for
							// this position.
							if (stream == null)
								trailer.Dispose();
							else
								xref = new XRef(this, srcRef, stream, prevXRefPos != 0 ? prevXRefPos : pos, contentPos, contentEnd, trailerPos, xrefStmPos);

							// Example: a request for 1000 that reports prevXRefPos 1200 produces
							// an XRef with Position 1200, cached under both 1000 and 1200.
							if (prevXRefPos != pos && prevXRefPos != 0)
								XRefMap[prevXRefPos] = xref;
						}
						XRefMap.Add(pos, xref);
					}
					return xref;
				}
			}
		}

		public enum XRefType
		{
			Table, Stream, Hybrid
		}

		public sealed class XRef
		{
			// non-atomic fields
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private Eof.Objects eof;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			internal XRefRef SrcRef
			{
				get { return srcRef; }
				set 
				{
					// Changing to or from TableXRefStm clears uPrev, because Prev uses 0 for that
					// kind and reads the trailer's Prev entry for the others.
					if ((srcRef == XRefRef.TableXRefStm) != (value == XRefRef.TableXRefStm))
						uPrev = null;
					srcRef = value;
				}
			}
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XRefRef srcRef;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private StreamObject obj;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long pos;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long contentPos;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long contentEnd;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long trailerAtomPos;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long xrefStmPos;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private DictAtom dict;
			/// <summary>
			/// The cached Prev offset, where null means it has not been computed yet.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private long? uPrev;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XRef refPrev;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)]
			private XRef refXRefStm;

			internal XRef(Eof.Objects objs, XRefRef srcRef, StreamObject obj, long pos, long contentPos, long contentEnd, long trailerAtomPos, long xrefStmPos)
			{
				this.eof = objs;
				this.srcRef = srcRef;
				this.obj = obj;
				this.pos = pos;
				this.contentPos = contentPos;
				this.contentEnd = contentEnd;
				this.trailerAtomPos = trailerAtomPos;
				this.xrefStmPos = xrefStmPos;
			}

			/// <summary>
			/// A null eof marks the section as disposed, and every getter checks it. Linked
			/// sections are only dropped, because they live in the shared XRefMap.
			/// </summary>
			internal void Dispose()
			{
				if (eof != null)
				{
					if (dict != null)
					{
						dict.Dispose();
						dict = null;
					}
					if (obj != null)
					{
						obj.Dispose();
						obj = null;
					}
					refPrev = null;
					refXRefStm = null;
					eof = null;
				}
			}

			/// <summary>
			/// Example: contentPos 500 with xrefStmPos 0 gives Table, and contentPos 0 gives
			/// Stream.
			/// </summary>
			public XRefType Type => xrefStmPos > 0 ? XRefType.Hybrid : (contentPos == 0 ? XRefType.Stream : XRefType.Table);

			public long Position => this.pos;

			public DictAtom Trailer
			{
				get
				{
					if (this.dict == null)
					{
						if (this.eof == null)
							throw new ObjectDisposedException(this.GetType().Name);
						// Cached after the first read, so later calls reuse the same DictAtom
						// until Dispose.
						this.dict = (DictAtom)this.obj.Atom;
					}
					return this.dict;
				}
			}

			public StreamObject Stream
			{
				get
				{
					if (this.eof == null)
						throw new ObjectDisposedException(this.GetType().Name);
					// Table and Hybrid sections have no cross-reference stream to return, so they
					// get null.
					return this.Type == XRefType.Stream ? this.obj : null;
				}
			}

			public byte[] GetSubsectionsAsBytes()
			{
				if (this.eof == null)
					throw new ObjectDisposedException(this.GetType().Name);
				// Stream sections have no table content range, and a reversed range also gives
				// null. Example: contentPos 100 and contentEnd 160 read 60 bytes.
				if (contentPos == 0 || contentPos > contentEnd)
					return null;
				var data = eof.Soup.mSoup.GetUnderlyingStreamDataAsBytes(contentPos, contentEnd - contentPos);
				GC.KeepAlive(eof.Soup);
				return data;
			}

			public string GetSubsectionsAsString()
			{
				if (this.eof == null)
					throw new ObjectDisposedException(this.GetType().Name);
				if (contentPos == 0 || contentPos > contentEnd)
					return null;
				long l = contentEnd - contentPos;
				// The native string read takes an int length, so ranges above int.MaxValue are
				// refused.
				if (l > int.MaxValue)
					throw new OverflowException("Actual EOF section is too long: " + l.ToString(NumberFormatInfo.InvariantInfo));
				var data = eof.Soup.mSoup.GetUnderlyingStreamDataAsString(contentPos, (int)l);
				GC.KeepAlive(eof.Soup);
				return data;
			}

			public XRef Prev
			{
				get 
				{
					if (refPrev == null)
					{
						if (this.eof == null)
							throw new ObjectDisposedException(this.GetType().Name);
						// The offset is computed once. A TableXRefStm section gets 0 so no Prev is
						// followed, while other kinds read Prev from the trailer; table and hybrid
						// sections link as TablePrev and pure streams as StreamPurePrev.
						long a = uPrev ?? (uPrev = srcRef == XRefRef.TableXRefStm ? 0 : obj.GetInfoInt64("Prev")).Value;
						if (a > 0)
							refPrev = eof.GetXRef(a, xrefStmPos > 0 || contentPos != 0 ? XRefRef.TablePrev : XRefRef.StreamPurePrev);
					}
					return this.refPrev;
				}
			}

			public XRef XRefStm
			{
				get
				{
					if (refXRefStm == null)
					{
						if (this.eof == null)
							throw new ObjectDisposedException(this.GetType().Name);
						// Only hybrid sections have an xrefStmPos, so other section types return
						// null.
						if (xrefStmPos > 0)
							refXRefStm = eof.GetXRef(this.xrefStmPos, XRefRef.TableXRefStm);
					}
					return this.refXRefStm;
				}
			}

			public override string ToString()
			{
				if (this.eof == null)
					throw new ObjectDisposedException(this.GetType().Name);
				if (Type == XRefType.Stream)
				{
					return obj.ToString();
				}
				else
				{
					string t = string.Empty;
					// Returns the raw table text from pos up to the trailer dictionary, followed
					// by the dictionary text. When pos is not below trailerAtomPos, only the
					// dictionary text is returned.
					if (pos < trailerAtomPos)
					{
						long l = trailerAtomPos - pos;
						if (l > int.MaxValue)
							throw new OverflowException("Actual EOF section is too long: " + l.ToString(NumberFormatInfo.InvariantInfo));
						t = eof.Soup.mSoup.GetUnderlyingStreamDataAsString(pos, (int)l);
						GC.KeepAlive(this.eof.Soup);
					}
					return t + Trailer.ToString();
				}
			}

		}

		/// <summary>
		/// Records how a section was reached. GetXRef uses it to pick the reader mode, and Prev
		/// uses it to decide whether a Prev entry is followed.
		/// </summary>
		internal enum XRefRef
		{
			StartXRef = 0,
			TablePrev = 1,
			StreamPurePrev = 2,
			TableXRefStm = 3
		}

	}
}
