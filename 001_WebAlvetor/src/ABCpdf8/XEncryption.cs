using System;
using System.Diagnostics;
using System.ComponentModel;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf8.Objects;

namespace WebAlvetor.ABCpdf8
{
    /// <summary>
    /// XEncryption class.
    /// </summary>
	[Category("Component"), Description("XEncryption class.")]
	public class XEncryption : IDisposable
    {
        #region Members
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] NEncryption myEnc;			// internal reference to the encryption object
        /// <summary>
        /// When an owner is set, the owner holds the native encryption object and this wrapper must
        /// not delete it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] object myOwner;				// the owner of the encryption
        #endregion
        #region Construction Destruction
        /// <summary>
        /// Only created internally, always wrapping an existing native encryption object with its
        /// owner.
        /// </summary>
        internal XEncryption( NEncryption inEnc, object inOwner )
		{
			myEnc = inEnc;
			myOwner = inOwner;
		}
        /// <summary>
        /// XEncryption destructor.
        /// </summary>
        [Category("Settings"), Description("XEncryption destructor.")]
        ~XEncryption()
        {
            Dispose(false);
        }
        /// <summary>
        /// Dispose of the XEncryption.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XEncryption.")]
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose of the XEncryption.
        /// </summary>
        [Category("Settings"), Description("Dispose of the XEncryption.")]
        protected virtual void Dispose(bool disposing)
        {
            // Disposing twice is harmless because the handle is replaced with an empty one after
            // the first time.
            if (!myEnc.IsNull)
            {
                if (myOwner == null)
                {
                    // Only an encryption object with no owner is deleted; owned ones are left to
                    // their owner.
                    myEnc.Delete();
                }
                myEnc = new NEncryption();
            }
            myOwner = null;
            // Keeps the wrapper alive until the native handle has been released.
            GC.KeepAlive(this);
        }
        #endregion
        #region Properties
        /// <summary>
        /// The level of encryption to use.
        /// </summary>
        [Category("Settings"), Description("The level of encryption to use.")]
        public virtual int Type
        {
            get { return XUtils.KeepAlive(this, myEnc.Type); }
            // The wrapper is kept alive until the native call finishes so the finalizer cannot
            // delete the object mid-call.
            set { myEnc.Type = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// The crypt method for strings.
        /// </summary>
        [Category("Settings"), Description("The crypt method for strings.")]
        public virtual CryptMethodType StringCryptionMethod
        {
            get
            {
                int type = myEnc.GetCryptMethod(CryptTargetType.String);
                GC.KeepAlive(this);
                // A negative native result is reported as no crypt method being available for
                // AESV3.
                if (type < 0) throw PDFException.Create("No crypt method on AESV3");
                return (CryptMethodType)type;
            }
        }
        /// <summary>
        /// The crypt method for streams.
        /// </summary>
        [Category("Settings"), Description("The crypt method for streams.")]
        public virtual CryptMethodType StreamCryptionMethod
        {
            get
            {
                int type = myEnc.GetCryptMethod(CryptTargetType.Stream);
                GC.KeepAlive(this);
                // A negative native result is reported as no crypt method being available for
                // AESV3.
                if (type < 0) throw PDFException.Create("No crypt method on AESV3");
                return (CryptMethodType)type;
            }
        }
        /// <summary>
        /// Sets the crypt methods.
        /// </summary>
        [Category("Settings"), Description("Sets the crypt methods.")]
        public virtual void SetCryptMethods(CryptMethodType method)
        {
            // Unspecified is rejected; one method is passed as a single-element array.
            if (method == CryptMethodType.Unspecified) throw PDFException.Create("Incorrect CryptMethodType specified.");
            myEnc.SetCryptMethods(new int[] { (int)method });
            GC.KeepAlive(this);
        }
        /// <summary>
        /// Sets the crypt methods.
        /// </summary>
        [Category("Settings"), Description("Sets the crypt methods.")]
        public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod)
        {
            if (stringMethod == CryptMethodType.Unspecified || streamMethod == CryptMethodType.Unspecified) throw PDFException.Create("Incorrect CryptMethodType specified.");
            // String and stream methods must match unless one of them is Identity, for example
            // Identity with any method is allowed.
            if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) throw PDFException.Create("Cannot specify different crypt methods.");
            // The string method goes first and the stream method second in the array.
            myEnc.SetCryptMethods(new int[] { (int)stringMethod, (int)streamMethod });
            GC.KeepAlive(this);
        }
        /// <summary>
        /// The user password.
        /// </summary>
        [Category("Settings"), Description("The user password.")]
        public virtual string Password
        {
            get { return XUtils.KeepAlive(this, myEnc.Password); }
            // The native object receives the value directly; the wrapper keeps no copy of the
            // password.
            set { myEnc.Password = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// The owner password.
        /// </summary>
        [Category("Settings"), Description("The owner password.")]
        public virtual string OwnerPassword
        {
            get { return XUtils.KeepAlive(this, myEnc.OwnerPassword); }
            // The native object receives the value directly; the wrapper keeps no copy of the
            // owner password.
            set { myEnc.OwnerPassword = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether to encrypt the document metadata.
        /// </summary>
        [Category("Settings"), Description("Whether to encrypt the document metadata.")]
        public virtual bool EncryptMetadata
        {
            get { return XUtils.KeepAlive(this, myEnc.EncryptMetadata); }
            set { myEnc.EncryptMetadata = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can print the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can print the document.")]
        public virtual bool CanPrint
        {
            get { return XUtils.KeepAlive(this, myEnc.CanPrint); }
            set { myEnc.CanPrint = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can modify the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can modify the document.")]
        public virtual bool CanChange
        {
            get { return XUtils.KeepAlive(this, myEnc.CanChange); }
            set { myEnc.CanChange = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can copy from the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can copy from the document.")]
        public virtual bool CanCopy
        {
            get { return XUtils.KeepAlive(this, myEnc.CanCopy); }
            set { myEnc.CanCopy = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can edit the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can edit the document.")]
        public virtual bool CanEdit
        {
            get { return XUtils.KeepAlive(this, myEnc.CanEdit); }
            set { myEnc.CanEdit = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can fill forms in the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can fill forms in the document.")]
        public virtual bool CanFillForms
        {
            get { return XUtils.KeepAlive(this, myEnc.CanFillForms); }
            set { myEnc.CanFillForms = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can extract detail from the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can extract detail from the document.")]
        public virtual bool CanExtract
        {
            get { return XUtils.KeepAlive(this, myEnc.CanExtract); }
            set { myEnc.CanExtract = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can assemble the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can assemble the document.")]
        public virtual bool CanAssemble
        {
            get { return XUtils.KeepAlive(this, myEnc.CanAssemble); }
            set { myEnc.CanAssemble = value; GC.KeepAlive(this); }
        }
        /// <summary>
        /// Whether a user can print a high resolution copy of the document.
        /// </summary>
        [Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
        public virtual bool CanPrintHi
        {
            get { return XUtils.KeepAlive(this, myEnc.CanPrintHi); }
            set { myEnc.CanPrintHi = value; GC.KeepAlive(this); }
        }
        #endregion
    }
}
