using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Provides specialized access to <b>ScreenAnnotation</b> PDF object
	/// </summary>
	public class ScreenAnnotationElement : AnnotationElement
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree). <see cref="Element.Indirect"/> is automatially 
		/// set to <b>true</b>.
		/// </summary>
		public ScreenAnnotationElement()
			: base()
		{
			// Annotations default to indirect; CreationOptions.Direct in the relation constructor
			// overrides this.
			Indirect = true;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public ScreenAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public ScreenAnnotationElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(Utility.ExceptionMessage(Are.Compatible_2, typeof(Atom).Name));
		}

		/// <summary>
		/// Relation constructor. The <paramref name="relation"/> defines the document
		/// context for creation and the assignment whether the new object is indirect. 
		/// For example, if obj.Page is Element of type PageObject then
		///  <example>
		/// AnnotationElement annot = new AnnotationElement(obj.Page);
		///  </example>
		///  would create new Annotation object as "child" of the Page. 
		/// So, Annotation object will be indirect but will not have any owner 
		/// reference in  the relation Page object.
		/// </summary>
		/// <param name="relation">Relation element for document context and 
		/// indirectness</param>
		/// <param name="options">Identify process of element creation</param>
		public ScreenAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			this.Create(relation.Host);
		}
		#endregion

		#region Inherited Interface

		/// <summary>
		/// Clone the element and its children
		/// </summary>
		/// <returns>Cloned element</returns>
		public override object Clone()
		{
			return Clone<ScreenAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Determine entries required by the element
		/// </summary>
		/// <param name="entries">List of required entries</param>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is appended after the inherited required entries.
			entries.AddRange(new string[] { DictionaryTokens.Subtype });
		}

		/// <summary>
		/// Version of element
		/// </summary>
		/// <param name="entry">Entry name</param>
		/// <returns>PDF version where new entry <paramref name="entry"/> has been defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			// A is PDF 1.1 and AA is PDF 1.2; Subtype, T and MK report PDF10.
			if (entry == DictionaryTokens.Subtype || entry == DictionaryTokens.T || entry == DictionaryTokens.MK)
				return PDFVersion.PDF10;
			if (entry == DictionaryTokens.A)
				return PDFVersion.PDF11;
			if (entry == DictionaryTokens.AA)
				return PDFVersion.PDF12;
			return version;
		}

		/// <summary>
		/// Validate entries
		/// </summary>
		/// <param name="validation">Validation context</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (validation.Start(this))
				{
					base.Validate(validation);
					ValidationContext = validation;
					validation.Start(DictionaryTokens.Subtype);
					String value;

					value = EntrySubtype;
					// A null Subtype counts as missing only, never also as an incorrect value.
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (!(value == DictionaryTokens.SubtypeScreenAnnotation || value == null))
						validation.ReportIncorrectEntryValue(value);
					validation.Start(DictionaryTokens.T);
					// T is read as a text string, not a name, and its value is not checked.
					string instEntryT = EntryT;
					validation.Start(DictionaryTokens.MK);
					AppearanceCharacteristicsElement instEntryMK = EntryMK; if (instEntryMK != null) instEntryMK.Validate(validation);
					validation.Start(DictionaryTokens.A);
					ActionElement instEntryA = EntryA; if (instEntryA != null) instEntryA.Validate(validation);
					validation.Start(DictionaryTokens.AA);
					AnnotationAdditionalActionsElement instEntryAA = EntryAA; if (instEntryAA != null) instEntryAA.Validate(validation);
				}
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
		#endregion

		#region Entry Access

		public string EntryT
		{
			get
			{
				return GetString(DictionaryTokens.T);
			}
			set
			{
				SetString(DictionaryTokens.T, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AppearanceCharacteristicsElement mEntryMK;
		public AppearanceCharacteristicsElement EntryMK
		{
			get
			{
				if (mEntryMK == null) mEntryMK = GetElement<AppearanceCharacteristicsElement>(DictionaryTokens.MK, false, null);
				return mEntryMK;
			}
			set
			{
				mEntryMK = SetElement<AppearanceCharacteristicsElement>(DictionaryTokens.MK, false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ActionElement mEntryA;
		public ActionElement EntryA
		{
			get
			{
				// Autodetect picks the ActionElement subclass from the stored dictionary, so the
				// cached instance can be a derived type.
				if (mEntryA == null) mEntryA = GetElement<ActionElement>(DictionaryTokens.A, false, ElementFactories.AutodetectFactory);
				return mEntryA;
			}
			set
			{
				// The setter uses the same factory as the getter, so the cached element after a
				// write matches what a fresh read would build.
				mEntryA = SetElement<ActionElement>(DictionaryTokens.A, false, ElementFactories.AutodetectFactory, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AnnotationAdditionalActionsElement mEntryAA;
		public AnnotationAdditionalActionsElement EntryAA
		{
			get
			{
				if (mEntryAA == null) mEntryAA = GetElement<AnnotationAdditionalActionsElement>(DictionaryTokens.AA, false, null);
				return mEntryAA;
			}
			set
			{
				mEntryAA = SetElement<AnnotationAdditionalActionsElement>(DictionaryTokens.AA, false, null, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached content
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// All three cached entries are reset so that later reads rebuild them from the current
			// atom.
			mEntryMK = null;
			mEntryA = null;
			mEntryAA = null;
		}

	}
}
