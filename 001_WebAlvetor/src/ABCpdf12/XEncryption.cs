namespace WebAlvetor.ABCpdf12 {
	using System;
	using System.Text;
	using System.Diagnostics;
	using System.ComponentModel;
	using System.Globalization;
	using WebAlvetor.ABCpdf14;
	using WebAlvetor.ABCpdf14.Internal;
	using WebAlvetor.ABCpdf14.Atoms;

	[System.ComponentModel.CategoryAttribute("Component")
	,System.ComponentModel.DescriptionAttribute("XEncryption class.")]
	public class XEncryption : IDisposable {

		// data
		#region data

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		NEncryption encryption;

		// used to indicate whether we should free the data or not
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		object owner;

		#endregion

		// Constructor
		//
		// Wraps a native encryption object and its owner
		#region Constructor

		internal XEncryption(NEncryption inEnc, object inOwner){
			encryption = inEnc;
			owner = inOwner;
		}

		#endregion

		// Destructor
		//
		// Automatically disposes of the information
		#region Destructor

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("XEncryption destructor.")]
		~XEncryption() {
			Dispose(false);
		}

		#endregion

		// Dispose
		//
		// Disposes of this XEncryption
		#region Dispose

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Dispose of the XEncryption.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			// A null owner means this wrapper owns the native object and must delete it; with an
			// owner set, the owner frees it. The handle is cleared either way, so a second Dispose
			// does nothing.
			if (!encryption.IsNull) {
				if (owner == null)
					encryption.Delete();
				encryption = default(NEncryption);
			}
			owner = null;
			// Keeps this object reachable until the native calls above have finished, so the
			// finalizer cannot run while they are in progress.
			GC.KeepAlive(this);
		}

		#endregion

		// Type
		//
		// Levels of encryption
		#region Type

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The level of encryption to use.")]
		public virtual int Type {
			// Properties read and write the native object directly, so each access keeps this
			// wrapper alive until the call returns.
			get { return XUtils.KeepAlive(this, encryption.Type); }
			set { encryption.Type = value; GC.KeepAlive(this); }
		}

		#endregion

		// StringCryptionMethod
		//
		// The crypt method for encoding strings
		#region StringCryptionMethod

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The crypt method for strings.")]
		public virtual CryptMethodType StringCryptionMethod {
			get {
				int res = encryption.GetCryptMethod(0);
				GC.KeepAlive(this);
				// A negative result from the native side means no method can be reported, which is
				// turned into an exception rather than cast to the enum.
				if (res < 0)
					throw PDFException.Create(am.bkj(1512981664));
				return (CryptMethodType)res;
			}
		}

		#endregion

		// StreamCryptionMethod
		//
		// The crypt method for streams
		#region StreamCryptionMethod

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The crypt method for streams.")]
		public virtual CryptMethodType StreamCryptionMethod {
			get {
				// Index 1 selects the stream method; index 0 is the string method.
				int res = encryption.GetCryptMethod(1);
				GC.KeepAlive(this);
				if (res < 0)
					throw PDFException.Create(am.bkj(1512981664));
				return (CryptMethodType)res;
			}
		}

		#endregion

		// SetCryptMethods
		//
		// Sets the crypt methods for processing strings and streams
		#region SetCryptMethods

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType method) {
			// The default enum value is refused, so a method must always be chosen explicitly.
			if (method == default(CryptMethodType))
				throw PDFException.Create(am.bkj(1512981638));
			encryption.SetCryptMethods(new int[] { (int)method });
			GC.KeepAlive(this);
		}

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
			if (stringMethod == default(CryptMethodType) || streamMethod == default(CryptMethodType))
				throw PDFException.Create(am.bkj(1512981638));
			// String and stream methods may differ only when one of them is Identity; two
			// different real methods are rejected.
			if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity)
				throw PDFException.Create(am.bkj(1512981630));
			// Order is string method first, then stream method, matching the indices the getters
			// read.
			encryption.SetCryptMethods(new int[] { (int)stringMethod, (int)streamMethod });
			GC.KeepAlive(this);
		}

		#endregion

		// Password
		//
		// User password
		#region Password

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The user password.")]
		public virtual string Password {
			get { return XUtils.KeepAlive(this, encryption.Password); }
			set { encryption.Password = value; GC.KeepAlive(this); }
		}

		#endregion

		// OwnerPassword
		//
		// Owner password
		#region OwnerPassword

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("The owner password.")]
		public virtual string OwnerPassword {
			get { return XUtils.KeepAlive(this, encryption.OwnerPassword); }
			set { encryption.OwnerPassword = value; GC.KeepAlive(this); }
		}

		#endregion

		// EncryptMetadata
		//
		// Whether document metadata should be encrypted or not.
		#region EncryptMetadata

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether to encrypt the document metadata.")]
		public virtual bool EncryptMetadata {
			get { return XUtils.KeepAlive(this, encryption.EncryptMetadata); }
			set { encryption.EncryptMetadata = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanPrint
		//
		// Flag indicating whether a user can print the document if this password is used.
		#region CanPrint

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can print the document.")]
		public virtual bool CanPrint {
			get { return XUtils.KeepAlive(this, encryption.CanPrint); }
			set { encryption.CanPrint = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanChange
		//
		// Flag indicating whether a user can modify the document if this password is used.
		#region CanChange

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get { return XUtils.KeepAlive(this, encryption.CanChange); }
			set { encryption.CanChange = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanCopy
		//
		// Flag indicating whether a user can copy from the document if this password is used.
		#region CanCopy

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get { return XUtils.KeepAlive(this, encryption.CanCopy); }
			set { encryption.CanCopy = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanEdit
		//
		// Flag indicating whether a user can edit the document if this password is used.
		#region CanEdit

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get { return XUtils.KeepAlive(this, encryption.CanEdit); }
			set { encryption.CanEdit = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanFillForms
		//
		// Flag indicating whether a user can fill forms in the document if this password is used.
		#region CanFillForms

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get { return XUtils.KeepAlive(this, encryption.CanFillForms); }
			set { encryption.CanFillForms = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanExtract
		//
		// Flag indicating whether a user can extract detail from the document if this password is used.
		#region CanExtract

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get { return XUtils.KeepAlive(this, encryption.CanExtract); }
			set { encryption.CanExtract = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanAssemble
		//
		// Flag indicating whether a user can assemble the document if this password is used.
		#region CanAssemble

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get { return XUtils.KeepAlive(this, encryption.CanAssemble); }
			set { encryption.CanAssemble = value; GC.KeepAlive(this); }
		}

		#endregion

		// CanPrintHi
		//
		// Flag indicating whether a user can print a high resolution image of the document if this password is used.
		#region CanPrintHi

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get { return XUtils.KeepAlive(this, encryption.CanPrintHi); }
			set { encryption.CanPrintHi = value; GC.KeepAlive(this); }
		}

		#endregion

		// ToString
		//
		// Returns a string representation of the object
		#region ToString

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("A string representation of the encryption state.")]
		public override string ToString() {
			return String;
		}

		#endregion

		// String
		//
		// String representation of the object
		#region String

		[System.ComponentModel.CategoryAttribute("Settings")
		,System.ComponentModel.DescriptionAttribute("A string representation of the encryption state.")]
		public virtual string String {
			get{
				StringBuilder res = new StringBuilder();
				// Invariant culture keeps the text the same whatever the current culture, so a
				// string written on one machine parses on another.
				res.Append(Type.ToString(CultureInfo.InvariantCulture)).Append(';');
				// Semicolons in the password are swapped for the private-use character 57381 so
				// they cannot split fields; the setter swaps them back. A password that already
				// holds that character comes back with a semicolon instead.
				res.Append(Password.Replace(';', (char)57381)).Append(';');
				res.Append(OwnerPassword.Replace(';', (char)57381)).Append(';');
				res.Append(EncryptMetadata.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanPrint.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanChange.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanCopy.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanEdit.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanFillForms.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanExtract.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanAssemble.ToString(CultureInfo.InvariantCulture)).Append(';');
				res.Append(CanPrintHi.ToString(CultureInfo.InvariantCulture)).Append(';');
				// Enum names, not numbers, are written here; the setter reads them back with
				// Enum.Parse.
				res.Append(StringCryptionMethod.ToString()).Append(';');
				res.Append(StreamCryptionMethod.ToString()).Append(';');
				return res.ToString();
			}
			set{
				int ii = 0;
				// Fields must come in the same order the getter writes them: type, two passwords,
				// nine flags, then the string and stream methods. A missing field throws
				// IndexOutOfRangeException and a bad number, flag or method name throws from the
				// matching Parse.
				string[] fields = value.Split(';');				
				Type = int.Parse(fields[ii++], CultureInfo.InvariantCulture);
				Password = fields[ii++].Replace((char)57381, ';');
				OwnerPassword = fields[ii++].Replace((char)57381, ';');
				EncryptMetadata = bool.Parse(fields[ii++]);
				CanPrint = bool.Parse(fields[ii++]);
				CanChange = bool.Parse(fields[ii++]);
				CanCopy = bool.Parse(fields[ii++]);
				CanEdit = bool.Parse(fields[ii++]);
				CanFillForms = bool.Parse(fields[ii++]);
				CanExtract = bool.Parse(fields[ii++]);
				CanAssemble = bool.Parse(fields[ii++]);
				CanPrintHi = bool.Parse(fields[ii++]);
				CryptMethodType stringMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), fields[ii++]);
				CryptMethodType streamMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), fields[ii++]);
				// The two methods are applied together so the mixed-method rule in SetCryptMethods
				// is checked once against the final pair. Both None means they were never set, so
				// they are left as they are.
				if (stringMethod != default(CryptMethodType) || streamMethod != default(CryptMethodType))
					SetCryptMethods(stringMethod, streamMethod);
			}
		}

		#endregion
	}
}
