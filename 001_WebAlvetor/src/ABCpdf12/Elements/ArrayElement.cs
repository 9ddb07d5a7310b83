using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Operations;
using WebAlvetor.ABCpdf12.Operations.Blocks;
using WebAlvetor.ABCpdf12.Operations.Canvas;

namespace WebAlvetor.ABCpdf12.Elements
{
	/// <summary>
	/// A typed, editable list view over a PDF array atom. Elements are wrapped as T on demand and
	/// cached by atom.
	/// </summary>
	[Serializable]
	[DebuggerTypeProxy(typeof(ArrayElementDebugView<>))]
	[DebuggerDisplay("{DebugValue,nq}")]
	public sealed class ArrayElement<T> : Element, IList<T>, IList where T : Element, new()
	{
		public ArrayElement()
		{
		}

		/// <summary>
		/// Throws if the atom is not an ArrayAtom.
		/// </summary>
		public ArrayElement(Atom atom, IndirectObject host) : this()
		{
			// The routine Assign validate the atom type. This helps to
			// validate the input. If the atom type is incorrect, an
			// exception will be thrown.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Resources.Q(1));
			}
		}

		public ArrayElement(IndirectObject obj) : this()
		{
			// The routine Assign validate the atom type. This helps to
			// validate the input. If the atom type is incorrect, an
			// exception will be thrown.
			if (!Assign(obj))
			{
				throw new ArgumentException(Resources.Q(2));
			}
		}

