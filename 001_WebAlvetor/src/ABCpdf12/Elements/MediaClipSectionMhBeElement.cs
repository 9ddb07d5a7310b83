/*
 * Wraps a dictionary with two optional entries, B and E, each read as a MediaOffsetElement through
 * ElementFactories.AutodetectFactory and cached on first access. There is no GetRequiredEntries
 * override and no missing-entry report in Validate, so neither entry is required at this level.
 * Validate visits whichever of B and E is present and hands each to its own Validate. It reports
 * any exception against this element and clears ValidationContext afterwards. ClearCache drops
 * both cached offsets so they are rebuilt on the next read.
 */
using System;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.Strings;

namespace WebAlvetor.ABCpdf12.Elements
{
		// Class MediaClipSectionMhBeElement.
		// Generic dictionary element tree node.
		public class MediaClipSectionMhBeElement : Element
		{
			// Public constructors.
			// New instance, no dictionary.
			public MediaClipSectionMhBeElement(){}
			// New instance, from atom and host.
			public MediaClipSectionMhBeElement(Atom atom, IndirectObject host) : this()
			{
				if(!Assign(atom, host))
					throw new ArgumentException(am.bkj(1512992882));
			}
			// New instance, from indirect object.
			public MediaClipSectionMhBeElement(IndirectObject obj) : this()
			{
				if(!Assign(obj))
					throw new ArgumentException(am.bkj(1512992830));
			}
			// New instance, from relation.
			public MediaClipSectionMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
			{
				if(options == CreationOptions.Indirect)
					Indirect = true;
				if(options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
			}
			
			// Other public methods.
			// Assign.
			public override bool Assign(Atom atom, IndirectObject host)
			{
				// The result is true only if base.Assign succeeds and the stored atom is a
				// DictAtom. A false result makes the constructors throw ArgumentException.
				return base.Assign(atom, host) && Atom is DictAtom;
			}
			// Clone.
			public override object Clone()
			{
				return Element.Clone(this, Indirect);
			}
			// Entry version cache.
			public override PDFVersion GetEntryVersion(string entry)
			{
				// Each of the B and E keys maps to PDF10, but only after the base returns Unknown
				// for it.
				PDFVersion ret = base.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
				if(entry == am.bkj(1512982751)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512994373)) ret = PDFVersion.PDF10;
				return ret;
			}
			// Validate.
			public override void Validate(Validation validation)
			{
				try
				{
					// Returning here still reaches the finally block, which clears the context and
					// calls Finish.
					if(!validation.Start(this))
						return;
					base.Validate(validation);
					// The context is set after base.Validate, so the base's handling of
					// ValidationContext does not leave it cleared for the checks below.
					ValidationContext = validation;
					// Entry B.
					validation.Start(am.bkj(1512982751));
					// An absent B is simply skipped; only a present offset is validated.
					MediaOffsetElement eB = EntryB;
					if(eB != null)
						eB.Validate(validation);
					// Entry E.
					validation.Start(am.bkj(1512994373));
					MediaOffsetElement eE = EntryE;
					if(eE != null)
						eE.Validate(validation);
				}
				catch(Exception exception)
				{
					validation.ReportException(this, exception);
				}
				finally
				{
					ValidationContext = null;
					validation.Finish(this);
				}
			}
			
			// Typed entries.
			public MediaOffsetElement EntryB
			{
				get
				{
					// The offset is built through AutodetectFactory on the first read. A missing
					// entry leaves the field null, so later reads try again.
					if(mEntryB == null)
						mEntryB = GetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory);
					return mEntryB;
				}
				set
				{
					// Whatever SetElement returns for the new value replaces the cached offset.
					mEntryB = SetElement<MediaOffsetElement>(am.bkj(1512982751), false, ElementFactories.AutodetectFactory, value);
				}
			}
			public MediaOffsetElement EntryE
			{
				get
				{
					if(mEntryE == null)
						mEntryE = GetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory);
					return mEntryE;
				}
				set
				{
					mEntryE = SetElement<MediaOffsetElement>(am.bkj(1512994373), false, ElementFactories.AutodetectFactory, value);
				}
			}
			
			// Internal data.
			private static class Factories
			{
				public static Element.Factory First;
			}
			
			// Cached elements.
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaOffsetElement mEntryB;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaOffsetElement mEntryE;

			// Clear cache.
			public override void ClearCache()
			{
				base.ClearCache();
				// Both offsets are dropped so that B and E are rebuilt from the dictionary on
				// their next read.
				mEntryB = null;
				mEntryE = null;
			}
		}
}
