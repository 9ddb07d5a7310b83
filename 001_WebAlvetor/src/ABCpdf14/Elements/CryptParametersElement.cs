/*
 * Extends ParameterElement with typed access to a Type and a Name entry and checks that a present
 * Type equals the CryptFilterDecodeParms name. The Assign check is inherited, and neither property
 * caches its value.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;

namespace WebAlvetor.ABCpdf14.Elements
{
	public class CryptParametersElement : ParameterElement
	{	
		public CryptParametersElement()
			: base()
		{}
		public CryptParametersElement(Atom atom, IndirectObject host)
			: this()
		{ if (!Assign(atom, host)) throw new ArgumentException("5058088"); }
		public CryptParametersElement(IndirectObject obj)
			: this()
		{ if (!Assign(obj)) throw new ArgumentException("5058042"); }
		/// <summary>
		/// Direct or Indirect options override the Indirect flag before Create builds the backing
		/// object on the relation's host; Default leaves it unchanged.
		/// </summary>
		public CryptParametersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		public override Object Clone()
		{ return Element.Clone<CryptParametersElement>(this, Indirect); }
		/// <summary>
		/// Inherited versions take precedence; otherwise Type and Name map to PDF10 and unknown
		/// entries return None.
		/// </summary>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None) return v;
			switch (entry)
			{
				case "5052026": return PDFVersion.PDF10;// Type
				case "5058070": return PDFVersion.PDF10;// Name
			}
			return v;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("5052026");// Type
				{
					String val = EntryType;
					// Only a present value that differs is reported; a missing Type is accepted.
					if (val != "5058092")// CryptFilterDecodeParms
					if (val != null) validation.ReportIncorrectEntryValue(val);
				}
				validation.Start("5058070");// Name
				{
					// Name is read inside its Start scope, but it is optional and has no value
					// rule.
					String val = EntryName;
				}
			}
			catch (Exception e)
			{ validation.ReportException(this, e); }
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
// Type-matching greedy accessor
		public String EntryType
		{ get { return GetName("5052026"); } set { SetName("5052026", value); } }
// Type-matching greedy accessor
		public String EntryName
		{ get { return GetName("5058070"); } set { SetName("5058070", value); } }
		public override void ClearCache()
		{ base.ClearCache(); }
	}
}
