/*
 * Wraps a submit-form action dictionary. F and Fields are read lazily into cached wrappers that
 * ClearCache drops, while S, Flags and CharSet are read straight from the dictionary on each
 * access. Validate checks that S equals SubmitForm, reports a missing F, and then recurses into F
 * and into each item of Fields. ValidationContext is held only for the run, and any exception
 * thrown is reported against this element.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.DataTypes;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf13.Internal;

namespace WebAlvetor.ABCpdf13.Elements
{
	public  partial class SubmitFormActionElement : ActionElement
	{
		/// <summary>
		/// Cached wrappers for F and Fields, reset by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FieldElement> mEntryFields = null;

		/// <summary>
		/// No Indirect default is set here, so Indirect keeps whatever the base class initialises
		/// it to.
		/// </summary>
		public SubmitFormActionElement() {}

		public SubmitFormActionElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host)) throw new ArgumentException(Helper.GetString(bin));
		}

		public SubmitFormActionElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(Helper.GetString(big));
		}

		/// <summary>
		/// Creates a fresh action in relation's host; Indirect or Direct override the indirect
		/// setting before Create runs.
		/// </summary>
		public SubmitFormActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		public override object Clone()
		{
			return Element.Clone<SubmitFormActionElement>(this, Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// S and F are added as required on top of the base class list.
			entries.AddRange(new string[] { Name_S, Name_F });
		}

		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion entryVersion = base.GetEntryVersion(entry);
			// CharSet maps to PDF20 and the other listed entries to PDF10, but only when the base
			// class returns Unspecified.
			if (entryVersion != PDFVersion.Unspecified) return entryVersion;
			switch(entry)
			{
			case Name_S:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_F:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_Fields:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_Flags:
				entryVersion = PDFVersion.PDF10;
				break;
			case Name_CharSet:
				entryVersion = PDFVersion.PDF20;
				break;
			}
			return entryVersion;
		}

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(Name_S);
				string entryS = EntryS;
				// A null S is reported only as missing; a present value other than SubmitForm is
				// reported as incorrect.
				if (entryS == null) validation.ReportMissingRequiredEntry();
				if(entryS != Name_SubmitForm)
				{
					if(entryS != null)
					{
						validation.ReportIncorrectEntryValue(entryS);
					}
				}
				validation.Start(Name_F);
				FileSpecificationElement fileSpecification = EntryF;
				// F is required: a missing F is reported, otherwise the file specification itself
				// is validated.
				if (fileSpecification == null) validation.ReportMissingRequiredEntry();
				if (fileSpecification != null) fileSpecification.Validate(validation);
				validation.Start(Name_Fields);
				ArrayElement<FieldElement> arrayElement = EntryFields;
				if (arrayElement != null)
				{
					FieldElement fieldElement;
					int count = arrayElement.Count;
					try
					{
						// The Fields array carries the context only while its items are fetched
						// and validated; the finally clears it even if a field throws.
						mEntryFields.ValidationContext = ValidationContext;
						for (int i = 0; i < count; i++)
						{
							fieldElement = arrayElement[i];
							if (fieldElement != null) fieldElement.Validate(validation);
						}
					}
					finally
					{
						mEntryFields.ValidationContext = null;
					}
				}
				validation.Start(Name_Flags);
				int? num = EntryFlags;
				validation.Start(Name_CharSet);
				string entryCharSet = EntryCharSet;
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public FileSpecificationElement EntryF
		{
			get
			{
				// Built through FileSpecificationFactory and cached until ClearCache or the setter
				// replaces it.
				if (mEntryF == null) mEntryF = base.GetElement<FileSpecificationElement>(Name_F, false, ElementFactories.FileSpecificationFactory);
				return mEntryF;
			}
			set
			{
				mEntryF = SetElement<FileSpecificationElement>(Name_F, false, ElementFactories.FileSpecificationFactory, value);
			}
		}
		public ArrayElement<FieldElement> EntryFields
		{
			get
			{
				// Field items are built by FieldElementFromAtom.
				if (mEntryFields == null) mEntryFields = base.GetArrayElement<FieldElement>(Name_Fields, true, false, false, ElementFactories.FieldElementFromAtom);
				return mEntryFields;
			}
			set
			{
				mEntryFields = SetArrayElement<FieldElement>(Name_Fields, true, false, false, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public int? EntryFlags
		{
			get
			{
				return GetNum(Name_Flags);
			}
			set
			{
				SetNum(Name_Flags, value);
			}
		}
		public string EntryCharSet
		{
			get
			{
				return GetString(Name_CharSet);
			}
			set
			{
				SetString(Name_CharSet, value);
			}
		}
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryF = null;
			mEntryFields = null;
		}
	}
}
