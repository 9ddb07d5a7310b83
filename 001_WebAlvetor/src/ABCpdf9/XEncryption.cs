/*
 * Exposes the settings of a wrapped NEncryption as properties, each of which forwards to it and
 * then calls GC.KeepAlive on the wrapper so the finalizer cannot run while a call is still in
 * progress. The owner passed to the constructor decides cleanup: with no owner, Dispose or the
 * finalizer deletes the encryption object; with one, the reference is only dropped. Crypt methods
 * are checked here before one or two integers are passed to SetCryptMethods. The internal String
 * property packs every setting into a semicolon-separated record, and its setter parses the same
 * layout back in the same field order.
 */
using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using System.Text;
using System.Diagnostics;
using System.Globalization;
namespace WebAlvetor.ABCpdf9
{
	[Category("Component")]
	[Description("XEncryption class.")]
	public class XEncryption : IDisposable
	{
		#region Instance Management
		/// <summary>
		/// A null owner makes this wrapper responsible for deleting inEnc when it is disposed. A
		/// non-null owner leaves that deletion to the code that holds the owner.
		/// </summary>
		internal XEncryption(NEncryption inEnc, object inOwner)
		{
			mEncryption = inEnc;
			mOwner = inOwner;
		}
		#endregion
		#region Instance Data
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private NEncryption mEncryption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private object mOwner;
		#endregion
		#region Freeing
		[Category("Settings")]
		[Description("XEncryption destructor.")]
		~XEncryption()
		{
			// The finalizer passes false, but Dispose(bool) does the same work either way. So an
			// unowned encryption object is still deleted here if Dispose was never called.
			Dispose(false);
		}

		[Category("Settings")]
		[Description("Dispose of the XEncryption.")]
		public void Dispose()
		{
			Dispose(true);
			// Once Dispose has run, the finalizer is skipped, so the cleanup happens a single
			// time.
			GC.SuppressFinalize(this);
		}

