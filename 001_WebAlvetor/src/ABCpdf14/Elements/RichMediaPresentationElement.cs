using System;
using System.Diagnostics;
using System.Linq;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	///<summary>
	///The <em>RichMediaPresentationElement</em> class provides access to the <em>presentation</em> RichMedia object.
	/// 
	///Requires PDF 1.7
	///</summary>
	public class RichMediaPresentationElement : Element
	{
		#region Standard

		///<summary>
		///Create empty instance of <em>RichMediaPresentationElement</em> class. The element needs to be added to an existing PDF indirect object as STM, and a new indirect object created for it.
		///</summary>
		public RichMediaPresentationElement()
		{
		}

		///<summary>
		///Create instance of <em>RichMediaPresentationElement</em> class from a given atom and PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaPresentationElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C);
		}

		///<summary>
		///Create instance of <em>RichMediaPresentationElement</em> class from an existing PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaPresentationElement(Objects.IndirectObject obj)
		: this()
		{
			if (!Assign(obj)) throw new ArgumentException(AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1);
		}

		///<summary>
		///Create a new instance of <em>RichMediaPresentationElement</em> class as a member of an parent element's SubType.
		///</summary>
		public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			// Default keeps the parameterless choice of Indirect, which this class leaves unset.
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
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<RichMediaPresentationElement>(this, Indirect);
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
				case AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76:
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
				if (entryType != am.bkj(1513009726) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				//
				// Style
				//
				validation.Start(AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574);
				string entryStyle = EntryStyle;
				// Style must be Embedded or Windowed when present.
				if (entryStyle != am.bkj(1512998892) && entryStyle != am.bkj(1512998911) && entryStyle != null)
					validation.ReportIncorrectEntryValue(entryStyle);

				//
				// Window
				//
				validation.Start(AuxCode.Local.LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215);
				RichMediaWindowElement entryWindow = EntryWindow;
				// The Window child is validated only when present, since the entry is optional.
				if (entryWindow != null) entryWindow.Validate(validation);

				//
				// Transparent
				//
				validation.Start(AuxCode.Local.LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4);
				// The boolean entries are only read, so a value that cannot be read as a boolean
				// shows up as an exception caught below.
				bool? entryTransparent = EntryTransparent;

				//
				// NavigationPane
				//
				validation.Start(AuxCode.Local.LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71);
				bool? entryNavigationPane = EntryNavigationPane;

				//
				// Toolbar
				//
				validation.Start(AuxCode.Local.LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659);
				bool? entryToolbar = EntryToolbar;

				//
				// PassContextClick
				//
				validation.Start(AuxCode.Local.LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76);
				bool? entryPassContextClick = EntryPassContextClick;

			}
			catch (Exception ex)
			{
				// Exceptions raised while reading entries are reported here and validation of the
				// document continues.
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
		///(String: /RichMediaPresentation, Required, PDF1.7)
		///</summary>
		public string EntryType
		{
			get { return GetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9); }
			set { SetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9, value); }
		}

		///<summary>
		///The /Style entry
		///(String: Embedded or Windowed, Optional, PDF1.7)
		///</summary>
		public string EntryStyle
		{
			get { return GetName(AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574); }
			set { SetName(AuxCode.Local.LiteralEntryStyle6832C364D5FC488C9E8C11B2DE227574, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow;
		///<summary>
		///The /Window entry (RichMediaWindow, Optional, PDF1.7)
		///</summary>
		public RichMediaWindowElement EntryWindow
		{
			get
			{
				// The Window element is read direct and cached until ClearCache.
				if (mEntryWindow == null) mEntryWindow = GetElement<RichMediaWindowElement>(AuxCode.Local.LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215, false, null);
				return mEntryWindow;
			}
			// Assigning null clears both the entry and the cache field through SetElement.
			set { mEntryWindow = SetElement<RichMediaWindowElement>(AuxCode.Local.LiteralEntryWindow7B76F4A8C67C49A8BEA34C7DBA599215, false, null, value); }
		}

		///<summary>
		///The /Transparent entry
		///(Boolean, Optional, PDF1.7)
		///</summary>
		public bool? EntryTransparent
		{
			// Null means the entry is absent, not false.
			get { return GetBool(AuxCode.Local.LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4); }
			set { SetBool(AuxCode.Local.LiteralEntryTransparent607AFFF0A22A49C293EC0CFEEB07B7A4, value); }
		}

		///<summary>
		///The /NavigationPane entry
		///(Boolean, Optional, PDF1.7)
		///</summary>
		public bool? EntryNavigationPane
		{
			get { return GetBool(AuxCode.Local.LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71); }
			set { SetBool(AuxCode.Local.LiteralEntryNavigationPane6872409616374E45B488E62D741CBB71, value); }
		}

		///<summary>
		///The /Toolbar entry
		///(Boolean, Optional, PDF1.7)
		///</summary>
		public bool? EntryToolbar
		{
			get { return GetBool(AuxCode.Local.LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659); }
			set { SetBool(AuxCode.Local.LiteralEntryToolbar5190430A14BA4F9486A54A59C8257659, value); }
		}

		///<summary>
		///The /PassContextClick entry
		///(Boolean, Optional, PDF1.7)
		///</summary>
		public bool? EntryPassContextClick
		{
			get { return GetBool(AuxCode.Local.LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76); }
			set { SetBool(AuxCode.Local.LiteralEntryPassContextClick82FA0CFE751E4BA488BB6AAAB70B6A76, value); }
		}
	
		/// <summary>
		/// Only Window is cached; the boolean entries are read fresh each time.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryWindow = null;
		}
	}
}
