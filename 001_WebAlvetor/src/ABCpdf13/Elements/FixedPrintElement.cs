/*
 * Wraps a fixed print dictionary: it binds only to dictionary atoms, requires one key, gives four
 * keys a PDF version and validates them. The matrix entry is fetched on first access and cached in
 * mEntryMatrix until ClearCache, while the type name and the two real-valued entries are read from
 * the dictionary on each access. Validate checks that the type name is present and equal to one
 * expected value, validates a present matrix through its own Validate, and reads the two real
 * entries so that a failed read is reported.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Windows;
using System.Windows.Markup;
using Exception = System.Exception;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Windows.Media;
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
	/// <include file='elements.xml' path='doc/member[@name="FixedPrintElement"]/*' />
	/// 
	public class FixedPrintElement : Element
	{
		/// <include file='elements.xml' path='doc/member[@name="FixedPrintElement1"]/*' />
		/// 
		public FixedPrintElement()
					  : base() 
		{
		}

		/// <include file='elements.xml' path='doc/member[@name="FixedPrintElement2"]/*' />
		/// 
		public FixedPrintElement(Atom atom, IndirectObject host)
					  : this() 
		{
			if (!Assign(atom, host)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FixedPrintElement3"]/*' />
		/// 
		public FixedPrintElement(IndirectObject obj)
					  : this() 
		{
			if (!Assign(obj)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FixedPrintElement4"]/*' />
		/// 
		public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default)
					  : this() 
		{
			// The parameterless constructor does not set Indirect, so CreationOptions.Default
			// keeps the base class's setting; the flag must be settled before Create runs in the
			// relation's host.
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
			// Only dictionary atoms are accepted, so the binding constructors throw for any other
			// atom type.
			return base.Assign(atom, host) 
				&& Atom is DictAtom;
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementClone"]/*' />
		/// 
		public override Object Clone()
		{
			return Elements.Element.Clone<FixedPrintElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The single required key is also the one Validate reports as missing when it is
			// absent.
			entries.AddRange(new string[]{("\x7f\x60\x61\x64")});
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementGetEntryVersion"]/*' />
		/// 
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			// A non-default base answer takes precedence over the keys handled here.
			if (v != default(PDFVersion)) return v;

			// Each of the four keys handled here maps to PDF10; any other key is returned as
			// default(PDFVersion).
			switch (entry)
			{
				case ("\x7f\x60\x61\x64"): v = PDFVersion.PDF10; break;
				case ("\x76\x7d\x70\x71\x66"): v = PDFVersion.PDF10; break;
				case ("\x75\x80"): v = PDFVersion.PDF10; break;
				case ("\x76\x11\x7r"): v = PDFVersion.PDF10; break;
			}
			return v;
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementValidate"]/*' />
		/// 
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning here still runs the finally block, so Finish is called even when Start
				// declines the element.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the context covers this class's entry reads; finally
				// clears it.
				ValidationContext = validation;
				validation.Start(("\x7f\x60\x61\x64"));
				string Type = EntryType;
				if (Type == null) validation.ReportMissingRequiredEntry();
				// The nested null test keeps an absent type from also being reported as incorrect;
				// only a present, different value is reported.
				if (Type != ("\x7f\x6c\x61\x7e\x60\x71\x1\x1c\x20\x2c\x2d\x32\x32")) if (Type != null) validation.ReportIncorrectEntryValue(Type);
				validation.Start(("\x76\x7d\x70\x71\x66"));
				MatrixElement Matrix = EntryMatrix;
				// The matrix is optional and is validated only when present.
				if (Matrix != null) Matrix.Validate(validation);
				// No range rule applies to the two real entries. Reading them under their keys
				// still sends a failed read to the catch block.
				validation.Start(("\x75\x80"));_ = EntryH;
				validation.Start(("\x76\x11\x7r"));_ = EntryV;
			}
			catch (Exception e)
			{
				// Exceptions become reports against this element instead of escaping Validate.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			} 
		}

		// Entries
		/// <include file='Elements.xml' path='doc/member[@name="FixedPrintentrytype"]/*' />
		/// 
		public string EntryType
		{
			get { return GetName(("\x7f\x60\x61\x64")); }
			set { SetName(("\x7f\x60\x61\x64"), value); }
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected MatrixElement mEntryMatrix;
		/// <include file='Elements.xml' path='doc/member[@name="FixedPrintentrymatrix"]/*' />
		/// 
		public MatrixElement EntryMatrix
		{
			// The lookup runs only while the cache is empty, so a missing entry is looked up again
			// on each read. The setter stores the wrapper that SetElement returns.
			get { if (mEntryMatrix == null) mEntryMatrix = GetElement<MatrixElement>(("\x76\x7d\x70\x71\x66"), false, null); return mEntryMatrix; }
			set { mEntryMatrix = SetElement<MatrixElement>(("\x76\x7d\x70\x71\x66"), false, null, value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FixedPrintentryh"]/*' />
		/// 
		public double? EntryH
		{
			// This entry is not cached; each access goes to the dictionary.
			get { return GetReal(("\x75\x80")); }
			set { SetReal(("\x75\x80"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FixedPrintentryv"]/*' />
		/// 
		public double? EntryV
		{
			get { return GetReal(("\x76\x11\x7r")); }
			set { SetReal(("\x76\x11\x7r"), value); }
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementClearCache"]/*' />
		/// 
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached matrix makes the next EntryMatrix read fetch the entry again.
			mEntryMatrix = null;
		}

	}// End of Class: FixedPrintElement
}// End of Namespace
