/*
 * Wraps a PDF file trailer dictionary: it binds only to dictionary atoms, exposes the trailer's
 * entries as typed properties, gives the PDF version each entry needs and validates them. Numeric
 * entries are read through GetNum on every access. The catalog, encryption and information
 * elements and the string array are fetched on first access and cached in protected fields until
 * ClearCache resets them. Validate calls Start for each key in turn, then reports missing,
 * out-of-range, wrongly referenced or wrongly counted values to the Validation object and turns
 * any exception into a report.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Windows;
using System.Windows.Markup;
using Exception = System.Exception;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Drawing;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Drawing;
using WebAlvetor.ABCpdf13.Internal;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Operations.PostScript;
using WebAlvetor.ABCpdf13.Text;
using WebAlvetor.ABCpdf13.Text.Ascii;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;
using TX=WebAlvetor.ABCpdf13.Texts;
using W=WebAlvetor.ABCpdf13;

#nullable disable
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CS1591
#pragma warning disable CS0109  
 

namespace WebAlvetor.ABCpdf13.Elements
{
	/// <include file='elements.xml' path='doc/member[@name="FileTrailerElement"]/*' />
	/// 
	public class FileTrailerElement : Element
	{
		/// <include file='elements.xml' path='doc/member[@name="FileTrailerElement1"]/*' />
		/// 
		public FileTrailerElement()
			: base() 
		{
		}

		/// <include file='elements.xml' path='doc/member[@name="FileTrailerElement2"]/*' />
		/// 
		public FileTrailerElement(Atom atom, IndirectObject host)
			: this() 
		{
			if (!Assign(atom, host)) 
				throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileTrailerElement3"]/*' />
		/// 
		public FileTrailerElement(IndirectObject obj)
			: this() 
		{
			if (!Assign(obj)) 
				throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileTrailerElement4"]/*' />
		/// 
		public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() 
		{
			// The parameterless constructor here does not set Indirect, so CreationOptions.Default
			// keeps whatever the base class chose.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementAssign"]/*' />
		/// 
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only dictionary atoms are accepted; any other atom type makes Assign fail and the
			// binding constructors throw.
			return base.Assign(atom, host) 
				&& Atom is DictAtom;
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementClone"]/*' />
		/// 
		public override Object Clone()
		{
			return Elements.Element.Clone<FileTrailerElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Five keys are appended to the base list of required entries.
			entries.AddRange(new string[]{("\x7b\x76\x5c\x76\x7c"), ("\x7f\x63\x65\x69\x7f"), ("\x7f\x63\x65\x69\x6f"), ("\x7f\x63\x65\x69\x70"), ("\x7e\x69")});
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementGetEntryVersion"]/*' />
		/// 
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A non-default base answer takes precedence over the switch below.
			if (v != default(PDFVersion)) return v;

			// Keys not listed fall through the switch and are returned as default(PDFVersion).
			switch (entry)
			{
				case ("\x7b\x76\x5c\x76\x7c"): v = PDFVersion.PDF10; break;
				case ("\x7f\x63\x65\x69\x7f"): v = PDFVersion.PDF10; break;
				case ("\x7f\x63\x65\x69\x6f"): v = PDFVersion.PDF10; break;
				case ("\x7f\x63\x65\x69\x70"): v = PDFVersion.PDF11; break;
				case ("\x7f\x63\x65\x69\x6e"): v = PDFVersion.PDF10; break;
				case ("\x7e\x69"): v = PDFVersion.PDF11; break;
				case ("\x7f\x63\x65\x69\x6c"): v = PDFVersion.PDF10; break;
				case ("\x7f\x78\x7c\x6a\x6d\x6a\x7e\x75\x65"): v = PDFVersion.PDF10; break;
				case ("\x7f\x60\x61\x64"): v = PDFVersion.PDF10; break;
			}
			return v;
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementValidate"]/*' />
		/// 
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(("\x7b\x76\x5c\x76\x7c"));
				int? Prev;
				int? Size = EntrySize;
				if (Size == null) validation.ReportMissingRequiredEntry();
				// Comparisons on int? are false when the value is null, so an absent size is
				// reported once, as missing, and not again here. A present value of 0 or below is
				// reported as incorrect; for example, 0 is reported with the text "0".
				if (Size <= 0) validation.ReportIncorrectEntryValue(Size.ToString());
				// The size is also rejected when the entry is stored as a reference rather than as
				// a direct value.
				if (GetEntryHasReferences(("\x7b\x76\x5c\x76\x7c"))) validation.ReportIncorrectEntryValue(Size.ToString());
				validation.Start(("\x7f\x63\x65\x69\x7f"));Prev = EntryPrev;
				// This entry is optional. A null value skips the check, 0 passes, and only a
				// negative value is reported.
				if (Prev < 0) validation.ReportIncorrectEntryValue(Prev.ToString());
				if (GetEntryHasReferences(("\x7f\x63\x65\x69\x7f"))) validation.ReportIncorrectEntryValue(Prev.ToString());
				validation.Start(("\x7f\x63\x65\x69\x6f"));
				CatalogElement Root = EntryRoot;
				if (Root == null) validation.ReportMissingRequiredEntry();
				// The catalog must be an indirect object: a wrapper with no Ref is reported as not
				// indirect, and it is still validated in full afterwards. ValidationContext was
				// set above, so the null test always passes here.
				if (Root != null) { if (Root.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); Root.Validate(validation);}
				validation.Start(("\x7f\x63\x65\x69\x70"));
				EncryptionElement Encrypt = EntryEncrypt;
				// Encryption is optional and is validated only when present.
				if (Encrypt != null) Encrypt.Validate(validation);
				validation.Start(("\x7f\x63\x65\x69\x6e"));
				DocumentInformationElement Info = EntryInfo;
				// The information dictionary is optional but, like the catalog, must be indirect
				// when present.
				if (Info != null) { if (Info.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject(); Info.Validate(validation);}
				validation.Start(("\x7e\x69"));
				IList<string> Strings = EntryID;
				if (Strings != null)
				{
					int nRequired = 2;
					int nStrings = Strings.Count;
					// Exactly two strings are expected. For example, an array of three strings
					// produces ReportIncorrectNumberOfEntries(2, 3), and each string is still
					// read.
					if (nStrings != nRequired) validation.ReportIncorrectNumberOfEntries(nRequired, nStrings);
					try
					{
						// Strings came from the EntryID getter, which returns mEntryID, so the
						// field is not null here. The array gets the validation context for the
						// loop and loses it in finally, even if a read throws.
						mEntryID.ValidationContext = ValidationContext;

						// Each item is read only so that its access runs while the array holds the
						// validation context.
						for (int i=0; i<nStrings; ++i) { string s = Strings[i];}
					}
					finally
					{
						mEntryID.ValidationContext = null;
					}
				}
				validation.Start(("\x7f\x63\x65\x69\x6c"));
				int? XRefStm = EntryXRefStm;
				// As with Size, null is skipped and a value of 0 or below is reported.
				if (XRefStm <= 0) validation.ReportIncorrectEntryValue(XRefStm.ToString());
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				// Clearing the context in finally means it never outlives this call, even when an
				// entry read throws.
				ValidationContext = null;
				validation.Finish(this);
			} 
		}

		// Entries
		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentrysize"]/*' />
		/// 
		public int? EntrySize
		{
			// Numeric entries are not cached; each access reads the dictionary, so ClearCache has
			// nothing to reset for them.
			get { return GetNum(("\x7b\x76\x5c\x76\x7c")); }
			set { SetNum(("\x7b\x76\x5c\x76\x7c"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryprev"]/*' />
		/// 
		public int? EntryPrev 
		{
			get { return GetNum(("\x7f\x63\x65\x69\x7f")); }
			set { SetNum(("\x7f\x63\x65\x69\x7f"), value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected CatalogElement mEntryRoot;
		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryroot"]/*' />
		/// 
		public CatalogElement EntryRoot
		{
			get 
			{
				// Fetched on first read and kept until ClearCache runs or the setter replaces it.
				if (mEntryRoot == null) mEntryRoot = GetElement<CatalogElement>(("\x7f\x63\x65\x69\x6f"), true, null);
				return mEntryRoot;
			}
			set 
			{
				mEntryRoot = SetElement<CatalogElement>(("\x7f\x63\x65\x69\x6f"), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EncryptionElement mEntryEncrypt;
		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryencrypt"]/*' />
		/// 
		public EncryptionElement EntryEncrypt
		{
			get 
			{ 
				// The encryption wrapper is built through
				// ElementFactories.EncryptionElementFromAtom, while the root and info entries pass
				// no factory.
				if (mEntryEncrypt == null) mEntryEncrypt = GetElement<EncryptionElement>(("\x7f\x63\x65\x69\x70"), false, ElementFactories.EncryptionElementFromAtom);
				return mEntryEncrypt;
			}
			set 
			{
				mEntryEncrypt = SetElement<EncryptionElement>(("\x7f\x63\x65\x69\x70"), false, ElementFactories.EncryptionElementFromAtom, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected DocumentInformationElement mEntryInfo;
		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryinfo"]/*' />
		/// 
		public DocumentInformationElement EntryInfo
		{
			get 
			{ 
				if (mEntryInfo == null) mEntryInfo = GetElement<DocumentInformationElement>(("\x7f\x63\x65\x69\x6e"), true, null);
				return mEntryInfo;
			}
			set 
			{ 
				mEntryInfo = SetElement<DocumentInformationElement>(("\x7f\x63\x65\x69\x6e"), true, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryID;
		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryid"]/*' />
		/// 
		public IList<string> EntryID
		{
			// Validate gives this cached array wrapper its context. The setter passes the current
			// wrapper to SetAtomicArrayElement and keeps the one it returns.
			get { if (mEntryID == null) mEntryID = GetAtomicArrayElement<string>(("\x7e\x69"), false, AtomicTypes.Strings); return mEntryID; }
			set { mEntryID = SetAtomicArrayElement<string>(("\x7e\x69"), AtomicTypes.Strings, mEntryID, value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FileTrailerentryxrefstm"]/*' />
		/// 
		public int? EntryXRefStm
		{
			get { return GetNum(("\x7f\x63\x65\x69\x6c")); }
			set { SetNum(("\x7f\x63\x65\x69\x6c"), value); }
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementClearCache"]/*' />
		/// 
		public override void ClearCache()
		{
			base.ClearCache();
			// All four cached wrappers are dropped, so the next read of each fetches its entry
			// again.
			mEntryRoot = null;
			mEntryEncrypt = null;
			mEntryInfo = null;
			mEntryID = null;
		}

	}// End of Class: FileTrailerElement
}// End of Namespace
