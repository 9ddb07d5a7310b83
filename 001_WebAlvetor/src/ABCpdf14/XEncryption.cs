/*
 * Wraps an NEncryption and exposes its settings: the encryption level, the user and owner
 * passwords, the metadata flag, the permission flags and the crypt methods for strings and
 * streams. Members forward to the wrapped object and then call GC.KeepAlive(this) or pass this to
 * XUtils.KeepAlive. Crypt methods are changed only through SetCryptMethods, which checks them
 * first. Disposal deletes the wrapped object only when no owner was given. The String property
 * packs all settings into one semicolon-separated text, and its setter parses that text back,
 * applying one field at a time.
 */
namespace WebAlvetor.ABCpdf14 {
using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using WebAlvetor.ABCpdf14.Internal;

// ----------------------------------------------------------------------
[Guid("FDE29C9C-1FD2-4E65-A9B7-3EAEB5975D2B")]
[ComVisible(true)]
[ClassInterface(ClassInterfaceType.None)]
[ComDefaultInterface(typeof(IXEncryption))]
[ProgId("ABCpdf14.XEncryption")]
[Category("Component")]
[Description("XEncryption class.")]
public class XEncryption : IXEncryption, IDisposable {
	/// <summary>
	/// The wrapped settings object that every property reads and writes.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private NEncryption enc;

	/// <summary>
	/// When this is not null, something else holds the wrapped object, so Dispose only drops the
	/// reference and does not delete it.
	/// </summary>
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	private object owner;

	// ------------------------------------------------------------------
	internal XEncryption(NEncryption inEnc, object inOwner) {
		enc = inEnc;
		owner = inOwner;
	}

	// ------------------------------------------------------------------
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	IComFactory IXEncryption.ComFactory {
		get { return ComFactory.Instance; }
	}

	// ------------------------------------------------------------------
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	Int32 IXEncryption.StringCryptionMethod {
		// COM callers get the enum as its integer value.
		get { return (Int32) StringCryptionMethod; }
	}

