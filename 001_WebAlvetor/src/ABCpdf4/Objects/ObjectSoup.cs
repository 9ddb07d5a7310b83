using System;
#if WPFCOMPAT
using System.Windows;
#endif
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf4.Objects {
	///<summary>
	///The collection of IndirectObjects for a PDF.
	///</summary>
	[CategoryAttribute("Component"), DescriptionAttribute("The collection of IndirectObjects for a PDF.")]
	public sealed class ObjectSoup : System.Collections.IList, System.IDisposable {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]NSoup mSoup;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]Doc mDoc;
		internal ObjectSoup(NSoup inSoup,Doc inOwner) {
			mSoup=inSoup;
			mDoc=inOwner;
		}
		///<summary>
		///ObjectSoup destructor.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("ObjectSoup destructor.")]
		~ObjectSoup() {
			Dispose(false);
		}
		///<summary>
		///Dispose of the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Dispose of the Collection.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		internal void Dispose(bool disposing) {
			if (!mSoup.IsNull) {
				if (mDoc==null) mSoup.Delete();
				mSoup=new NSoup();
			}
			mDoc=null;
			GC.KeepAlive(this);
		}
		///<summary>
		///Gets the number of items in the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets the number of items in the Collection.")]
		public int Count {
			get {
				return XUtils.KeepAlive(this,mSoup.Count);
			}
		}
		///<summary>
		///Copies the objects in the Collection to an Array.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Copies the objects in the Collection to an Array.")]
		public void CopyTo(WebAlvetor.ABCpdf4.Objects.IndirectObject[] array,int index) {
			int count=mSoup.Count;
			GC.KeepAlive(this);
			for (int i=0;i<count;i++) {
				array.SetValue(this[i],index);
				index++;
			}
		}
		///<summary>
		///Gets or sets the object at the specified index.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets or sets the object at the specified index.")]
		public WebAlvetor.ABCpdf4.Objects.IndirectObject this[int index] {
			get {
				NIndirectObject tmp=XUtils.GetObject(mSoup,index,true,null);
				GC.KeepAlive(this);
				if (!tmp.IsNull) return IndirectObjectFactory.Create(tmp,this);
				else return null;
			}
			set {
				if (index<0) throw new ArgumentOutOfRangeException(am.bkj(1512671673));
				if (index==0) return;
				if ((value!=null)&&(value.mObjects!=null)) value=value.Clone();
				NIndirectObject tmp=(value==null)?new NIndirectObject():value.mIndirectObject;
				mSoup.put_Item(index,tmp);
				GC.KeepAlive(this);
				GC.KeepAlive(value);
				if (value!=null) value.mObjects=this;
			}
		}
		///<summary>
		///Adds an object to the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Adds an object to the Collection.")]
		public int Add(WebAlvetor.ABCpdf4.Objects.IndirectObject value) {
			if ((value!=null)&&(value.mObjects!=null)) value=value.Clone();
			NIndirectObject tmp=(value==null)?new NIndirectObject():value.mIndirectObject;
			int index=mSoup.Add(tmp);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			if (value!=null) value.mObjects=this;
			return index;
		}
		///<summary>
		///Removes all objects from the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Removes all objects from the Collection.")]
		public void Clear() {
			int count=Count;
			for (int i=1;i<count;i++) mSoup.Remove(i);
			GC.KeepAlive(this);
		}
		///<summary>
		///Determines whether the Collection contains a specific object.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Determines whether the Collection contains a specific object.")]
		public bool Contains(WebAlvetor.ABCpdf4.Objects.IndirectObject value) {
			bool result=mSoup.Contains(value.mIndirectObject);
			GC.KeepAlive(this);
			GC.KeepAlive(value);
			return result;
		}
		///<summary>
		///Determines the index of a specific object.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Determines the index of a specific object.")]
		public int IndexOf(WebAlvetor.ABCpdf4.Objects.IndirectObject value) {
			return (Contains(value)?value.ID:-1);
		}
		///<summary>
		///Inserts an object into the Collection at the specified position.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Inserts an object into the Collection at the specified position.")]
		public void Insert(int index,WebAlvetor.ABCpdf4.Objects.IndirectObject value) {
			throw new NotSupportedException();
		}
		///<summary>
		///Removes an object from the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Removes an object from the Collection.")]
		public void Remove(WebAlvetor.ABCpdf4.Objects.IndirectObject value) {
			if (Contains(value)) RemoveAt(value.ID);
		}
		///<summary>
		///Removes an object at a specified position from the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Removes an object at a specified position from the Collection.")]
		public void RemoveAt(int index) {
			int result=mSoup.Remove(index);
			GC.KeepAlive(this);
			if (result!=index) throw new ArgumentOutOfRangeException(am.bkj(1512671668));
		}
		///<summary>
		///Gets an enumerator for the Collection.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("Gets an enumerator for the Collection.")]
		public System.Collections.IEnumerator GetEnumerator() {
			return new IndirectObjectEnumerator(this);
		}
		///<summary>
		///The Catalog for the document.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Catalog for the document.")]
		public WebAlvetor.ABCpdf4.Objects.Catalog Catalog {
			get {
				return (mDoc!=null)?(this[mDoc.Root] as WebAlvetor.ABCpdf4.Objects.Catalog):null;
			}
		}
		///<summary>
		///The Trailer or XRef for the document.
		///</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute("The Trailer or XRef for the document.")]
		public WebAlvetor.ABCpdf4.Objects.StreamObject Trailer {
			get {
				NIndirectObject tmp=XUtils.GetTrailer(mSoup,null);
				GC.KeepAlive(this);
				if (!tmp.IsNull) return IndirectObjectFactory.Create(tmp,this) as WebAlvetor.ABCpdf4.Objects.StreamObject;
				else return null;
			}
		}
		///<summary>
		///Gets an indication whether the System.Collections.IList has a fixed size.
		///</summary>
		bool System.Collections.IList.IsFixedSize {
			get {
				return false;
			}
		}
		///<summary>
		///Gets an indication whether the System.Collections.IList is read-only.
		///</summary>
		bool System.Collections.IList.IsReadOnly {
			get {
				return false;
			}
		}
		///<summary>
		///Gets or sets the object at the specified index.
		///</summary>
		object System.Collections.IList.this[int index] {
			get {
				return this[index];
			}
			set {
				this[index]=(WebAlvetor.ABCpdf4.Objects.IndirectObject)value;
			}
		}
		///<summary>
		///Adds an object to the System.Collections.IList.
		///</summary>
		int System.Collections.IList.Add(object value) {
			return Add((WebAlvetor.ABCpdf4.Objects.IndirectObject)value);
		}
		///<summary>
		///Removes all objects from the System.Collections.IList.
		///</summary>
		void System.Collections.IList.Clear() {
			Clear();
		}
		///<summary>
		///Determines whether the System.Collections.IList contains a specific object.
		///</summary>
		bool System.Collections.IList.Contains(object value) {
			if ((value!=null)&&!(value is WebAlvetor.ABCpdf4.Objects.IndirectObject)) return false;
			return Contains((WebAlvetor.ABCpdf4.Objects.IndirectObject)value);
		}
		///<summary>
		///Determines the index of a specific object.
		///</summary>
		int System.Collections.IList.IndexOf(object value) {
			if ((value!=null)&&!(value is WebAlvetor.ABCpdf4.Objects.IndirectObject)) return -1;
			return IndexOf((WebAlvetor.ABCpdf4.Objects.IndirectObject)value);
		}
		///<summary>
		///Inserts an object into the Collection at the specified position.
		///</summary>
		void System.Collections.IList.Insert(int index,object value) {
			Insert(index,(WebAlvetor.ABCpdf4.Objects.IndirectObject)value);
		}
		///<summary>
		///Removes an object from the Collection.
		///</summary>
		void System.Collections.IList.Remove(object value) {
			if ((value==null)||(value is WebAlvetor.ABCpdf4.Objects.IndirectObject)) Remove((WebAlvetor.ABCpdf4.Objects.IndirectObject)value);
		}
		///<summary>
		///Removes an object at a specified position from the Collection.
		///</summary>
		void System.Collections.IList.RemoveAt(int index) {
			RemoveAt(index);
		}
		///<summary>
		///Gets the number of items in the System.Collections.ICollection.
		///</summary>
		int System.Collections.ICollection.Count {
			get {
				return Count;
			}
		}
		///<summary>
		///Gets an indication whether the System.Collections.ICollection is synchronized.
		///</summary>
		bool System.Collections.ICollection.IsSynchronized {
			get {
				return false;
			}
		}
		///<summary>
		///Gets an object that can be used to synchronize the System.Collections.ICollection.
		///</summary>
		object System.Collections.ICollection.SyncRoot {
			get {
				return mDoc;
			}
		}
		///<summary>
		///Copies the objects in the System.Collections.ICollection to an System.Array.
		///</summary>
		void System.Collections.ICollection.CopyTo(System.Array array,int index) {
			int count=mSoup.Count;
			GC.KeepAlive(this);
			for (int i=0;i<count;i++) {
				array.SetValue(this[i],index);
				index++;
			}
		}
		///<summary>
		///Gets an enumerator for the System.Collections.IEnumerable.
		///</summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
