using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Security.Cryptography.X509Certificates;
#if CF || CF_COMPACT
#elif SILVERLIGHT
using System.Net.Browser;
#else
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Rendering;
#if MAC || NETCORE || NETSTANDARD || NET6
#else
using System.Drawing.Imaging;
using System.Security.Cryptography;
#endif
#endif

namespace WebAlvetor.ABCpdf5 {
	/// <summary>
	/// Encapsulates settings for encrypting document.
	/// </summary>
	[Category("Component"), Description("XEncryption class.")]
	public class XEncryption : System.IDisposable { 

		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private NEncryption mEncryption; 	
		[DebuggerBrowsable( DebuggerBrowsableState.Never )] private Object mOwner;		

		internal XEncryption(NEncryption inEnc, Object inOwner) {
			mEncryption = inEnc;
			mOwner = inOwner;
		}

		/// <summary>
		/// XEncryption destructor.
		/// </summary>
		[Category("Settings"), Description("XEncryption destructor.")]
		~XEncryption() {
			Dispose(false);
		}

		/// <summary>
		/// Dispose of the XEncryption.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XEncryption.")]
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XEncryption.
		/// </summary>
		[Category("Settings"), Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			if(!mEncryption.IsNull) {
				if(mOwner == null) {
					mEncryption.Delete();
				}
				mEncryption = new NEncryption();
			}
			mOwner = null;
			System.GC.KeepAlive(this);
		}

		/// <summary>
		/// The level of encryption to use.
		/// </summary>
		[Category("Settings"), Description("The level of encryption to use.")]
		public virtual int Type {
			get { return XUtils.KeepAlive<int>(this,mEncryption.Type); }
			set { mEncryption.Type = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// The user password.
		/// </summary>
		[Category("Settings"), Description("The user password.")]
		public virtual string Password {
			get { return XUtils.KeepAlive<string>(this,mEncryption.Password); }
			set { mEncryption.Password = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// The owner password.
		/// </summary>
		[Category("Settings"), Description("The owner password.")]
		public virtual string OwnerPassword {
			get { return XUtils.KeepAlive<string>(this,mEncryption.OwnerPassword); }
			set { mEncryption.OwnerPassword = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can print the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can print the document.")]
		public virtual bool CanPrint {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanPrint); }
			set { mEncryption.CanPrint = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can modify the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanChange); }
			set { mEncryption.CanChange = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can copy from the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanCopy); }
			set { mEncryption.CanCopy = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can edit the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanEdit); }
			set { mEncryption.CanEdit = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can fill forms in the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanFillForms); }
			set { mEncryption.CanFillForms = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can extract detail from the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanExtract); }
			set { mEncryption.CanExtract = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can assemble the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanAssemble); }
			set { mEncryption.CanAssemble = value; System.GC.KeepAlive(this);}
		}

		/// <summary>
		/// Whether a user can print a high resolution copy of the document.
		/// </summary>
		[Category("Settings"), Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get { return XUtils.KeepAlive<bool>(this,mEncryption.CanPrintHi); }
			set { mEncryption.CanPrintHi = value; System.GC.KeepAlive(this);}
		}

	}
}
