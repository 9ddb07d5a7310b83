/*
 * Wraps a native NEncryption and exposes the document's encryption level, crypt methods,
 * passwords, metadata flag and permission flags as properties that pass straight through to the
 * native object. Instances are created only internally, with an owner; an instance with no owner
 * deletes its native object on Dispose. Crypt methods are set as one or two codes, for strings and
 * streams, after being checked for validity. Each accessor calls GC.KeepAlive after the native
 * call.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf7;
namespace WebAlvetor.ABCpdf7 {
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("XEncryption class.")]
	public class XEncryption : IDisposable {
		/// <summary>
		/// The native encryption settings. Every property reads from and writes to this object
		/// directly.
		/// </summary>
		NEncryption mEnc;
		object ownr;
		internal XEncryption(NEncryption inEnc, object inOwner) {
			this.mEnc = inEnc;
			this.ownr = inOwner;
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("XEncryption destructor.")]
		~XEncryption() {
			this.Dispose(false);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XEncryption.")]
		public void Dispose() {
			this.Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			// Only an instance without an owner deletes the native object. An owned instance just
			// drops its handle.
			if (!this.mEnc.IsNull) {
				if (this.ownr == null) {
					this.mEnc.Delete();
				}
				this.mEnc = default(NEncryption);
			}
			this.ownr = null;
			System.GC.KeepAlive(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The level of encryption to use.")]
		public virtual int Type {
			get {
				return XUtils.KeepAlive(this, this.mEnc.Type);
			}
			set {
				this.mEnc.Type = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The crypt method for strings.")]
		public virtual CryptMethodType StringCryptionMethod {
			get {
				// Index 0 selects the string crypt method and index 1 the stream method. A
				// negative result is reported as an error instead of being cast to
				// CryptMethodType.
				var cryptMethod = this.mEnc.GetCryptMethod(0);
				System.GC.KeepAlive(this);
				if (cryptMethod < 0) {
					throw PDFException.Create(am.bkj(1512981664));
				}
				return (CryptMethodType)cryptMethod;
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The crypt method for streams.")]
		public virtual CryptMethodType StreamCryptionMethod {
			get {
				var cryptMethod = this.mEnc.GetCryptMethod(1);
				System.GC.KeepAlive(this);
				if (cryptMethod < 0) {
					throw PDFException.Create(am.bkj(1512981664));
				}
				return (CryptMethodType)cryptMethod;
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType method) {
			// Unspecified is rejected here. The single method is passed as a one-element array,
			// and the native side applies that array.
			if (method == CryptMethodType.Unspecified) {
				throw PDFException.Create(am.bkj(1512981638));
			}
			this.mEnc.SetCryptMethods(new int[]{
				(int)method
			});
			System.GC.KeepAlive(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
			if (stringMethod == CryptMethodType.Unspecified || streamMethod == CryptMethodType.Unspecified) {
				throw PDFException.Create(am.bkj(1512981638));
			}
			// Different string and stream methods are allowed only when one of them is Identity.
			// For example, Identity with any other method passes, but two different non-Identity
			// methods throw.
			if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) {
				throw PDFException.Create(am.bkj(1512981630));
			}
			// The array order is string method first, then stream method, matching the indexes 0
			// and 1 read by the getters above.
			this.mEnc.SetCryptMethods(new int[]{
				(int)stringMethod,
				(int)streamMethod
			});
			System.GC.KeepAlive(this);
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The user password.")]
		public virtual string Password {
			get {
				return XUtils.KeepAlive(this, this.mEnc.Password);
			}
			set {
				this.mEnc.Password = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The owner password.")]
		public virtual string OwnerPassword {
			get {
				return XUtils.KeepAlive(this, this.mEnc.OwnerPassword);
			}
			set {
				this.mEnc.OwnerPassword = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether to encrypt the document metadata.")]
		public virtual bool EncryptMetadata {
			get {
				return XUtils.KeepAlive(this, this.mEnc.EncryptMetadata);
			}
			set {
				this.mEnc.EncryptMetadata = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can print the document.")]
		public virtual bool CanPrint {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanPrint);
			}
			set {
				this.mEnc.CanPrint = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanChange);
			}
			set {
				this.mEnc.CanChange = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanCopy);
			}
			set {
				this.mEnc.CanCopy = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanEdit);
			}
			set {
				this.mEnc.CanEdit = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanFillForms);
			}
			set {
				this.mEnc.CanFillForms = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanExtract);
			}
			set {
				this.mEnc.CanExtract = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanAssemble);
			}
			set {
				this.mEnc.CanAssemble = value;
				System.GC.KeepAlive(this);
			}
		}
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get {
				return XUtils.KeepAlive(this, this.mEnc.CanPrintHi);
			}
			set {
				this.mEnc.CanPrintHi = value;
				System.GC.KeepAlive(this);
			}
		}
	}
}