		/// <summary>
		/// Default leaves Indirect unchanged. Only Indirect and Direct override it.
		/// </summary>
		public ArrayElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}

		protected override void Create(IndirectObject host)
		{
			Assign(new ArrayAtom(), host);
		}

		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Assign fails unless the base accepts the atom and the result is an ArrayAtom. The
			// constructors rely on this to reject other atom types.
			return base.Assign(atom, host) && Atom is ArrayAtom;
		}

		internal Element.Factory ElementFactory { get; set; }

		public Type ElementType { get { return typeof(T); } }

		public bool ElementsIndirect { get; set; }

		public bool Nullable { get; set; }

		internal DictUpdate DictUpdate { get; set; }

		string DebugValue 
		{ 
			get
			{
				var elementType = ElementType.ToString();
				// This trims the namespace from the type name. For example, "A.B.RectangleElement"
				// becomes "RectangleElement".
				var end = elementType.LastIndexOf('.');
				if (end >= 0)
				{
					elementType = elementType.Substring(end + 1);
				}
				return Resources.Q(3) + elementType + Resources.Q(4) + Count.ToString() + Resources.Q(8); 
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		Dictionary<Atom, T> _cache = new Dictionary<Atom, T>();

		T ElementFromAtom(Atom atom, int index)
		{
			if (atom == null)
			{
				return null;
			}

			T value = null;
			// The cache is keyed by atom, so a slot that holds the same atom as another slot
			// returns the same wrapper. A failed build is cached as null, which a later read
			// treats as a miss and rebuilds.
			_cache.TryGetValue(atom, out value);
			if (value != null)
			{
				// The object has already been accessed and created
				return value;
			}

			value = Element.FromAtom<T>(ElementFactory, atom, this.Host, index);
			if (value == null && ValidationContext != null)
			{
				// There is a issue. The attemp to create the object failed.
				if (!Nullable || (Host.Resolve(atom) as NullAtom) == null)
				{
					ValidationContext.Start(index);
					ValidationContext.ReportIncorrectItemType(typeof(T).Name, null, atom);
				}
			}
			// This stores the wrapper before the indirect check, so an element that fails that
			// check is still cached. A later read of the same atom returns it without throwing.
			_cache[atom] = value;

			// When ElementsIndirect is set, each element that builds must be stored by reference.
			// A direct atom throws, even though the value was built.
			if (value != null && ElementsIndirect && !(atom is RefAtom)) {
				throw new System.ArgumentException(ElementType.Name + Resources.Q(6), Resources.Q(5));
			}

			return value;
		}

		T GetItem(int index)
		{
			return ElementFromAtom(ArrayAtom[index], index);
		}

		void SetItem(int index, T value)
		{
			// A null item may be stored only when Nullable is set. Otherwise this throws before
			// the array is touched.
			if (value == null && !Nullable)
			{
				throw new NullReferenceException();
			}

			// RefOrAtom is what gets stored, so the array keeps a reference or the direct atom
			// rather than the wrapper. A null value is written as a null slot.
			Atom newAtom = value != null 
				? value.RefOrAtom 
				: null;
			ArrayAtom[index] = newAtom;
			// Every change to the array goes through DictUpdate.Commit. This lets the owner that
			// tracks this array record the change.
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		int IndexOfEx(T value)
		{
			Atom atom = value != null ? value.RefOrAtom : null;
			// Matching is by stored atom, not by wrapper identity. Two wrappers over the same atom
			// compare as equal here.
			int index = ArrayAtom.IndexOf(atom);
			return index;
		}

		void InsertItem(int index, T value)
		{
			if (value == null && !Nullable)
			{
				throw new NullReferenceException();
			}

			var atom = value != null 
				? value.RefOrAtom 
				: null;
			ArrayAtom.Insert(index, atom);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		void RemoveItemAt(int index)
		{
			ArrayAtom.RemoveAt(index);
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		void ClearInternal()
		{
			ArrayAtom.Clear();
			DictUpdate = DictUpdate.Commit(DictUpdate);
		}

		int GetCount()
		{
			return ArrayAtom.Count;
		}

		#region IList<T> implementations

		public T this[int index] { get { return GetItem(index); } set { SetItem(index, value); } }
		public int IndexOf(T value) { return IndexOfEx(value); }
		public void Insert(int index, T value) { InsertItem(index, value); }
		public void RemoveAt(int index) { RemoveItemAt(index); }

		#endregion

		#region Global IList implementations

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize => false;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly => false;

		object IList.this[int index] { get { return GetItem(index); } set { SetItem(index, (T)value); } }

		/// <summary>
		/// Add appends at the current count. For example, on a list of 3 items the new item goes to
		/// index 3 and 3 is returned.
		/// </summary>
		int IList.Add(object obj)
		{
			int index = this.Count;
			Insert(index, (T)obj);
			return index;
		}

		void IList.Clear()
		{
			ClearInternal();
		}

		bool IList.Contains(object obj)
		{
			var idx = IndexOfEx((T)obj);
			return idx >= 0;
		}

		int IList.IndexOf(object obj)
		{
			return IndexOfEx((T)obj);
		}

		void IList.Insert(int index, object obj)
		{
			InsertItem(index, (T)obj);
		}

		void IList.Remove(object obj)
		{
			// When the value appears more than once, only the first match is removed.
			int index = IndexOfEx((T)obj);
			if (index >= 0)
			{
				RemoveItemAt(index);
			}
		}

		void IList.RemoveAt(int index)
		{
			RemoveItemAt(index);
		}

		#endregion

		#region ICollection<T> Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public int Count { get { return GetCount(); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public bool IsReadOnly { get { return false; } }

		public void Add(T value)
		{
			Insert(Count, value);
		}

		public void Clear()
		{
			ClearInternal();
		}

		public bool Contains(T value)
		{
			var idx = IndexOfEx(value);
			return idx >= 0;
		}

		/// <summary>
		/// Elements are built through GetItem, so copying fills the cache for every slot. The
		/// caller's array must have room for Count items from the given index.
		/// </summary>
		public void CopyTo(T[] array, int index)
		{
			int count = GetCount();

			for (int i = 0; i < count; i++)
			{
				array[index++] = GetItem(i);
			}
		}

		public bool Remove(T value)
		{
			int index = IndexOfEx(value);
			if (index >= 0)
			{
				RemoveItemAt(index);
			}
			return (index >= 0);
		}

		#endregion
		#region ICollection members (global)

		int ICollection.Count { get { return GetCount(); } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized { get { return false; } }

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot { get { return this; } }

		void ICollection.CopyTo(Array array, int index)
		{
			int count = GetCount();

			for (int i = 0; i < count; i++)
			{
				array.SetValue(GetItem(i), index++);
			}
		}

		#endregion


		#region IEnumerable<T> and IEnmerable interfaces

		public IEnumerator<T> GetEnumerator()
		{
			// Grab the count for speed and stability
			int count = GetCount();

			for (int i = 0; i < count; i++)
			{
				T value = GetItem(i);
				yield return value;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			int count = GetCount();

			for (int i = 0; i < count; i++)
			{
				yield return GetItem(i);
			}
		}
		#endregion
	}

	/// <summary>
	/// The attribute dictionary of a tagged-content artifact, holding its type, subtype and
	/// bounding box.
	/// </summary>
	public class ArtifactAttributesElement : AttributesElement
	{
		#region Cache

		/// <summary>
		/// Cached reference to BBox entry
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;

		#endregion
		#region Initialization

		public ArtifactAttributesElement()
		{
		}

		public ArtifactAttributesElement(Atom atom, IndirectObject host) : this()
		{
			// The routine Assign validate the atom type. This helps to
			// validate the input. If the atom type is incorrect, an
			// exception will be thrown.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Resources.Q(1));
			}
		}

		public ArtifactAttributesElement(IndirectObject obj) : this()
		{
			// The routine Assign validate the atom type. This helps to
			// validate the input. If the atom type is incorrect, an
			// exception will be thrown.
			if (!Assign(obj))
			{
				throw new ArgumentException(Resources.Q(2));
			}
		}

		public ArtifactAttributesElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			Create(relation.Host);
		}

		#endregion
		#region Clone

		/// <summary>
		///  Creates a deep copy of the current Element object.
		/// </summary>
		/// <returns>A deep copy of the current Element object</returns>
		/// <remarks>For most ABCpdf objects, this function returns an equal copy. The copy
		/// contains no external references to the original's
		/// internal data.</remarks>
		public override Object Clone()
		{
			return Element.Clone<ArtifactAttributesElement>(this, Indirect);
		}

		#endregion
		#region Enumerate entries

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]{
				Resources.Q(7)
			});
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			var version = base.GetEntryVersion(entry);
			// Entries known to the base class keep the base version. The entries added here all
			// require PDF 2.0.
			if (version != PDFVersion.None) return version;
			
			if (entry == Resources.Q(7))
			{
				version = PDFVersion.PDF20;
			}
			else if (entry == Resources.Q(141))
			{
				version = PDFVersion.PDF20;
			}
			else if (entry == Resources.Q(101))
			{
				version = PDFVersion.PDF20;
			}
			else if (entry == Resources.Q(176))
			{
				version = PDFVersion.PDF20;
			}
			return version;
		}

		#endregion
		#region Validation

		/// <summary>
		/// Recursively validate this object
		/// </summary>
		/// <param name="validation">Validation controller</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);

				// ValidationContext is set only for the duration of the checks and is cleared in
				// finally, even when an exception is thrown.
				ValidationContext = validation;

				validation.Start(Resources.Q(7));
				string entry = this.EntryO;
				// A missing required entry is reported here. The null check in the list below
				// keeps it from also being reported as an incorrect value.
				if (entry == null) 
				{ 
					validation.ReportMissingRequiredEntry(); 
				}
				if (entry != Resources.Q(9)
					&& entry != Resources.Q(10)
					&& entry != Resources.Q(11)
					&& entry != Resources.Q(12)
					&& entry != Resources.Q(13)
					&& entry != null) 
				{ 
					validation.ReportIncorrectEntryValue(entry); 
				}

				validation.Start(Resources.Q(141));
				string entry_Type = this.EntryType;
				if (entry_Type != Resources.Q(14)
					&& entry_Type != Resources.Q(15)
					&& entry_Type != Resources.Q(9)
					&& entry_Type != Resources.Q(16)
					&& entry_Type != Resources.Q(17)
					&& entry_Type != null) 
				{ 
					validation.ReportIncorrectEntryValue(entry_Type); 
				}

				validation.Start(Resources.Q(101));
				RectangleElement entryBBox = this.EntryBBox;
				if (entryBBox != null)
				{
					entryBBox.Validate(validation);
				}

				validation.Start(Resources.Q(176));
				string entry_Subtype = this.EntrySubtype;
				if (entry_Subtype != Resources.Q(18)
					&& entry_Subtype != null) 
				{ 
					validation.ReportIncorrectEntryValue(entry_Subtype); 
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		#region Semantic Accessors

		/// <summary>
		/// The _Type_ entry in an artifact attribute dictionary. Its value can be 
		/// _null_, or one of the artifact type names.
		/// </summary>
		public string EntryType { get { return GetName(Resources.Q(141)); } set { SetName(Resources.Q(141), value); } }

		/// <summary>
		/// The _BBox_ entry in an artifact attribute dictionary, retrieved
		/// from and stored into the current instance of the ArtifactAttributesElement class.
		/// </summary>
		public RectangleElement EntryBBox {
			get {
				if (mEntryBBox == null) mEntryBBox = this.GetElement<RectangleElement>(Resources.Q(101), false, null);
				return mEntryBBox;
			}
			set {
// The cache is replaced with whatever SetElement returns, which keeps later reads consistent with
// the stored entry.
mEntryBBox = this.SetElement<RectangleElement>(Resources.Q(101), false, null, value);
			}
		}

		/// <summary>
		/// The _Subtype_ entry in an artifact attribute dictionary. Its value can be 
		/// _null_, or one of the artifact subtype names.
		/// </summary>
		public string EntrySubtype { get { return GetName(Resources.Q(176)); } set { SetName(Resources.Q(176), value); } }

		#endregion
		#region Cache Management

		/// <summary>
		/// Clear the cached objects. This routine is used by CloneFromDifferentDoc to clean the cache
		/// when a DocCloneState class is used to control the reuse of cloned objects.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// The BBox wrapper must be dropped together with the base cache, or a later read could
			// return a wrapper over stale data.
			mEntryBBox = null;
		}

		#endregion
	}
}
