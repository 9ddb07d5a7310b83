using System;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	///<summary>
	///The <em>RichMediaPositionElement</em> class provides access to the <em>position</em> RichMedia object.
	/// 
	///Requires PDF 1.7
	///</summary>
	public class RichMediaPositionElement : Element
	{
		#region Standard

		///<summary>
		///Create empty instance of <em>RichMediaPositionElement</em> class. The element needs to be added to an existing PDF indirect object as STM, and a new indirect object created for it.
		///</summary>
		public RichMediaPositionElement()
		{
		}

		///<summary>
		///Create instance of <em>RichMediaPositionElement</em> class from a given atom and PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaPositionElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C);
		}

		///<summary>
		///Create instance of <em>RichMediaPositionElement</em> class from an existing PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaPositionElement(Objects.IndirectObject obj)
		: this()
		{
			if (!Assign(obj)) throw new ArgumentException(AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1);
		}

		///<summary>
		///Create a new instance of <em>RichMediaPositionElement</em> class as a member of an parent element's SubType.
		///</summary>
		public RichMediaPositionElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<RichMediaPositionElement>(this, Indirect);
		}
		#endregion
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0) return version;
			switch (entry)
			{
				case AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC:
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}	
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				//
				// Type
				//
				validation.Start(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9);
				string entryType = EntryType;
				// An absent Type is accepted; only a different name is reported.
				if (entryType != am.bkj(1513012591) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				//
				// HAlign
				//
				validation.Start(AuxCode.Local.LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8);
				string entryHAlign = EntryHAlign;
				// HAlign accepts Near, Center or Far; null is not reported even though it is
				// documented as required.
				if (entryHAlign != am.bkj(1513020907) && entryHAlign != am.bkj(1513020902) && entryHAlign != am.bkj(1513020915) && entryHAlign != null)
					validation.ReportIncorrectEntryValue(entryHAlign);

				//
				// VAlign
				//
				validation.Start(AuxCode.Local.LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713);
				string entryVAlign = EntryVAlign;
				// VAlign is checked against the same Near, Center and Far names as HAlign.
				if (entryVAlign != am.bkj(1513020907) && entryVAlign != am.bkj(1513020902) && entryVAlign != am.bkj(1513020915) && entryVAlign != null)
					validation.ReportIncorrectEntryValue(entryVAlign);

				//
				// HOffset
				//
				validation.Start(AuxCode.Local.LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D);
				double? entryHOffset = EntryHOffset;
				// A lifted comparison on a null double? is false, so a missing offset is never
				// reported; negative values are.
				if (entryHOffset < 0) validation.ReportIncorrectEntryValue(entryHOffset.ToString());

				//
				// VOffset
				//
				validation.Start(AuxCode.Local.LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC);
				double? entryVOffset = EntryVOffset;
				// Same rule as HOffset: only a present negative value is reported.
				if (entryVOffset < 0) validation.ReportIncorrectEntryValue(entryVOffset.ToString());

			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///<summary>
		///The /Type entry
		///(String: /RichMediaPosition, Required, PDF1.7)
		///</summary>
		public string EntryType
		{
			get { return GetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9); }
			set { SetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9, value); }
		}

		///<summary>
		///The /HAlign entry
		///(String: Near, Center or Far, Required, PDF1.7)
		///</summary>
		public string EntryHAlign
		{
			get { return GetName(AuxCode.Local.LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8); }
			set { SetName(AuxCode.Local.LiteralEntryHAlign5B1495E272E045149F79452B10EF1CB8, value); }
		}

		///<summary>
		///The /VAlign entry
		///(String: Near, Center or Far, Required, PDF1.7)
		///</summary>
		public string EntryVAlign
		{
			get { return GetName(AuxCode.Local.LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713); }
			set { SetName(AuxCode.Local.LiteralEntryVAlignDC9BA609E5404094965AF1765BD15713, value); }
		}

		///<summary>
		///The /HOffset entry
		///(Integer / Decimal, Optional, PDF1.7)
		///</summary>
		public double? EntryHOffset
		{
			// Null means the entry is absent; reading does not substitute a default.
			get { return GetReal(AuxCode.Local.LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D); }
			set { SetReal(AuxCode.Local.LiteralEntryHOffset91204B86CCDC43968EF17B018F3DB21D, value); }
		}

		///<summary>
		///The /VOffset entry
		///(Integer / Decimal, Optional, PDF1.7)
		///</summary>
		public double? EntryVOffset
		{
			get { return GetReal(AuxCode.Local.LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC); }
			set { SetReal(AuxCode.Local.LiteralEntryVOffset5EC117CBC534490297CADFB14A519BEC, value); }
		}
	
		/// <summary>
		/// There are no cached child elements here, so only the base cache is cleared.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
