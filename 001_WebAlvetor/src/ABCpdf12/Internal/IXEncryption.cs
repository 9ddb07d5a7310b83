namespace WebAlvetor.ABCpdf12.Internal {

	using System;
	using System.ComponentModel;
	using System.Runtime.InteropServices;

	/// <include file='IXEncryption.xml' path='IXEncryption/interface' />
	[ComVisible(true)]
	[Description("IXEncryption interface.")]
	[Category("Component")]
	[Guid("131831EE-F99E-4414-B759-65972C6F54C1")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IXEncryption {

		/// <include file='IXEncryption.xml' path='IXEncryption/ComFactory/*' />
		[Category("Settings")]
		IComFactory ComFactory { [Description("The factory for creating objects in the same application domain.")] get; }
		/// <include file='IXEncryption.xml' path='IXEncryption/Type/*' />
		[Category("Settings")]
		int Type { [Description("The level of encryption to use.")] get; [Description("The level of encryption to use.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/StringCryptionMethod/*' />
		[Category("Settings")]
		int StringCryptionMethod { [Description("The crypt method for strings.")] get; }
		/// <include file='IXEncryption.xml' path='IXEncryption/StreamCryptionMethod/*' />
		[Category("Settings")]
		int StreamCryptionMethod { [Description("The crypt method for streams.")] get; }
		/// <include file='IXEncryption.xml' path='IXEncryption/SetCryptMethods/*' />
		[Category("Settings")]
		[Description("Sets the crypt methods.")]
		void SetCryptMethods( int stringMethod,[Optional] object streamMethod );
		/// <include file='IXEncryption.xml' path='IXEncryption/Password/*' />
		[Category("Settings")]
		string Password { [Description("The user password.")] get; [Description("The user password.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/OwnerPassword/*' />
		[Category("Settings")]
		string OwnerPassword { [Description("The owner password.")] get; [Description("The owner password.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/EncryptMetadata/*' />
		[Category("Settings")]
		bool EncryptMetadata { [Description("Whether to encrypt the document metadata.")] get; [Description("Whether to encrypt the document metadata.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanPrint/*' />
		[Category("Settings")]
		bool CanPrint { [Description("Whether a user can print the document.")] get; [Description("Whether a user can print the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanChange/*' />
		[Category("Settings")]
		bool CanChange { [Description("Whether a user can modify the document.")] get; [Description("Whether a user can modify the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanCopy/*' />
		[Category("Settings")]
		bool CanCopy { [Description("Whether a user can copy from the document.")] get; [Description("Whether a user can copy from the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanEdit/*' />
		[Category("Settings")]
		bool CanEdit { [Description("Whether a user can edit the document.")] get; [Description("Whether a user can edit the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanFillForms/*' />
		[Category("Settings")]
		bool CanFillForms { [Description("Whether a user can fill forms in the document.")] get; [Description("Whether a user can fill forms in the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanExtract/*' />
		[Category("Settings")]
		bool CanExtract { [Description("Whether a user can extract detail from the document.")] get; [Description("Whether a user can extract detail from the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanAssemble/*' />
		[Category("Settings")]
		bool CanAssemble { [Description("Whether a user can assemble the document.")] get; [Description("Whether a user can assemble the document.")] set; }
		/// <include file='IXEncryption.xml' path='IXEncryption/CanPrintHi/*' />
		[Category("Settings")]
		bool CanPrintHi { [Description("Whether a user can print a high resolution copy of the document.")] get; [Description("Whether a user can print a high resolution copy of the document.")] set; }

	}

}
