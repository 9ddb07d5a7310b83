/*
 * Wraps a native encryption settings handle and exposes its level, passwords and permission flags
 * as properties that read and write straight through to that handle. Instances are built only
 * inside the assembly, together with an owner object. While an owner is set, disposing only drops
 * the references instead of deleting the native handle. Every accessor ends by keeping this
 * wrapper reachable, so the finalizer cannot release the handle while a native call on it is still
 * running.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf4 {
	[Category("Component"), Description("XEncryption class.")]
	public class XEncryption
	: IDisposable {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		WebAlvetor.ABCpdf14.Internal.NEncryption mEncryption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object mOwner;
		internal XEncryption(WebAlvetor.ABCpdf14.Internal.NEncryption inEnc
		, object inOwner) {
			mEncryption = inEnc;
			mOwner = inOwner;
		}
		[Category("Settings"), Description("XEncryption destructor.")]
		~XEncryption() {
			Dispose(false);
		}
		[Category("Settings"), Description("Dispose of the XEncryption.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		[Category("Settings"), Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			if ( mEncryption.IsNull == false ) {
				if ( mOwner == null ) {
					mEncryption.Delete();
				}
				mEncryption = new WebAlvetor.ABCpdf14.Internal.NEncryption();
			}
			mOwner = null;
			// Holds this reachable until the native IsNull and Delete calls above have returned.
			GC.KeepAlive(this);
		}
		[Category("Settings"), Description("The level of encryption to use.")]
		public virtual int Type {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.Type);
			}
			set {
				// GC.KeepAlive after the write stops the finalizer from running mid-call. Every
				// setter below follows the same write-then-KeepAlive order.
				mEncryption.Type = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The user password.")]
		public virtual string Password {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.Password);
			}
			set {
				mEncryption.Password = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("The owner password.")]
		public virtual string OwnerPassword {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.OwnerPassword);
			}
			set {
				mEncryption.OwnerPassword = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can print the document.")]
		public virtual bool CanPrint {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanPrint);
			}
			set {
				mEncryption.CanPrint = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanChange);
			}
			set {
				mEncryption.CanChange = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanCopy);
			}
			set {
				mEncryption.CanCopy = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanEdit);
			}
			set {
				mEncryption.CanEdit = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanFillForms);
			}
			set {
				mEncryption.CanFillForms = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanExtract);
			}
			set {
				mEncryption.CanExtract = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanAssemble);
			}
			set {
				mEncryption.CanAssemble = value;
				GC.KeepAlive(this);
			}
		}
		[Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get {
				return WebAlvetor.ABCpdf14.Internal.XUtils.KeepAlive(this, mEncryption.CanPrintHi);
			}
			set {
				mEncryption.CanPrintHi = value;
				GC.KeepAlive(this);
			}
		}
	}
}
