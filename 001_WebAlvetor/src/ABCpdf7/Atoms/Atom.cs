namespace WebAlvetor.ABCpdf7.Atoms;

using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

/// <summary>
/// A PDF atomic object comprising a basic chunk of PDF data.
/// </summary>
[Category("Component")]
[Description("A PDF atomic object comprising a basic chunk of PDF data.")]
public abstract class Atom:
    ICloneable, IDisposable
{
    /// <summary>
    /// Handle to the native object. A default value means there is nothing to release, and Dispose
    /// resets it to that state.
    /// </summary>
    internal NAtom mAtom;
    internal Atom() {}
    internal Atom(NAtom inAtom) {  mAtom = inAtom;  }

    /// <summary>
    /// The finalizer only frees the native handle and never touches other managed objects.
    /// </summary>
    [Category("Settings")]
    [Description("Atom destructor.")]
    ~Atom() {  Dispose(false);  }

    /// <summary>
    /// Create an appropriate type of Atom from a raw PDF string representation.
    /// </summary>
    [Category("Settings")]
    [Description("Create an appropriate type of Atom from a raw PDF string representation.")]
    public static Atom FromString(string value) { return CreateFromIntPtr(NAtom.NewFromString(value)); }

    /// <summary>
    /// Gets the Name value from the Atom if it is a NameAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Name value from the Atom if it is a NameAtom.")]
    public static string GetName(Atom atom) { return (atom as NameAtom) == null ? string.Empty : ((NameAtom) atom).Text; }

    /// <summary>
    /// Gets the String value from the Atom if it is a StringAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the String value from the Atom if it is a StringAtom.")]
    public static string GetText(Atom atom) { return (atom as StringAtom) == null ? string.Empty : ((StringAtom) atom).Text; }

    /// <summary>
    /// Gets the Boolean value from the Atom if it is a BoolAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Boolean value from the Atom if it is a BoolAtom.")]
    public static bool GetBool(Atom atom) { return (atom as BoolAtom) != null && ((BoolAtom)atom).Truth; }

    /// <summary>
    /// Gets the Integer value from the Atom if it is a NumAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Integer value from the Atom if it is a NumAtom.")]
    public static int GetInt(Atom atom)  { return (atom as NumAtom) == null ? 0 : ((NumAtom) atom).Num; }

    /// <summary>
    /// Gets the Double value from the Atom if it is a NumAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Double value from the Atom if it is a NumAtom.")]
    public static double GetDouble(Atom atom) { return (atom as NumAtom) == null ? 0 : ((NumAtom) atom).Real; }

    /// <summary>
    /// Gets the Object ID value from the Atom if it is a RefAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the Object ID value from the Atom if it is a RefAtom.")]
    public static int GetID(Atom atom) { return (atom as RefAtom) == null ? 0 : ((RefAtom)atom).ID; }

    /// <summary>
    /// Gets the named entry from the Atom if it is a DictAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the named entry from the Atom if it is a DictAtom.")]
    public static Atom GetItem(Atom atom, string key) { return (atom as DictAtom) == null ? null : ((DictAtom)atom)[key]; }

    /// <summary>
    /// Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Gets the indexed entry from the Atom if it is a DictAtom or ArrayAtom.")]
    public static Atom GetItem(Atom atom, int index)
    {
        // For a dictionary the index picks a key in key order, and the value is then looked up by
        // that key.
        if (atom is DictAtom)
        {
            var key = ((DictAtom)atom).KeyAt(index);
            return ((DictAtom)atom)[key];
        }
        else if (atom is ArrayAtom)
        {   
            return ((ArrayAtom)atom)[index];
        }
        return null;
    }
        
    /// <summary>
    /// Removes the named entry from the Atom if it is a DictAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Removes the named entry from the Atom if it is a DictAtom.")]
    public static void RemoveItem(Atom atom, string key) { if (atom is DictAtom) ((DictAtom)atom).Remove(key); }

    /// <summary>
    /// Adds the named entry to the Atom if it is a DictAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Adds the named entry to the Atom if it is a DictAtom.")]
    public static Atom SetItem(Atom atom, string key, Atom val) { Atom ret = null;  if (atom is DictAtom) {  ((DictAtom)atom)[key] = val;  ret = ((DictAtom)atom)[key];  }  return ret; }

    /// <summary>
    /// Add the indexed entry to the Atom if it is an ArrayAtom.
    /// </summary>
    [Category("Settings")]
    [Description("Add the indexed entry to the Atom if it is an ArrayAtom.")]
    public static Atom SetItem(Atom atom, int index, Atom val)
    {
        Atom ret = null;
        if (atom is ArrayAtom)
        {
            // A negative index appends instead of replacing.
            if (index < 0)
            {   
                index = ((ArrayAtom)atom).Add(val);
            }
            else
            {   
                ((ArrayAtom)atom)[index] = val;
            }
            // The result is read back at the given index, which after an append is the new last
            // entry.
            ret = ((ArrayAtom)atom)[index];
        }
        return ret;
    }

    /// <summary>
    /// Test whether the two Atoms are the same.
    /// </summary>
    [Category("Settings")]
    [Description("Test whether the two Atoms are the same.")]
    public override bool Equals(object obj)
    {
        // The hash is compared first as a cheap rejection. Two atoms are equal only when their PDF
        // text also matches.
        if (obj == null) { return false; }
        if (GetHashCode() != obj.GetHashCode()) { return false; }
        return ToString() == obj.ToString();
    }

    /// <summary>
    /// Creates a deep copy of the current Atom.
    /// </summary>
    [Category("Settings")]
    [Description("Creates a deep copy of the current Atom.")]
    public Atom Clone() { var copy = mAtom.get_PropAtom(AtomMethod.Copy, 0); GC.KeepAlive(this); return CreateFromIntPtr(copy); }

    /// <summary>
    /// A hash code for the Atom.
    /// </summary>
    [Category("Settings")]
    [Description("A hash code for the Atom.")]
    public override int GetHashCode() { return XUtils.KeepAlive(this, mAtom.get_PropInt32(AtomMethod.Hash, 0)); }
    
    /// <summary>
    /// The string representation of the Atom as it would appear in a PDF.
    /// </summary>
    [Category("Settings")]
    [Description("The string representation of the Atom as it would appear in a PDF.")]
    public override string ToString() { return XUtils.KeepAlive(this, mAtom.get_PropString(AtomMethod._ToString, 0)); }
        
    /// <summary>
    /// Dispose of the Atom.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the Atom.")]
    public void Dispose() {  Dispose(true);  GC.SuppressFinalize(this);  }

    /// <summary>
    /// Dispose of the Atom.
    /// </summary>
    [Category("Settings")]
    [Description("Dispose of the Atom.")]
    protected virtual void Dispose(bool disposing)
    {
        // Disposing a second time finds the handle already reset and does nothing.
        if (!mAtom.IsNull)
        {
            mAtom.Delete();
            mAtom = default(NAtom);
        }
        // Keeps this object reachable until the native delete has finished, so the finalizer
        // cannot run in the middle of it.
        GC.KeepAlive(this);
    }

    /// <summary>
    /// A null value becomes a NullAtom, so that the PDF null is what gets stored.
    /// </summary>
    internal static Atom GetInsertable(Atom value)
    {
        if (value == null) {  value = new NullAtom();  }  else {  value = value.GetInsertable();  }  return value;
    }

    internal Atom GetInsertable()
    {
        // An atom that is not detached is cloned, and the original stays where it already sits. A
        // detached atom is returned as is.
        var ret = this;   if (mAtom.get_PropInt32(AtomMethod.Detached, 0) == 0) {  ret = ret.Clone();  }
        // Keeps the object alive during the native property call above, so the finalizer cannot
        // delete the handle while it is in use.
        GC.KeepAlive(this);
        return ret;
	}

    #region ICloneable, IDisposable Interface Implementation

    object ICloneable.Clone() { return Clone();  }
    void IDisposable.Dispose() {  Dispose(true);  GC.SuppressFinalize(this);  }

    #endregion

    /// <summary>
    /// Takes ownership of the native handle. The handle is either wrapped or, for a stream, deleted
    /// once its dictionary has been taken out.
    /// </summary>
    internal static Atom CreateFromIntPtr(NAtom inAtom)
    {
        Atom ret = null;
        switch (inAtom.Type)
        {
            case AtomType.Bool:   ret = new BoolAtom(inAtom);   break;
            case AtomType.Num:    ret = new NumAtom(inAtom);    break;
            case AtomType.String: ret = new StringAtom(inAtom); break;
            case AtomType.Name:   ret = new NameAtom(inAtom);   break;
            case AtomType.Array:  ret = new ArrayAtom(inAtom);  break;
            case AtomType.Dict:   ret = new DictAtom(inAtom);   break;
            case AtomType.Null:   ret = new NullAtom(inAtom);   break;
            case AtomType.Ref:    ret = new RefAtom(inAtom);    break;
            // A stream is exposed only as its dictionary. The stream handle is released after the
            // dictionary atom has been obtained from it.
            case AtomType.Stream:
                ret = new DictAtom(inAtom.get_PropAtom(AtomMethod.Dict, 0));
                inAtom.Delete();
                break;
        }
        // An unrecognised type is wrapped as a NullAtom, so the handle is still owned and the
        // result is never null.
        if (ret == null) {  ret = new NullAtom(inAtom);  }
        return ret;
    }
}
