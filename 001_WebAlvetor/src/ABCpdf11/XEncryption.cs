using System;
using Microsoft.Win32;
using System.Diagnostics;
using System.ComponentModel;
using Microsoft.Win32.SafeHandles;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;

// XEncryption
namespace WebAlvetor.ABCpdf11 {
#region XEncryption
	/// <summary>XEncryption class.</summary>
    [CategoryAttribute("Component"), DescriptionAttribute ("XEncryption class.")]
	public class XEncryption : IDisposable {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NEncryption mEncryption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;

		/// <summary>
		/// A null owner makes this instance responsible for deleting the native encryption settings
		/// on dispose.
		/// </summary>
		internal XEncryption(NEncryption inEnc, object inOwner) {
			mEncryption = inEnc;
			mOwner = inOwner;
		}

		/// <summary>XEncryption destructor.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("XEncryption destructor.")]
		~XEncryption() {
			Dispose(false);
		}

		/// <summary>Dispose of the XEncryption.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Dispose of the XEncryption.")]
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>Dispose of the XEncryption.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing) {
			// A default (null) handle means the object was already disposed, so a second Dispose
			// does nothing.
			if (!mEncryption.IsNull) {
				// The native settings are deleted only when no owner holds them. An owned instance
				// only drops its handle and leaves deletion to the owner.
				if (mOwner == null) {
					mEncryption.Delete();
				}
				mEncryption = default(NEncryption);
			}
			mOwner = null;
			// Keeps this wrapper reachable until the native call above has finished, so the
			// finalizer cannot run during it.
			GC.KeepAlive(this);
		}


