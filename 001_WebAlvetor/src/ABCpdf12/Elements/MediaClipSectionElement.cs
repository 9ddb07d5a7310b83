/*
 * Wraps a media clip dictionary of the section kind, whose D entry holds another MediaClipElement.
 * The getter resolves that entry through ElementFactories.AutodetectFactory, which lets a section
 * contain a data clip or a further section. Validate runs the MediaClipElement checks, limits S to
 * the section value, and then calls Validate on D. That call walks down a nested chain of sections
 * until it reaches a clip with no D to follow. The D, Alt, MH and BE getters cache lazily the same
 * way as in MediaClipDataElement, and ClearCache drops all four cached values. GetRequiredEntries
 * and GetEntryVersion append to the base results instead of replacing them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.Strings;

namespace WebAlvetor.ABCpdf12.Elements
{
		// Class MediaClipSectionElement - inherits from MediaClipElement.
		public class MediaClipSectionElement : MediaClipElement
		{
			// Public constructors.
			// New instance, no dictionary.
			public MediaClipSectionElement(){}
			// New instance, from atom and host.
			public MediaClipSectionElement(Atom atom, IndirectObject host) : this()
			{
				// MediaClipElement's Assign override rejects any atom that is not a DictAtom, so
				// this throws for such input.
				if(!Assign(atom, host))
					throw new ArgumentException(am.bkj(1512992882));
			}
			// New instance, from indirect object.
			public MediaClipSectionElement(IndirectObject obj) : this()
			{
				if(!Assign(obj))
					throw new ArgumentException(am.bkj(1512992830));
			}
			// New instance, from relation.
			public MediaClipSectionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
			{
				// Only explicit Indirect or Direct options change the flag; Default leaves it as
				// the base class sets it.
				if(options == CreationOptions.Indirect)
					Indirect = true;
				if(options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
			}
			
			// Other public methods.
			// Clone.
			public override object Clone()
			{
				// The shared Element.Clone helper receives this element's own Indirect flag.
				return Element.Clone(this, Indirect);
			}
			// Required entries.
			internal override void GetRequiredEntries(List<string> entries)
			{
				base.GetRequiredEntries(entries);
				// Both S and D are listed as required for a section, after the entries the base
				// has added.
				entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512994389)});
			}
			// Entry version cache.
			public override PDFVersion GetEntryVersion(string entry)
			{
				// Local keys are consulted only when the base chain returns Unknown. Each listed
				// key maps to PDF10, and any other key stays Unknown.
				PDFVersion ret = base.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
				if(entry == am.bkj(1512978064)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512988249)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512994389)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005711)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005750)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512992558)) ret = PDFVersion.PDF10;
				return ret;
			}
			// Validate.
			public override void Validate(Validation validation)
			{
				try
				{
					// An early return still goes through finally, so Finish(this) is paired with
					// this Start call.
					if(!validation.Start(this))
						return;
					base.Validate(validation);
					// This is set after base.Validate because the base's finally block nulls it.
					ValidationContext = validation;
					// Entry Type (inherited).
					validation.Start(am.bkj(1512978064));
					string type = EntryType;
					// A missing Type is accepted here, as in the base.
					if(type != am.bkj(1513005701) && type != null)
						validation.ReportIncorrectEntryValue(type);
					// Entry S (inherited).
					validation.Start(am.bkj(1512988249));
					string s = EntryS;
					// Only the section value of S passes here, although the base check also
					// accepts the data value.
					if(s == null)
						validation.ReportMissingRequiredEntry();
					else if(s != am.bkj(1513009184))
						validation.ReportIncorrectEntryValue(s);
					// Entry D.
					validation.Start(am.bkj(1512994389));
					// D is required for a section, so its absence is reported, and when present it
					// is validated as another section or as the clip data.
					MediaClipElement eD = EntryD;
					if(eD == null)
						validation.ReportMissingRequiredEntry();
					if(eD != null)
						eD.Validate(validation);
					// Entry Alt.
					validation.Start(am.bkj(1513005711));
					IList<string> aAlt = EntryAlt;
					if(aAlt != null)
					{
						int aAltCount = aAlt.Count;
						try
						{
							// mEntryAlt is non-null here because the EntryAlt read above filled
							// it. The context is removed in finally even when an item read throws.
							mEntryAlt.ValidationContext = ValidationContext;
							for(int i = 0; i < aAltCount; i++)
							{
								switch(aAlt[i])
								{
									default: break;
								}
							}
						}
						finally
						{
							mEntryAlt.ValidationContext = null;
						}
					}
					// Entry MH.
					validation.Start(am.bkj(1513005750));
					Element eMH = EntryMH;
					if(eMH != null)
						eMH.Validate(validation);
					// Entry BE.
					validation.Start(am.bkj(1512992558));
					Element eBE = EntryBE;
					if(eBE != null)
						eBE.Validate(validation);
				}
				catch(Exception exception)
				{
					// An exception from any step, including the nested D validation, ends this
					// element's checks and is reported against it.
					validation.ReportException(this, exception);
				}
				finally
				{
					ValidationContext = null;
					validation.Finish(this);
				}
			}
			
			// Typed entries.
			public MediaClipElement EntryD
			{
				get
				{
					// Unlike the data clip's D getter, this passes false and relies on
					// AutodetectFactory to choose the concrete clip type. A null result is not
					// cached.
					if(mEntryD == null)
						mEntryD = GetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
					return mEntryD;
				}
				set
				{
					// The setter uses the same factory as the getter, and what SetElement returns
					// becomes the cached value.
					mEntryD = SetElement<MediaClipElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
				}
			}
			public IList<string> EntryAlt
			{
				get
				{
					// The Alt list is built once and reused until ClearCache or the setter
					// replaces it.
					if(mEntryAlt == null)
						mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings);
					return mEntryAlt;
				}
				// The old cached list is handed to SetAtomicArrayElement, and its return value
				// becomes the new cache.
				set {mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value);}
			}
			public Element EntryMH
			{
				get
				{
					if(mEntryMH == null)
						mEntryMH = GetElement<Element>(am.bkj(1513005750), false);
					return mEntryMH;
				}
				set
				{
					mEntryMH = SetElement<Element>(am.bkj(1513005750), false, null, value);
				}
			}
			public Element EntryBE
			{
				get
				{
					if(mEntryBE == null)
						mEntryBE = GetElement<Element>(am.bkj(1512992558), false);
					return mEntryBE;
				}
				set
				{
					mEntryBE = SetElement<Element>(am.bkj(1512992558), false, null, value);
				}
			}
			
			// Cached elements.
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaClipElement mEntryD;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryAlt;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMH;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE;

			// Clear cache.
			public override void ClearCache()
			{
				base.ClearCache();
				// Every cached field is reset so the next read of each entry rebuilds from the
				// dictionary.
				mEntryD = null;
				mEntryAlt = null;
				mEntryMH = null;
				mEntryBE = null;
			}
		}
}
