/*
 * Wraps a media clip dictionary of the data kind and exposes its D, CT, P, Alt, PL, MH and BE
 * entries as typed properties on top of the Type, S and N entries inherited from MediaClipElement.
 * The element-valued getters build their object from the dictionary on first read and keep it in a
 * protected field. Setters write through SetElement or SetAtomicArrayElement and store what those
 * return, and ClearCache empties every field so the next read rebuilds from the dictionary.
 * Validate runs the base checks first, then narrows the S check and visits each entry in turn.
 * Every finding or exception goes to the Validation object passed in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.Strings;

namespace WebAlvetor.ABCpdf12.Elements
{
		// Class MediaClipDataElement - inherits from MediaClipElement.
		public class MediaClipDataElement : MediaClipElement
		{
			// Public constructors.
			// New instance, no dictionary.
			public MediaClipDataElement(){}
			// New instance, from atom and host.
			public MediaClipDataElement(Atom atom, IndirectObject host) : this()
			{
				// Assign is virtual and MediaClipElement overrides it to accept only a DictAtom,
				// so passing an array or any other non-dictionary atom ends in this
				// ArgumentException.
				if(!Assign(atom, host))
					throw new ArgumentException(am.bkj(1512992882));
			}
			// New instance, from indirect object.
			public MediaClipDataElement(IndirectObject obj) : this()
			{
				if(!Assign(obj))
					throw new ArgumentException(am.bkj(1512992830));
			}
			// New instance, from relation.
			public MediaClipDataElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
			{
				// With CreationOptions.Default neither branch runs, so Indirect keeps whatever
				// value the base class gives it. Create then builds the new dictionary against the
				// relation's Host.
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
				// This element's current Indirect flag is handed to the shared Element.Clone
				// helper.
				return Element.Clone(this, Indirect);
			}
			// Required entries.
			internal override void GetRequiredEntries(List<string> entries)
			{
				base.GetRequiredEntries(entries);
				// S and D are appended after whatever the base classes have already added to the
				// list.
				entries.AddRange(new[]{am.bkj(1512988249), am.bkj(1512994389)});
			}
			// Entry version cache.
			public override PDFVersion GetEntryVersion(string entry)
			{
				// Base classes are asked first, and only a PDFVersion.Unknown answer falls through
				// to the local keys. For example, the D entry yields PDF10, while a key not listed
				// here or in a base stays Unknown.
				PDFVersion ret = base.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
				if(entry == am.bkj(1512978064)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512988249)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512994389)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005728)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512964928)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005711)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005753)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1513005750)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512992558)) ret = PDFVersion.PDF10;
				return ret;
			}
			// Validate.
			public override void Validate(Validation validation)
			{
				try
				{
					// Returning here still runs the finally block, so Finish(this) is called and
					// ValidationContext is cleared even when Start refuses the element.
					if(!validation.Start(this))
						return;
					base.Validate(validation);
					// This must come after base.Validate, because the base's finally block sets
					// ValidationContext back to null.
					ValidationContext = validation;
					// Entry Type (inherited).
					validation.Start(am.bkj(1512978064));
					string type = EntryType;
					// A missing Type is accepted; only a present value other than the expected one
					// is reported.
					if(type != am.bkj(1513005701) && type != null)
						validation.ReportIncorrectEntryValue(type);
					// Entry S (inherited).
					validation.Start(am.bkj(1512988249));
					string s = EntryS;
					// This check is narrower than the base class's, which also accepts the second
					// S value used by MediaClipSectionElement. Here only the data value passes.
					if(s == null)
						validation.ReportMissingRequiredEntry();
					else if(s != am.bkj(1513009194))
						validation.ReportIncorrectEntryValue(s);
					// Entry D.
					validation.Start(am.bkj(1512994389));
					Element eD = EntryD;
					// D is required. When present, it is validated as whatever element type the
					// EntryD getter chose, either a file specification or a form XObject.
					if(eD == null)
						validation.ReportMissingRequiredEntry();
					if(eD != null)
						eD.Validate(validation);
					// Entry CT.
					validation.Start(am.bkj(1513005728));
					// No CT value is rejected. Reading it inside the try only means that a failure
					// while reading it is caught and reported through ReportException.
					switch(EntryCT)
					{
						default: break;
					}
					// Entry P.
					validation.Start(am.bkj(1512964928));
					MediaPermissionsElement eP = EntryP;
					if(eP != null)
						eP.Validate(validation);
					// Entry Alt.
					validation.Start(am.bkj(1513005711));
					IList<string> aAlt = EntryAlt;
					if(aAlt != null)
					{
						int aAltCount = aAlt.Count;
						try
						{
							// Reading EntryAlt above filled mEntryAlt, so the context can be set
							// on it. The finally block clears it again even if reading an item
							// throws.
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
					// Entry PL.
					validation.Start(am.bkj(1513005753));
					MediaPlayersElement ePL = EntryPL;
					if(ePL != null)
						ePL.Validate(validation);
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
					// The first exception from any entry check skips the remaining checks. It is
					// reported against this element instead of being rethrown.
					validation.ReportException(this, exception);
				}
				finally
				{
					ValidationContext = null;
					validation.Finish(this);
				}
			}
			
			// Typed entries.
			// Entry D.
			// Sub-type: FileSpecificationElement or Element (could be External PDF).
			public Element EntryD
			{
				get
				{
					// A missing D entry leaves mEntryD null, so each later read repeats the lookup
					// instead of caching the absence.
					if(mEntryD == null)
					{
						// Workaround for known interpretations problem - guess based on atom type.
						Atom atomLocalD = DictAtom[am.bkj(1512994389)];
						// Resolve is applied to the raw atom so the tests below see the object
						// behind the entry rather than its local atom.
						Atom atomDecodedD = Host.Resolve(atomLocalD);
						if(atomDecodedD != null)
						{
							// A dictionary lacking the key tested here is read as a
							// FileSpecificationElement. Any other resolved value, including a
							// dictionary that has the key or a non-dictionary atom, is read as a
							// FormXObjectElement.
							if(atomDecodedD is DictAtom && ((DictAtom)atomDecodedD)[am.bkj(1512997131)] == null)
								mEntryD = GetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory);
							else
								mEntryD = GetElement<FormXObjectElement>(am.bkj(1512994389), true);
						}
					}
					return mEntryD;
				}
				set
				{
					// The runtime type of the value picks the SetElement call. A
					// FileSpecificationElement goes through its factory, a FormXObjectElement goes
					// with no factory, any other non-null Element goes through AutodetectFactory,
					// and null takes the last branch with false and no value.
					if( value is FileSpecificationElement)
						mEntryD = SetElement<FileSpecificationElement>(am.bkj(1512994389), true, ElementFactories.FileSpecificationFactory, value as FileSpecificationElement);
					else if( value is FormXObjectElement)
						mEntryD = SetElement<FormXObjectElement>(am.bkj(1512994389), true, null, value as FormXObjectElement);
					else if(value != null)
						mEntryD = SetElement<Element>(am.bkj(1512994389), true, ElementFactories.AutodetectFactory, value);
					else
						mEntryD = SetElement<Element>(am.bkj(1512994389), false, null);
				}
			}
			// Entry CT.
			public string EntryCT
			{
				get
				{
					return GetString(am.bkj(1513005728));
				}
				set
				{
					SetString(am.bkj(1513005728), value);
				}
			}
			public MediaPermissionsElement EntryP
			{
				get
				{
					// Like the other cached getters, a null result is not remembered, so an absent
					// entry is looked up again on each read.
					if(mEntryP == null)
						mEntryP = GetElement<MediaPermissionsElement>(am.bkj(1512964928), false);
					return mEntryP;
				}
				set
				{
					mEntryP = SetElement<MediaPermissionsElement>(am.bkj(1512964928), false, null, value);
				}
			}
			public IList<string> EntryAlt
			{
				get
				{
					if(mEntryAlt == null)
						mEntryAlt = GetAtomicArrayElement<string>(am.bkj(1513005711), false, AtomicTypes.Strings);
					return mEntryAlt;
				}
				// The current mEntryAlt is passed in, and whatever SetAtomicArrayElement returns
				// replaces it as the cached list.
				set {mEntryAlt = SetAtomicArrayElement<string>(am.bkj(1513005711), AtomicTypes.Strings, mEntryAlt, value);}
			}
			public MediaPlayersElement EntryPL
			{
				get
				{
					if(mEntryPL == null)
						mEntryPL = GetElement<MediaPlayersElement>(am.bkj(1513005753), false);
					return mEntryPL;
				}
				set
				{
					mEntryPL = SetElement<MediaPlayersElement>(am.bkj(1513005753), false, null, value);
				}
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
			
			// Internal data.
			private static class Factories
			{
				public static Element.Factory First, Second;
			}
			
			// Cached elements.
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryD;
			/// <summary>
			/// These fields hold what the getters built and the setters returned. They remain valid
			/// only until ClearCache or a later set replaces them.
			/// </summary>
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPermissionsElement mEntryP;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected AtomicArrayElement<string> mEntryAlt;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected MediaPlayersElement mEntryPL;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryMH;
			[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected Element mEntryBE;

			// Clear cache.
			public override void ClearCache()
			{
				base.ClearCache();
				// Every typed field is reset here. Any field added to this class has to be reset
				// as well, or its getter keeps returning an object built from the old dictionary.
				mEntryD = null;
				mEntryP = null;
				mEntryAlt = null;
				mEntryPL = null;
				mEntryMH = null;
				mEntryBE = null;
			}
		}
}
