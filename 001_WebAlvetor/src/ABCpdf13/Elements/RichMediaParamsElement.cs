using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{

	///<summary>
	/// Element corresponding to the dictionary object RichMediaParams.
	///</summary>
	///<remarks>
	///0 related warning(s).
	///<br/>
	///<br/>
	///This element uses the following entry elements where they are available:
	/// - <see cref="EntryFlashVars">FlashVars</see>
	/// - <see cref="EntryCuePoints">CuePoints</see>
	/// - <see cref="EntrySettings">Settings</see>
	/// - <see cref="EntryType">Type</see>
	/// - <see cref="EntryBinding">Binding</see>
	/// - <see cref="EntryBindingMaterialName">BindingMaterialName</see>
	///</remarks>
	public class RichMediaParamsElement: Element
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFlashVars = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CuePointElement> mEntryCuePoints = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySettings = null;

		///<summary>
		/// Create a new RichMediaParamsElement.
		///</summary>
		public RichMediaParamsElement()
		{
		}

		///<summary>
		/// Create an RichMediaParamsElement from an atom and a document.  Normally, only the library
		/// itself will need to call this constructor.
		///</summary>
		///<param name="atom">The atom to create the RichMediaParamsElement from.</param>
		///<param name="host">The document in which to create the RichMediaParamsElement.</param>
		public RichMediaParamsElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Create an RichMediaParamsElement from an indirect object. This element will represent the
		/// object indicated, regardless of the dictionary type. Normally, only the library itself will
		/// need to call this constructor.
		///</summary>
		///<param name="obj">The indirect object to create the RichMediaParamsElement from.</param>
		public RichMediaParamsElement(IndirectObject obj): this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Text._0Parameter1AtomCannotBeAssignedToElement2_3E4);
			}

		}

		///<summary>
		/// Creates a related RichMediaParamsElement.
		///</summary>
		///<param name="relation">The previous RichMediaParamsElement.</param>
		///<param name="options">State of the RichMediaParamsElement (indirect or direct), generally
		///<see cref="CreationOptions.Default">Default</see>.</param>
		public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;

			Create(relation.Host);
		}


		#region Overridden Methods

		///<summary>
		/// Assign the RichMediaParamsElement to an atom.  Normally, only the library itself will need to
		/// call this method.
		///</summary>
		///<param name="atom">The atom to assign the RichMediaParamsElement to, or null to assign it to
		///nothing.</param>
		///<param name="host">The indirect object context of the element (compulsory when atom not
		///null).</param>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf13.Atoms.DictAtom;
		}

		///<summary>
		/// Shallow clone the RichMediaParamsElement, ensuring compatibility with indirect and direct.
		///</summary>
		public override object Clone()
		{
			return Clone<RichMediaParamsElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Type is reported as a required entry, on top of those of the base class.
			entries.AddRange(new string[] { Text.Type });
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
				case Text.FlashVars:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Binding:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.BindingMaterialName:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.CuePoints:
					res = PDFVersion.PDF17Extension3;
					break;
				case Text.Settings:
					res = PDFVersion.PDF17Extension3;
					break;
			}

			return res;
		}

		///<summary>
		/// Validate the RichMediaParamsElement.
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
					// Type may be absent; only a wrong name is reported.
					if (str1 != Text.RichMediaParams && str1 != null)
						validation.ReportIncorrectEntryValue(str1);

					// FlashVars
					validation.Start(Text.FlashVars);
					Element ele2 = EntryFlashVars;
					// FlashVars may be a string or a stream; the string text is read but not
					// checked further.
					if (ele2 != null && ele2.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)
					{
						string s2 = ((StringAtom)ele2.Atom).Text;
					}
					if (ele2 != null && ele2 != null)
						ele2.Validate(validation);

					// Binding
					validation.Start(Text.Binding);
					string str3 = EntryBinding;
					// Binding is optional; a present value must be one of the four listed names.
					if (str3 != Text.Application && str3 != Text.Background && str3 != Text.Foreground && str3 != Text.Drawer && str3 != null)
						validation.ReportIncorrectEntryValue(str3);

					// BindingMaterialName
					validation.Start(Text.BindingMaterialName);
					string str4 = EntryBindingMaterialName;

					// CuePoints
					validation.Start(Text.CuePoints);
					ArrayElement<CuePointElement> arr5 = EntryCuePoints;
					if (arr5 != null)
					{
						try
						{
							// The cue point array shares this element's validation context only
							// for the loop and is reset in finally.
							mEntryCuePoints.ValidationContext = ValidationContext;
							int num5 = arr5.Count;
							for (int i2 = 0; i2 < num5; i2++)
							{
								// Null items in the cue point array are skipped rather than
								// reported.
								CuePointElement ele5 = arr5[i2];
								if (ele5 != null)
								{
									ele5.Validate(validation);
								}
							}
						}
						finally
						{
							mEntryCuePoints.ValidationContext = null;
						}
					}

					// Settings
					validation.Start(Text.Settings);
					Element ele6 = EntrySettings;
					if (ele6 != null && ele6.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)
					{
						string s6 = ((StringAtom)ele6.Atom).Text;
					}
					if (ele6 != null && ele6 != null)
						ele6.Validate(validation);
				}
			}
			catch (Exception excp)
			{
				validation.ReportException(this, excp);
			}
			finally
			{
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
		/// Entry FlashVars.
		///</summary>
		public Element EntryFlashVars
		{
			set
			{
				// A string value is stored directly; any other non-null value is stored as an
				// indirect object.
				if (value != null && value.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)
					mEntryFlashVars = SetElement(Text.FlashVars, false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntryFlashVars = SetElement(Text.FlashVars, true, null, value as StreamElement);
				else if (value != null)
					mEntryFlashVars = SetElement(Text.FlashVars, true, ElementFactories.AutodetectFactory, value);
				else
					mEntryFlashVars = SetElement<StringElement>(Text.FlashVars, false, null, null);
			}
			get
			{
				if (mEntryFlashVars == null)
				{
					// The raw atom is kept so that a string wrapper refers to the entry as stored,
					// while the resolved atom decides its type.
					Atom raw = DictAtom[Text.FlashVars];
					Atom atm = Host.Resolve(raw);
					if (atm != null)
					{
						if (atm is WebAlvetor.ABCpdf13.Atoms.StringAtom)
							mEntryFlashVars = new Element(raw, Host);
						else
							mEntryFlashVars = (StreamElement)GetElement<StreamElement>(Text.FlashVars, true, null);

					}
				}

				return mEntryFlashVars;
			}
		}

		///<summary>
		/// Entry Binding.
		///</summary>
		public string EntryBinding
		{
			set
			{
				SetName(Text.Binding, value);
			}
			get
			{
				return GetName(Text.Binding);
			}
		}

		///<summary>
		/// Entry BindingMaterialName.
		///</summary>
		public string EntryBindingMaterialName
		{
			set
			{
				SetString(Text.BindingMaterialName, value);
			}
			get
			{
				return GetString(Text.BindingMaterialName);
			}
		}

		///<summary>
		/// Entry CuePoints.
		///</summary>
		public ArrayElement<CuePointElement> EntryCuePoints
		{
			set
			{
				mEntryCuePoints = SetArrayElement(Text.CuePoints, false, false, false, null, value);
			}
			get
			{
				if (mEntryCuePoints == null)
				{
					mEntryCuePoints = GetArrayElement<CuePointElement>(Text.CuePoints, false, false, false, null);
				}
				return mEntryCuePoints;
			}
		}

		///<summary>
		/// Entry Settings.
		///</summary>
		public Element EntrySettings
		{
			set
			{
				// Settings follows the same string-or-stream rules as FlashVars.
				if (value != null && value.Atom is WebAlvetor.ABCpdf13.Atoms.StringAtom)
					mEntrySettings = SetElement(Text.Settings, false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement)
					mEntrySettings = SetElement(Text.Settings, true, null, value as StreamElement);
				else if (value != null)
					mEntrySettings = SetElement(Text.Settings, true, ElementFactories.AutodetectFactory, value);
				else
					mEntrySettings = SetElement<StringElement>(Text.Settings, false, null, null);
			}
			get
			{
				if (mEntrySettings == null)
				{
					// The raw atom may be an indirect reference; resolving it first lets a
					// referenced string still be recognised.
					Atom raw = DictAtom[Text.Settings];
					Atom atm = Host.Resolve(raw);
					if (atm != null)
					{
						if (atm is WebAlvetor.ABCpdf13.Atoms.StringAtom)
							mEntrySettings = new Element(raw, Host);
						else
							mEntrySettings = (StreamElement)GetElement<StreamElement>(Text.Settings, true, null);

					}
				}

				return mEntrySettings;
			}
		}

		#endregion

		#region Cache Management

		public override void ClearCache()
		{
			base.ClearCache();
			mEntryFlashVars = null;
			mEntryCuePoints = null;
			mEntrySettings = null;
		}

		#endregion

		#region Factory

		private static class FactoryStore
		{
			public static Element.Factory Default = null;
		}

		#endregion

	}
}
