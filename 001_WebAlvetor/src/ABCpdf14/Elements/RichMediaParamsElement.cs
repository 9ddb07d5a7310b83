/*
 * Wraps a rich-media parameters dictionary, giving typed get and set access to its entries and
 * checking them during validation. Name and string entries are read and written through
 * GetName/SetName and GetString/SetString on every access. FlashVars, CuePoints and Settings are
 * resolved once and kept in protected fields until ClearCache drops them. FlashVars and Settings
 * may hold a string or a stream, so their accessors choose the wrapper type from the resolved
 * atom, and Validate visits the entries in a fixed order, handing nested elements the same
 * Validation object.
 */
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
	///The <em>RichMediaParamsElement</em> class provides access to the <em>params</em> RichMedia object.
	/// 
	///Requires PDF 1.7
	///</summary>
	public class RichMediaParamsElement : Element
	{
		#region Standard

		///<summary>
		///Create empty instance of <em>RichMediaParamsElement</em> class. The element needs to be added to an existing PDF indirect object as STM, and a new indirect object created for it.
		///</summary>
		public RichMediaParamsElement()
		{
		}

		///<summary>
		///Create instance of <em>RichMediaParamsElement</em> class from a given atom and PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaParamsElement(Atoms.Atom atom, Objects.IndirectObject host)
		: this()
		{
			// Assign returns false when the base assignment fails or the atom is not a dictionary,
			// and construction then aborts with an ArgumentException.
			if (!Assign(atom, host)) throw new ArgumentException(AuxCode.Local.UnableToCreateC45D50721F134E87A683150ADF2C1D8C);
		}

		///<summary>
		///Create instance of <em>RichMediaParamsElement</em> class from an existing PDF indirect object. Intended for internal use only.
		///</summary>
		public RichMediaParamsElement(Objects.IndirectObject obj)
		: this()
		{
			// Same failure rule as the atom constructor, but starting from an indirect object and
			// using the other message key.
			if (!Assign(obj)) throw new ArgumentException(AuxCode.Local.UnableToCreate88DD3972AFCD48BF8470E648ADC147D1);
		}

		///<summary>
		///Create a new instance of <em>RichMediaParamsElement</em> class as a member of an parent element's SubType.
		///</summary>
		public RichMediaParamsElement(Element relation, CreationOptions options = CreationOptions.Default)
		: this()
		{
			// Only the explicit Indirect and Direct options change the flag; Default keeps the
			// base class value. Create builds the object in the parent's host, so relation must
			// not be null.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override bool Assign(WebAlvetor.ABCpdf14.Atoms.Atom atom, WebAlvetor.ABCpdf14.Objects.IndirectObject host)
		{
			// The type test runs after base.Assign, so Atom is the newly assigned value; any atom
			// that is not a DictAtom makes assignment fail even when the base accepts it.
			return base.Assign(atom, host) && Atom is WebAlvetor.ABCpdf14.Atoms.DictAtom;
		}

		public override object Clone()
		{
			// Passing the current Indirect flag keeps the copy in the same direct or indirect
			// form.
			return WebAlvetor.ABCpdf14.Elements.Element.Clone<RichMediaParamsElement>(this, Indirect);
		}
		#endregion

		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are added first and this class appends its own to the same list.
			base.GetRequiredEntries(entries);
			// Type is the entry listed as required here.
			entries.AddRange(new string[] {
				AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9
			});
		}
	
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A non-zero base version wins. Otherwise the switch decides: FlashVars, for example,
			// gives PDF17Extension3, and an entry not listed stays zero.
			if (version != 0) return version;
			switch (entry)
			{
				case AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12:
					version = PDFVersion.PDF17Extension3;
					break;
				case AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D:
					version = PDFVersion.PDF17Extension3;
					break;
			}
			return version;
		}	
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns early, but the finally block still runs, so Finish is
				// called and ValidationContext is cleared.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// The context is set after base.Validate, so the base checks run without it.
				ValidationContext = validation;

				//
				// Type
				//
				validation.Start(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9);
				string entryType = EntryType;
				// A missing Type passes; only a present name that differs from the expected one is
				// reported.
				if (entryType != am.bkj(1513009820) && entryType != null)
					validation.ReportIncorrectEntryValue(entryType);

				//
				// FlashVars
				//
				validation.Start(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6);
				Element entryFlashVars = EntryFlashVars;
				if (entryFlashVars != null && entryFlashVars.Atom is StringAtom)
				{
					string entryFlashVarsStr = ((StringAtom)entryFlashVars.Atom).Text;
				}
 				// Whether the value is a string or a stream, the wrapper element validates itself.
 				if (entryFlashVars != null) entryFlashVars.Validate(validation);

				//
				// Binding
				//
				validation.Start(AuxCode.Local.LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF);
				string entryBinding = EntryBinding;
				// Binding is optional, so null passes; any other value must equal one of the four
				// accepted names.
				if (entryBinding != am.bkj(1512991603) && entryBinding != am.bkj(1513020481) && entryBinding != am.bkj(1512992560) && entryBinding != am.bkj(1513020502) && entryBinding != null)
					validation.ReportIncorrectEntryValue(entryBinding);

				//
				// BindingMaterialName
				//
				validation.Start(AuxCode.Local.LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68);
				string entryBindingMaterialName = EntryBindingMaterialName;

				//
				// CuePoints
				//
				validation.Start(AuxCode.Local.LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12);
				ArrayElement<CuePointElement> entryCuePoints = EntryCuePoints;
				if (entryCuePoints != null)
				{
					int entryCuePoints_c = entryCuePoints.Count;
					try
					{
						// mEntryCuePoints is the object the EntryCuePoints getter just cached, so
						// array-level reports get this element's context while the items are
						// checked.
						mEntryCuePoints.ValidationContext = ValidationContext;
						for (int entryCuePoints_i = 0; entryCuePoints_i < entryCuePoints_c; entryCuePoints_i++)
						{
							// The count is read once before the loop; null items are skipped, not
							// reported.
							CuePointElement entryCuePoints_item = entryCuePoints[entryCuePoints_i];
							if (entryCuePoints_item != null) entryCuePoints_item.Validate(validation);
						}
					}
					finally
					{
						// Clearing in finally keeps the array from holding a stale context if an
						// item throws.
						mEntryCuePoints.ValidationContext = null;
					}
				}

				//
				// Settings
				//
				validation.Start(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D);
				Element entrySettings = EntrySettings;
				if (entrySettings != null && entrySettings.Atom is StringAtom)
				{
					string entrySettingsStr = ((StringAtom)entrySettings.Atom).Text;
				}
 				if (entrySettings != null) entrySettings.Validate(validation);

			}
			catch (Exception ex)
			{
				// Any exception is recorded against this element instead of propagating to the
				// caller.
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
		///(String: /RichMediaParams, Required, PDF1.7)
		///</summary>
		public string EntryType
		{
			get { return GetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9); }
			set { SetName(AuxCode.Local.LiteralEntryTypeA58C3D6225DA44DC9566C06EA42A1EF9, value); }
		}
		///<summary>
		///The /FlashVars entry
		///(Either String or Stream, Optional, PDF1.7)
		///</summary>
		public Element EntryFlashVars
		{
			get
			{
				if (mEntryFlashVars == null)
				{
					Atom res = DictAtom[AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6];
					// The raw entry may be a reference; Resolve yields the object it points to,
					// and an absent entry resolves to null.
					Atom resH = Host.Resolve(res);
					if (resH != null)
					{
						// For a string, the unresolved atom is wrapped in a plain Element;
						// anything else is requested as a StreamElement. A null result leaves the
						// cache empty, so the next call reads the dictionary again.
						if (resH is StringAtom) mEntryFlashVars = new Element(res, Host); else mEntryFlashVars = GetElement<StreamElement>(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6, true, null);
					}
				}
				return mEntryFlashVars;
			}
			set
			{
				// Four cases in order: an element whose atom is a string is stored with the flag
				// false; a StreamElement with the flag true and no factory; any other element with
				// the flag true and the autodetect factory; null goes to SetElement with no
				// factory. The cache takes whatever SetElement returns.
				if (value != null && value.Atom is StringAtom) mEntryFlashVars = SetElement<Element>(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6, false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement) mEntryFlashVars = SetElement<StreamElement>(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6, true, null, value as StreamElement);
				else if (value != null) mEntryFlashVars = SetElement<Element>(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6, true, ElementFactories.AutodetectFactory, value);
				else mEntryFlashVars = SetElement<Element>(AuxCode.Local.LiteralEntryFlashVars16EBF4D51B00A706BB2F78E572A1A7E6, false, null, null);
			}
		}
		/// <summary>
		/// Cache for EntryFlashVars; filled by its getter or setter and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryFlashVars;

		///<summary>
		///The /Binding entry
		///(String: Foreground, Material, Background, Window or None, Optional, PDF1.7)
		///</summary>
		public string EntryBinding
		{
			get { return GetName(AuxCode.Local.LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF); }
			set { SetName(AuxCode.Local.LiteralEntryBinding7A6F10FCCC844BE9985C8201CB2C6CAF, value); }
		}

		///<summary>
		///The /BindingMaterialName entry
		///(String, Optional, PDF1.7)
		///</summary>
		public string EntryBindingMaterialName
		{
			// Read with GetString, not GetName, so the value is stored as a string, unlike Type
			// and Binding.
			get { return GetString(AuxCode.Local.LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68); }
			set { SetString(AuxCode.Local.LiteralEntryBindingMaterialNameF7059E75AA4CFD2B10E6560FD3477A68, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<CuePointElement> mEntryCuePoints;
		///<summary>
		///The /CuePoints entry (Array of CuePoint, Optional, PDF1.7)
		///</summary>
		public ArrayElement<CuePointElement> EntryCuePoints
		{
			get
			{
				// All three flags are false and no factory is given; the array is cached once the
				// entry yields a non-null result.
				if (mEntryCuePoints == null) mEntryCuePoints = GetArrayElement<CuePointElement>(AuxCode.Local.LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12, false, false, false, null);
				return mEntryCuePoints;
			}
			// The setter's result replaces the cache, so a later get returns the stored array.
			set { mEntryCuePoints = SetArrayElement<CuePointElement>(AuxCode.Local.LiteralEntryCuePoints223F0D6C3AA1AF346B27EC3232C2EE12, false, false, false, null, value); }
		}

		///<summary>
		///The /Settings entry
		///(Either String or Stream, Optional, PDF1.0)
		///</summary>
		public Element EntrySettings
		{
			get
			{
				if (mEntrySettings == null)
				{
					Atom res = DictAtom[AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D];
					Atom resH = Host.Resolve(res);
					if (resH != null)
					{
						// Same string-or-stream choice as FlashVars: the unresolved atom is
						// wrapped for a string, otherwise a StreamElement is requested.
						if (resH is StringAtom) mEntrySettings = new Element(res, Host); else mEntrySettings = GetElement<StreamElement>(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D, true, null);
					}
				}
				return mEntrySettings;
			}
			set
			{
				// Same four-way dispatch as the FlashVars setter, writing the Settings entry
				// instead.
				if (value != null && value.Atom is StringAtom) mEntrySettings = SetElement<Element>(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D, false, ElementFactories.AutodetectFactory, value);
				else if (value is StreamElement) mEntrySettings = SetElement<StreamElement>(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D, true, null, value as StreamElement);
				else if (value != null) mEntrySettings = SetElement<Element>(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D, true, ElementFactories.AutodetectFactory, value);
				else mEntrySettings = SetElement<Element>(AuxCode.Local.LiteralEntrySettings545E82AF3A9F29B786CC1E18FFB53C1D, false, null, null);
			}
		}
		/// <summary>
		/// Cache for EntrySettings; filled by its getter or setter and reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySettings;
	
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers makes each getter read its entry from the dictionary
			// again; the name and string properties hold no cache, so there is nothing to clear
			// for them.
			mEntryFlashVars = null;
			mEntryCuePoints = null;
			mEntrySettings = null;
		}
	}
}
