/*
 * Extends the form XObject wrapper with four entries: a name PCM, an array of separation colour
 * names, an array of trap regions and a trap styles string. The two array entries are cached
 * wrappers built on first read, while the name and string entries are read from the dictionary
 * each time. Validate requires PCM and limits it to six names, validates each non-null trap
 * region, and reads the separation names without checking them. New instances default to indirect.
 */
#pragma warning disable 1591
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12;
using System.Collections.Generic;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class TrapNetworkAppearanceStreamElement : FormXObjectElement
	{
		#region Entries
		#region EntryPCM
		public string EntryPCM
		{
			get {return GetName(am.bkj(1513016211));}
			set {	SetName(am.bkj(1513016211),value); }
		}
		#endregion
		#region EntrySeparationColorNames
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntrySeparationColorNames;
		public IList<string> EntrySeparationColorNames
		{
			get
			{
				if (mEntrySeparationColorNames == null)
					mEntrySeparationColorNames = GetAtomicArrayElement<string>(am.bkj(1513016169), false, AtomicTypes.Names);
				return mEntrySeparationColorNames;
			}
			set
			{
				mEntrySeparationColorNames = SetAtomicArrayElement<string>(am.bkj(1513016169), AtomicTypes.Names, mEntrySeparationColorNames, value);
			}
		}
		#endregion
		#region EntryTrapRegions
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTrapRegions;
		public ArrayElement<Element> EntryTrapRegions
		{
			get
			{
				if (mEntryTrapRegions == null)
					mEntryTrapRegions = GetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryTrapRegions;
			}
			set
			{
				mEntryTrapRegions = SetArrayElement<Element>(am.bkj(1513016180), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
		#region EntryTrapStyles
		public string EntryTrapStyles
		{
			get {return GetString(am.bkj(1513016154));}
			set {	SetString(am.bkj(1513016154),value); }
		}
		#endregion
		#endregion

		#region Construction
		public TrapNetworkAppearanceStreamElement() : base()
		{
		// Set before any Assign or Create, so only CreationOptions.Direct makes a new instance
		// direct.
		Indirect = true;
		}

		public TrapNetworkAppearanceStreamElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public TrapNetworkAppearanceStreamElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public TrapNetworkAppearanceStreamElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}

		public override Object Clone()
		{
			return Element.Clone(this, Indirect);
		}
		#endregion
		#region Requirements
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Only PCM is added to the base form's required keys.
			entries.AddRange(new [] { am.bkj(1513016211) }
			);
		}
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != 0)
        return version;
			
			if (entry == am.bkj(1513016211))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513016169))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513016180))
				version = PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
			else if (entry == am.bkj(1513016154))
				version = PDFVersion.PDF10;
			return version;
    }

    public override void Validate(Validation validation)
    {
      try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				
				ValidationContext = validation;
				
				validation.Start(am.bkj(1513016211));
				{
					string PCM = EntryPCM;
					if (PCM == null)
						validation.ReportMissingRequiredEntry();
					// Six names are allowed; null was already reported as missing and is excluded
					// here to avoid a second report.
					if (PCM != am.bkj(1512979277)
						&& PCM != am.bkj(1512979282)
						&& PCM != am.bkj(1512979234)
						&& PCM != am.bkj(1513016107)
						&& PCM != am.bkj(1513016123)
						&& PCM != am.bkj(1512979336)
						&& PCM != null)
						validation.ReportIncorrectEntryValue(PCM);
				}
				validation.Start(am.bkj(1513016169));
				{
					IList<string> SeparationColorNames = EntrySeparationColorNames;
					if (SeparationColorNames != null)
					{
						int nSeparationColorNames = SeparationColorNames.Count;
						try
						{
							// The getter has just filled the field, so it is non-null whenever the
							// local is; the finally detaches the context even if reading fails.
							mEntrySeparationColorNames.ValidationContext = ValidationContext;
							for (int iSeparationColorNames = 0; iSeparationColorNames < nSeparationColorNames; ++iSeparationColorNames)
							{
								// Separation names are read but not compared against any set.
								string value = SeparationColorNames[iSeparationColorNames];
							}
						}
						finally
						{
							mEntrySeparationColorNames.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1513016180));
				{
					ArrayElement<Element> TrapRegions = EntryTrapRegions;
					if (TrapRegions != null)
					{
						int nTrapRegions = TrapRegions.Count;
						try
						{
							mEntryTrapRegions.ValidationContext = ValidationContext;
							for (int iTrapRegions = 0; iTrapRegions < nTrapRegions; ++iTrapRegions)
							{
								Element v = TrapRegions[iTrapRegions];
								// Null regions are skipped; each other region validates itself
								// with the same Validation.
								if (v != null)
									v.Validate(validation);
							}
						}
						finally
						{
							mEntryTrapRegions.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1513016154));
				{
					// TrapStyles is read without any check on its text.
					string TrapStyles = EntryTrapStyles;
				}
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

    #endregion
    
    #region Cache
    public override void ClearCache()
    {
			base.ClearCache();
			// PCM and TrapStyles are not cached, so only the two array fields need resetting.
			mEntrySeparationColorNames = null;
			mEntryTrapRegions = null;
    }
	#endregion
	}
}
