/*
 * Base element for media clip dictionaries. It accepts only dictionary atoms and exposes the Type,
 * S and N entries. These three properties read and write the dictionary directly on each access
 * with no caching, so ClearCache has nothing of its own to drop. Validate checks that Type, if
 * present, has the expected value and that S is present and has one of two allowed values.
 * MediaClipDataElement and MediaClipSectionElement call this Validate first and then apply their
 * own narrower S check along with their extra entries.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.Strings;

namespace WebAlvetor.ABCpdf12.Elements
{
		// Class MediaClipElement.
		// Generic dictionary element tree node.
		public class MediaClipElement : Element
		{
			// Public constructors.
			// New instance, no dictionary.
			public MediaClipElement(){}
			// New instance, from atom and host.
			public MediaClipElement(Atom atom, IndirectObject host) : this()
			{
				if(!Assign(atom, host))
					throw new ArgumentException(am.bkj(1512992882));
			}
			// New instance, from indirect object.
			public MediaClipElement(IndirectObject obj) : this()
			{
				if(!Assign(obj))
					throw new ArgumentException(am.bkj(1512992830));
			}
			// New instance, from relation.
			public MediaClipElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
				// The result is true only when base.Assign succeeds and the atom it stored is a
				// DictAtom. The constructors turn false into an ArgumentException.
				return base.Assign(atom, host) && Atom is DictAtom;
			}
			// Clone.
			public override object Clone()
			{
				return Element.Clone(this, Indirect);
			}
			// Required entries.
			internal override void GetRequiredEntries(List<string> entries)
			{
				base.GetRequiredEntries(entries);
				// S is the only entry added at this level; subclasses append their own after
				// calling this.
				entries.AddRange(new[]{am.bkj(1512988249)});
			}
			// Entry version cache.
			public override PDFVersion GetEntryVersion(string entry)
			{
				PDFVersion ret = base.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
				if(entry == am.bkj(1512978064)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512988249)) ret = PDFVersion.PDF10;
				else if(entry == am.bkj(1512993842)) ret = PDFVersion.PDF10;
				return ret;
			}
			// Validate.
			public override void Validate(Validation validation)
			{
				try
				{
					if(!validation.Start(this))
						return;
					base.Validate(validation);
					ValidationContext = validation;
					// Entry Type.
					validation.Start(am.bkj(1512978064));
					string type = EntryType;
					// Type is optional, so null passes and only a different name is reported.
					if(type != am.bkj(1513005701) && type != null)
						validation.ReportIncorrectEntryValue(type);
					// Entry S.
					validation.Start(am.bkj(1512988249));
					string s = EntryS;
					// Two S values are allowed here, one matching the data subclass's check and
					// one matching the section subclass's check. Any other value is reported, and
					// a missing S is reported as a missing required entry.
					if(s == null)
						validation.ReportMissingRequiredEntry();
					else if(s != am.bkj(1513009194) && s != am.bkj(1513009184))
						validation.ReportIncorrectEntryValue(s);
					// Entry N.
					validation.Start(am.bkj(1512993842));
					// No N value is rejected; the read only sits inside the try so that a failure
					// is reported rather than thrown.
					switch(EntryN)
					{
						default: break;
					}
				}
				catch(Exception exception)
				{
					validation.ReportException(this, exception);
				}
				finally
				{
					// Subclasses call this method first and must set ValidationContext again
					// afterwards, because it is cleared here.
					ValidationContext = null;
					validation.Finish(this);
				}
			}
			
			// Typed entries.
			// Entry Type.
			public string EntryType
			{
				get
				{
					// Type and S are read as PDF names through GetName, while N below goes through
					// GetString.
					return GetName(am.bkj(1512978064));
				}
				set
				{
					SetName(am.bkj(1512978064), value);
				}
			}
			// Entry S.
			public string EntryS
			{
				get
				{
					return GetName(am.bkj(1512988249));
				}
				set
				{
					SetName(am.bkj(1512988249), value);
				}
			}
			// Entry N.
			public string EntryN
			{
				get
				{
					return GetString(am.bkj(1512993842));
				}
				set
				{
					SetString(am.bkj(1512993842), value);
				}
			}
			
			// Clear cache.
			public override void ClearCache()
			{
				base.ClearCache();
			}
		}
}
