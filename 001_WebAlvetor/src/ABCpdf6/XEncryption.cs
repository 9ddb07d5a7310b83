/*
 * Wraps a native NEncryption handle that holds encryption settings: the encryption level, the user
 * and owner passwords, and a set of permission flags. The only constructor is internal and takes
 * the handle plus an optional owner. When an owner is given, Dispose leaves the handle for that
 * owner to delete. Each property reads or writes the handle directly, with no validation or
 * caching here, and keeps this wrapper reachable through the native access so the finalizer cannot
 * delete the handle mid-call.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf6
{
	/// <summary>
	/// A class representing encryption information.
	/// </summary>
	[Category("Component")]
	[Description("XEncryption class.")]
	public class XEncryption : IDisposable
	{
		/// <summary>
		/// Native settings handle. Dispose replaces it with a default NEncryption.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private WebAlvetor.ABCpdf14.Internal.NEncryption mE;
		/// <summary>
		/// When non-null, mE belongs to this object and this wrapper never deletes it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
		private object mOwner;
		
		/// <summary>
		/// Stores both arguments as given, with no null check on either.
		/// </summary>
		internal XEncryption(WebAlvetor.ABCpdf14.Internal.NEncryption inEnc, object inOwner)
		{
			mE = inEnc;
			mOwner = inOwner;
		}

		/// <summary>
		/// XEncryption destructor.
		/// </summary>
		[Category("Settings")]
		[Description("XEncryption destructor.")]
		~XEncryption()
		{
		    // Finalizer path: deletes an unowned handle if Dispose was never called.
		    Dispose(false);
		}
	
		/// <summary>
		/// Dispose of the XEncryption.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XEncryption.")]
		public void Dispose()
		{
		    Dispose(true);
		    // Keeps the finalizer from repeating the cleanup after an explicit Dispose.
		    GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose of the XEncryption.
		/// </summary>
		[Category("Settings")]
		[Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing)
		{
			if( ! mE.IsNull ) {
				// Only a handle without an owner is deleted. An owned one is just released from
				// this wrapper.
				if ( mOwner == null ) mE.Delete();
				mE = new ABCpdf14.Internal.NEncryption();
			}
			mOwner = null;
		    GC.KeepAlive(this);
		}

		/// <summary>
		/// The encryption level as a raw int passed straight to the handle. No value is checked
		/// here.
		/// </summary>
		[Category("Settings")]
		[Description("The level of encryption to use.")]
		public virtual int Type
		{
			get { return ABCpdf14.Internal.XUtils.KeepAlive<int>(this, mE.Type); }
			set { mE.Type = value; GC.KeepAlive(this); }
		}

		/// <summary>
		/// The user password.
		/// </summary>
		[Category("Settings")]
		[Description("The user password.")]
		public virtual string Password
		{
			// Getter and setter go straight to mE. The setter's GC.KeepAlive keeps the wrapper,
			// and so the handle, alive until the write completes.
			get { return ABCpdf14.Internal.XUtils.KeepAlive<string>(this, mE.Password); }
			set { mE.Password = value; GC.KeepAlive(this); }
		}

        /// <summary>
        /// The owner password.
        /// </summary>
        [Category("Settings")]
        [Description("The owner password.")]
        public virtual string OwnerPassword
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<string>(this, mE.OwnerPassword); }
            set { mE.OwnerPassword = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Whether a user can print the document.
        /// </summary>
        [Category("Settings")]
        [Description("Whether a user can print the document.")]
        public virtual bool CanPrint
        {
            // Each permission flag is stored on its own, and setting one here does not change the
            // others.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanPrint); }
            set { mE.CanPrint = value; GC.KeepAlive(this); }
        }

        /// <summary>
        /// Whether a user can modify the document.
        /// </summary>
        [Category("Settings")]
        [Description("Whether a user can modify the document.")]
        public virtual bool CanChange
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanChange); }
            set { mE.CanChange = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can copy from the document.")]
        public virtual bool CanCopy
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanCopy); }
            set { mE.CanCopy = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can edit the document.")]
        public virtual bool CanEdit
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanEdit); }
            set { mE.CanEdit = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can fill forms in the document.")]
        public virtual bool CanFillForms
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanFillForms); }
            set { mE.CanFillForms = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can extract detail from the document.")]
        public virtual bool CanExtract
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanExtract); }
            set { mE.CanExtract = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can assemble the document.")]
        public virtual bool CanAssemble
        {
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanAssemble); }
            set { mE.CanAssemble = value; GC.KeepAlive(this); }
        }

        [Category("Settings")]
        [Description("Whether a user can print a high resolution copy of the document.")]
        public virtual bool CanPrintHi
        {
            // Separate from CanPrint. The two flags are set independently, so this wrapper allows
            // CanPrintHi without CanPrint.
            get { return ABCpdf14.Internal.XUtils.KeepAlive<bool>(this, mE.CanPrintHi); }
            set { mE.CanPrintHi = value; GC.KeepAlive(this); }
        }
    }
}
