/*
 * Wraps a PDF dictionary as a typed text annotation, with nullable accessors that read and write
 * single keys through the base Get/Set helpers. GetRequiredEntries, GetEntryVersion and Validate
 * work together to say which keys must be present, from which PDF version each key is allowed, and
 * which values are accepted. Validate reads each key through its accessor.
 */
using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents a PDF Text Annotation element.
	/// </summary>
	public class TextAnnotationElement : MarkupAnnotationElement
	{
		public TextAnnotationElement() : base()
		{
			// New text annotations default to indirect objects, and the relation constructor can
			// override this.
			Indirect = true;
		}	
		
		public TextAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			// When Assign returns false, construction fails instead of leaving an unattached
			// instance.
			if (!Assign(atom, host)) throw new ArgumentException(StringTable.Decode(1512992882));
		}

		public TextAnnotationElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(StringTable.Decode(1512992830));
		}
		
		public TextAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// With CreationOptions.Default neither branch runs, so Create places the new object in
			// the relation's host with the Indirect value of true set by the parameterless
			// constructor.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Clone<TextAnnotationElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Validate checks this key through EntrySubtype, and it is always required.
			entries.Add(StringTable.Decode(1512964490));
			// StateModel is required only when State is present.
			if (EntryState != null)
				entries.Add(StringTable.Decode(1513015872));
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion retVal = base.GetEntryVersion(entry);
			// A version reported by the base class wins. The local table is consulted only when
			// the base answers None, and keys the table does not list also stay None.
			if (retVal != PDFVersion.None) return retVal;
			if (entry == StringTable.Decode(1512964490))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1513005899))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1512998614))
				retVal = PDFVersion.PDF10;
			else if (entry == StringTable.Decode(1513020789))
				retVal = PDFVersion.PDF15;
			else if (entry == StringTable.Decode(1513015872))
				retVal = PDFVersion.PDF15;
			else if (entry == StringTable.Decode(1512991598))
				retVal = PDFVersion.PDF16;
			return retVal;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				// When Start declines this element the method returns early, but the finally block
				// still clears ValidationContext and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(StringTable.Decode(1512964490));
				string tmpEntry = EntrySubtype;
				if (tmpEntry == null) validation.ReportMissingRequiredEntry();
				// A null value is reported only as missing. Only a present value other than the
				// single accepted constant is reported as incorrect.
				if (tmpEntry != StringTable.Decode(1512980017) && tmpEntry != null)
					validation.ReportIncorrectEntryValue(tmpEntry);
				// The remaining keys are optional and are only read, each after Start names it. An
				// exception from a getter lands in the catch below and is reported against this
				// element.
				validation.Start(StringTable.Decode(1513005899));
				bool? tmpEntryOpen = EntryOpen;
				validation.Start(StringTable.Decode(1512998614));
				string tmpEntryName = EntryName;
				validation.Start(StringTable.Decode(1513020789));
				string tmpEntryState = EntryState;
				validation.Start(StringTable.Decode(1513015872));
				string tmpEntryStateModel = EntryStateModel;
				validation.Start(StringTable.Decode(1512991598));
				string tmpEntryIT = EntryIT;
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		public bool? EntryOpen
		{
			get
			{
				return GetBool(StringTable.Decode(1513005899));
			}
			set
			{
				SetBool(StringTable.Decode(1513005899), value);
			}
		}
	
		public string EntryName
		{
			get
			{
				return GetName(StringTable.Decode(1512998614));
			}
			set
			{
				SetName(StringTable.Decode(1512998614), value);
			}
		}
	
		public string EntryState
		{
			get
			{
				return GetString(StringTable.Decode(1513020789));
			}
			set
			{
				SetString(StringTable.Decode(1513020789), value);
			}
		}
	
		public string EntryStateModel
		{
			get
			{
				return GetString(StringTable.Decode(1513015872));
			}
			set
			{
				SetString(StringTable.Decode(1513015872), value);
			}
		}
	
		public override string EntryIT
		{
			get
			{
				return GetName(StringTable.Decode(1512991598));
			}
			set
			{
				SetName(StringTable.Decode(1512991598), value);
			}
		}

		public override void ClearCache()
		{
			base.ClearCache();
		}
	}
}
