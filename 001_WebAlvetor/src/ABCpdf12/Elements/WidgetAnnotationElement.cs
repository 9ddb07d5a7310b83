/*
 * Wraps an annotation dictionary of the PDF object graph and exposes its entries as typed
 * properties, most of which fetch a child element once and cache it in an mEntry field. The
 * constructors either attach to an existing atom or indirect object, throwing ArgumentException
 * when Assign rejects it, or create a new object in the host of a related element. GetEntryVersion
 * and Validate both defer first to the base annotation and then to the associated field element
 * before handling this element's own entries. ClearCache drops every cached child, so the next
 * property read goes back to the dictionary.
 */
namespace WebAlvetor.ABCpdf12.Elements
{
	using WebAlvetor.ABCpdf12.Atoms;
	using WebAlvetor.ABCpdf12.Objects;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	public class WidgetAnnotationElement : AnnotationElement
	{
		/// <summary>
		/// The cached child elements below stay null until their property getter first finds the
		/// entry or a setter stores a value, and ClearCache sets them back to null.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FieldElement mEntryParent;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected PaperMetaDataGenerationParametersElement mEntryPMD;
		/// <summary>
		/// New instances start out indirect, and only the relation constructor with
		/// CreationOptions.Direct turns that off.
		/// </summary>
		public WidgetAnnotationElement()
		{
			Indirect = true;
		}
		public WidgetAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				throw new ArgumentException(am.bkj(1512992882));
			}
		}
		public WidgetAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(am.bkj(1512992830));
			}
		}
		/// <summary>
		/// With CreationOptions.Default, Indirect keeps the true set by this(), because only
		/// Indirect and Direct change it. The object is created in relation.Host, so relation must
		/// already have a host.
		/// </summary>
		public WidgetAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			Create(relation.Host);
		}
		public override object Clone()
		{
			return WebAlvetor.ABCpdf12.Elements.Element.Clone<WidgetAnnotationElement>(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This adds one required key to the base list, and it is the same key that Validate
			// reports missing when EntrySubtype is null.
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order is the base annotation, then the field element, then the table below,
			// and the first answer that is not Unknown wins. A key none of them knows returns
			// Unknown.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.Unknown)
			{
				return version;
			}
			FieldElement fieldElement = this.FieldElement;
			if (fieldElement != null)
			{
				version = fieldElement.GetEntryVersion(entry);
				if (version != PDFVersion.Unknown)
				{
					return version;
				}
			}
			// For example, "H" returns PDF10 and "A" returns PDF11, but only when neither the base
			// nor the field element gave a version first.
			if (entry == am.bkj(1512964490) || entry == "H" || entry == am.bkj(1513020779) || entry == am.bkj(1512976456))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == "A")
			{
				version = PDFVersion.PDF11;
			}
			else if (entry == am.bkj(1512990803) || entry == am.bkj(1512992600))
			{
				version = PDFVersion.PDF12;
			}
			else if (entry == am.bkj(1513013795))
			{
				version = PDFVersion.PDF17Extension3;
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start returns at once, but the finally block still clears
				// ValidationContext and calls Finish, so Start and Finish stay paired.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// ValidationContext is set only after the base has validated, and the Parent check
				// below relies on it.
				ValidationContext = validation;
				FieldElement fieldElement = this.FieldElement;
				if (fieldElement != null)
				{
					fieldElement.Validate(validation);
				}
				// Each Start(key) call here is followed only by checks on that key's value.
				validation.Start(am.bkj(1512964490));
				string text = EntrySubtype;
				if (text == null)
				{
					validation.ReportMissingRequiredEntry();
				}
				// A null subtype has already been reported as missing, so only a non-null value
				// that differs from the expected one is reported as incorrect, which avoids a
				// double report.
				if (!(text == am.bkj(1512976342)) && text != null)
				{
					validation.ReportIncorrectEntryValue(text);
				}
				validation.Start(am.bkj(1512991810));
				string text2 = EntryH;
				// This entry is optional. Null passes, and any other value must equal one of the
				// five allowed names.
				if (!(text2 == am.bkj(1512993842)) && !(text2 == am.bkj(1512993850)) && !(text2 == am.bkj(1512994265)) && !(text2 == am.bkj(1512964928)) && !(text2 == am.bkj(1512991442)) && text2 != null)
				{
					validation.ReportIncorrectEntryValue(text2);
				}
				validation.Start(am.bkj(1513020779));
				AppearanceCharacteristicsElement entryMK = EntryMK;
				if (entryMK != null)
				{
					entryMK.Validate(validation);
				}
				validation.Start(am.bkj(1512987307));
				ActionElement entryA = EntryA;
				if (entryA != null)
				{
					entryA.Validate(validation);
				}
				validation.Start(am.bkj(1512990803));
				AnnotationAdditionalActionsElement entryAA = EntryAA;
				if (entryAA != null)
				{
					entryAA.Validate(validation);
				}
				validation.Start(am.bkj(1512992600));
				BorderStyleElement entryBS = EntryBS;
				if (entryBS != null)
				{
					entryBS.Validate(validation);
				}
				validation.Start(am.bkj(1512976456));
				FieldElement entryParent = EntryParent;
				if (entryParent != null)
				{
					// A parent field that has no Ref is reported as not indirect, but it is still
					// validated.
					if (entryParent.Ref == null && ValidationContext != null)
					{
						ValidationContext.ReportNotIndirectObject();
					}
					entryParent.Validate(validation);
				}
				validation.Start(am.bkj(1513013795));
				PaperMetaDataGenerationParametersElement entryPMD = EntryPMD;
				if (entryPMD != null)
				{
					entryPMD.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				// Any exception raised during validation is reported against this element and is
				// not rethrown.
				validation.ReportException(this, exception);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		public FieldElement FieldElement
		{
			get
			{
				return GetFieldElement();
			}
		}
		public string EntryH
		{
			get
			{
				return GetName(am.bkj(1512991810));
			}
			set
			{
				SetName(am.bkj(1512991810), value);
			}
		}
		public AppearanceCharacteristicsElement EntryMK
		{
			get
			{
				// Only a null cache triggers a lookup, so a missing entry is looked up again on
				// every read. The setter caches whatever SetElement returns.
				if (mEntryMK == null)
				{
					mEntryMK = GetElement<AppearanceCharacteristicsElement>(am.bkj(1513020779), false, null);
				}
				return mEntryMK;
			}
			set
			{
				mEntryMK = SetElement(am.bkj(1513020779), false, null, value);
			}
		}
		public ActionElement EntryA
		{
			get
			{
				if (mEntryA == null)
				{
					// AutodetectFactory picks the concrete action element class from the stored
					// value.
					mEntryA = GetElement<ActionElement>(am.bkj(1512987307), false, ElementFactories.AutodetectFactory);
				}
				return mEntryA;
			}
			set
			{
				mEntryA = SetElement(am.bkj(1512987307), false, ElementFactories.AutodetectFactory, value);
			}
		}
		public AnnotationAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null)
				{
					mEntryAA = GetElement<AnnotationAdditionalActionsElement>(am.bkj(1512990803), false, null);
				}
				AnnotationAdditionalActionsElement annotationAdditionalActionsElement = mEntryAA;
				if (annotationAdditionalActionsElement != null)
				{
					// When a field element or Owner exists, the additional actions are limited to
					// four keys. The set is rebuilt on every read, replacing any earlier
					// SomeEntriesOK value.
					if (this.FieldElement != null || Owner != null)
					{
						annotationAdditionalActionsElement.SomeEntriesOK = new HashSet<string>(new string[] { am.bkj(1512981740), am.bkj(1512980394), am.bkj(1512991402), am.bkj(1512994742) });
					}
				}
				return annotationAdditionalActionsElement;
			}
			set
			{
				mEntryAA = SetElement(am.bkj(1512990803), false, null, value);
			}
		}
		public BorderStyleElement EntryBS
		{
			get
			{
				if (mEntryBS == null)
				{
					mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
				}
				return mEntryBS;
			}
			set
			{
				mEntryBS = SetElement(am.bkj(1512992600), false, null, value);
			}
		}
		public FieldElement EntryParent
		{
			get
			{
				if (mEntryParent == null)
				{
					mEntryParent = GetElement<FieldElement>(am.bkj(1512976456), true, ElementFactories.FieldElementFromAtom);
				}
				return mEntryParent;
			}
			set
			{
				mEntryParent = SetElement(am.bkj(1512976456), true, ElementFactories.FieldElementFromAtom, value);
			}
		}
		public PaperMetaDataGenerationParametersElement EntryPMD
		{
			get
			{
				if (mEntryPMD == null)
				{
					mEntryPMD = GetElement<PaperMetaDataGenerationParametersElement>(am.bkj(1513013795), false, null);
				}
				return mEntryPMD;
			}
			set
			{
				mEntryPMD = SetElement(am.bkj(1513013795), false, null, value);
			}
		}
		/// <summary>
		/// Call this after the dictionary has changed outside these properties, so that all six
		/// cached children are read again.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
			mEntryBS = null;
			mEntryParent = null;
			mEntryPMD = null;
		}
	}
}
