using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	///<summary>
	/// Element corresponding to the dictionary object RichMediaPresentation.
	///</summary>
	///<remarks>
	///0 related warning(s).
	///<br/>
	///<br/>
	///This element uses the following entry elements where they are available:
	/// - <see cref="EntryWindow">Window</see>
	/// - <see cref="EntryType">Type</see>
	/// - <see cref="EntryStyle">Style</see>
	/// - <see cref="EntryTransparent">Transparent</see>
	/// - <see cref="EntryNavigationPane">NavigationPane</see>
	/// - <see cref="EntryToolbar">Toolbar</see>
	/// - <see cref="EntryPassContextClick">PassContextClick</see>
	///</remarks>
	public class RichMediaPresentationElement: Element
	{
		/// <summary>
		/// Cached Window wrapper, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaWindowElement mEntryWindow = null;

		///<summary>
		/// Create a new RichMediaPresentationElement.
		///</summary>
		public RichMediaPresentationElement()
		{
		}

		///<summary>
		/// Create an RichMediaPresentationElement from an atom and a document.  Normally, only the
		/// library itself will need to call this constructor.
		///</summary>
		///<param name="atom">The atom to create the RichMediaPresentationElement from.</param>
		///<param name="host">The document in which to create the RichMediaPresentationElement.</param>
		public RichMediaPresentationElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Create an RichMediaPresentationElement from an indirect object. This element will represent
		/// the object indicated, regardless of the dictionary type. Normally, only the library itself
		/// will need to call this constructor.
		///</summary>
		///<param name="obj">The indirect object to create the RichMediaPresentationElement from.</param>
		public RichMediaPresentationElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Creates a related RichMediaPresentationElement.
		///</summary>
		///<param name="relation">The previous RichMediaPresentationElement.</param>
		///<param name="options">State of the RichMediaPresentationElement (indirect or direct), generally
		///<see cref="CreationOptions.Default">Default</see>.</param>
		public RichMediaPresentationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}


		#region Overridden Methods

		///<summary>
		/// Assign the RichMediaPresentationElement to an atom.  Normally, only the library itself will
		/// need to call this method.
		///</summary>
		///<param name="atom">The atom to assign the RichMediaPresentationElement to, or null to assign
		///it to nothing.</param>
		///<param name="host">The indirect object context of the element (compulsory when atom not
		///null).</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		///<summary>
		/// Shallow clone the RichMediaPresentationElement, ensuring compatibility with indirect and
		/// direct.
		///</summary>
		public override object Clone()
		{
			return Clone<RichMediaPresentationElement>(this, Indirect);
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion res = base.GetEntryVersion(entry);
			if (res != PDFVersion.None)
				return res;

			switch (entry)
			{
				case Text.Type:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Style:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Window:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Transparent:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.NavigationPane:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Toolbar:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.PassContextClick:
					res = PDFVersion.PDF17Extension3;
					break;
			}

			return res;
		}

		///<summary>
		/// Validate the RichMediaPresentationElement.
		/// The Validation parameter is a <see cref="Validation">Validation</see> object in which to
		/// collect any exceptions and warnings.
		///</summary>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);

					ValidationContext = validation;

					// Type
					validation.Start(Text.Type);
					string str1 = EntryType;
					if (str1 != Text.RichMediaPresentation && str1 != null)
						validation.ReportIncorrectEntryValue(str1);

					// Style
					validation.Start(Text.Style);
					string str2 = EntryStyle;
					// Style, when present, must be Embedded or Windowed.
					if (str2 != Text.Embedded && str2 != Text.Windowed && str2 != null)
						validation.ReportIncorrectEntryValue(str2);

					// Window
					validation.Start(Text.Window);
					// Window is optional and is validated only when present.
					RichMediaWindowElement ele3 = EntryWindow;
					if (ele3 != null)
					{
						ele3.Validate(validation);
					}

					// Transparent
					validation.Start(Text.Transparent);
					// The flag getters are read only so that a failure to read them reaches the
					// catch below; a nullable with no value formats as an empty string instead of
					// throwing.
					EntryTransparent.ToString();

					// NavigationPane
					validation.Start(Text.NavigationPane);
					EntryNavigationPane.ToString();

					// Toolbar
					validation.Start(Text.Toolbar);
					EntryToolbar.ToString();

					// PassContextClick
					validation.Start(Text.PassContextClick);
					EntryPassContextClick.ToString();
				}
			}
			catch (Exception excp)
			{
				validation.ReportException(this, excp);
			}
			finally
			{
				// The context is cleared even when validation throws, so later calls do not report
				// into a stale validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion

		#region Entry Properties

		///<summary>
		/// Entry Type.
		///</summary>
		public string EntryType
		{
			set
			{
				SetName(Text.Type, value);
			}
			get
			{
				return GetName(Text.Type);
			}
		}

		///<summary>
		/// Entry Style.
		///</summary>
		public string EntryStyle
		{
			set
			{
				SetName(Text.Style, value);
			}
			get
			{
				return GetName(Text.Style);
			}
		}

		///<summary>
		/// Entry Window.
		///</summary>
		public RichMediaWindowElement EntryWindow
		{
			set
			{
				// Window is stored as a direct entry without a factory.
				mEntryWindow = SetElement(Text.Window, false, null, value);
			}
			get
			{
				if (mEntryWindow == null)
				{
					mEntryWindow = GetElement<RichMediaWindowElement>(Text.Window, false, null);
				}
				return mEntryWindow;
			}
		}

		///<summary>
		/// Entry Transparent.
		///</summary>
		public bool? EntryTransparent
		{
			set
			{
				// Setting null through SetBool is the way to clear these optional flags.
				SetBool(Text.Transparent, value);
			}
			get
			{
				return GetBool(Text.Transparent);
			}
		}

		///<summary>
		/// Entry NavigationPane.
		///</summary>
		public bool? EntryNavigationPane
		{
			set
			{
				SetBool(Text.NavigationPane, value);
			}
			get
			{
				return GetBool(Text.NavigationPane);
			}
		}

		///<summary>
		/// Entry Toolbar.
		///</summary>
		public bool? EntryToolbar
		{
			set
			{
				SetBool(Text.Toolbar, value);
			}
			get
			{
				return GetBool(Text.Toolbar);
			}
		}

		///<summary>
		/// Entry PassContextClick.
		///</summary>
		public bool? EntryPassContextClick
		{
			set
			{
				SetBool(Text.PassContextClick, value);
			}
			get
			{
				return GetBool(Text.PassContextClick);
			}
		}

		#endregion

		#region Cache Management

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryWindow = null;
		}

		#endregion

	}
}