		[Category("Settings")]
		[Description("Dispose of the XEncryption.")]
		protected virtual void Dispose(bool disposing)
		{
			// Only an owner-less wrapper deletes the encryption object; an owned one just resets
			// its field to default. mOwner is cleared in both cases.
			if (!mEncryption.IsNull) {
				if (mOwner == null) {
					mEncryption.Delete();
				}
				mEncryption = default(NEncryption);
			}
			mOwner = null;
			// Keeps the wrapper reachable to the end of the method, so its finalizer cannot
			// overlap this use of mEncryption.
			GC.KeepAlive(this);
		}
		#endregion
		#region XEncryption Properties
		[Category("Settings")]
		[Description("The level of encryption to use.")]
		public virtual int Type {
			get {
				return XUtils.KeepAlive<int>(this, mEncryption.Type);
			}
			set {
				mEncryption.Type = value;
				// The KeepAlive after the write stops the wrapper from being collected, and
				// finalized, before the forwarded call completes.
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The crypt method for strings.")]
		public virtual CryptMethodType StringCryptionMethod {
			get {
				// Index 0 asks for the string method, and the stream getter below uses index 1. A
				// negative result throws, so callers never get a negative value cast to
				// CryptMethodType.
				int method = mEncryption.GetCryptMethod(0);
				GC.KeepAlive(this);
				if (method < 0) {
					throw WebAlvetor.ABCpdf14.PDFException.Create("");
				}
				return (CryptMethodType)method;
			}
		}

		[Category("Settings")]
		[Description("The crypt method for streams.")]
		public virtual CryptMethodType StreamCryptionMethod {
			get {
				int method = mEncryption.GetCryptMethod(1);
				GC.KeepAlive(this);
				if (method < 0) {
					throw WebAlvetor.ABCpdf14.PDFException.Create("");
				}
				return (CryptMethodType)method;
			}
		}

		[Category("Settings")]
		[Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType method)
		{
			// Unknown is rejected. The single method goes over as a one-element array, where the
			// two-argument overload passes two elements.
			if (method == CryptMethodType.Unknown) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("");
			}
			mEncryption.SetCryptMethods(new int[] {
				(int)method
			});
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("Sets the crypt methods.")]
		public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod)
		{
			if (stringMethod == CryptMethodType.Unknown || streamMethod == CryptMethodType.Unknown) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("");
			}
			// The two methods must match unless one of them is Identity. For example, (X, X) and
			// (Identity, X) pass, while two different non-Identity methods throw.
			if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) {
				throw WebAlvetor.ABCpdf14.PDFException.Create("");
			}
			mEncryption.SetCryptMethods(new int[] {
				(int)stringMethod,
				(int)streamMethod
			});
			GC.KeepAlive(this);
		}

		[Category("Settings")]
		[Description("The user password.")]
		public virtual string Password {
			get {
				return XUtils.KeepAlive<string>(this, mEncryption.Password);
			}
			set {
				mEncryption.Password = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("The owner password.")]
		public virtual string OwnerPassword {
			get {
				return XUtils.KeepAlive<string>(this, mEncryption.OwnerPassword);
			}
			set {
				mEncryption.OwnerPassword = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether to encrypt the document metadata.")]
		public virtual bool EncryptMetadata {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.EncryptMetadata);
			}
			set {
				mEncryption.EncryptMetadata = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can print the document.")]
		public virtual bool CanPrint {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanPrint);
			}
			set {
				mEncryption.CanPrint = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can modify the document.")]
		public virtual bool CanChange {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanChange);
			}
			set {
				mEncryption.CanChange = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can copy from the document.")]
		public virtual bool CanCopy {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanCopy);
			}
			set {
				mEncryption.CanCopy = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can edit the document.")]
		public virtual bool CanEdit {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanEdit);
			}
			set {
				mEncryption.CanEdit = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can fill forms in the document.")]
		public virtual bool CanFillForms {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanFillForms);
			}
			set {
				mEncryption.CanFillForms = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can extract detail from the document.")]
		public virtual bool CanExtract {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanExtract);
			}
			set {
				mEncryption.CanExtract = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can assemble the document.")]
		public virtual bool CanAssemble {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanAssemble);
			}
			set {
				mEncryption.CanAssemble = value;
				GC.KeepAlive(this);
			}
		}

		[Category("Settings")]
		[Description("Whether a user can print a high resolution copy of the document.")]
		public virtual bool CanPrintHi {
			get {
				return XUtils.KeepAlive<bool>(this, mEncryption.CanPrintHi);
			}
			set {
				mEncryption.CanPrintHi = value;
				GC.KeepAlive(this);
			}
		}
		#endregion
		#region Internal
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		internal virtual string String {
			get {
				StringBuilder sb = new StringBuilder();
				// The record holds 14 fields, each followed by ';'. Splitting it therefore yields
				// 15 parts, the last one empty, and the setter reads the first 14 by position in
				// exactly this order.
				sb.Append(Type.ToString(CultureInfo.InvariantCulture)).Append(';');
				// Semicolons inside passwords are swapped for U+E025 so they cannot split the
				// record; the setter swaps them back.
				sb.Append(Password.Replace(';', '\uE025')).Append(';');
				sb.Append(OwnerPassword.Replace(';', '\uE025')).Append(';');
				sb.Append(EncryptMetadata.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanPrint.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanChange.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanCopy.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanEdit.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanFillForms.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanExtract.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanAssemble.ToString(CultureInfo.InvariantCulture)).Append(';');
				sb.Append(CanPrintHi.ToString(CultureInfo.InvariantCulture)).Append(';');
				// This goes through the checking getter, so building the record throws if the
				// encryption object reports a negative crypt method.
				sb.Append(StringCryptionMethod.ToString()).Append(';');
				sb.Append(StreamCryptionMethod.ToString()).Append(';');
				return sb.ToString();
			}
			set {
				int n = 0;
				// A record with fewer than 14 parts throws IndexOutOfRangeException partway
				// through. A malformed field throws from its Parse call, and by then the earlier
				// fields have already been applied.
				string[] strs = value.Split(new char[] { ';' });
				Type = int.Parse(strs[n++], CultureInfo.InvariantCulture);
				Password = strs[n++].Replace('\uE025', ';');
				OwnerPassword = strs[n++].Replace('\uE025', ';');
				EncryptMetadata = bool.Parse(strs[n++]);
				CanPrint = bool.Parse(strs[n++]);
				CanChange = bool.Parse(strs[n++]);
				CanCopy = bool.Parse(strs[n++]);
				CanEdit = bool.Parse(strs[n++]);
				CanFillForms = bool.Parse(strs[n++]);
				CanExtract = bool.Parse(strs[n++]);
				CanAssemble = bool.Parse(strs[n++]);
				CanPrintHi = bool.Parse(strs[n++]);
				// Enum.Parse accepts the enum names written by the getter's ToString calls above.
				CryptMethodType stringMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), strs[n++]);
				CryptMethodType streamMethod = (CryptMethodType)Enum.Parse(typeof(CryptMethodType), strs[n++]);
				// Both methods are set in one call and restored exactly as the getter read them,
				// so any pair the getter can produce is accepted here. Both None means they were
				// never set, so they are left as they are.
				if (stringMethod != default(CryptMethodType) || streamMethod != default(CryptMethodType)) {
					mEncryption.SetCryptMethods(new int[] {
						(int)stringMethod,
						(int)streamMethod
					});
				}
				GC.KeepAlive(this);
			}
		}
		#endregion
	}
}
