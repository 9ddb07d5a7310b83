/*
 * Wraps a trap network annotation dictionary made of a last-modified string, an array of
 * autodetected elements, an array of annotation-state names and an array of font dictionaries. The
 * three array wrappers are built on first read and cached until they are set or ClearCache runs.
 * Validate checks the inherited subtype against one fixed name, then walks each array while the
 * array wrapper carries this element's ValidationContext. Each non-null element is handed its own
 * Validate call, and the name array's items are only read. New instances default to indirect.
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
	public class TrapNetworkAnnotationElement : AnnotationElement
	{
		#region Entries
		#region EntryLastModified
		public string EntryLastModified
		{
			get {return GetString(am.bkj(1513008093));}
			set {	SetString(am.bkj(1513008093),value); }
		}
		#endregion
		#region EntryVersion
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryVersion;
		public ArrayElement<Element> EntryVersion
		{
			get
			{
				if (mEntryVersion == null)
					mEntryVersion = GetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryVersion;
			}
			set
			{
				mEntryVersion = SetArrayElement<Element>(am.bkj(1512991578), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
		#region EntryAnnotStates
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<string> mEntryAnnotStates;
		public IList<string> EntryAnnotStates
		{
			get
			{
				if (mEntryAnnotStates == null)
					mEntryAnnotStates = GetAtomicArrayElement<string>(am.bkj(1513016255), false, AtomicTypes.Names);
				return mEntryAnnotStates;
			}
			set
			{
				// The current cached wrapper is handed in together with the new list, and whatever
				// comes back replaces the cache.
				mEntryAnnotStates = SetAtomicArrayElement<string>(am.bkj(1513016255), AtomicTypes.Names, mEntryAnnotStates, value);
			}
		}
		#endregion
		#region EntryFontFauxing
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FontElement> mEntryFontFauxing;
		public ArrayElement<FontElement> EntryFontFauxing
		{
			get
			{
				if (mEntryFontFauxing == null)
					mEntryFontFauxing = GetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory);
				return mEntryFontFauxing;
			}
			set
			{
				mEntryFontFauxing = SetArrayElement<FontElement>(am.bkj(1513016205), false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion
		#endregion

		#region Construction
		public TrapNetworkAnnotationElement() : base()
		{
		// Set before any Assign or Create, so Default options keep the element indirect; only
		// CreationOptions.Direct turns it off.
		Indirect = true;
		}

		public TrapNetworkAnnotationElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}

		public TrapNetworkAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}

		public TrapNetworkAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			// Four keys are required: the subtype key checked in Validate, LastModified, Version
			// and AnnotStates; FontFauxing is optional.
			entries.AddRange(new [] { am.bkj(1512964490),
        am.bkj(1513008093),
        am.bkj(1512991578),
        am.bkj(1513016255) }
			);
		}
    public override PDFVersion GetEntryVersion(string entry)
    {
      PDFVersion version = base.GetEntryVersion(entry);
      if (version != 0)
        return version;
			
			// LastModified reports PDF14; every other key here reports PDF10.
			if (entry == am.bkj(1512964490))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513008093))
				version = PDFVersion.PDF14;
			else if (entry == am.bkj(1512991578))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513016255))
				version = PDFVersion.PDF10;
			else if (entry == am.bkj(1513016205))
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
				
				validation.Start(am.bkj(1512964490));
				{
					string Subtype = EntrySubtype;
					if (Subtype == null)
						validation.ReportMissingRequiredEntry();
					// Subtype must equal one fixed name; when it is absent it is reported as
					// missing instead, not as incorrect.
					if (Subtype != am.bkj(1513009294) && Subtype != null)
						validation.ReportIncorrectEntryValue(Subtype);
				}
				validation.Start(am.bkj(1513008093));
				{
					// LastModified is read, but its text is not parsed or checked here.
					string LastModified = EntryLastModified;
				}
				validation.Start(am.bkj(1512991578));
				{
					ArrayElement<Element> Version = EntryVersion;
					if (Version != null)
					{
						// Count is taken once before the loop.
						int nVersion = Version.Count;
						try
						{
							// The field is used rather than the local because the getter above has
							// just filled it, so it is non-null whenever Version is; the finally
							// clears it even if an item's Validate throws.
							mEntryVersion.ValidationContext = ValidationContext;
							for (int iVersion = 0; iVersion < nVersion; ++iVersion)
							{
								Element v = Version[iVersion];
								// Null items are skipped instead of reported.
								if (v != null)
									v.Validate(validation);
							}
						}
						finally
						{
							mEntryVersion.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1513016255));
				{
					IList<string> AnnotStates = EntryAnnotStates;
					if (AnnotStates != null)
					{
						int nAnnotStates = AnnotStates.Count;
						try
						{
							mEntryAnnotStates.ValidationContext = ValidationContext;
							for (int iAnnotStates = 0; iAnnotStates < nAnnotStates; ++iAnnotStates)
							{
								// Items are only read; no name is compared against an allowed set.
								string value = AnnotStates[iAnnotStates];
							}
						}
						finally
						{
							mEntryAnnotStates.ValidationContext = null;
						}
					}
				}
				validation.Start(am.bkj(1513016205));
				{
					ArrayElement<FontElement> FontFauxing = EntryFontFauxing;
					if (FontFauxing != null)
					{
						int nFontFauxing = FontFauxing.Count;
						try
						{
							// Same pattern as Version: the getter filled the field, and the
							// finally detaches the context after the loop.
							mEntryFontFauxing.ValidationContext = ValidationContext;
							for (int iFontFauxing = 0; iFontFauxing < nFontFauxing; ++iFontFauxing)
							{
								FontElement v = FontFauxing[iFontFauxing];
								if (v != null)
									v.Validate(validation);
							}
						}
						finally
						{
							mEntryFontFauxing.ValidationContext = null;
						}
					}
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
			// Resets all three array caches so the next reads rebuild them from the dictionary.
			mEntryVersion = null;
			mEntryAnnotStates = null;
			mEntryFontFauxing = null;
    }
	#endregion
	}
}
