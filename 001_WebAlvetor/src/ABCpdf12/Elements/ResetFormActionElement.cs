/*
 * Wraps an action dictionary that has a required S name, an array of field elements and an integer
 * flags entry, reading and writing each entry through the Element base helpers. The field array
 * wrapper is built on first read and cached until the setter or ClearCache replaces it. Validate
 * checks the entries in a fixed order and sends each problem to the Validation object instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
namespace WebAlvetor.ABCpdf12.Elements
{
	public class ResetFormActionElement: ActionElement
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields;
		public ResetFormActionElement(): base()
		{
		}
		public ResetFormActionElement(Atom atom, IndirectObject host): this()
		{
			// Assign signals rejection by returning false, so an atom it refuses becomes an
			// ArgumentException here rather than a half-built element.
			if(!Assign(atom, host))
				throw new ArgumentException(am.bkj(1512992882));
		}
		public ResetFormActionElement(IndirectObject obj): this()
		{
			if(!Assign(obj))
				throw new ArgumentException(am.bkj(1512992830));
		}
		public ResetFormActionElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// With CreationOptions.Default neither branch runs, so Indirect keeps whatever the
			// base constructor set before Create builds the object in the relation's host.
			if(options == CreationOptions.Indirect)
				Indirect = true;
			if(options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
		}		
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}		
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The key added here is the same am.bkj value that Validate starts its S section with,
			// so that entry is reported as required.
			entries.AddRange(new[] {am.bkj(1512988249)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			// A nonzero base version takes precedence; a key not listed below falls through and
			// returns 0.
			if(ver != 0)
				return ver;
			switch (entry)
			{
				case "S":
				case "Fields":
				case "Flags":
					{
						ver = PDFVersion.PDF10;
						break;
					}
			}
			return ver;
		}
		/// <exclude />
		public override void Validate(Validation validation)
		{
			try
			{
				// If Start declines this element, the return still passes through finally, so
				// Finish(this) and the context reset still run.
				if(!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				// S
				validation.Start(am.bkj(1512988249));
				string tag = EntryS;
				// A null tag triggers only the missing-entry report, and a present tag that
				// differs from the one accepted value triggers only the incorrect-value report, so
				// at most one of the two fires.
				if(tag == null)
					validation.ReportMissingRequiredEntry();
				if(tag != am.bkj(1512994536) && tag != null)
					validation.ReportIncorrectEntryValue(tag);
				// Fields
				validation.Start(am.bkj(1513011008));
				ArrayElement<FieldElement> fields = EntryFields;
				if(fields != null)
				{
					int fieldsCount = fields.Count;
					try
					{
						// mEntryFields is the same object as fields here because the EntryFields
						// getter just stored it; the finally block clears its context even if a
						// field's validation throws.
						mEntryFields.ValidationContext = ValidationContext;
						for(var i = 0; i < fieldsCount; i++)
						{
							var val = fields[i];
							if(val != null)
								val.Validate(validation);
						}
					}						
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				// Flags
				validation.Start(am.bkj(1513010558));
				int? flags = EntryFlags;
			}
			catch(Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// Built once and reused until ClearCache, or the setter, replaces the cached
				// wrapper.
				if(mEntryFields == null)
					mEntryFields = GetArrayElement<FieldElement>(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement(am.bkj(1513011008), true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public int? EntryFlags
		{
			get
			{
				return GetNum(am.bkj(1513010558));
			}
			set
			{
				SetNum(am.bkj(1513010558), value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrapper makes the next EntryFields read rebuild it from the
			// underlying atom.
			mEntryFields = null;
		}
	}
}
