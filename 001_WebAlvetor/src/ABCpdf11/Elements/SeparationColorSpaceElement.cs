using System;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Provides specialized access to <b>SeparationColorSpace</b> PDF object
	/// </summary>
	public class SeparationColorSpaceElement : ColorSpaceElement
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree)
		/// </summary>
		public SeparationColorSpaceElement()
			: base()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public SeparationColorSpaceElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public SeparationColorSpaceElement(IndirectObject obj)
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
		public SeparationColorSpaceElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			this.Create(relation.Host);
		}
		#endregion

		#region Inherited Interface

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
			// Any entry the base does not date is reported as PDF 1.2, including names this class
			// never reads.
			return PDFVersion.PDF12;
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
					validation.Start(DictionaryTokens.Name);
					// The colorant name, the alternate space and the tint transform each report
					// their own missing-entry error, and checking goes on after one is missing.
					if (EntryName == null)
						validation.ReportMissingRequiredEntry();
					validation.Start(ColorSpaceTokens.SeparationAlternateColorSpace);
					var elem = EntryAlternateColorSpace;
					if (elem == null)
						validation.ReportMissingRequiredEntry();
					if (elem != null) elem.Validate(validation);
					validation.Start(ColorSpaceTokens.SeparationTintTransform);
					var fe = EntryTintTransform;
					if (fe == null)
						validation.ReportMissingRequiredEntry();
					if (fe != null) fe.Validate(validation);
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

		/// <summary>
		/// The colorant name for this separation
		/// </summary>
		public string EntryName
		{
			get
			{
				// A Separation color space is an array, so the name is read from index 1 of the
				// array and not from a dictionary key.
				return GetName(ArrayAtom, 1);
			}
			set
			{
				SetName(ArrayAtom, 1, value);
			}
		}

		/// <summary>
		/// An alternate color space that can represent the colors in this separation
		/// </summary>
		public ColorSpaceElement EntryAlternateColorSpace
		{
			get
			{
				// Index 2 holds the alternate space; it is read again on every access because this
				// class keeps no cached field for it.
				return GetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory);
			}
			set
			{
				SetElement<ColorSpaceElement>(2, false, ElementFactories.ColorSpaceFactory, value);
			}
		}

		/// <summary>
		/// A function used to transform this color space into one of its alternate color spaces
		/// </summary>
		public FunctionElement EntryTintTransform
		{
			get
			{
				// Index 3 holds the tint transform; autodetect picks the function subclass from
				// the stored object.
				return GetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory);
			}
			set
			{
				SetElement<FunctionElement>(3, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

	}
}
