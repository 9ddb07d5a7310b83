/*
 * Presents the child fields of one form field as a list, backed by an array stored in that field's
 * dictionary, and also defines an annotation that embeds a file. Fields re-reads the array through
 * GetKids on every call. It creates the array through GetOrCreateKids only when Insert finds none.
 * Each referenced object is wrapped in a Field that is cached by object ID in mEntries. mNames
 * maps partial names to indexes as a hint, checked on use and rebuilt from the array when wrong.
 * FieldEnumerator walks the list by index and throws if the count changes during the walk.
 */
namespace WebAlvetor.ABCpdf14.Objects
{
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf14.Atoms;
	using WebAlvetor.ABCpdf14.Elements;
	using System.Runtime.InteropServices;
	using System.Diagnostics;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System;

	internal sealed class FieldEnumerator: IEnumerator<Field>
	{
		#region private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Fields mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mIndex;
		/// <summary>
		/// Count taken when the enumerator is created. MoveNext compares it with the live Count, so
		/// any add or remove during the walk is detected. A change that keeps the count, such as
		/// setting by index, passes the check.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Field mCurrent;
		#endregion
		public FieldEnumerator(Fields col)
		{
			mCollection = col;
			// An index of -1 means the enumerator sits before the first element, so Current throws
			// until MoveNext has returned true.
			mIndex = -1;
			mCount = mCollection.Count;
			mCurrent = null;
		}

		#region IEnumerator<Field> Members
		void IDisposable.Dispose()
		{
		}
		public Field Current
		{
			get
			{
				// Current also throws after MoveNext has returned false, because mIndex is then at
				// or past mCount.
				if (mIndex < 0 ||  mIndex >= mCount)
					throw new InvalidOperationException();
				return mCurrent;
			}
		}
		#endregion
		#region IEnumerator Members

		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}

		public bool MoveNext()
		{
			++mIndex;
			mCurrent = null;
			// Reading Count calls GetKids, so every step re-reads the live array to compare
			// lengths.
			if (mCount != mCollection.Count)
				throw new InvalidOperationException(am.bkj(1513013315));
			if (mIndex < 0 ||  mIndex >= mCount)
				return false;
			// The indexer resolves the reference again and can yield null when it does not resolve
			// to an object.
			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset()
		{
			// mCount is not refreshed, so after a change in length the next MoveNext still throws.
			mIndex = -1;
			mCurrent = null;
		}

		#endregion
	}