	// ------------------------------------------------------------------
	[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
	Int32 IXEncryption.StreamCryptionMethod {
		get { return (Int32) StreamCryptionMethod; }
	}

	// ------------------------------------------------------------------
	void IXEncryption.SetCryptMethods(Int32 stringMethod, Object streamMethod) {
		Int32 iStreamMethod = default(Int32);
		// If streamMethod cannot be read as an Int32, the one-method overload is used. Otherwise
		// both methods are passed on and checked there.
		if (!Utilities.ComToInt32(streamMethod, ref iStreamMethod)) {
			SetCryptMethods((CryptMethodType) stringMethod);
		} else {
			SetCryptMethods((CryptMethodType) stringMethod, (CryptMethodType) iStreamMethod);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("XEncryption destructor.")]
	~XEncryption() {
		// The finalizer takes the same path as Dispose, because Dispose(Boolean) does not branch
		// on the flag.
		Dispose(false);
	}

	// --------------------------------------------------------------
	[Category("Settings")]
	[Description("Dispose of the XEncryption.")]
	public void Dispose() {
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	// --------------------------------------------------------------
	[Category("Settings")]
	[Description("Dispose of the XEncryption.")]
	protected virtual void Dispose(Boolean disposing) {
		// Only a wrapped object that is not null is deleted, and only when it is unowned. The
		// field is then reset to its default.
		if (!enc.IsNull) {
			if (owner == null) {
				enc.Delete();
			}
			enc = default(NEncryption);
		}
		owner = null;
		GC.KeepAlive(this);
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("The level of encryption to use.")]
	public virtual Int32 Type {
		// XUtils.KeepAlive is given this together with the value, and its result is returned.
		get { return XUtils.KeepAlive(this, enc.Type); }
		set {
			enc.Type = value;
			// GC.KeepAlive after each call on enc keeps this wrapper reachable until that call
			// returns. Without it, the finalizer could run Dispose and delete the wrapped object
			// while it is still in use.
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("The crypt method for strings.")]
	public virtual CryptMethodType StringCryptionMethod {
		get {
			// Index 0 selects the string method, and a negative result is reported as None.
			Int32 cryptMethod = enc.GetCryptMethod(0);
			GC.KeepAlive(this);
			if (cryptMethod < 0) {
				return CryptMethodType.None;
			} else {
				return (CryptMethodType) cryptMethod;
			}
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("The crypt method for streams.")]
	public virtual CryptMethodType StreamCryptionMethod {
		get {
			// Index 1 selects the stream method, with the same mapping of negative results to
			// None.
			Int32 cryptMethod = enc.GetCryptMethod(1);
			GC.KeepAlive(this);
			if (cryptMethod < 0) {
				return CryptMethodType.None;
			} else {
				return (CryptMethodType) cryptMethod;
			}
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Sets the crypt methods.")]
	public virtual void SetCryptMethods(CryptMethodType method) {
		// The zero value of CryptMethodType is refused, so this cannot be used to clear the
		// methods. A single method is passed on as a one-item array.
		if (method == default(CryptMethodType)) {
			throw PDFException.Create(am.bkj(1512981638));
		}
		enc.SetCryptMethods(new Int32[] { (Int32) method });
		GC.KeepAlive(this);
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Sets the crypt methods.")]
	public virtual void SetCryptMethods(CryptMethodType stringMethod, CryptMethodType streamMethod) {
		if (stringMethod == default(CryptMethodType) || streamMethod == default(CryptMethodType)) {
			throw PDFException.Create(am.bkj(1512981638));
		}
		// Two different methods are allowed only when one of them is Identity. For example,
		// Identity for strings with any other method for streams passes, while two different
		// non-Identity methods throw.
		if (stringMethod != streamMethod && stringMethod != CryptMethodType.Identity && streamMethod != CryptMethodType.Identity) {
			throw PDFException.Create(am.bkj(1512981630));
		}
		// The array holds the string method first and the stream method second.
		enc.SetCryptMethods(new Int32[] { (Int32) stringMethod, (Int32) streamMethod });
		GC.KeepAlive(this);
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("The user password.")]
	public virtual string Password {
		get { return XUtils.KeepAlive(this, enc.Password); }
		set {
			enc.Password = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("The owner password.")]
	public virtual string OwnerPassword {
		get { return XUtils.KeepAlive(this, enc.OwnerPassword); }
		set {
			enc.OwnerPassword = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether to encrypt the document metadata.")]
	public virtual Boolean EncryptMetadata {
		get { return XUtils.KeepAlive(this, enc.EncryptMetadata); }
		set {
			enc.EncryptMetadata = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can print the document.")]
	public virtual Boolean CanPrint {
		get { return XUtils.KeepAlive(this, enc.CanPrint); }
		set {
			enc.CanPrint = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can modify the document.")]
	public virtual Boolean CanChange {
		get { return XUtils.KeepAlive(this, enc.CanChange); }
		set {
			enc.CanChange = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can copy from the document.")]
	public virtual Boolean CanCopy {
		get { return XUtils.KeepAlive(this, enc.CanCopy); }
		set {
			enc.CanCopy = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can edit the document.")]
	public virtual Boolean CanEdit {
		get { return XUtils.KeepAlive(this, enc.CanEdit); }
		set {
			enc.CanEdit = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can fill forms in the document.")]
	public virtual Boolean CanFillForms {
		get { return XUtils.KeepAlive(this, enc.CanFillForms); }
		set {
			enc.CanFillForms = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can extract detail from the document.")]
	public virtual Boolean CanExtract {
		get { return XUtils.KeepAlive(this, enc.CanExtract); }
		set {
			enc.CanExtract = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can assemble the document.")]
	public virtual Boolean CanAssemble {
		get { return XUtils.KeepAlive(this, enc.CanAssemble); }
		set {
			enc.CanAssemble = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("Whether a user can print a high resolution copy of the document.")]
	public virtual Boolean CanPrintHi {
		get { return XUtils.KeepAlive(this, enc.CanPrintHi); }
		set {
			enc.CanPrintHi = value;
			GC.KeepAlive(this);
		}
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("A string representation of the encryption state.")]
	public override string ToString() {
		// Returns the same text as the String property.
		return String;
	}

	// ------------------------------------------------------------------
	[Category("Settings")]
	[Description("A string representation of the encryption state.")]
	public virtual string String {
		get {
			StringBuilder sb = new StringBuilder();
			// Fourteen fields are written, each followed by ';', in the order the setter reads
			// them. Numbers and flags use the invariant culture, so the text is the same under any
			// machine locale.
			sb.Append(Type.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(Password != null ? Password.Replace(';', '\uE025') : string.Empty).Append(';');
			sb.Append(OwnerPassword != null ? OwnerPassword.Replace(';', '\uE025') : string.Empty).Append(';');
			sb.Append(EncryptMetadata.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanPrint.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanChange.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanCopy.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanEdit.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanFillForms.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanExtract.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanAssemble.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			sb.Append(CanPrintHi.ToString(System.Globalization.CultureInfo.InvariantCulture)).Append(';');
			// Crypt methods are written by enum name, which Enum.Parse in the setter reads back.
			sb.Append(StringCryptionMethod.ToString()).Append(';');
			sb.Append(StreamCryptionMethod.ToString()).Append(';');
			return sb.ToString();
		}
		set {
			Int32 i = 0;
			// Because every field ends with ';', splitting yields a fifteenth, empty element that
			// is never read. For example, a Type of 2 with no passwords and EncryptMetadata and
			// CanPrint true begins "2;;;True;True;".
			string[] sa = value.Split(new Char[] { ';' });
			// Fields are applied one by one, so a parse error, or a text with fewer than fourteen
			// fields, throws after the earlier settings have already been changed.
			Type = Int32.Parse(sa[i++], System.Globalization.CultureInfo.InvariantCulture);
			Password = sa[i++].Replace('\uE025', ';');
			OwnerPassword = sa[i++].Replace('\uE025', ';');
			// Boolean.Parse accepts the True and False written by the getter.
			EncryptMetadata = Boolean.Parse(sa[i++]);
			CanPrint = Boolean.Parse(sa[i++]);
			CanChange = Boolean.Parse(sa[i++]);
			CanCopy = Boolean.Parse(sa[i++]);
			CanEdit = Boolean.Parse(sa[i++]);
			CanFillForms = Boolean.Parse(sa[i++]);
			CanExtract = Boolean.Parse(sa[i++]);
			CanAssemble = Boolean.Parse(sa[i++]);
			CanPrintHi = Boolean.Parse(sa[i++]);
			// Enum.Parse accepts the enum names written by the getter.
			CryptMethodType stringValue = (CryptMethodType) Enum.Parse(typeof(CryptMethodType), sa[i++]);
			CryptMethodType streamValue = (CryptMethodType) Enum.Parse(typeof(CryptMethodType), sa[i++]);
			// Crypt methods go through the validating setter. Both None means they were never set,
			// so they are left as they are; a single None or a mismatched pair throws after the
			// earlier fields are already applied.
			if (stringValue != default(CryptMethodType) || streamValue != default(CryptMethodType)) {
				SetCryptMethods(stringValue, streamValue);
			}
		}
	}
}
}
