using System;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	///<summary>
	///The <em>RichMediaSettingsElement</em> class provides access to the <em>settings</em> RichMedia object.
	/// 
	///Requires PDF 1.7
	///</summary>
	public class RichMediaSettingsElement : Element
	{
		#region Standard

		///<summary>
		///Create empty instance of <em>RichMediaSettingsElement</em> class. The element needs to be added to an existing PDF indirect object as STM, and a new indirect object created for it.
		///</summary>
		public RichMediaSettingsElement()
		{
		}

		///<summary>
		///Create instance of <em>RichMediaSettingsElement</em> class from a given atom and PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaSettingsElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C);
		}

		///<summary>
		///Create instance of <em>RichMediaSettingsElement</em> class from an existing PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaSettingsElement(Objects.IndirectObject obj)
		: this()
		{
			if (!Assign(obj)) throw new ArgumentException(AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1);
		}

		///<summary>
		///Create a new instance of <em>RichMediaSettingsElement</em> class as a member of an parent element's SubType.
		///</summary>
		public RichMediaSettingsElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<RichMediaSettingsElement>(this, Indirect);
		}
		#endregion
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A nonzero base version overrides the table below.
			if (version != 0) return version;
			switch (entry)
			{
				case AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B:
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
				if (entryType != am.bkj(1513012615) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				//
				// Activation
				//
				validation.Start(AuxCode.Local.LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA);
				RichMediaActivationElement entryActivation = EntryActivation;
				// Activation and Deactivation are optional, so only present ones are validated.
				if (entryActivation != null) entryActivation.Validate(validation);

				//
				// Deactivation
				//
				validation.Start(AuxCode.Local.LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B);
				RichMediaDeactivationElement entryDeactivation = EntryDeactivation;
				if (entryDeactivation != null) entryDeactivation.Validate(validation);

			}
			catch (Exception ex)
			{
				// Failures while reading children are reported and do not stop document
				// validation.
				validation.ReportException(this, ex);
			}
			finally
			{
				// Runs even after an early return from Start, keeping Start and Finish paired.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		///<summary>
		///The /Type entry
		///(String: /RichMediaSettings, Required, PDF1.7)
		///</summary>
		public string EntryType
		{
			get { return GetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9); }
			set { SetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaActivationElement mEntryActivation;
		///<summary>
		///The /Activation entry (RichMediaActivation, Optional, PDF1.7)
		///</summary>
		public RichMediaActivationElement EntryActivation
		{
			get
			{
				// The Activation element is read once and cached until ClearCache is called.
				if (mEntryActivation == null) mEntryActivation = GetElement<RichMediaActivationElement>(AuxCode.Local.LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA, false, null);
				return mEntryActivation;
			}
			set { mEntryActivation = SetElement<RichMediaActivationElement>(AuxCode.Local.LiteralEntryActivationDBB89BDB942DE801DA2BE3DAFFCCF9BA, false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDeactivationElement mEntryDeactivation;
		///<summary>
		///The /Deactivation entry (RichMediaDeactivation, Optional, PDF1.7)
		///</summary>
		public RichMediaDeactivationElement EntryDeactivation
		{
			get
			{
				// The Deactivation element is read and cached the same way as Activation.
				if (mEntryDeactivation == null) mEntryDeactivation = GetElement<RichMediaDeactivationElement>(AuxCode.Local.LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B, false, null);
				return mEntryDeactivation;
			}
			set { mEntryDeactivation = SetElement<RichMediaDeactivationElement>(AuxCode.Local.LiteralEntryDeactivation7AB3F71E182C47BD8132F8D45DBF571B, false, null, value); }
		}
	
		/// <summary>
		/// Clears both cached children so later reads reflect the current dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryActivation = null;
			mEntryDeactivation = null;
		}
	}
}
