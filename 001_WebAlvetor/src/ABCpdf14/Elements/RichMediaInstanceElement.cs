using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	///<summary>
	///The <em>RichMediaInstanceElement</em> class provides access to the <em>instance</em> RichMedia object.
	/// 
	///Requires PDF 1.7
	///</summary>
	public class RichMediaInstanceElement : Element
	{
		#region Standard

		///<summary>
		///Create empty instance of <em>RichMediaInstanceElement</em> class. The element needs to be added to an existing PDF indirect object as STM, and a new indirect object created for it.
		///</summary>
		public RichMediaInstanceElement()
		{
			// Unlike the sibling RichMedia elements, an instance defaults to being stored as its
			// own indirect object; the options constructor can still override this.
			Indirect = true;
		}

		///<summary>
		///Create instance of <em>RichMediaInstanceElement</em> class from a given atom and PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaInstanceElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
		{
			// Construction fails loudly rather than leaving an element bound to something that is
			// not a dictionary.
			if (!Assign(atom, host)) throw new ArgumentException(AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C);
		}

		///<summary>
		///Create instance of <em>RichMediaInstanceElement</em> class from an existing PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaInstanceElement(Objects.IndirectObject obj)
		: this()
		{
			if (!Assign(obj)) throw new ArgumentException(AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1);
		}

		///<summary>
		///Create a new instance of <em>RichMediaInstanceElement</em> class as a member of an parent element's SubType.
		///</summary>
		public RichMediaInstanceElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			// Default leaves the Indirect value chosen by the parameterless constructor, which
			// here is true.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// Only a dictionary atom is accepted; any other atom type makes Assign return false
			// even if the base assignment succeeded.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		public override object Clone()
		{
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<RichMediaInstanceElement>(this, Indirect);
		}
		#endregion

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype and Asset are listed as required, so validation can flag their absence.
			entries.AddRange(new string[] {
				AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D,
				AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1
			});
		}
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero version from the base class takes precedence over the per-entry table
			// below.
			if (version != 0) return version;
			switch (entry)
			{
				case AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1:
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}	
		public override void Validate(Validation validation)
		{
			try
			{
				// Start returning false ends validation early; the finally block still calls
				// Finish, so Start and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set after base validation so nested checks such as the Asset indirect-object
				// report can use it; cleared in finally.
				ValidationContext = validation;

				//
				// Type
				//
				validation.Start(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9);
				string entryType = EntryType;
				// An absent Type is accepted; only a present but different name is reported.
				if (entryType != am.bkj(1513012599) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				//
				// Subtype
				//
				validation.Start(AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D);
				string entrySubtype = EntrySubtype;
				// A missing Subtype is reported, and the next check skips null so it is not
				// reported twice.
				if (entrySubtype == null) validation.ReportMissingRequiredEntry();
				if (entrySubtype != am.bkj(1512998092) && entrySubtype != am.bkj(1513021202) && entrySubtype != am.bkj(1512993207) && entrySubtype != am.bkj(1513020654) && entrySubtype != null)
					validation.ReportIncorrectEntryValue(entrySubtype);

				//
				// Params
				//
				validation.Start(AuxCode.Local.LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2);
				RichMediaParamsElement entryParams = EntryParams;
				if (entryParams != null) entryParams.Validate(validation);

				//
				// Asset
				//
				validation.Start(AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1);
				FileSpecificationElement entryAsset = EntryAsset;
				if (entryAsset == null) validation.ReportMissingRequiredEntry();
				if (entryAsset != null)
				{
					// The asset file specification is expected to be an indirect object; a direct
					// one is reported but still validated.
					if (entryAsset.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryAsset.Validate(validation);
				}

			}
			catch (Exception ex)
			{
				// Any exception is reported against this element instead of stopping validation of
				// the wider document.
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
		///(String: /RichMediaInstance, Required, PDF1.7)
		///</summary>
		public string EntryType
		{
			get { return GetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9); }
			set { SetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9, value); }
		}

		///<summary>
		///The /Subtype entry
		///(String: P3D, Sound, Video or Viewer3D, Required, PDF1.7)
		///</summary>
		public string EntrySubtype
		{
			get { return GetName(AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D); }
			set { SetName(AuxCode.Local.LiteralEntrySubtypeD47701C68F234A8E86C7FA174DFF967D, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaParamsElement mEntryParams;
		///<summary>
		///The /Params entry (RichMediaParams, Optional, PDF1.7)
		///</summary>
		public RichMediaParamsElement EntryParams
		{
			get
			{
				// The Params element is read once and cached; ClearCache must be called if the
				// underlying dictionary changes.
				if (mEntryParams == null) mEntryParams = GetElement<RichMediaParamsElement>(AuxCode.Local.LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2, false, null);
				return mEntryParams;
			}
			set { mEntryParams = SetElement<RichMediaParamsElement>(AuxCode.Local.LiteralEntryParams645EB609BD8A47C9A3659C4FA3CC3FD2, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryAsset;
		///<summary>
		///The /Asset entry (FileSpecification, Required, PDF1.7)
		///</summary>
		public FileSpecificationElement EntryAsset
		{
			get
			{
				// Asset is read as indirect through the file specification factory, matching the
				// indirect-object check in Validate.
				if (mEntryAsset == null) mEntryAsset = GetElement<FileSpecificationElement>(AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1, true, ElementFactories.FileSpecificationFactory);
				return mEntryAsset;
			}
			set { mEntryAsset = SetElement<FileSpecificationElement>(AuxCode.Local.LiteralEntryAssetD9D45D6C9B9C41C191CEB94DBE1F63C1, true, ElementFactories.FileSpecificationFactory, value); }
		}
	
		/// <summary>
		/// Drops cached child elements so the next access re-reads them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryParams = null;
			mEntryAsset = null;
		}
	}
}
