/*
 * Wraps a file attachment annotation dictionary held in a PDF object, exposing its entries as
 * typed properties, giving the PDF version each entry needs and checking the entries during
 * validation. Constructors either bind to an existing atom or object, or create a new object in
 * the host of a related element. Binding throws ArgumentException when Assign rejects the input.
 * The file specification entry is fetched through GetElement on first access and cached in
 * mEntryFS until ClearCache drops it, while the two name entries are read from the dictionary on
 * each access. Validate visits the keys in a fixed order and calls Start for each key before
 * reading it.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using WebAlvetor.ABCpdf13.Operations;
using WebAlvetor.ABCpdf13.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

#nullable disable
#pragma warning disable IDE1006 // Naming Styles
#pragma warning disable CS1591
#pragma warning disable CS0109  

namespace WebAlvetor.ABCpdf13.Elements
{
	public class FileAttachmentAnnotationElement : MarkupAnnotationElement
	{
		/// <include file='elements.xml' path='doc/member[@name="FileAttachmentAnnotationCtor1"]/*' />
		/// 
		public FileAttachmentAnnotationElement()
				: base() 
		{
			// New instances default to being indirect objects; the relation constructor below can
			// switch this off before Create runs.
			Indirect = true;
		}

		/// <include file='elements.xml' path='doc/member[@name="FileAttachmentAnnotationCtor2"]/*' />
		/// 
		public FileAttachmentAnnotationElement(Atom atom, IndirectObject host)
				: this() 
		{
			// If Assign returns false, the atom cannot back this element, so construction fails
			// instead of leaving an unbound element.
			if (!Assign(atom, host)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileAttachmentAnnotationCtor3"]/*' />
		/// 
		public FileAttachmentAnnotationElement(IndirectObject obj)
				: this() 
		{
			if (!Assign(obj)) 
					throw new System.ArgumentException(am.Resource.GetString("ElementAssignException"));
		}

		/// <include file='elements.xml' path='doc/member[@name="FileAttachmentAnnotationCtor4"]/*' />
		/// 
		public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
				: this() 
		{
			// CreationOptions.Default keeps the true value set by the parameterless constructor,
			// and only the explicit options override it. The flag must be settled before Create
			// builds the new object in the relation's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		/// <include file='internal.xml' path='doc/member[@name="ElementClone"]/*' />
		/// 
		public override Object Clone()
		{
			return Elements.Element.Clone<FileAttachmentAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Appends two keys to the ones the base class requires. Validate reports these same two
		/// keys as missing when they are absent.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{("\x74\x76\x7d\x65"), ("\x76\x60\x7c\x78\x5c\x5d\x7c\x60\x65")});
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementGetEntryVersion"]/*' />
		/// 
		public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			WebAlvetor.ABCpdf13.PDFVersion v = base.GetEntryVersion(entry);
			// A non-default answer from the base class wins, so inherited keys are answered there
			// and only this class's four keys are mapped below. Any other key is returned as
			// default(PDFVersion).
			if (v != default(WebAlvetor.ABCpdf13.PDFVersion)) return v;
			if (entry == ("\x74\x76\x7d\x65")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
			else if (entry == ("\x76\x60\x7c\x78\x5c\x5d\x7c\x60\x65")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
			else if (entry == ("\x7b\x7f\x7e\x65")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF10;
			else if (entry == ("\x7f\x7b\x5d\x65")) v = WebAlvetor.ABCpdf13.PDFVersion.PDF16;
			return v;
		}

		/// <include file='elements.xml' path='doc/member[@name="ElementValidate"]/*' />
		/// 
		public override void Validate(Validation validation)
		{
			try
			{
				// When Start returns false the method returns at once, but the finally block still
				// runs, so Finish is called even then.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base.Validate so the context is in place while this class's entries
				// are read; the finally block clears it again.
				ValidationContext = validation;
				validation.Start(("\x74\x76\x7d\x65"));string Subtype = EntrySubtype;
				if (Subtype == null) validation.ReportMissingRequiredEntry();
				// The nested null test keeps an absent value from being reported twice: null was
				// reported as missing above, and only a non-null value other than the expected one
				// counts as incorrect.
				if (Subtype != ("\x7f\x4f\x77\x7a\x79\x56\x4c\x1\x1f\x23\x2f")) if (Subtype != null) validation.ReportIncorrectEntryValue(Subtype);
				validation.Start(("\x76\x60\x7c\x78\x5c\x5d\x7c\x60\x65"));FileSpecificationElement FS = EntryFS;
				if (FS == null) validation.ReportMissingRequiredEntry();
				// A present file specification is validated in turn by its own Validate.
				if (FS != null) FS.Validate(validation);
				// The two name entries have no rule here. Reading them under their key still sends
				// any exception from the read to the catch block, where it is reported.
				validation.Start(("\x7b\x7f\x7e\x65"));_ = EntryName;
				validation.Start(("\x7f\x7b\x5d\x65"));_ = EntryIT;
			}
			catch (Exception e)
			{
				// Exceptions are reported against this element rather than propagating, so
				// Validate itself does not throw for them.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		// Entries
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryFS;
		/// <include file='Elements.xml' path='doc/member[@name="EntryFS"]/*' />
		/// 
		public FileSpecificationElement EntryFS
		{
			get 
			{ 
				// The lookup runs only while the cache is empty. A missing entry leaves the field
				// null, so later reads repeat the lookup.
				if (mEntryFS == null) mEntryFS = GetElement<FileSpecificationElement>(("\x76\x60\x7c\x78\x5c\x5d\x7c\x60\x65"), false, Factories.FileSpecification);
				return mEntryFS;
			}
			set 
			{ 
				// The cache is replaced by what SetElement returns, which keeps later reads in
				// step with the stored entry.
				mEntryFS = SetElement<FileSpecificationElement>(("\x76\x60\x7c\x78\x5c\x5d\x7c\x60\x65"), false, Factories.FileSpecification, value);
			}
		}

		/// <include file='Elements.xml' path='doc/member[@name="FileAttachmententryname"]/*' />
		/// 
		public string EntryName
		{
			get { return GetName(("\x7b\x7f\x7e\x65")); }
			set { SetName(("\x7b\x7f\x7e\x65"), value); }
		}

		/// <include file='Elements.xml' path='doc/member[@name="FileAttachmententryit"]/*' />
		/// 
		public override string EntryIT
		{
			get { return GetName(("\x7f\x7b\x5d\x65")); }
			set { SetName(("\x7f\x7b\x5d\x65"), value); }
		}

		private static class Factories
		{
			/// <summary>
			/// Builds the wrapper through the atom-and-host constructor, which throws
			/// ArgumentException if the atom is rejected.
			/// </summary>
			public static Element.Factory FileSpecification = new Element.Factory(delegate(Atom atom, IndirectObject host) { return new FileSpecificationElement(atom, host); });
		}
		/// <include file='elements.xml' path='doc/member[@name="ElementClearCache"]/*' />
		/// 
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper forces the next EntryFS read to fetch the entry again.
			mEntryFS = null;
		}

	}// End of Class: FileAttachmentAnnotationElement
}// End of Namespace
