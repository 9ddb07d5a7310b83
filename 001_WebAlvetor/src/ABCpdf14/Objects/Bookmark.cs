using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;

using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
	/// <summary>
	/// A data object representing a bookmark or outline item.
	/// </summary>
	[Guid("47E77532-6EA2-457F-85FF-8FF7D450DF07")]
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(IBookmark))]
	[ProgId("ABCpdf14.XBookmark")]
	[Category("Component"), Description("A bookmark or outline item.")]
	public class Bookmark : IndirectObject, IBookmark, IList<Bookmark>, IList, IEquatable<Bookmark>
	{
		internal Bookmark(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}
		
		#region IBookmark Wrapper

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] IComFactory IBookmark.ComFactory { get { return ComFactory.Instance; } }
		
		/// <summary>
		/// Hands the native object and its soup to library code, which passes ManagedInvoke.Data as
		/// its key.
		/// </summary>
		IntPtr IBookmark.GetInternalData(IntPtr p, out IntPtr outSoup)
		{
			bool key = p == ManagedInvoke.Data;
			outSoup = key && mObjects != null ? mObjects.mSoup.P : IntPtr.Zero;
			return key ? XUtils.KeepAlive(this, mIndirectObject.P) : IntPtr.Zero;
		}

		static private NIndirectObject GetNativeData(IBookmark value, out NSoup soup)
		{
			nint v; nint p = value.GetInternalData(ManagedInvoke.Data, out v);
			if (p == IntPtr.Zero) throw PDFException.Create(am.bkj(1512676879));
			soup = new NSoup(false, v);
			return new NIndirectObject(false, p);
		}
		private Bookmark ToBookmark(IBookmark value, bool quiet)
		{
			if (value is Bookmark) return (Bookmark)value;
			NSoup w; NIndirectObject n = GetNativeData(value, out w);
			// A bookmark from another object soup cannot be used; in quiet mode null is returned
			// instead of throwing.
			if (mObjects == null ? !w.IsNull : w != mObjects.mSoup) { if (quiet) return null; else throw PDFException.Create(am.bkj(1512677327)); }
			IndirectObject o = IndirectObjectFactory.Create(n, mObjects);
			return quiet ? o as Bookmark : (Bookmark)o;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] int IBookmark.Page
		{
			get { return PageID; }
			set { PageID = value; }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] Bookmark IBookmark.this[object key]
		{
			get {
				int n = -1;
				if (key is string) n = IndexOf((string)key);
				// A string key that matches no title is parsed as an index, so the key "2" means
				// the third child unless some title is exactly "2".
				if (n < 0) n = Convert.ToInt32(key);
				return this[n];
			}
		}

		Bookmark IBookmark.Insert(int index, string value)
		{
			int n = Count;
			// An index outside 0 to Count is clamped to the end instead of throwing, unlike the
			// public Insert.
			return InsertTitle(index >= 0 && index <= n ? index : n, value);
		}

		Bookmark IBookmark.Add(string title)
		{
			return InsertTitle(Count, title);
		}

		void IBookmark.Adopt(IBookmark value)
		{
			Bookmark bookmark = ToBookmark(value, true);
			if (bookmark != null) AdoptCore(bookmark, true);
		}
		
		IEnumerator IBookmark.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		#endregion

		/// <summary>
		/// Make an new Bookmark.
		/// </summary>
		/// <returns>Newly created Bookmark.</returns>
		internal static Bookmark Create()
		{
			return (Bookmark)FromString(am.bkj(1512964322));
		}

		/// <summary>
		/// Test whether the two Bookmarks are the same.
		/// </summary>
		/// <param name="other">Bookmark to be tested.</param>
		/// <returns>Whether the two Bookmarks are the same.</returns>
		[Category("Settings"), Description("Test whether the two Bookmarks are the same.")]
		public bool Equals(Bookmark other)
		{
			return base.Equals((IndirectObject)other);
		}
		/// <summary>
		/// Whether the bookmark appears open or closed.
		/// </summary>
		[Category("Settings"), Description("Whether the bookmark appears open or closed.")]
		public virtual bool Open { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.Open, 0)); } set { mIndirectObject.set_PropBool(ObjectMethod.Open, 0, value); GC.KeepAlive(this); } }
		/// <summary>
		/// The parent of this bookmark.
		/// </summary>
		[Category("Settings"), Description("The parent of this bookmark.")]
		public virtual Bookmark Parent { get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Bookmark : null; } }
		/// <summary>
		/// The destination Page associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page associated with this bookmark.")]
		public virtual Page Page { get { return mObjects != null ? mObjects[PageID] as Page : null; } set { PageID = value != null ? value.ID : 0; } }
		/// <summary>
		/// The destination Page ID associated with this bookmark.
		/// </summary>
		[Category("Settings"), Description("The destination Page ID associated with this bookmark.")]
		public virtual int PageID { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Page, 0)); } set { mIndirectObject.set_PropInt32(ObjectMethod.Page, 0, value); GC.KeepAlive(this); } }
		/// <summary>
		/// The bookmark title to be displayed on screen.
		/// </summary>
		[Category("Settings"), Description("The bookmark title to be displayed on screen.")]
		public virtual string Title { get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Title, 0)); } set { mIndirectObject.set_PropString(ObjectMethod.Title, 0, value); GC.KeepAlive(this); } }
		/// <summary>
		/// Refresh and reload the document bookmarks.
		/// </summary>
		[Category("Settings"), Description("Refresh and reload the document bookmarks.")]
		public virtual void Refresh()
		{
			string ids = mIndirectObject.get_PropString(ObjectMethod.Kids, 0);
			GC.KeepAlive(this);
			// The cached children are rebuilt from the native ID list and each child's parent link
			// is pointed back here.
			mKids = MakeArray(Utilities.StringToIntArray(ids), mObjects);
			for (int x = 0; x < mKids.Length; x++)
			{
				Bookmark cb = mKids[x];
				if (cb != null) cb.mParent = this;
			}
		}

		/// <summary>
		/// Adopt a specified bookmark.
		/// </summary>
		/// <param name="value">Bookmark to be adopted.</param>
		[Category("Settings"), Description("Adopt a specified bookmark.")]
		public void Adopt(Bookmark value)
		{
			AdoptCore(value, false);
		}
		private void AdoptCore(Bookmark value, bool quiet)
		{
			if (mKids == null) Refresh(); //!!lazy
			if (value.mObjects != mObjects) { if (quiet) return; else throw PDFException.Create(am.bkj(1512964294)); }
			// Adopting itself does nothing and raises no error.
			if (ID == value.ID) return; //!!quick exit
			// Walks up at most 1000 ancestors from this bookmark; if the bookmark being adopted is
			// found, adopting it would make it its own ancestor, so the move is refused.
			int ida = value.ID; Bookmark p = this; for (int j = 0; j < 1000; j++)
			{
				if (p.ID == ida) { if (quiet) return; else throw PDFException.Create(am.bkj(1512964238)); }
				p = p.Parent;
				if (p == null) break;
			}
			// A bookmark with no parent, such as the outline root, cannot be moved.
			Bookmark c = value; p = c.Parent; if (p == null) { if (quiet) return; else throw PDFException.Create(am.bkj(1512964193)); }
			int idx = p.IndexOf(value); if (idx < 0) { if (quiet) return; else throw PDFException.Create(am.bkj(1512964185)); }
			{
				// The child is removed from the old parent's cached list before detaching, so both
				// cached lists stay in step with the native tree.
				Bookmark[] cbs = new Bookmark[p.mKids.Length - 1];
				Array.Copy(p.mKids, 0, cbs, 0, idx);
				Array.Copy(p.mKids, idx + 1, cbs, idx, p.mKids.Length - idx - 1);
				p.mKids = cbs;
			}
			// The native detach must come before attach, which appends the bookmark as the last
			// child of this one.
			value.mIndirectObject.set_PropInt32(ObjectMethod.Detach, 0, 0);
			GC.KeepAlive(value);
			{
				Bookmark[] xs = new Bookmark[mKids.Length + 1];
				Array.Copy(mKids, 0, xs, 0, mKids.Length);
				xs[mKids.Length] = value;
				mKids = xs;
			}
			mIndirectObject.set_PropInt32(ObjectMethod.Attach, 0, value.ID);
			GC.KeepAlive(this);
		}

		#region IList Wrapper

		/// <summary>
		/// The number of Bookmarks in the collection.
		/// </summary>
		[Category("Settings"), Description("The number of Bookmarks in the collection.")]
		public int Count { get { if (mKids == null) Refresh(); return mKids.Length; } }
		internal ReadOnlyCollection<Bookmark> Items { get { return new ReadOnlyCollection<Bookmark>(this); } }

		/// <summary>
		/// Copies the Bookmarks into an array.
		/// </summary>
		/// <param name="array">Destinataion array.</param>
		/// <param name="index">Destination index.</param>
		[Category("Settings"), Description("Copies the Bookmarks into an array.")]
		public void CopyTo(Bookmark[] array, int index)
		{
			if (mKids == null) Refresh(); //!!lazy
			int count = Count; for (int x = 0; x < count; x++) { array.SetValue(mKids[x], index); index++; }
		}

		/// <summary>
		/// Gets or sets the Bookmark at the specified index.
		/// </summary>
		[Category("Settings"), Description("Gets or sets the Bookmark at the specified index.")]
		public Bookmark this[int index]
		{
			get {
				if (mKids == null) Refresh(); //!!lazy
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512677308));
				return mKids[index];
			}
			set {
				if (mKids == null) Refresh(); //!!lazy
				if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512677259));
				// The setter replaces the item at index: the new one is inserted and the old one,
				// now one place up, is removed. The same item set again stays where it is.
				if (mKids[index] != null && mKids[index].Equals(value)) return;
				Insert(index, value);
				RemoveAt(index + 1);
			}
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		/// <param name="value">Bookmark to add.</param>
		/// <returns>Index where Bookmark was added.</returns>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(Bookmark value)
		{
			if (mKids == null) Refresh(); //!!lazy
			Insert(mKids.Length, value);
			// The new item is always last, so its index is the length after insertion minus one.
			return mKids.Length - 1;
		}

		/// <summary>
		/// Add a Bookmark to the end of the list.
		/// </summary>
		/// <param name="value">String containing title of Bookmark to add.</param>
		/// <returns>Index where Bookmark was added.</returns>
		[Category("Settings"), Description("Add a Bookmark to the end of the list.")]
		public int Add(string value)
		{
			if (mKids == null) Refresh(); //!!lazy
			Insert(mKids.Length, value);
			return mKids.Length - 1;
		}

		/// <summary>
		///  Removes all child Bookmarks.
		/// </summary>
		[Category("Settings"), Description("Removes all child Bookmarks.")]
		public void Clear()
		{
			if (mKids == null) Refresh(); //!!lazy
			// Always removes index 0, since each removal shifts the rest down; the count is read
			// once beforehand.
			int count = mKids.Length; for (int x = 0; x < count; x++) RemoveAt(0);
		}

		/// <summary>
		/// Determines whether the array contains a specific Bookmark.
		/// </summary>
		/// <param name="value">Bookmark to test.</param>
		/// <returns>Whether the Bookmark is in the list.</returns>
		[Category("Settings"), Description("Determines whether the array contains a specific Bookmark.")]
		public bool Contains(Bookmark value)
		{
			return IndexOf(value) >= 0;
		}

		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		/// <param name="value">Bookmark to test.</param>
		/// <returns>The index of the Bookmark, or -1 if it is not in the collection.</returns>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(Bookmark value)
		{
			if (value != null)
			{
				int count = Count;
				for (int x = 0; x < count; x++) if (this[x].Equals(value)) return x;
			}
			return -1;
		}

		/// <summary>
		/// Determines the index of a specific Bookmark.
		/// </summary>
		/// <param name="value">Bookmark title to test.</param>
		/// <returns>The index of the Bookmark with the same title, or -1 if none is found.</returns>
		[Category("Settings"), Description("Determines the index of a specific Bookmark.")]
		public int IndexOf(string value)
		{
			if (value != null)
			{
				int count = Count;
				for (int x = 0; x < count; x++) { if (this[x].Title == value) return x; }
			}
			return -1;
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		/// <param name="index">The position in the list where the Bookmark should be added.</param>
		/// <param name="value">The Bookmark to be added.</param>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, Bookmark value)
		{
			if (mKids == null) Refresh(); //!!lazy
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512677254));
			// Adding to the soup returns the ID of the stored object, and that instance replaces
			// the argument so the cached list holds the object the soup owns.
			value = (Bookmark)mObjects[mObjects.Add(value)];
			// The native insert runs before the cached kids array is rebuilt; the cache mirrors
			// the native order only if both use the same index.
			mIndirectObject.set_PropInt32(ObjectMethod.Insert, index, value.ID);
			{
				Bookmark[] cbs = new Bookmark[mKids.Length + 1];
				Array.Copy(mKids, 0, cbs, 0, index);
				cbs[index] = value;
				Array.Copy(mKids, index, cbs, index + 1, mKids.Length - index);
				mKids = cbs;
			}
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Inserts a Bookmark into the list at the specified position.
		/// </summary>
		/// <param name="index">The position in the list where the Bookmark should be added.</param>
		/// <param name="value">The Bookmark title string to be added.</param>
		[Category("Settings"), Description("Inserts a Bookmark into the list at the specified position.")]
		public void Insert(int index, string value)
		{
			InsertTitle(index, value);
		}
		private Bookmark InsertTitle(int index, string title)
		{
			if (mKids == null) Refresh(); //!!lazy
			if (index < 0 || index > mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512677277));
			Bookmark c = Create();
			Insert(index, c);
			c.Title = title;
			// A new titled bookmark targets the document's current page when that page is
			// non-zero.
			if (mObjects != null && mObjects.Doc != null)
			{
				int n = mObjects.Doc.Page;
				if (n != 0) c.PageID = n;
			}
			return c;
		}

		/// <summary>
		/// Removes a Bookmark.
		/// </summary>
		/// <param name="value">The Bookmark to be removed.</param>
		/// <returns>Whether the Bookmark was removed.</returns>
		[Category("Settings"), Description("Removes a Bookmark.")]
		public bool Remove(Bookmark value)
		{
			int index = IndexOf(value);
			if (index < 0) return false;
			RemoveAt(index);
			return true;
		}

		/// <summary>
		/// Removes a Bookmark at a specified position.
		/// </summary>
		/// <param name="index">The position in the list where the Bookmark should be removed.</param>
		[Category("Settings"), Description("Removes a Bookmark at a specified position.")]
		public void RemoveAt(int index)
		{
			if (mKids == null) Refresh(); //!!lazy
			if (index < 0 || index >= mKids.Length) throw new ArgumentOutOfRangeException(am.bkj(1512677224));
			// Without a soup and document nothing is deleted and the cached list is left
			// unchanged, so Count does not drop.
			if (mObjects != null)
			{
				var doc = mObjects.Doc;
				if (doc != null)
				{
					Bookmark x = this[index];
					// Deleting the child's object from the document removes it from the outline;
					// the cached array is then shortened to match.
					if (x != null) doc.Delete(x.ID);
					Bookmark[] cbs = new Bookmark[mKids.Length - 1];
					Array.Copy(mKids, 0, cbs, 0, index);
					Array.Copy(mKids, index + 1, cbs, index, mKids.Length - index - 1);
					mKids = cbs;
				}
			}
		}
		
		/// <summary>
		/// Gets an enumerator for the Collection.
		/// </summary>
		/// <returns>Enumerator</returns>
		[Category("Settings"), Description("Gets an enumerator for the Collection.")]
		public IEnumerator<Bookmark> GetEnumerator()
		{
			return new BookmarkEnumerator(this);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool ICollection<Bookmark>.IsReadOnly { get { return false; } }
		void ICollection<Bookmark>.Add(Bookmark value)
		{
			Add(value);
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool IList.IsFixedSize { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool IList.IsReadOnly { get { return false; } }
		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (Bookmark)value; }
		}
		int IList.Add(object value)
		{
			return this.Add((Bookmark)value);
		}
		bool IList.Contains(object value)
		{
			// Objects that are not bookmarks are reported as absent rather than causing a cast
			// error; null is passed through.
			if (value != null && !(value is Bookmark)) return false;
			return this.Contains((Bookmark)value);
		}
		int IList.IndexOf(object value)
		{
			if (value != null && !(value is Bookmark)) return -1;
			return this.IndexOf((Bookmark) value);
		}
		void IList.Insert(int index, object value)
		{
			Insert(index, (Bookmark)value);
		}
		void IList.Remove(object value)
		{
			if (value == null || value is Bookmark) Remove((Bookmark)value);
		}
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool ICollection.IsSynchronized { get { return false; } }
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] object ICollection.SyncRoot { get { return this; } }
		void ICollection.CopyTo(Array array, int index)
		{
			int z = Count; for (int x = 0; x < z; x++) { array.SetValue(this[x], index); index++; }
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		#endregion
		
		internal static Bookmark[] MakeArray(int[] inIDs, ObjectSoup inObjects)
		{
			return MakeArray<Bookmark>(inIDs, inObjects);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Bookmark[] mKids;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] internal Bookmark mParent;
	}

	internal sealed class BookmarkEnumerator : IEnumerator<Bookmark>
	{
		public BookmarkEnumerator(Bookmark col)
		{
			mCollection = col;
			mIndex = -1;
			// The count is captured at creation; MoveNext throws if the list's count has changed
			// since, which catches adds and removals but not a same-size replacement.
			mCount = mCollection.Count;
			mCurrent = null;
		}

		void IDisposable.Dispose() {}

		public Bookmark Current
		{
			get {
				// Current is only valid after a MoveNext that returned true.
				if (mCurrent == null) throw new InvalidOperationException();
				return mCurrent;
			}
		}
		object IEnumerator.Current { get { return Current; } }

		public bool MoveNext()
		{
			mIndex++;
			mCurrent = null;
			if (mCount != mCollection.Count) throw new InvalidOperationException();
			if (mIndex < 0 || mIndex >= mCount) return false;
			mCurrent = mCollection[mIndex];
			return true;
		}

		public void Reset()
		{
			mIndex = -1;
			mCurrent = null;
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Bookmark mCollection;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mIndex;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private int mCount;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private Bookmark mCurrent;
	}

	/// <summary>
	/// A data object representing Widget Annotations.
	/// </summary>
	public class ButtonAnnotation : WidgetAnnotation
	{
		/// <overloads>Initializes a new instance of the ButtonAnnotation class.</overloads>
		/// <summary>
		/// Create a default ButtonAnnotation.
		/// </summary>
		/// <param name="doc">Doc object to which the annotation will be added.</param>
		/// <param name="rect">Rectangle for the annotation.</param>
		/// <param name="caption">Button caption.</param>
		public ButtonAnnotation(Doc doc, XRect rect, string caption) : base(doc)
		{
			WidgetElement.EntryRect = new WebAlvetor.ABCpdf14.Elements.RectangleElement(ArrayAtom.FromXRect(rect), this);
			WidgetElement.EntryMK = new WebAlvetor.ABCpdf14.Elements.AppearanceCharacteristicsElement(this);
			// A single colour component gives a grey button background.
			WidgetElement.EntryMK.EntryBG = new double[] { 0.75293 };
			WidgetElement.EntryMK.EntryCA = caption;
		}

		/// <overloads>Initializes a new instance of the ButtonAnnotation class.</overloads>
		/// <summary>
		/// Create the ButtonAnnotation from an existing native object.
		/// </summary>
		/// <param name="inIndirectObject">Native pointer.</param>
		/// <param name="objects">Containg Soup or null.</param>
		internal ButtonAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
	}

	sealed class CFFFontObject
	{
		// fields
		public FontObject Font;
		public FontObject DescendentFont;
		public IndirectObject FontDescriptor;
		public StreamObject FontFile;
		public bool IsIdentity;
		public byte[] FontFileData;
		public int Length;
		public CFFSubsetter Subsetter;
		// methods
		private CFFFontObject()
		{
		}
		public static CFFFontObject FromFont(FontObject font)
		{
			if (font == null) return null;
			FontObject descendantFont = null;
			IndirectObject fontDescriptor = null;
			StreamObject fontFile = null;
			string encodingName = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, am.bkj(1512964595))));
			bool isIdentity = encodingName != null && (encodingName == am.bkj(1512964546) || encodingName == am.bkj(1512964563));
			// A symbolic font without an identity encoding is not handled, so no subsetter object
			// is returned for it.
			if (!isIdentity && (font.Flags & FontObject.FontFlags.Symbolic) == FontObject.FontFlags.Symbolic) return null;
			if (font.IsComposite)
			{
				var descendentFont = font.ResolveObj(Atom.GetItem(font.Resolve(Atom.GetItem(font.Atom, "DescendantFonts")), 0)) as FontObject;
				if (descendentFont == null) return null;
				descendantFont = descendentFont;
			}
			else
			{
				var type = Atom.GetName(font.Resolve(Atom.GetItem(font.Atom, "Subtype")));
				if (type != "TrueType" && type != "Type1") return null;
				descendantFont = font;
			}
			// Each of these lookups returning null means the font is not an embedded compact font
			// this class can subset, and the caller gets null rather than an exception.
			if ((fontDescriptor = font.ResolveObj(Atom.GetItem(descendantFont.Atom, "FontDescriptor"))) == null) return null;
			if ((fontFile = font.ResolveObj(Atom.GetItem(fontDescriptor.Atom, "FontFile3")) as StreamObject) == null) return null;
			string fontFileType = Atom.GetName(font.Resolve(Atom.GetItem(fontFile.Atom, "Subtype")));
			// Only FontFile3 streams of subtype Type1C or CIDFontType0C are accepted; other
			// embedded formats fall through to null.
			if (fontFileType != "Type1C" && fontFileType != "CIDFontType0C") return null;
			var lff = new CFFFontObject();
			lff.Font = font;
			lff.DescendentFont = descendantFont;
			lff.FontDescriptor = fontDescriptor;
			lff.FontFile = fontFile;
			lff.IsIdentity = isIdentity;
			return lff;
		}
		public void Load()
		{
			// The stream must be decompressed to read the raw font bytes; it is recompressed with
			// flate straight after, so Length is the compressed size that later subsets have to
			// beat.
			if (!FontFile.Decompress()) throw new Exception("Unable to decompress embedded font.");
			FontFileData = FontFile.GetData();
			FontFile.CompressFlate();
			Length = FontFile.Length;
			Subsetter = new CFFSubsetter(new System.IO.MemoryStream(FontFileData));
		}
		public bool Subset(string txt, TextType type)
		{
			if (Subsetter == null) Load();
			var requiredGlyphNames = (HashSet<string>)null;
			var requiredCodes = (HashSet<uint>)null;
			if (IsIdentity)
			{
				if (type == TextType.Encodings)
				{
					requiredCodes = new HashSet<uint>();
					// Each UTF-16 char of the text is taken as a glyph code, so a text of "AB"
					// keeps codes 65 and 66.
					foreach (char ch in txt) requiredCodes.Add(ch);
				}
				else
				{
					var rc = new HashSet<char>(txt);
					requiredCodes = new HashSet<uint>();
					// For identity fonts given non-encoded text, every code whose mapped character
					// occurs in the text is kept, and every code that maps to a multi-character
					// string is kept regardless of the text.
					foreach (var kv in Font.EncodingToChar) { if (rc.Contains(kv.Value)) requiredCodes.Add(kv.Key); }
					foreach (var kv in Font.EncodingToString) requiredCodes.Add(kv.Key);
				}
			}
			else if (type == TextType.Unicode)
			{
				requiredGlyphNames = Subsetter.UnicodeToGlyphNames(txt);
			}
			else
			{
				var encoding = Font.Doc.GetInfo(Font.ID, "EncodingCodes").Split(',');
				var encodingDifferences = Font.Doc.GetInfo(Font.ID, "EncodingDifferences").Split(',');
				// With fewer than 256 encoding entries the subsetter resolves glyph names itself
				// from the differences; with a full table each character code is looked up
				// directly.
				if (encoding == null || encoding.Length < 256)
				{
					requiredGlyphNames = Subsetter.EncodingToGlyphNames(txt, encodingDifferences);
				}
				else
				{
					requiredGlyphNames = new HashSet<string>();
					for (int i = 0; i < txt.Length; i++)
					{
						char ch = txt[i];
						// A non-empty difference entry for a code overrides the base encoding
						// name; codes beyond both tables add no glyph.
						string diff = (encodingDifferences != null && ch < encodingDifferences.Length) ? encodingDifferences[ch] : null;
						if (!string.IsNullOrEmpty(diff)) requiredGlyphNames.Add(diff);
						else if (ch < encoding.Length) requiredGlyphNames.Add(encoding[ch]);
					}
				}
			}
			var subsetFontData = Subsetter.Subset(requiredGlyphNames, requiredCodes);
			var changed = !ArraysEqual(subsetFontData, FontFileData);
			if (changed)
			{
				// The font file is cloned rather than edited in place, so any other font
				// descriptor that refers to the original stream still sees the full font data.
				FontFile = FontFile.Clone() as StreamObject;
				Font.Soup.Add(FontFile);
				FontFile.ClearData();
				FontFile.SetData(subsetFontData);
				FontFile.CompressFlate();
				// The subset stream is kept only if its flate-compressed length is below the
				// length measured in Load; otherwise changed turns false, the descriptor and fonts
				// stay as they were, and the cloned stream is left unreferenced in the soup.
				changed = FontFile.Length < Length;
				if (changed)
				{
					// A composite font has a descendant with its own ID; a simple font is its own
					// descendant, so equal IDs mean there is no separate CID font to clone and
					// relink.
					var modifyingCIDFont = Font.ID != DescendentFont.ID;
					if (modifyingCIDFont)
					{
						DescendentFont = DescendentFont.Clone() as FontObject;
						Font.Soup.Add(DescendentFont);
						Font.Descendent = DescendentFont.ID;
					}
					FontDescriptor = FontDescriptor.Clone();
					Font.Soup.Add(FontDescriptor);
					// MaxWidth is dropped from the cloned descriptor because the glyph set it
					// described has shrunk.
					Atom.RemoveItem(FontDescriptor.Atom, "MaxWidth");
					if (modifyingCIDFont) DescendentFont.FontDescriptor = FontDescriptor.ID;
					else Font.FontDescriptor = FontDescriptor.ID;
					Atom.SetItem(FontDescriptor.Atom, "FontFile3", (Atom)new RefAtom(FontFile));
				}
			}
			// FontFileData and Length only advance when the subset was kept, so a later call
			// compares against the data actually referenced by the descriptor.
			FontFileData = changed ? subsetFontData : FontFileData;
			Length = FontFile.Length;
			return changed;
		}
		public static bool ArraysEqual(byte[] data1, byte[] data2)
		{
			// Both arrays must be non-null; arrays of different length are unequal without
			// comparing bytes.
			if (data1.Length != data2.Length) return false;
			for (int i = 0; i < data1.Length; i++) if (data1[i] != data2[i]) return false;
			return true;
		}
		public enum TextType { Unicode, Encodings }
	}
}
