using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using static WebAlvetor.ABCpdf14.Elements.SignatureEntryNames;

namespace WebAlvetor.ABCpdf14.Elements
{
	using AM = WebAlvetor.ABCpdf14.Util.AppMessages;
	/// <summary><para>Specifies the timestamp requirements for signing a signature field.</para></summary>
	public class SignatureFieldTimeStampElement : Element
	{
		//
		// Constructors
		//
		public SignatureFieldTimeStampElement() //don't document this, it's just for the width matching the pattern
		{ }
		/// <summary>
		/// Initializes a new instance using an <see cref="DictAtom"/> and its associated host.
		/// </summary>
		/// <param name="atom">The <see cref="DictAtom"/> for a new instance.</param>
		/// <param name="host">The <see cref="IndirectObject"/> that hosts the <c>Atom</c>.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldTimeStampElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance using an <see cref="IndirectObject"/>.
		/// </summary>
		/// <param name="obj">The <see cref="IndirectObject"/> for a new instance. The <c>Atom</c> and Host properties will be copied.</param>
		/// <exception cref="System.ArgumentException"><c>Atom</c> does not match object type.</exception>
		public SignatureFieldTimeStampElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(AM.FailedToLoad(GetType().Name));
		}
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		/// <param name="relation">The relating object.</param>
		/// <param name="options">Whether to create a direct or indirect object.</param>
		public SignatureFieldTimeStampElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			else if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}
		//
		// Base Overrides
		//
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
					kURL,
					kFf,
			});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion current = base.GetEntryVersion(entry);
			// URL and Ff add nothing beyond PDF10; a version the base knows is kept.
			if (current != PDFVersion.None) return current;

			switch (entry)
			{
				case kURL:
					current = PDFVersion.PDF10;
					break;
				case kFf:
					current = PDFVersion.PDF10;
					break;
			}
			return current;
		}
		/// <summary>
		/// Validates the current Element.
		/// </summary>
		/// <param name="validation">Context for the validation routine.</param>
		/// <exception cref="ValidationReportException"><paramref name="validation"/> entry exceeds maximum report size.</exception>
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returns false for an object already seen, and the early return still runs
				// Finish in the finally block.
				if (!validation.Start(this)) return; //returns false if object was seen
				base.Validate(validation);
				ValidationContext = validation;

				// URL and Ff are only read, so a read that throws is reported through
				// ReportException, but no value checks are made.
				validation.Start(kURL);
				string SFTST_url = EntryURL;

				validation.Start(kFf);
				int? SFTST_Ff = EntryFf;
			}
			catch (System.Exception x) { validation.ReportException(this, x); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		//
		// Properties
		//
		/// <summary><para>A URL of an RFC 3161-compliant Time Stamp Service.</para><para>Type: <c>String</c>.Version: <c>1.6.</c> <c>Required</c>.</para></summary>
		public string EntryURL
		{ get { return GetString(kURL); } set { SetString(kURL, value); } }
		/// <summary><para>A set of flags specifying various characteristics of the signature field. If set to 1 (bit 1), the Time Stamp Service server URL shall be the TSA URL. If set to 0, this server URL may be from any source, and must be confirmed by the user prior to use.</para><para>Type: <c>Integer</c>.Version: <c>1.6.</c> <c>Required</c>.</para></summary>
		public int? EntryFf
		{ get { return GetNum(kFf); } set { SetNum(kFf, value); } }
		
		//
		// Clear Cache
		//
		public override void ClearCache()
		{
			// No cached children exist, so only the base cache is cleared.
			base.ClearCache();
		}
	}
}