	/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields"]/Class/*'/>
	[Guid("7BB1C415-DA15-472B-97B1-696A0EA7334B")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IFields))]
	[ProgId("ABCpdf14.XFields")]
	[Category("Component")]
	[Description("A collection of Fields")]
	public class Fields: IFields,IList<Field>,IList
	{
		#region private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Field mField;
		/// <summary>
		/// When true, every mutator below throws NotSupportedException.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal bool mReadOnly;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<int, Field> mEntries = new Dictionary<int, Field>();
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal Dictionary<string, int> mNames = new Dictionary<string, int>();
		#endregion
		internal Fields(Field field)
		{
			// Rejecting a null owner here lets every later member use mField without checks.
			if (field == null)
				throw new NullReferenceException();
			mField = field;
		}
		#region IField Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IComFactory IFields.ComFactory
		{
			get { return ComFactory.Instance; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		IField IFields.this[object key]
		{
			get
			{
				// Any key that is not a string goes through Convert.ToInt32, which rounds to
				// nearest, so a double 2.6 selects index 3.
				if (key is string)
					return this[(string)key];
				return this[Convert.ToInt32(key)];
			}
		}
		IEnumerator IFields.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion
		[Category("Settings")]
		[Description("Whether this is the root element of the Fields tree.")]
		public bool IsRoot
		{
			get
			{
				// The entry tested here is the one GetKids and GetOrCreateKids treat as a separate
				// holder for the kids array, so a root keeps its kids there.
				return Atom.GetItem(mField.Atom,am.bkj(1512990822)) != null;
			}
		}
		private ArrayAtom GetKids()
		{
			// A field with ID zero has no indirect object, so it has no children, and IsReadOnly
			// reports true for it.
			if (mField.ID == 0)
				return null;
			ArrayAtom array;
            Atom kidsAtom;
            DictAtom fieldElement = (DictAtom)mField.Atom;
            kidsAtom = mField.Resolve(fieldElement[am.bkj(1512990822)]);
            string key = kidsAtom != null? am.bkj(1513011008):am.bkj(1512965796);
            // With the holder present, the array is read from the holder under one key. Otherwise
            // it is read from the field's own dictionary under the other key.
            Atom parent = (kidsAtom != null)? kidsAtom: fieldElement;
			Atom atom = Atom.GetItem(parent,key);
			array = mField.Resolve(atom) as ArrayAtom;
            // An empty array reached through a reference is replaced with a new direct array in
            // the parent, so later inserts change an array stored in the parent itself.
            if (array!=null && array.Count==0 && atom is RefAtom) {
				array = new ArrayAtom();  
				Atom.SetItem(parent,key,array);
            }
			return array;
		}
		private ArrayAtom GetOrCreateKids()
		{
			if (mField.ID == 0)
				return null;
			DictAtom fieldElement = (DictAtom)mField.Atom;
			// A field whose type name matches this value, or that already has that dictionary,
			// keeps its children in a separate dictionary stored under the first key, and that
			// dictionary is created here if absent. Any other field keeps its kids array directly
			// on its own dictionary, as GetKids reads it.
			bool terminalField = Atom.GetName(mField.Resolve(Atom.GetItem(fieldElement,am.bkj(1512978064))))==am.bkj(1512991152)
				|| mField.Resolve(Atom.GetItem(fieldElement,am.bkj(1512990822))) != null;
			if (terminalField) {
				// An existing entry that does not resolve to a dictionary is overwritten by a new
				// empty one.
				DictAtom kidsAtom = mField.Resolve(Atom.GetItem(fieldElement,am.bkj(1512990822))) as DictAtom;
				if (kidsAtom == null) {
					kidsAtom = new DictAtom();
					fieldElement[am.bkj(1512990822)] = kidsAtom;
				}
				fieldElement = kidsAtom;
			}
			// The key choice mirrors GetKids, so the array created here is the one later reads
			// find.
			string key = terminalField? am.bkj(1513011008):am.bkj(1512965796);
			ArrayAtom array = mField.Resolve(Atom.GetItem(fieldElement, key)) as ArrayAtom;
			// A value under the key that is not an array is overwritten as well.
			if (array == null) {
				array = new ArrayAtom();
				fieldElement[key] = array;
			}
			return array;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Count"]/Member/*'/>
		[Category("Settings")]
		[Description("The number of Fields in the collection.")]
		public int Count
		{
			get
			{
				// Gives 0 when the field has no kids array, including when its ID is zero.
				ArrayAtom array = GetKids();
				if (array == null)
					return 0;
				return array.Count;
			}
		}
		internal Field[] Items
		{
			get
			{
				// Sized from one read of the array and filled from another, so both reads must
				// agree.
				Field[] array = new Field[Count];
				CopyTo(array, 0);
				return array;
			}
		}
		internal List<string> Names 
		{
			get
			{
				List<string> names = new List<string>();
				// Each child must resolve, because a null entry from GetField would throw when its
				// PartialName is read.
				foreach (Field @field in this)
					names.Add(@field.PartialName);
				return names;
			}
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_CopyTo"]/Member/*'/>
		[Category("Settings")]
		[Description("Copies the Fields into an array.")]
		public void CopyTo(Field[] array, int index)
		{
			ArrayAtom atoms = GetKids();
			if (atoms == null)
				return;
			// The target must have room for every kid starting at index. For example, three kids
			// copied at index 2 fill slots 2 to 4. Unresolved kids are stored as null.
			for (int i = atoms.Count, ii = 0; ii < i; ii++)
			{
				array.SetValue(GetField(ii,atoms),index);
				index++;
			}
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Index"]/Member/*'/>
		[Category("Settings")]
		[Description("Gets or sets the Field at the specified index.")]
		public Field this[int index]
		{
			get
			{
				ArrayAtom atoms = GetKids();
				// A missing array counts as out of range, so any index throws.
				if (atoms == null || index < 0 || index >= atoms.Count)
					throw new ArgumentOutOfRangeException(am.bkj(1512676399));
				return GetField(index,atoms);
			}
			set
			{
				if (mReadOnly)
					throw new NotSupportedException();
				ArrayAtom atoms = GetKids();
				if (atoms == null || index < 0 || index >= atoms.Count)
					throw new ArgumentOutOfRangeException(am.bkj(1512676410));
				// Setting by index is a remove followed by an insert at the same slot. The old
				// field's parent link is left as it was. If the insert is refused, the old field is
				// put back in its slot.
				Atom old = atoms[index];
				RemoveAt(index);
				try
				{
					Insert(index,value);
				}
				catch
				{
					atoms.Insert(index,old);
					throw;
				}
			}
		}
		private Field GetField(int i,ArrayAtom array)
		{
			// Returns null when the array entry does not resolve to an indirect object.
			IndirectObject fieldIO = mField.ResolveObj(array[i]);
			if (fieldIO == null)
				return null;
			Field field = null;
			if (mEntries.TryGetValue(fieldIO.ID,out field))
				return field;
			// A new wrapper is made only on a cache miss and then stored, so later calls return
			// this instance.
			field = Field.Create(fieldIO.ID,mField.Soup);
			mEntries[field.ID] = field;
			return field;
		}
		private Field GetField(string name,ArrayAtom array)
		{
			int index = -1;
			if (mNames.TryGetValue(name,out index))
			{
				// Fast path. The cached index is used only if it is still in range and the child
				// there still has the requested name.
				Field field = index < Count? GetField(index,array): null;
				if (field != null && field.PartialName == name)
					return field;
			}
			// Rescan from scratch. With duplicate partial names the highest index wins, because
			// later kids overwrite earlier entries. For example, if "a" was cached at 2 but now
			// sits at 0, the check fails and this rescan maps "a" to 0.
			mNames.Clear();
			for (int i = array.Count,ii = 0; ii < i; ii++)
			{
				Field field = GetField(ii,array);
				if (field != null)
					mNames[field.PartialName] = ii;
			}
			if (mNames.TryGetValue(name,out index))
				return GetField(index,array);
			return null;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Name"]/Member/*'/>
		[Category("Settings")]
		[Description("Gets or sets the Field of the specified name.")]
		public Field this[string name]
		{
			get
			{
				if (name == null)
					throw new ArgumentNullException(am.bkj(1512676401));
				ArrayAtom atoms = GetKids();
				// Unlike the integer indexer, a missing array gives null here instead of an
				// exception.
				if (atoms == null)
					return null;
				return GetField(name,atoms);
			}
			set
			{
				if (mReadOnly)
					throw new NotSupportedException();
				if (value == null)
					throw new ArgumentNullException();
				// The name is changed before Add runs, so it stays changed if Add throws. An
				// existing child with that name is not replaced, and the new child is appended
				// beside it.
				value.PartialName = name;
				Add(value);
			}
		}

		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Add"]/Member/*'/>
		[Category("Settings")]
		[Description("Add a Field to the end of the list.")]
		public int Add(Field value)
		{
			if (mReadOnly)
				throw new NotSupportedException();
			// The returned index is the count before the insert, which is the new child's slot.
			int count = Count;
			Insert(count, value);
			return count;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Clear"]/Member/*'/>
		[Category("Settings")]
		[Description("Removes all Fields.")]
		public void Clear()
		{
			if (mReadOnly)
				throw new NotSupportedException();
			ArrayAtom atoms = GetKids();
			// Empties the array in place. The removed children keep their parent entries and their
			// mEntries cache entries.
			if (atoms != null)
				atoms.Clear();
			mNames.Clear();
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Contains"]/Member/*'/>
		[Category("Settings")]
		[Description("Determines whether the list contains a specific Field.")]
		public bool Contains(Field value)
		{
			return IndexOf(value) >= 0;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_IndexOf"]/Member/*'/>
		[Category("Settings")]
		[Description("Determines the index of a specific Field.")]
		public int IndexOf(Field value)
		{
			if (value == null)
				throw new ArgumentNullException(am.bkj(1512676364));
			ArrayAtom atoms = GetKids();
			if (atoms != null)
			{
				// Linear scan using Field.Equals. It returns the first match, or -1 when there is
				// no array.
				for (int i = Count, ii = 0; ii < i; ii++)
				{
					Field field = GetField(ii,atoms);
					if (field != null && field.Equals(value))
						return ii;
				}
			}
			return -1;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Insert"]/Member/*'/>
		[Category("Settings")]
		[Description("Inserts a Field into the list at the specified position.")]
		public void Insert(int index, Field value)
		{
			if (mReadOnly)
				throw new NotSupportedException();
			// Checked before GetOrCreateKids, so a field without an object never gets an array
			// written.
			if (mField.ID == 0)
				throw new NotSupportedException();
			if (value == null)
				throw new ArgumentNullException(am.bkj(1512676379));
			ArrayAtom kids = GetKids();
			if (kids == null)
				kids = GetOrCreateKids();
			// An index equal to Count is allowed and appends.
			if (index < 0 || index > kids.Count)
				throw new ArgumentOutOfRangeException(am.bkj(1512676374));
			Field parent = value.Parent;
			// A field already listed under its current parent, or among the document's form fields
			// when it has no parent, is refused. It must be removed there first.
			if ((parent == null? mField.Doc.Form.Fields: parent.Kids).Contains(value))
				throw new ArgumentException(am.bkj(1513013740));
			kids.Insert(index,new RefAtom(value));
			// Below a non-root owner, the child's entry under this key is set to reference the
			// owner. Under the root, that entry is removed.
			if (!IsRoot)
				Atom.SetItem(value.Atom,am.bkj(1512976456),new RefAtom(mField));
			else
				Atom.RemoveItem(value.Atom,am.bkj(1512976456));
			mEntries[value.ID] = value;
			// Entries for kids after the insertion point are not shifted. The check in
			// GetField(string) corrects them on lookup.
			mNames[value.PartialName] = index;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_Remove"]/Member/*'/>
		[Category("Settings")]
		[Description("Removes a Field.")]
		public bool Remove(Field value)
		{
			if (mReadOnly)
				throw new NotSupportedException();
			int index = IndexOf(value);
			if (index < 0)
				return false;
			RemoveAt(index);
			return true;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_RemoveAt"]/Member/*'/>
		[Category("Settings")]
		[Description("Removes a Field at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mReadOnly)
				throw new NotSupportedException();
			ArrayAtom atoms = GetKids();
			if (atoms == null || index < 0 || index >= atoms.Count)
				throw new ArgumentOutOfRangeException(am.bkj(1512676845));
			// Loads the removed child into mEntries before its reference leaves the array.
			GetField(index,atoms);
			atoms.RemoveAt(index);
			// Builds a new map without the removed index and shifts later indexes down. For
			// example, {a:0, b:1, c:2} with index 1 removed becomes {a:0, c:1}.
			Dictionary<string,int> names = new Dictionary<string, int>();
			foreach (KeyValuePair<string,int> pair in mNames)
			{
				if (pair.Value < index)
					names.Add(pair.Key,pair.Value);
				else if (pair.Value > index)
					names.Add(pair.Key,pair.Value - 1);
			}
			mNames = names;
		}
		/// <include file='Include.xml' path='CommentDocs/Doc[@name="Fields_GetEnumerator"]/Member/*'/>
		[Category("Settings")]
		[Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Field> GetEnumerator()
		{
			return new FieldEnumerator(this);
		}

		#region IList<Field> Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection<Field>.IsReadOnly
		{
			get { return mField.ID == 0 || mReadOnly; }
		}
		void ICollection<Field>.Add(Field value)
		{
			Add(value);
		}

		#endregion

		#region IList Members
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsFixedSize
		{
			get { return mField.ID == 0 || mReadOnly; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool IList.IsReadOnly
		{
			get { return mField.ID == 0 || mReadOnly; }
		}
		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// A value that is not a Field throws InvalidCastException. A null value is removed
				// and then refused by Insert, after which the old entry is put back.
				this[index] = (Field)value;
			}
		}

		int IList.Add(object value)
		{
			return Add((Field)value);
		}

		bool IList.Contains(object value)
		{
			// A value that is not a Field gives false, but null reaches IndexOf, which throws
			// ArgumentNullException.
			if (value != null && !(value is Field))
				return false;
			return Contains((Field)value);
		}

		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Field))
				return -1;
			return IndexOf((Field)value);
		}
		void IList.Insert(int index, object value)
		{
			Insert(index,(Field)value);
		}

		void IList.Remove(object value)
		{
			// Values that are not Fields are ignored. Null is passed on, and IndexOf throws for
			// it.
			if (value == null || value is Field)
				Remove((Field)value);
		}
		#endregion

		#region ICollection Members

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		bool ICollection.IsSynchronized
		{
			get { return false; }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object ICollection.SyncRoot
		{
			get { return this; }
		}
		void ICollection.CopyTo(Array array, int index)
		{
			// Goes through the indexer, so each element re-reads the array, and out-of-range reads
			// throw instead of stopping early.
			for (int i = Count,ii = 0; ii < i; ii++)
			{
				array.SetValue(this[ii],index);
				index++;
			}
		}

		#endregion
		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
	}

	/// <summary>
	/// An FileAttachmentAnnotation object wraps an annotation element inside a PDF document. It provides
	/// all the usal features of the <see cref="Annotation"/> plus an <see cref="FileAttachmentElement"/>
	/// allowing you to directly access the underlying PDF object, providing complete control.
	/// </summary>
	public class FileAttachmentAnnotation: Annotation
    {
		#region private fields
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private FileAttachmentAnnotationElement mFileAttachmentElement;
		#endregion
		/// <summary>
		/// Creates a FileAttachmentAnnotation object.
		/// </summary>
		/// <param name="doc">Document to which the object should be added.</param>
		/// <param name="rect">Bounding Rectangle of the object.</param>
		/// <param name="filePath">File location</param>
		public FileAttachmentAnnotation(Doc doc,XRect rect,string filePath)
			:base(doc,am.bkj(1513025158))
		{
			// The element wraps the annotation object created by the base constructor, so every
			// entry set below lands in that object.
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect),this);
			FullFileSpecificationElement fs = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fs.EntryType = am.bkj(1513012280);
			// Only the file's name, without its directory, is stored as the displayed file name.
			// The contents come from the path through CreateEmbeddedFile.
			System.IO.FileInfo fi = new System.IO.FileInfo(filePath);
			// FileInfo throws for a path that is not valid, before any file specification is
			// attached.
			fs.EntryF = fi.Name;
			fs.EntryUF = fi.Name;
			fs.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement,CreationOptions.Default);
			fs.EntryEF.EntryF = CreateEmbeddedFile(fi);
			// The file specification is attached to the annotation only after its embedded file is
			// in place.
			FileAttachmentElement.EntryFS = fs;
		}
		/// <summary>
		/// Creates a FileAttachmentAnnotation object.
		/// </summary>
		/// <param name="doc">Document to which the object should be added.</param>
		/// <param name="rect">Bounding Rectangle of the object.</param>
		/// <param name="data">File content.</param>
		/// <param name="fileName">File name.</param>
		/// <param name="modDate">File last modified date.</param>
		/// <param name="creationDate">File creation date.</param>
		public FileAttachmentAnnotation(Doc doc,XRect rect,byte[] data,string fileName,System.DateTime modDate,System.DateTime creationDate)
			: base(doc,am.bkj(1513025158))
		{
			// Same construction as the path overload, except that the content and dates come from
			// the arguments instead of a file on disk.
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(AnnotationElement.Object));
			FileAttachmentElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect),this);
			FullFileSpecificationElement fs = new FullFileSpecificationElement(FileAttachmentElement, CreationOptions.Default);
			fs.EntryType = am.bkj(1513012280);
			// The same name is used for both name entries, and the data together with the given
			// dates are embedded through CreateEmbeddedFile.
			fs.EntryF = fileName;
			fs.EntryUF = fileName;
			fs.EntryEF = new EmbeddedFileSetElement(FileAttachmentElement,CreationOptions.Default);
			fs.EntryEF.EntryF = CreateEmbeddedFile(data,fileName,modDate,creationDate);
			FileAttachmentElement.EntryFS = fs;
		}
		internal FileAttachmentAnnotation(NIndirectObject inIndirectObject,ObjectSoup objects)
			:base(inIndirectObject,objects)
		{
			// Wraps an existing annotation object and writes no entries, so its file specification
			// stays as stored.
			SetFileAttachmentElement(new FileAttachmentAnnotationElement(this));
		}
		#region Public properties
		/// <summary>
		/// Gets the FileAttachmentAnnotationElement that corresponds to this object.
		/// </summary>
		public FileAttachmentAnnotationElement FileAttachmentElement
		{
			// Set once, in each constructor, through SetFileAttachmentElement.
			get { return mFileAttachmentElement; }
		}
		#endregion
		private void SetFileAttachmentElement(FileAttachmentAnnotationElement element)
		{
			mFileAttachmentElement = element;
		}
	}
}
