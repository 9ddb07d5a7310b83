/*
 * Represents PDF objects (booleans, numbers, strings, names, arrays, dictionaries, null,
 * references) as managed wrappers around native NAtom handles. CreateFromIntPtr reads a handle's
 * native type and wraps it in the matching subclass; FromString, Clone and the array indexer all
 * return new atoms through it. The static helpers read, set or remove values in a type-tolerant
 * way, returning a default when the atom is not of the expected kind. Any atom stored into a
 * container passes through GetInsertable, which swaps null for a NullAtom and copies an atom that
 * is not detached. ArrayAtom implements IList on top of native property calls, and its enumerator
 * fails if the array's count changes during iteration.
 */
using System;
using System.Collections;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Atoms
{
     /// <summary>
     /// Base wrapper that holds one native handle in mAtom and deletes it on Dispose or
     /// finalization; equality, hashing, cloning and text form all come from native property calls.
     /// </summary>
     [System.ComponentModel.Category("Component")]
     [System.ComponentModel.Description("A PDF atomic object comprising a basic chunk of PDF data.")]
     abstract public class Atom : ICloneable, IDisposable
     {
          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Atom destructor.")]
          ~Atom()
          {
               Dispose(false);
          }

          /// <summary>
          /// Leaves mAtom at its default; the public subclass constructors shown assign a new
          /// native atom right after.
          /// </summary>
          internal Atom() { }

          internal Atom(NAtom inAtom)
          {
               mAtom = inAtom;
          }

          /// <summary>
          /// Native handle for this atom; it is internal so that containers can pass value.mAtom
          /// straight to native insert calls.
          /// </summary>
          internal NAtom mAtom;

          #region static methods

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Create an appropriate type of Atom from a raw PDF string representation.")]
          public static Atom FromString(string value)
          {
               // Parses the raw PDF text natively, then picks the wrapper type from the parsed
               // atom's native type.
               return Atom.CreateFromIntPtr(NAtom.NewFromString(value));
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the Name value from the Atom if it is a NameAtom.")]
          public static string GetName(Atom atom)
          {
               // Type-tolerant getters: a null atom or one of another type gives the default
               // (empty string, false, 0) instead of throwing, because the is test fails on null.
               // Example: GetInt on a StringAtom returns 0.
               if (atom is NameAtom) return ((NameAtom)atom).Text;
               return string.Empty;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the String value from the Atom if it is a StringAtom.")]
          public static string GetText(Atom atom)
          {
               if (atom is StringAtom) return ((StringAtom)atom).Text;
               return string.Empty;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
          public static bool GetBool(Atom atom)
          {
               if (atom is BoolAtom) return ((BoolAtom)atom).Truth;
               return false;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the Integer value from the Atom if it is a NumAtom.")]
          public static int GetInt(Atom atom)
          {
               if (atom is NumAtom) return ((NumAtom)atom).Num;
               return 0;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the Double value from the Atom if it is a NumAtom.")]
          public static double GetDouble(Atom atom)
          {
               // A NumAtom is read either as Num for GetInt or as Real for GetDouble; a non-number
               // gives 0.
               if (atom is NumAtom) return ((NumAtom)atom).Real;
               return 0;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
          public static int GetID(Atom atom)
          {
               if (atom is RefAtom) return ((RefAtom)atom).ID;
               return 0;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the named entry from the Atom if it is a DictAtom.")]
          public static Atom GetItem(Atom atom, string key)
          {
               // Looks up by key only on a dictionary; anything else, including null, gives null.
               if (atom is DictAtom) return ((DictAtom)atom)[key];
               return null;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
          public static Atom GetItem(Atom atom, int index)
          {
               if (atom is DictAtom)
               {
                    // Positional access on a dictionary first resolves the key at that position,
                    // then looks it up by key.
                    string key = ((DictAtom)atom).KeyAt(index);
                    return ((DictAtom)atom)[key];
               }
               else if (atom is ArrayAtom) return ((ArrayAtom)atom)[index];
               return null;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Removes the named entry from the Atom if it is a DictAtom.")]
          public static void RemoveItem(Atom atom, string key)
          {
               if (atom is DictAtom) ((DictAtom)atom).Remove(key);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Adds the named entry to the Atom if it is a DictAtom.")]
          public static Atom SetItem(Atom atom, string key, Atom val)
          {
               Atom result = null;
               // Returns the entry read back after the store, which is not necessarily the same
               // object as val; a non-dictionary gives null and is left unchanged.
               if (atom is DictAtom)
               {
                    ((DictAtom)atom)[key] = val;
                    return ((DictAtom)atom)[key];
               }
               return result;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
          public static Atom SetItem(Atom atom, int index, Atom val)
          {
               Atom result = null;
               if (atom is ArrayAtom)
               {
                    // A negative index appends and uses the new position to read back. Example: a
                    // three-element array with index -1 returns the element now at 3. A
                    // non-negative index outside [0, Count) makes the indexer throw
                    // ArgumentOutOfRangeException.
                    if (index < 0) index = ((ArrayAtom)atom).Add(val);
                    else ((ArrayAtom)atom)[index] = val;
                    return ((ArrayAtom)atom)[index];
               }
               return result;
          }

          #endregion

          #region equality

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Test whether the two Atoms are the same.")]
          public override bool Equals(object obj)
          {
               // Hash codes are compared first as a quick reject; atoms are then equal when their
               // PDF text forms match, so two separate native atoms with the same text compare
               // equal.
               if (obj == null)
                    return false;
               if (this.GetHashCode() != obj.GetHashCode())
                    return false;
               return this.ToString() == obj.ToString();
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Creates a deep copy of the current Atom.")]
          public Atom Clone()
          {
               // Asks the native atom for a deep copy and wraps the new handle in the right
               // subclass.
               NAtom p = this.mAtom.get_PropAtom(AtomMethod.Copy, 0);
               GC.KeepAlive(this);
               return Atom.CreateFromIntPtr(p);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("A hash code for the Atom.")]
          public override int GetHashCode()
          {
               // Hash comes from the native atom; Equals relies on it matching for atoms with the
               // same text.
               return XUtils.KeepAlive(this, this.mAtom.get_PropInt32(AtomMethod.Hash, 0));
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("The string representation of the Atom as it would appear in a PDF.")]
          public override string ToString()
          {
               return XUtils.KeepAlive(this, this.mAtom.get_PropString(AtomMethod._ToString, 0));
          }

          #endregion

          #region Dispose

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Dispose of the Atom.")]
          public void Dispose()
          {
               Dispose(true);
               GC.SuppressFinalize(this);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Dispose of the Atom.")]
          protected virtual void Dispose(bool disposing)
          {
               // Unlike XTransform there is no owner check here: a live handle is always deleted,
               // then cleared.
               if (!this.mAtom.IsNull)
               {
                    this.mAtom.Delete();
                    this.mAtom = default(NAtom);
               }
               GC.KeepAlive(this);
          }

          #endregion

          #region internal methods

          /// <summary>
          /// Normalizes a value for storing in a container: null becomes a new NullAtom, so the
          /// native call always gets a handle.
          /// </summary>
          internal static Atom GetInsertable(Atom value)
          {
               if (value == null) value = new NullAtom();
               else value = value.GetInsertable();
               return value;
          }

          internal Atom GetInsertable()
          {
               Atom a = this;
               // An atom whose native Detached flag is zero is cloned, so a container receives its
               // own copy and the caller's atom stays where it was; a detached atom is inserted as
               // is.
               if (this.mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) a = a.Clone();
               GC.KeepAlive(this);
               return a;
          }

          #endregion

          #region ICloneable implementation

          object ICloneable.Clone()
          {
               return Clone();
          }

          #endregion

          #region IDisposable implementation

          void IDisposable.Dispose()
          {
               Dispose(true);
               GC.SuppressFinalize(this);
          }

          #endregion

          /// <summary>
          /// Maps a native handle's type to its wrapper; the new wrapper takes the handle over.
          /// </summary>
          internal static Atom CreateFromIntPtr(NAtom inAtom)
          {
               Atom r = null;
               switch (inAtom.Type)
               {
                    case AtomType.Bool:
                         r = new BoolAtom(inAtom);
                         break;
                    case AtomType.Num:
                         r = new NumAtom(inAtom);
                         break;
                    case AtomType.String:
                         r = new StringAtom(inAtom);
                         break;
                    case AtomType.Name:
                         r = new NameAtom(inAtom);
                         break;
                    case AtomType.Array:
                         r = new ArrayAtom(inAtom);
                         break;
                    case AtomType.Dict:
                         r = new DictAtom(inAtom);
                         break;
                    case AtomType.Null:
                         r = new NullAtom(inAtom);
                         break;
                    case AtomType.Ref:
                         r = new RefAtom(inAtom);
                         break;
                    case AtomType.Stream:
							// A stream is wrapped as its dictionary only: the dictionary atom is
							// taken from the stream, and the stream handle itself is deleted.
							r = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
                         inAtom.Delete();
                         break;
               }
               // A type not listed falls back to a NullAtom that still wraps the handle, so the
               // handle is released when that atom is disposed.
               if (r == null) return new NullAtom(inAtom);
               return r;
          }
     }

     [System.ComponentModel.Category("Component")]
     [System.ComponentModel.Description("An Atom containing a boolean value.")]
     public sealed class BoolAtom : Atom
     {
          internal BoolAtom(NAtom inAtom) : base(inAtom) { }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Create a boolean atom.")]
          public BoolAtom()
          {
               this.mAtom = NAtom.NewFromType(AtomType.Bool);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Create a boolean atom from a boolean value.")]
          public BoolAtom(bool value)
          {
               this.mAtom = NAtom.NewFromType(AtomType.Bool);
               // The boolean is stored natively as 1 or 0.
               this.mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
               GC.KeepAlive(this);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Whether the boolean is true or false.")]
          public bool Truth
          {
               get
               {
                    // Any non-zero native value reads as true.
                    return XUtils.KeepAlive(this, this.mAtom.get_PropInt32(AtomMethod.BoolValue, 0)) != 0;
               }
               set
               {
                    this.mAtom.set_PropInt32(AtomMethod.BoolValue, 0, value ? 1 : 0);
                    GC.KeepAlive(this);
               }
          }
     }

     [System.ComponentModel.Category("Component")]
     [System.ComponentModel.Description("An Atom containing an array of other Atoms.")]
     public sealed class ArrayAtom : Atom, IList
     {
          internal ArrayAtom(NAtom inAtom) : base(inAtom) { }

          #region construction

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("ArrayAtom constructor.")]
          public ArrayAtom()
          {
               this.mAtom = NAtom.NewFromType(AtomType.Array);
          }

          #endregion

          #region methods

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("The number of Atoms in the array.")]
          public int Count
          {
               get
               {
                    return XUtils.KeepAlive(this, this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0));
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Copies the Atoms into an array.")]
          public void CopyTo(Atom[] array, int index)
          {
               // Writes Count elements starting at index; each element is a new wrapper read
               // through the indexer.
               for (int i = Count, j = 0; j < i; j++)
               {
                    array.SetValue(this[j], index);
                    index++;
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets or sets the Atom at the specified index.")]
          public Atom this[int index]
          {
               get
               {
					// Every read makes a new wrapper, so two reads of the same index give distinct
					// objects that still compare equal. A null handle means the index is invalid.
					NAtom mAt = this.mAtom.get_PropAtom(AtomMethod.Item, index);
                    GC.KeepAlive(this);
                    if (mAt.IsNull) throw new ArgumentOutOfRangeException(am.bkj(1512672877));
                    return Atom.CreateFromIntPtr(mAt);
               }
               set
               {
                    // Only existing positions in [0, Count) can be replaced; use Add or Insert to
                    // grow the array.
                    if (index < 0 || index >= this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(am.bkj(1512672888));
                    value = Atom.GetInsertable(value);
                    this.mAtom.set_PropAtom(AtomMethod.Item, index, value.mAtom);
                    GC.KeepAlive(this);
                    GC.KeepAlive(value);
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets or sets the integer at the specified index.")]
          public int this[int index, int def]
          {
               get
               {
                    int result = this.mAtom.get_PropInt32(AtomMethod.Integers, index);
                    GC.KeepAlive(this);
                    // int.MinValue is treated as "no integer here" and replaced by def, so an
                    // element that really holds int.MinValue also reads as def.
                    if (result != int.MinValue) return result;
                    return def;
               }
               set
               {
                    if (index < 0 || index >= this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(am.bkj(1512672887));
                    this.mAtom.set_PropInt32(AtomMethod.Integers, index, value);
                    GC.KeepAlive(this);
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets or sets the double at the specified index.")]
          public double this[int index, double def]
          {
               get
               {
                    double result = this.mAtom.get_PropDouble(AtomMethod.Doubles, index);
                    GC.KeepAlive(this);
                    // double.MaxValue plays the same role for doubles, so a stored double.MaxValue
                    // reads as def.
                    if (result != double.MaxValue) return result;
                    return def;
               }
               set
               {
                    if (index < 0 || index >= this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(am.bkj(1512672834));
                    this.mAtom.set_PropDouble(AtomMethod.Doubles, index, value);
                    GC.KeepAlive(this);
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets or sets the string at the specified index.")]
          public string this[int index, string def]
          {
               get
               {
                    string result = this.mAtom.get_PropString(AtomMethod.Strings, index);
                    GC.KeepAlive(this);
                    // The native string is checked against a fixed sentinel string from am.bkj; a
                    // match returns def instead.
                    if (result != am.bkj(1512966897)) return result;
                    return def;
               }
               set
               {
                    if (index < 0 || index >= this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(am.bkj(1512672857));
                    this.mAtom.set_PropString(AtomMethod.Strings, index, value);
                    GC.KeepAlive(this);
               }
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Add an Atom to the end of the array.")]
          public int Add(Atom value)
          {
               // Appends the insertable form of value; the returned position is Count - 1 after
               // the append, so the first Add to an empty array returns 0.
               value = Atom.GetInsertable(value);
               this.mAtom.set_PropAtom(AtomMethod.Append, 0, value.mAtom);
               GC.KeepAlive(this);
               GC.KeepAlive(value);
               return this.Count - 1;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Add an integer to the end of the array.")]
          public int Add(int value)
          {
               // The typed Add overloads pass int.MaxValue as the index when appending, then
               // report Count - 1 as the new position.
               this.mAtom.set_PropInt32(AtomMethod.Integers, int.MaxValue, value);
               GC.KeepAlive(this);
               return this.Count - 1;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Add a double to the end of the array.")]
          public int Add(double value)
          {
               this.mAtom.set_PropDouble(AtomMethod.Doubles, int.MaxValue, value);
               GC.KeepAlive(this);
               return this.Count - 1;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Add a string to the end of the array.")]
          public int Add(string value)
          {
               this.mAtom.set_PropString(AtomMethod.Strings, int.MaxValue, value);
               GC.KeepAlive(this);
               return this.Count - 1;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Removes all Atoms from the array.")]
          public void Clear()
          {
               // Clearing happens through a native property read; its returned number is not used.
               int num = this.mAtom.get_PropInt32(AtomMethod.ArrayClear, 0);
               GC.KeepAlive(this);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Determines whether the array contains a specific Atom.")]
          public bool Contains(Atom value)
          {
               return this.IndexOf(value) >= 0;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Determines the index of a specific Atom.")]
          public int IndexOf(Atom value)
          {
               // Linear search using Equals, so it finds the first element with the same PDF text
               // even when it is a different object; null gives -1.
               if (value != null)
               {
                    for (int i = this.Count, j = 0; j < i; j++)
                    {
                         if (this[j].Equals(value)) return j;
                    }
               }
               return -1;
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Inserts an Atom into the array at the specified position.")]
          public void Insert(int index, Atom value)
          {
               // Unlike the setters, index may equal Count here, which inserts at the end.
               if (index < 0 || index > this.mAtom.get_PropInt32(AtomMethod.ArrayCount, 0)) throw new ArgumentOutOfRangeException(am.bkj(1512672852));
               value = Atom.GetInsertable(value);
               this.mAtom.set_PropAtom(AtomMethod.Insert, index, value.mAtom);
               GC.KeepAlive(this);
               GC.KeepAlive(value);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Removes an Atom from the array.")]
          public void Remove(Atom value)
          {
               // Removes only the first match, and does nothing when there is none.
               int num = this.IndexOf(value);
               if (num >= 0) this.RemoveAt(num);
          }

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Removes an Atom at a specified position from the array.")]
          public void RemoveAt(int index)
          {
               int num = this.mAtom.get_PropInt32(AtomMethod.RemoveAt, index);
               GC.KeepAlive(this);
               // A zero result from the native remove means the index was rejected.
               if (num == 0) throw new ArgumentOutOfRangeException(am.bkj(1512672803));
          }

          #endregion

          #region as an collection

          [System.ComponentModel.Category("Settings")]
          [System.ComponentModel.Description("Gets an enumerator for the Collection.")]
          public IEnumerator GetEnumerator()
          {
               // The enumerator records the count when it is created and checks it on every step.
               return new ArrayAtomEnumerator(this);
          }

          bool IList.IsFixedSize
          {
               get { return false; }
          }

          bool IList.IsReadOnly
          {
               get { return false; }
          }

          object IList.this[int index]
          {
               get { return this[index]; }
               // Casts with (Atom), so a non-Atom value throws InvalidCastException.
               set { this[index] = (Atom)value; }
          }

          int IList.Add(object value)
          {
               return Add((Atom)value);
          }

          void IList.Clear()
          {
               Clear();
          }

          bool IList.Contains(object value)
          {
               // Non-Atom values give false here and -1 in IndexOf instead of throwing.
               if ((value == null) || (!(value is Atom))) return false;
               return Contains((Atom)value);
          }

          int IList.IndexOf(object value)
          {
               if ((value == null) || (!(value is Atom))) return -1;
               return IndexOf((Atom)value);
          }

          void IList.Insert(int index, object value)
          {
               Insert(index, (Atom)value);
          }

          void IList.Remove(object value)
          {
               // Null passes through to Remove, where IndexOf returns -1 so nothing changes; other
               // non-Atom values are ignored.
               if ((value == null) || (value is Atom))
                    Remove((Atom)value);
          }

          void IList.RemoveAt(int index)
          {
               RemoveAt(index);
          }

          int ICollection.Count
          {
               get
               {
                    return Count;
               }
          }

          bool ICollection.IsSynchronized
          {
               get { return false; }
          }

          object ICollection.SyncRoot
          {
               get { return this; }
          }

          void ICollection.CopyTo(Array array, int index)
          {
               for (int i = this.Count, j = 0; j < i; j++)
               {
                    array.SetValue(this[j], index);
                    index++;
               }
          }

          IEnumerator IEnumerable.GetEnumerator()
          {
               return GetEnumerator();
          }

          #endregion
     }

     /// <summary>
     /// Forward-only enumerator over an ArrayAtom that reads each element through the array
     /// indexer.
     /// </summary>
     internal sealed class ArrayAtomEnumerator : IEnumerator
     {
          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          private ArrayAtom mArray;
          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          private int mIndex;
          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          private int mCount;
          [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
          private Atom mCurrent;

          public ArrayAtomEnumerator(ArrayAtom col)
          {
               mArray = col;
               mIndex = -1;
               // Count snapshot used to detect the array being resized during enumeration.
               mCount = mArray.Count;
               mCurrent = null;
          }

          object IEnumerator.Current
          {
               get
               {
                    // Before the first MoveNext, or after it returns false, there is no current
                    // element.
                    if (mCurrent == null) throw new InvalidOperationException();
                    return mCurrent;
               }
          }

          bool IEnumerator.MoveNext()
          {
               mIndex++;
               mCurrent = null;
               // Any change in count, including after Reset, ends enumeration with
               // InvalidOperationException; replacing an element in place keeps the count and is
               // not detected.
               if (mCount != mArray.Count) throw new InvalidOperationException();
               if (mIndex < 0 || mIndex >= mCount) return false;
               mCurrent = mArray[mIndex];
               return true;
          }

          void IEnumerator.Reset()
          {
               // Rewinds to before the first element but keeps the original count snapshot.
               mIndex = -1;
               mCurrent = null;
          }
     }
}
