/*
 * Wraps a native encryption handle and exposes its PDF security settings (encryption type,
 * passwords, metadata encryption, user permission flags and the string and stream crypt methods)
 * as managed properties. Each accessor reads or writes the handle and then keeps the wrapper
 * reachable, so the finalizer cannot delete the handle in the middle of a call. Whether the handle
 * is deleted on disposal depends on the owner given at construction. The String property packs
 * every setting into one semicolon-delimited record and its setter restores them in the same
 * order, applying the crypt methods last.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf10 {
[Category("Component")]
[Description("XEncryption class.")]
public class XEncryption : IDisposable
{
    /// <summary>
    /// A non-null inOwner means the handle belongs to another object: disposal then leaves it
    /// undeleted and only drops this wrapper's reference to it.
    /// </summary>
    internal XEncryption(WebAlvetor.ABCpdf14.Internal.NEncryption inEnc, object inOwner) {
        mEnc = inEnc;
        mOwner = inOwner;
    }

    /// <summary>
    /// Runs only if Dispose was never called. It still deletes an unowned handle, so the native
    /// resource is released even when callers forget to dispose.
    /// </summary>
    [Category("Settings"), Description("XEncryption destructor.")]
    ~XEncryption() {
        Dispose(false);
    }

    [Category("Settings"), Description("Dispose of the XEncryption.")]
    public void Dispose() {
        Dispose(true);
        // Dispose(true) has already released the handle, so the finalizer is suppressed to keep it
        // from running the same cleanup again.
        GC.SuppressFinalize(this);
    }

    [Category("Settings"), Description("Dispose of the XEncryption.")] 
    protected virtual void Dispose(bool disposing) {
        // Only an unowned handle is deleted. Either way mEnc is replaced by a default-constructed
        // NEncryption, so this wrapper no longer points at the handle it used to hold.
        if(!mEnc.IsNull) {
            if(mOwner == null) {
                mEnc.Delete();
            }
            mEnc = new WebAlvetor.ABCpdf14.Internal.NEncryption();
        }
        mOwner = null;
        // Keeps this object reachable until cleanup finishes, so the finalizer cannot start while
        // Dispose is still using mEnc.
        GC.KeepAlive(this);
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private WebAlvetor.ABCpdf14.Internal.NEncryption mEnc;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
    private object mOwner;

    [Category("Settings"), Description("The level of encryption to use.")]
    public virtual Int32 Type {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.Type); }
        // The same pattern applies to every setter below: write to the handle first, then
        // GC.KeepAlive(this), so the handle cannot be finalized during the native write.
        set { mEnc.Type = value; GC.KeepAlive(this); }
    }
    
    [Category("Settings"), Description("The crypt method for strings.")]
    public virtual CryptMethodType StringCryptionMethod {
        get {
            // Index 0 selects the string crypt method and index 1 the stream one. A negative value
            // from the handle is turned into a PDFException instead of being cast to an undefined
            // enum value.
            Int32 result = mEnc.GetCryptMethod(0);
            GC.KeepAlive(this);
            if(result < 0) throw WebAlvetor.ABCpdf14.PDFException.Create("Unknown crypt method supplied");
            return (CryptMethodType)result;
        }
    }

    [Category("Settings"), Description("The crypt method for streams.")]
    public virtual CryptMethodType StreamCryptionMethod {
        get {
            Int32 result = mEnc.GetCryptMethod(1);
            GC.KeepAlive(this);
            if(result < 0) throw WebAlvetor.ABCpdf14.PDFException.Create("Unknown crypt method supplied");
            return (CryptMethodType)result;
        }
    }
    
    [Category("Settings"), Description("Sets the crypt methods.")]
    public virtual void SetCryptMethods(CryptMethodType method) {
        // The single-method overload passes a one-element array, which sets the method used for
        // strings and streams.
        if(method == CryptMethodType.Unknown) throw WebAlvetor.ABCpdf14.PDFException.Create("Unknown crypt method supplied");
        mEnc.SetCryptMethods(new int[] { (int)method });
        GC.KeepAlive(this);
    }

    [Category("Settings"), Description("Sets the crypt methods.")]
    public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
        if(stringMethod == CryptMethodType.Unknown || streamMethod == CryptMethodType.Unknown) throw WebAlvetor.ABCpdf14.PDFException.Create("Unknown crypt method supplied");
        // Two different methods are accepted only when one of them is Identity. For example, two
        // unequal methods where neither is Identity throw, while a method paired with Identity
        // passes.
        if(stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) throw WebAlvetor.ABCpdf14.PDFException.Create("Crypt methods must be the same");
        // Order matters: element 0 is the string method and element 1 the stream method, matching
        // the indexes read by the two getters.
        mEnc.SetCryptMethods(new int[] { (int)stringMethod, (int)streamMethod });
        GC.KeepAlive(this);
    }

    [Category("Settings"), Description("The user password.")]
    public virtual String Password {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.Password); }
        set { mEnc.Password = value; GC.KeepAlive(this); }
    }
    
    [Category("Settings"), Description("The owner password.")]
    public virtual String OwnerPassword
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.OwnerPassword); }
        set { mEnc.OwnerPassword = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether to encrypt the document metadata.")]
    public virtual Boolean EncryptMetadata
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.EncryptMetadata); }
        set { mEnc.EncryptMetadata = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can print the document.")]
    public virtual Boolean CanPrint
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanPrint); }
        set { mEnc.CanPrint = value; GC.KeepAlive(this); }
    }
    
    [Category("Settings"), Description("Whether a user can modify the document.")]
    public virtual Boolean CanChange
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanChange); }
        set { mEnc.CanChange = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can copy from the document.")]
    public virtual Boolean CanCopy
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanCopy); }
        set { mEnc.CanCopy = value; GC.KeepAlive(this); }
    }
    
    [Category("Settings"), Description("Whether a user can edit the document.")]
    public virtual Boolean CanEdit
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanEdit); }
        set { mEnc.CanEdit = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can fill forms in the document.")]
    public virtual Boolean CanFillForms
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanFillForms); }
        set { mEnc.CanFillForms = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can extract detail from the document.")]
    public virtual Boolean CanExtract
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanExtract); }
        set { mEnc.CanExtract = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can assemble the document.")]
    public virtual Boolean CanAssemble
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanAssemble); }
        set { mEnc.CanAssemble = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
    public virtual Boolean CanPrintHi
    {
        get { return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEnc.CanPrintHi); }
        set { mEnc.CanPrintHi = value; GC.KeepAlive(this); }
    }

    [Category("Settings"), Description("A string representation of the encryption state.")]
    public override string ToString() {
        return this.String;
    }

    [Category("Settings"), Description("A string representation of the encryption state.")]
    public virtual string String
    {
    	// Writes 14 fields, each followed by ';': type, user password, owner password, eight flags
    	// in a fixed order, then the string and stream crypt method names. Because every field
    	// ends with ';', splitting the result gives 15 parts, the last one empty.
    	get {
            StringBuilder result = new StringBuilder();
            result.Append(this.Type.ToString(CultureInfo.InvariantCulture)).Append(';');
            // A ';' inside a password is swapped for the private-use character U+E025 so it cannot
            // be read as a field separator. The setter swaps it back.
            result.Append(this.Password.Replace(';', '\uE025')).Append(';');
            result.Append(this.OwnerPassword.Replace(';', '\uE025')).Append(';');
            // Booleans are written as "True" or "False", which bool.Parse in the setter accepts,
            // and enum values are written by name for Enum.Parse.
            result.Append(this.EncryptMetadata.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanPrint.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanChange.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanCopy.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanEdit.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanFillForms.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanExtract.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanAssemble.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.CanPrintHi.ToString(CultureInfo.InvariantCulture)).Append(';');
            result.Append(this.StringCryptionMethod.ToString()).Append(';');
            result.Append(this.StreamCryptionMethod.ToString()).Append(';');
            return result.ToString();
        }
        set {
            // Fields are read by position in exactly the order the getter writes them. A value
            // with fewer than 14 parts throws IndexOutOfRangeException partway through, after the
            // earlier properties have already been set.
            int position = 0;
            string[] split = value.Split(';');
            this.Type = int.Parse(split[position++], CultureInfo.InvariantCulture);
            this.Password = split[position++].Replace('\uE025', ';');
            this.OwnerPassword = split[position++].Replace('\uE025', ';');
            this.EncryptMetadata = bool.Parse(split[position++]);
            this.CanPrint = bool.Parse(split[position++]);
            this.CanChange = bool.Parse(split[position++]);
            this.CanCopy = bool.Parse(split[position++]);
            this.CanEdit = bool.Parse(split[position++]);
            this.CanFillForms = bool.Parse(split[position++]);
            this.CanExtract = bool.Parse(split[position++]);
            this.CanAssemble = bool.Parse(split[position++]);
            this.CanPrintHi = bool.Parse(split[position++]);
            CryptMethodType stringMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), split[position++]);
            CryptMethodType streamMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), split[position++]);
            // The crypt methods are applied last through SetCryptMethods, so an invalid pair
            // (Unknown, or two different non-Identity methods) throws only after the type,
            // passwords and flags have been assigned.
            this.SetCryptMethods(stringMethod, streamMethod);
        }
    }
}

}
