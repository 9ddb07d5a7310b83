using System;
using System.Collections.Generic;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Provides specialized access to <b>RubberStampAnnotation</b> PDF object
	/// </summary>
	public class RubberStampAnnotationElement : MarkupAnnotationElement
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree). <see cref="Element.Indirect"/> is automatially 
		/// set to <b>true</b>.
		/// </summary>
		public RubberStampAnnotationElement()
			: base()
		{
			// Annotations default to indirect; the relation constructor can still switch this off
			// with CreationOptions.Direct.
			Indirect = true;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public RubberStampAnnotationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public RubberStampAnnotationElement(IndirectObject obj)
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
		public RubberStampAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only an explicit option overrides the indirect default set by the parameterless
			// constructor.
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
			return Clone<RubberStampAnnotationElement>(this, Indirect);
		}

		/// <summary>
		/// Determine entries required by the element
		/// </summary>
		/// <param name="entries">List of required entries</param>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Subtype is added after the base entries, so the list carries the inherited required
			// entries too, and a name the base already lists can appear twice.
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
			// Subtype and Name report PDF10.
			if (entry == DictionaryTokens.Subtype || entry == DictionaryTokens.Name)
				return PDFVersion.PDF10;
			// IT is the only entry here that needs PDF 2.0.
			if (entry == DictionaryTokens.IT)
				return PDFVersion.PDF20;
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
					// A missing Subtype is reported once as missing; the null test below then
					// keeps it from also being reported as incorrect.
					if (value == null)
						validation.ReportMissingRequiredEntry();
					if (!(value == DictionaryTokens.SubtypeRubberStampAnnotation || value == null))
						validation.ReportIncorrectEntryValue(value);
					validation.Start(DictionaryTokens.Name);
					// Name and IT have no value check beyond being read; a read that throws is
					// caught and reported as an exception for this element.
					string instEntryName = EntryName;
					validation.Start(DictionaryTokens.IT);
					string instEntryIT = EntryIT;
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

		public string EntryName
		{
			get
			{
				return GetName(DictionaryTokens.Name);
			}
			set
			{
				SetName(DictionaryTokens.Name, value);
			}
		}

		public string EntryIT
		{
			get
			{
				return GetName(DictionaryTokens.IT);
			}
			set
			{
				SetName(DictionaryTokens.IT, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached content
		/// </summary>
		public override void ClearCache()
		{
			// This class keeps no cached fields of its own, so only the base cache is cleared.
			base.ClearCache();
		}

	}
}
