using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using am = WebAlvetor.ABCpdf12.Internal.Strings;

namespace WebAlvetor.ABCpdf12.Elements
{
		// Class MediaClipDataMhBeElement.
		// Generic dictionary element tree node.
		public class MediaClipDataMhBeElement : Element
		{
			// Public constructors.
			// New instance, no dictionary.
			public MediaClipDataMhBeElement(){}
			// New instance, from atom and host.
			public MediaClipDataMhBeElement(Atom atom, IndirectObject host) : this()
			{
				// Throws when Assign rejects the atom, which includes any atom that is not a
				// dictionary.
				if(!Assign(atom, host))
					throw new ArgumentException(am.bkj(1512992882));
			}
			// New instance, from indirect object.
			public MediaClipDataMhBeElement(IndirectObject obj) : this()
			{
				if(!Assign(obj))
					throw new ArgumentException(am.bkj(1512992830));
			}
			// New instance, from relation.
			public MediaClipDataMhBeElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
				// The base may accept the atom, but this element only wraps dictionaries, so
				// anything else is refused.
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
				PDFVersion ret = base.GetEntryVersion(entry);
				if(ret != PDFVersion.Unknown)
					return ret;
				// Only the BU key has a version here; all other keys keep whatever the base
				// reported.
				if(entry == am.bkj(1513005717)) ret = PDFVersion.PDF10;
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
					// Entry BU.
					validation.Start(am.bkj(1513005717));
					// The value is read inside the try so a read failure is reported, while every
					// value is accepted.
					switch(EntryBU)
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
					// Cleared in finally so the context never outlives this validation run, even
					// after an exception.
					ValidationContext = null;
					validation.Finish(this);
				}
			}
			
			// Typed entries.
			// Entry BU.
			public string EntryBU
			{
				get
				{
					return GetString(am.bkj(1513005717));
				}
				set
				{
					SetString(am.bkj(1513005717), value);
				}
			}
			
			// Clear cache.
			public override void ClearCache()
			{
				base.ClearCache();
			}
		}
}
