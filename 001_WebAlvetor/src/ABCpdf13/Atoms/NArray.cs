namespace WebAlvetor.ABCpdf13.Atoms {
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

/// <summary>
/// An Atom containing an array of other Atoms.
/// </summary>
/// <remarks>
/// <para>Wrapper/helper methods are provided to make it easy to access the underlying array.</para>
/// <para>Arrays support lazy loading, using the NewFromStream method to read Atoms.</para>
/// <para>If NewFromStream has been used to read Atoms, the data that represent these Atoms may or may not be loaded into memory until the Atom is accessed.</para>
/// </remarks>
[Category("Component")]
[Description("An Atom containing an array of other Atoms.")]
[DebuggerDisplay("{ToString()}")]
public sealed class ArrayAtom : Atom, IList<Atom>, IList, IEquatable<ArrayAtom>, IComparable<ArrayAtom> {
  internal ArrayAtom(NAtom inAtom) : base(inAtom) {}

  /// <summary>
  /// Create an empty ArrayAtom.
  /// </summary>
  [Category("Settings")]
  [Description("ArrayAtom constructor.")]
  public ArrayAtom() {
    mAtom = NAtom.NewFromType(AtomType.Array);
  }

  /// <summary>
  /// Create an ArrayAtom from a XRect representation; for example, "[11.0,11.0,215.0,259.0]".
  /// </summary>
  [Category("Settings")]
  [Description("Create an ArrayAtom from a XRect representation.")]
  public static ArrayAtom FromXRect(XRect value) {
    return Atom.FromString("[" + value.ToString() + "]") as ArrayAtom;
  }
    
  /// <summary>
  /// Create an ArrayAtom from a XTransform representation; for example, "[2.0,0.0,0.0,2.0,4.0,8.0]".
  /// </summary>
  [Category("Settings")]
  [Description("Create an ArrayAtom from a XTransform representation.")]
  public static ArrayAtom FromXTransform(XTransform value) {
    return Atom.FromString("[" + value.ToString() + "]") as ArrayAtom;
  }
    
  /// <summary>
  /// Create an array of Atoms from a string containing a sequence of PDF objects.
  /// </summary>
  /// <remarks>
  /// <para>For example, "/Off 37 Tf BT 0.5 g Q".</para>
  /// <para>A value of "null" is substituted for a value that cannot be parsed; for example, with ASCII-85 encoded content.</para>
  /// </remarks>
  [Category("Settings")]
  [Description("Create an array of Atoms from a string containing a sequence of PDF objects.")]
  public static ArrayAtom FromContentStream(string value) {
    return FromContentStream(ObjectUtils.ContentStreamToBytes(value));
  }

  /// <summary>
  /// Create an array of Atoms from a byte array containing a sequence of PDF objects.
  /// </summary>
  /// <remarks>
  /// <para>For example, "/Off[37/Tf/BT/0.5/g/Q]".</para>
  /// </remarks>
  [Category("Settings")]
  [Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
  public static ArrayAtom FromContentStream(byte[] value) {
    // value must not be null, because value.Length is read before the native call.
    var a = (ArrayAtom)Atom.CreateFromIntPtr(NAtom.NewArrayFromStream(value, value.Length));
    // Marking the result as a content stream makes the indexer create child atoms in
    // content-stream mode.
    a.IsContentStream = true;
    // Twenty items per line only affects text output, not the parsed content.
    a.ItemsPerLine = 20;
    return a;
  }

  /// <summary>
  /// Create an array of Atoms from a byte array containing a sequence of PDF objects.
  /// </summary>
  /// <remarks>
  /// <para>For example, "/Off[37/Tf/BT/0.5/g/Q]".</para>
  /// </remarks>
  [Category("Settings")]
  [Description("Create an array of Atoms from a byte array containing a sequence of PDF objects.")]
  public static ArrayAtom FromContentStream(byte[] value, out IList<int> offsets) {
    var a = (ArrayAtom)Atom.CreateFromIntPtr(NAtom.NewArrayFromStream(value, value.Length, out offsets));
    a.IsContentStream = true;
    a.ItemsPerLine = 20;
    return a;
  }

  internal static ArrayAtom FromContentLayer(StreamObject layer) {
    IList<int> offsets;
    return FromContentLayer(layer, false, out offsets);
  }

  internal static ArrayAtom FromContentLayer(StreamObject layer, out IList<int> offsets) {
    return FromContentLayer(layer, true, out offsets);
  }

  /// <summary>
  /// One routine serves both public overloads; offsets are requested from native code only when
  /// offsetsNeeded is true, and are otherwise null.
  /// </summary>
  static ArrayAtom FromContentLayer(StreamObject a, bool offsetsNeeded, out IList<int> offsets) {
    string error = null;
    NAtom atom;
    if (offsetsNeeded) {
      atom = NAtom.NewArrayFromLayers(a.mIndirectObject, out offsets, out error);
    } else {
      offsets = null;
      atom = NAtom.NewArrayFromLayers(a.mIndirectObject, out error);
    }
    // Keeps the StreamObject reachable until the native call has finished with its indirect
    // object; without this the finalizer could release the native data mid-call.
    GC.KeepAlive(a);

    // An error string from native code is checked before the result, so a failure throws even if
    // an atom was also returned.
    if (error != null) {
      throw PDFException.Create(error);
    }
    // A null native result is not an error; the caller receives null instead of an empty array.
    if (atom.IsNull) {
      // not an atom to return. place holder atoms are excluded, so this could be null if all layers are invisible
      return null;
    }
    var v = (ArrayAtom)Atom.CreateFromIntPtr(atom);
    v.IsContentStream = true;
    v.ItemsPerLine = 20;
    return v;
  }

  internal static ArrayAtom FromContentLayers(IList<StreamObject> layers) {
    IList<int> offsets;
    return FromContentLayers(layers, false, out offsets);
  }

  internal static ArrayAtom FromContentLayers(IList<StreamObject> layers, out IList<int> offsets) {
    return FromContentLayers(layers, true, out offsets);
  }

  static ArrayAtom FromContentLayers(IList<StreamObject> a, bool offsetsNeeded, out IList<int> offsets) {
    IntPtr[] atoms = null;
    // A null list passes a null pointer array with a count of zero to the native call.
    if (a != null) {
      atoms = new IntPtr[a.Count];
      for (var i = 0; i < a.Count; i++) {
        var item = a[i];
        // A null layer is rejected before any native call, so a partly filled pointer array never
        // reaches native code.
        if (item == null) {
          throw new Exception("");
        }
        // Only the raw pointer is passed on, so the managed owners must stay alive until the
        // native call returns.
        atoms[i] = item.mIndirectObject.P;
      }
    }

    string error = null;
    NAtom atom;
    if (offsetsNeeded) {
      atom = NAtom.NewArrayFromLayers(atoms, a == null ? 0 : a.Count, out offsets, out error);
    } else {
      offsets = null;
      atom = NAtom.NewArrayFromLayers(atoms, a == null ? 0 : a.Count, out error);
    }
    // Keeps the list, and through it each StreamObject, reachable until the native call has
    // finished reading the pointers copied into atoms.
    GC.KeepAlive(a);

    if (error != null) {
      throw PDFException.Create(error);
    }
    if (atom.IsNull) {
      // not an atom to return. place holder atoms are excluded, so this could be null if all layers are invisible
      return null;
    }
    var v = (ArrayAtom)Atom.CreateFromIntPtr(atom);
    v.IsContentStream = true;
    v.ItemsPerLine = 20;
    return v;
  }

  /// <summary>
  /// Create an array of NameAtoms from an array containing a list of strings.
  /// </summary>
  [Category("Settings")]
  [Description("Create an array of NameAtoms from an array containing a list of strings.")]
  public static ArrayAtom FromNames(IList<string> items) 	{
    if (items == null) {
      return null;
    }
    var array = new ArrayAtom();
    foreach (var item in items) {
      array.Add(new NameAtom(item));
    }
    return array;
  }

  /// <summary>
  /// Create an array of StringAtoms from an array containing a list of strings.
  /// </summary>
  [Category("Settings")]
  [Description("Create an array of StringAtoms from an array containing a list of strings.")]
  public static ArrayAtom FromStrings(IList<string> items) 	{
    if (items == null) {
      return null;
    }
    var array = new ArrayAtom();
    foreach (var item in items) {
      array.Add(new StringAtom(item));
    }
    return array;
  }

  /// <summary>
  /// Create an array of NumAtoms from an array containing a list of integers.
  /// </summary>
  [Category("Settings")]
  [Description("Create an array of NumAtoms from an array containing a list of integers.")]
  public static ArrayAtom FromNums(IList<int> items)  {
    if (items == null) {
      return null;
    }
    var array = new ArrayAtom();
    foreach (var item in items) {
      array.Add(new NumAtom(item));
    }
    return array;
  }

  /// <summary>
  /// Create an array of NumAtoms from an array containing a list of doubles.
  /// </summary>
  [Category("Settings")]
  [Description("Create an array of NumAtoms from an array containing a list of doubles.")]
  public static ArrayAtom FromNums(IList<double> items)  {
    if (items == null) {
      return null;
    }
    var array = new ArrayAtom();
    foreach (var item in items) {
      array.Add(new NumAtom(item));
    }
    return array;
  }

  /// <summary>
  /// The number of Atoms in the array.
  /// </summary>
  /// <remarks>
  /// <para>Because ToString() can be so expensive, it is worth avoiding any unnecessary use. One place this comes up is if the rather innocent looking "Count" property is used during debugging, then this will cause the underlying Atom to be serialized in its entirety in order to be passed back to the debugger.</para>
  /// </remarks>
  [Category("Settings")]
  [Description("The number of Atoms in the array.")]
  public int Count => XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ArrayCount, 0));

  internal ReadOnlyCollection<Atom> Items => new ReadOnlyCollection<Atom>(this);

  /// <summary>
  /// Copies the Atoms into an array.
  /// </summary>
  [Category("Settings")]
  [Description("Copies the Atoms into an array.")]
  public void CopyTo(Atom[] array, int index) {
    int count = Count;
    for (int i = 0; i < count; i++) {
      array.SetValue(this[i], index);
      index++;
    }
  }

  /// <summary>
  /// Gets or sets the Atom at the specified index.
  /// </summary>
  /// <remarks>
  /// <para>If an array is read using NewFromStream it will be lazy loaded. If this item looks to contain an array, further lazy loading will be used.</para>
  /// </remarks>
  [Category("Settings")]
  [Description("Gets or sets the Atom at the specified index.")]
  public Atom this[int index] {
    get {
      // A null native atom marks an index outside the array, and it becomes
      // ArgumentOutOfRangeException.
      NAtom atom = mAtom.get_PropAtom(AtomMethod.Item, index);
      GC.KeepAlive(this);
      if (atom.IsNull)
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      // Children take on the parent's content-stream mode, so nested arrays of a content stream
      // read the same way.
      var inStream = IsContentStream;
      return Atom.CreateFromIntPtr(atom, inStream, inStream);
    }
    set {
      // The setter checks the range itself because, unlike the getter, it gets no null result from
      // native code to signal a bad index.
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      // The value is passed through GetInsertable before its native atom is stored, both here and
      // in Add and Insert.
      value = GetInsertable(value);
      mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
      GC.KeepAlive(this);
      GC.KeepAlive(value);
    }
  }

  /// <summary>
  /// Gets or sets the integer at the specified index.
  /// </summary>
  [Category("Settings")]
  [Description("Gets or sets the integer at the specified index.")]
  public int this[int index, int def] {
    get {
      var num = mAtom.get_PropInt32(AtomMethod.Integers, index);
      GC.KeepAlive(this);
      // int.MinValue is the native marker for a missing or non-integer item, so a stored
      // int.MinValue cannot be told apart from the default.
      return num != int.MinValue ? num : def;
    }
    set {
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      mAtom.set_PropInt32(AtomMethod.Integers, index, value);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Gets or sets the double at the specified index.
  /// </summary>
  [Category("Settings")]
  [Description("Gets or sets the double at the specified index.")]
  public double this[int index, double def] {
    get {
      var num = mAtom.get_PropDouble(AtomMethod.Doubles, index);
      GC.KeepAlive(this);
      // double.MaxValue is the native marker for a missing or non-numeric item, so a stored
      // double.MaxValue also returns def.
      return num != double.MaxValue ? num : def;
    }
    set {
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Gets or sets the string at the specified index.
  /// </summary>
  [Category("Settings")]
  [Description("Gets or sets the string at the specified index.")]
  public string this[int index, string def] {
    get {
      var str = mAtom.get_PropString(AtomMethod.Strings, index);
      GC.KeepAlive(this);
      // StrInternal.id is compared as the marker for a missing or non-string item; any other
      // result, including an empty string, is returned as is.
      return !(str == StrInternal.id) ? str : def;
    }
    set {
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      mAtom.set_PropString(AtomMethod.Strings, index, value);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Gets or sets the name at the specified index.
  /// </summary>
  /// <remarks>
  /// <para>If the supplied name is for a name that contains characters outside the range 0x21-0x7E, except for characters that need to be escaped, they will be escaped as appropriate. For example, calling SetName("/a b") will output "/a#20b".</para>
  /// <para>See Doc.Chr.</para>
  /// </remarks>
  [Category("Settings")]
  [Description("Gets or sets the name at the specified index.")]
  public string this[int index, Enum def] {
    get {
      var name = mAtom.get_PropString(AtomMethod.Names, index);
      GC.KeepAlive(this);
      // The same marker test applies to names; if def is null and there is no name, the result is
      // null.
      if (name != StrInternal.id) {
        return name;
      }
      if (def != null) {
        return def.ToString();
      }
      return null;
    }
    set {
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      mAtom.set_PropString(AtomMethod.Names, index, value);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Gets or sets the data at the specified index.
  /// </summary>
  [Category("Settings")]
  [Description("Gets or sets the data at the specified index.")]
  public byte[] this[int index, byte[] def] {
    get {
      // A null result, for an out-of-range index or an item with no data, falls back to def.
      var value = ObjectUtils.GetPropData(mAtom, AtomMethod.Text, index, 0, 0);
      GC.KeepAlive(this);
      return value ?? def;
    }
    set {
      if (index < 0 || index >= mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
        throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
      }
      // value must not be null, because value.Length is read.
      mAtom.set_PropData(AtomMethod.Text, index, value, value.Length);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Add an Atom to the end of the array.
  /// </summary>
  [Category("Settings")]
  [Description("Add an Atom to the end of the array.")]
  public int Add(Atom value) {
    value = GetInsertable(value);
    mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
    GC.KeepAlive(this);
    GC.KeepAlive(value);
    // The returned index is worked out from Count after the append; for example, adding to a
    // 3-item array returns 3.
    return Count - 1;
  }


  /// <summary>
  /// Add an integer to the end of the array.
  /// </summary>
  [Category("Settings")]
  [Description("Add an integer to the end of the array.")]
  public int Add(int value) {
    // An index of int.MaxValue tells native code to append; Add(double) and Add(string) use the
    // same convention.
    mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
    GC.KeepAlive(this);
    return Count - 1;
  }

  /// <summary>
  /// Add a double to the end of the array.
  /// </summary>
  [Category("Settings")]
  [Description("Add a double to the end of the array.")]
  public int Add(double value) {
    mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
    GC.KeepAlive(this);
    return Count - 1;
  }

  /// <summary>
  /// Add a string to the end of the array.
  /// </summary>
  [Category("Settings")]
  [Description("Add a string to the end of the array.")]
  public int Add(string value) {
    mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
    GC.KeepAlive(this);
    return Count - 1;
  }

  /// <summary>
  /// Removes all Atoms from the array.
  /// </summary>
  [Category("Settings")]
  [Description("Removes all Atoms from the array.")]
  public void Clear() {
    // Clearing goes through a property read; the returned value is ignored.
    mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// Determines whether the array contains a specific Atom.
  /// </summary>
  [Category("Settings")]
  [Description("Determines whether the array contains a specific Atom.")]
  public bool Contains(Atom value) {
    return IndexOf(value) >= 0;
  }

  /// <summary>
  /// Determines the index of a specific Atom.
  /// </summary>
  [Category("Settings")]
  [Description("Determines the index of a specific Atom.")]
  public int IndexOf(Atom value) {
    if (value != null) {
      int count = Count;
      for (int i = 0; i < count; i++) {
        // Matching uses Atom.Equals in order, so the first equal item wins and each item checked
        // is created in turn; the cost is linear.
        if (this[i].Equals(value)) {
          return i;
        }
      }
    }
    return -1;
  }

  /// <summary>
  /// Inserts an Atom into the array at the specified position.
  /// </summary>
  [Category("Settings")]
  [Description("Inserts an Atom into the array at the specified position.")]
  public void Insert(int index, Atom value) {
    // Insert allows index == Count, which appends; the indexer setter does not.
    if (index < 0 || index > mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) {
      throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
    }
    value = GetInsertable(value);
    mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
    GC.KeepAlive(this);
    GC.KeepAlive(value);
  }

  /// <summary>
  /// Removes an Atom from the array.
  /// </summary>
  [Category("Settings")]
  [Description("Removes an Atom from the array.")]
  public bool Remove(Atom value) {
    int index = IndexOf(value);
    if (index < 0) return false;
    RemoveAt(index);
    return true;
  }

  /// <summary>
  /// Removes an Atom at a specified position from the array.
  /// </summary>
  [Category("Settings")]
  [Description("Removes an Atom at a specified position from the array.")]
  public void RemoveAt(int index) {
    // Native code returns zero for an invalid index, and this is turned into an exception.
    var success = mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
    GC.KeepAlive(this);
    if (success == 0) {
      throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
    }
  }

  /// <summary>
  /// Gets an enumerator for the Collection.
  /// </summary>
  [Category("Settings")]
  [Description("Gets an enumerator for the Collection.")]
  public new System.Collections.Generic.IEnumerator<Atom> GetEnumerator() {
    return new ArrayAtomEnumerator(this);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool ICollection<Atom>.IsReadOnly => false;

  void ICollection<Atom>.Add(Atom value) {
    Add(value);
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool IList.IsFixedSize => false;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool IList.IsReadOnly => false;
  
  object IList.this[int index] {
    get { return this[index]; }
    set { this[index] = (Atom)value; }
  }

  int IList.Add(object value) {
    return Add((Atom)value);
  }

  bool IList.Contains(object value) {
    // Non-Atom values return false rather than throwing on the cast; null is still passed on and
    // gives false through IndexOf.
    if (value != null && !(value is Atom)) {
      return false;
    }
    return Contains((Atom)value);
  }

  int IList.IndexOf(object value) {
    if (value != null && !(value is Atom)) {
      return -1;
    }
    return IndexOf((Atom)value);
  }

  void IList.Insert(int index, object value) {
    Insert(index, (Atom)value);
  }

  void IList.Remove(object value) {
    // Non-Atom values are ignored without error, as IList.Remove expects.
    if (value == null || value is Atom) {
      Remove((Atom)value);
    }
  }

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  bool System.Collections.ICollection.IsSynchronized => false;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  object System.Collections.ICollection.SyncRoot => this;

  /// <summary>
  /// Values are stored through Array.SetValue, so an array of the wrong element type throws at run
  /// time.
  /// </summary>
  void System.Collections.ICollection.CopyTo(Array array, int index) {
    int count = Count;
    for (int i = 0; i < count; i++) {
      array.SetValue(this[i], index);
      index++;
    }
  }

  System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
    return GetEnumerator();
  }

  /// <summary>
  /// Test whether the two ArrayAtoms are the same.
  /// </summary>
  [Category("Settings")]
  [Description("Test whether the two ArrayAtoms are the same.")]
  public bool Equals(ArrayAtom other) {
    return base.Equals(other);
  }

  /// <summary>
  /// Test whether the specified ArrayAtom has the same sequence of properties.
  /// </summary>
  public int CompareTo(ArrayAtom other) {
    return base.CompareTo(other);
  }

  /// <summary>
  /// Inserts the elements of an ArrayAtom into the ArrayAtom at the specified index.
  /// </summary>
  public void InsertRange(int index, ArrayAtom array) {
    if (array == null) {
      throw new ArgumentNullException("array");
    }
    if (index < 0 || index > Count) {
      throw new ArgumentOutOfRangeException(Res.ArrayIndexOutOfRange);
    }
    // The source count is read first, so adding an array to itself copies only the items it had
    // before.
    mAtom.InsertRange(index, array.mAtom, 0, array.Count);
    GC.KeepAlive(this);
    GC.KeepAlive(array);
  }

  /// <summary>
  /// Adds the elements of an ArrayAtom to the end of the ArrayAtom.
  /// </summary>
  public void AddRange(ArrayAtom array) {
    InsertRange(Count, array);
  }

  /// <summary>
  /// Returns a range of the elements in the ArrayAtom.
  /// </summary>
  public ArrayAtom GetRange(int index, int count) {
    if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
    // Bounds are checked against the current Count; for example, index 2 with count 3 needs at
    // least 5 items.
    if (index + count > Count) throw new ArgumentException();
    var list = new ArrayAtom();
    // The result is a new ArrayAtom filled by native code from this array's items.
    list.mAtom.InsertRange(0, this.mAtom, index, count);
    GC.KeepAlive(this);
    return list;
  }

  /// <summary>
  /// Removes a range of the elements from the ArrayAtom.
  /// </summary>
  public void RemoveRange(int index, int count) {
    if (index < 0 || count < 0) throw new ArgumentOutOfRangeException();
    if (index + count > Count) throw new ArgumentException();
    // The count travels in the value slot of the property setter.
    mAtom.set_PropInt32(AtomMethod.RemoveRange, index, count);
    GC.KeepAlive(this);
  }

  /// <summary>
  /// The string representation of the Atom as it would appear in a PDF.
  /// </summary>
  /// <remarks>
  /// <para>The return value is well defined, so can be used as a unique key to a dictionary of objects where it is safe to share a single copy of each object. E.g. fonts.</para>
  /// </remarks>
  [Category("Settings")]
  [Description("The string representation of the Atom as it would appear in a PDF.")]
  public override string ToString(string format) {
    // Zero means no word wrap. An "n" followed by digits in the format, case-insensitive, sets the
    // wrap width; for example, "N80" gives 80. Digits that do not parse as an int leave it at 0.
    int wordWrap = 0;
    if (format != null) {
      format = format.ToLowerInvariant();
      var i = format.IndexOf('n');
      if (i >= 0) {
        i++;
        var j = 0;
        for (var k = i; k < format.Length; k++) {
          if (!char.IsDigit(format[k])) {
            break;
          }
          j++;
        }
        if (j > 0) {
          int val;
          if (int.TryParse(format.Substring(i, j), out val)) {
            wordWrap = val;
          }
        }
      }
    }
    // This serializes the whole array, which can be expensive for large content streams.
    return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, wordWrap));
  }

  /// <summary>
  /// Determines whether the ArrayAtom represents a content stream or not.
  /// </summary>
  [Category("Settings")]
  [Description("Determines whether the ArrayAtom represents a content stream or not.")]
  public bool IsContentStream {
    get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.IsContentStream, 0)) != 0; }
    set {
      mAtom.set_PropInt32(AtomMethod.IsContentStream, 0, value ? 1 : 0);
      GC.KeepAlive(this);
    }
  }

  /// <summary>
  /// Determines the number of items that will be output per line when serializing an array.
  /// </summary>
  [Category("Settings")]
  [Description("Determines the number of items that will be output per line when serializing an array.")]
  public int ItemsPerLine {
    get { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.ItemsPerLine, 0)); }
    set {
      mAtom.set_PropInt32(AtomMethod.ItemsPerLine, 0, value);
      GC.KeepAlive(this);
    }
  }
}

/// <summary>
/// The count is captured at the start, and any change in Count makes MoveNext throw. Edits that
/// keep the count the same go unnoticed.
/// </summary>
sealed class ArrayAtomEnumerator : System.Collections.Generic.IEnumerator<Atom> {
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  ArrayAtom mCol;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  int mIndex;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  int mCount;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  Atom mValue;
  
  public ArrayAtomEnumerator(ArrayAtom col) {
    mCol = col;
    mIndex = -1;
    mCount = mCol.Count;
    mValue = null;
  }

  void IDisposable.Dispose() {}

  public Atom Current {
    get {
      // Current is invalid before the first MoveNext and after the end, because mValue is cleared
      // in both cases.
      if (mValue == null) throw new InvalidOperationException();
      return mValue;
    }
  }
  
  object System.Collections.IEnumerator.Current => Current;

  public bool MoveNext() {
    mIndex++;
    mValue = null;
    // The count check runs before the bounds test, so a change is reported even when the end has
    // been reached.
    if (mCount != mCol.Count) {
      throw new InvalidOperationException();
    }
    if (mIndex < 0 || mIndex >= mCount) {
      return false;
    }
    mValue = mCol[mIndex];
    return true;
  }

  /// <summary>
  /// Reset does not capture the count again, so a changed array still throws on the next MoveNext.
  /// </summary>
  public void Reset() {
    mIndex = -1;	
    mValue = null;
  }
}
}