		/// <summary>The level of encryption to use.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The level of encryption to use.")]
		public virtual Int32 Type
		{
			// The value is read before KeepAlive runs, so the wrapper stays alive for the whole
			// native read.
			get { return XUtils.KeepAlive(this, mEncryption.Type);  }
			set { mEncryption.Type = value; GC.KeepAlive(this); }
		}
		/// <summary>The crypt method for strings.</summary>
		/// <returns>The crypt method</returns>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The crypt method for strings.")]
		public virtual CryptMethodType StringCryptionMethod {
			get {
				Int32 result = mEncryption.GetCryptMethod((Int32)NEncryption.CryptMethodWhat.Strings);
				GC.KeepAlive(this);
				// A negative result from the native call is an error and is reported as an
				// exception, never cast to the enum.
				if (result < 0){
					throw PDFException.Create ("Invalid result.");
				}
				return (CryptMethodType)result;
			}
		}
		/// <summary>The crypt method for streams.</summary>
		/// <returns>The crypt method</returns>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The crypt method for streams.")]
		public virtual CryptMethodType StreamCryptionMethod {
			get {
				Int32 result = mEncryption.GetCryptMethod((Int32)NEncryption.CryptMethodWhat.Streams);
				GC.KeepAlive(this);
				if (result < 0){
					throw PDFException.Create ("Invalid result.");
				}
				return (CryptMethodType)result;
			}
		}
		/// <summary>Sets the crypt methods.</summary>
		/// <param name="method">The crypt method.</param>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType method) {
			// Default cannot be set explicitly and is rejected before any native state changes.
			if (method == CryptMethodType.Default){
				throw PDFException.Create("Default not valid.");
			}
			// A single-element array applies one method to both strings and streams.
			mEncryption.SetCryptMethods(new int[]{(Int32)method});
			GC.KeepAlive(this);
		}
		/// <summary>Sets the crypt methods.</summary>
		/// <param name="stringMethod">The string crypt method.</param>
		/// <param name="streamMethod">The stream crypt method.</param>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
			if (stringMethod == CryptMethodType.Default || streamMethod == CryptMethodType.Default){
				throw PDFException.Create("Default not valid.");
			}
			// Different methods are accepted only when one side is Identity. For example, strings
			// Identity with a stream method is allowed, but two different non-Identity methods
			// throw.
			if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity){
				throw PDFException.Create("Different methods for strings and streams supported in PDF 1.5 only.");
			}
			// The order is strings first, then streams, matching the two getters.
			mEncryption.SetCryptMethods(new int[]{(Int32)stringMethod, (Int32)streamMethod});
			GC.KeepAlive(this);
		}
		/// <summary>The user password.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The user password.")]
		public virtual string Password {
			get { return XUtils.KeepAlive(this, mEncryption.Password);  }
			set { mEncryption.Password = value; GC.KeepAlive(this); }
		}
		/// <summary>The owner password.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("The owner password.")]
		public virtual string OwnerPassword {
			get { return XUtils.KeepAlive(this, mEncryption.OwnerPassword);  }
			set { mEncryption.OwnerPassword = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether to encrypt the document metadata.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether to encrypt the document metadata.")]
		public virtual Boolean EncryptMetadata {
			get { return XUtils.KeepAlive(this, mEncryption.EncryptMetadata);  }
			set { mEncryption.EncryptMetadata = value; GC.KeepAlive(this); }
		}

		/// <summary>Whether the user may print the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can print the document.")]
		public virtual Boolean CanPrint {
			get { return XUtils.KeepAlive(this, mEncryption.CanPrint);  }
			set { mEncryption.CanPrint = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may change the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can modify the document.")]
		public virtual Boolean CanChange {
			get { return XUtils.KeepAlive(this, mEncryption.CanChange);  }
			set { mEncryption.CanChange = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may copy from the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can copy from the document.")]
		public virtual Boolean CanCopy {
			get { return XUtils.KeepAlive(this, mEncryption.CanCopy);  }
			set { mEncryption.CanCopy = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may edit the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can edit the document.")]
		public virtual Boolean CanEdit {
			get { return XUtils.KeepAlive(this, mEncryption.CanEdit);  }
			set { mEncryption.CanEdit = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may fill forms in the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can fill forms in the document.")]
		public virtual Boolean CanFillForms {
			get { return XUtils.KeepAlive(this, mEncryption.CanFillForms);  }
			set { mEncryption.CanFillForms = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may extract detail from the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can extract detail from the document.")]
		public virtual Boolean CanExtract {
			get { return XUtils.KeepAlive(this, mEncryption.CanExtract);  }
			set { mEncryption.CanExtract = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may assemble the document.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can assemble the document.")]
		public virtual Boolean CanAssemble {
			get { return XUtils.KeepAlive(this, mEncryption.CanAssemble);  }
			set { mEncryption.CanAssemble = value; GC.KeepAlive(this); }
		}
		/// <summary>Whether the user may print in high resolution.</summary>
		[CategoryAttribute("Settings"), DescriptionAttribute ("Whether a user can print a high resolution copy of the document.")]
		public virtual Boolean CanPrintHi {
			get { return XUtils.KeepAlive(this, mEncryption.CanPrintHi);  }
			set { mEncryption.CanPrintHi = value; GC.KeepAlive(this); }
		}
		/// <summary>Concatenate the fields to form a string, which can be set back into a an XEncryption object.</summary>
		/// <returns>The XEncryption data as a string.</returns>
		[CategoryAttribute("Settings"), DescriptionAttribute ("A string representation of the encryption state.")]
		public override string ToString() {
			return String;
		}
		/// <summary>Concatenate the fields to form a string, which can be set back into a an XEncryption object.</summary>
		/// <returns>The XEncryption data as a string.</returns>
		[CategoryAttribute("Settings"), DescriptionAttribute ("A string representation of the encryption state.")]
		public virtual string String
		{
			// Builds 14 fields, each followed by ';', so the text ends with ';' and Split yields a
			// trailing empty entry that the setter ignores.
			get { 
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				// InvariantCulture keeps numbers and booleans readable on machines with any
				// culture setting.
				buf.Append(Type.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				// A ';' inside a password is swapped for a private-use character so it cannot
				// break the field split. The setter swaps it back.
				buf.Append(Password.Replace(';', '\uE025')).Append(';');
				buf.Append(OwnerPassword.Replace(';', '\uE025')).Append(';');
				buf.Append(EncryptMetadata.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanPrint.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanChange.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanCopy.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanEdit.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanFillForms.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanExtract.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanAssemble.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				buf.Append(CanPrintHi.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
				// Enum names are written, not numbers, so the setter must parse them by name.
				buf.Append(StringCryptionMethod.ToString()).Append(';');
				buf.Append(StreamCryptionMethod.ToString()).Append(';');
				return buf.ToString();
			} 
			// Fields are read in exactly the order the getter writes them. Adding, removing or
			// reordering a field means changing both sides. Fewer than 14 fields throws
			// IndexOutOfRangeException, and a bad value throws from Parse.
			set { 
				int pos = 0;
				String[] strs = value.Split(new Char[]{';'});
				// The level is applied before the passwords and permissions, in the same order the
				// getter writes them.
				Type = int.Parse(strs[pos], System.Globalization.CultureInfo.InvariantCulture);
                ++pos;
				Password = strs[pos++].Replace('\uE025', ';');
				OwnerPassword = strs[pos++].Replace('\uE025', ';');
				EncryptMetadata = bool.Parse(strs[pos]); 
                ++pos;
				CanPrint = bool.Parse(strs[pos]);
                ++pos;
				CanChange = bool.Parse(strs[pos]); 
                ++pos;
				CanCopy = bool.Parse(strs[pos]); 
                ++pos;
				CanEdit = bool.Parse(strs[pos]);
                ++pos;
				CanFillForms = bool.Parse(strs[pos]); 
                ++pos;
				CanExtract = bool.Parse(strs[pos]); 
                ++pos;
				CanAssemble = bool.Parse(strs[pos]);
                ++pos;
				CanPrintHi = bool.Parse(strs[pos]); 
                ++pos;
				CryptMethodType eOne = (CryptMethodType) Enum.Parse(typeof(CryptMethodType), strs[pos++]);
				CryptMethodType eTwo = (CryptMethodType) Enum.Parse(typeof(CryptMethodType), strs[pos++]);
				// The crypt methods are set last and go through the same validation. Both Default
				// means they were never set explicitly, so they are left as they are. A single
				// Default or two different non-Identity methods throws after the earlier fields
				// are already applied.
				if (eOne != CryptMethodType.Default || eTwo != CryptMethodType.Default) {
					SetCryptMethods(eOne, eTwo);
				}
			}
		}
	}
#endregion XEncryption
}
