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
	/// Provides specialized access to <b>SelectorRendition</b> PDF object
	/// </summary>
	public class SelectorRenditionElement : RenditionElement
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree)
		/// </summary>
		public SelectorRenditionElement()
			: base()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public SelectorRenditionElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public SelectorRenditionElement(IndirectObject obj)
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
		public SelectorRenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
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
			return Clone<SelectorRenditionElement>(this, Indirect);
		}

		/// <summary>
		/// Determine entries required by the element
		/// </summary>
		/// <param name="entries">List of required entries</param>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// S and R are required for a selector rendition on top of the inherited required
			// entries.
			entries.AddRange(new string[] { DictionaryTokens.S, RichMediaTokens.R });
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
			// All three entries report PDF10; a version the base knows is returned before them.
			if (entry == DictionaryTokens.Type || entry == DictionaryTokens.S || entry == RichMediaTokens.R)
				return PDFVersion.PDF10;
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
					validation.Start(DictionaryTokens.Type);
					String value;
					int j;

					value = EntryType;
					// Type is optional, but when present it has to be the Rendition type name.
					if (!(value == DictionaryTokens.TypeRendition || value == null))
						validation.ReportIncorrectEntryValue(value);
					validation.Start(DictionaryTokens.S);
					string instEntryS = EntryS;
					// A missing S is reported once as missing; the null test below stops a second
					// report as incorrect.
					if (instEntryS == null)
						validation.ReportMissingRequiredEntry();
					if (!(instEntryS == RichMediaTokens.SelectorTypeSelector || instEntryS == null))
						validation.ReportIncorrectEntryValue(instEntryS);
					validation.Start(RichMediaTokens.R);
					IList<RenditionElement> instEntryR = EntryR;
					// A missing R array is reported, but an empty array passes with nothing to
					// check.
					if (instEntryR == null)
						validation.ReportMissingRequiredEntry();
					if (instEntryR != null)
					{
						int n2 = instEntryR.Count;
						try
						{
							// The context goes on the cached array and not the local copy, and the
							// finally block clears it even when an item's validation throws.
							mEntryR.ValidationContext = ValidationContext;
							for (j = 0; j < n2; ++j)
							{
								var e2 = instEntryR[j];
								// Null items are skipped and are not reported.
								if (e2 != null) e2.Validate(validation);
							}
						}
						finally
						{
							mEntryR.ValidationContext = null;
						}
					}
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

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<RenditionElement> mEntryR;
		public ArrayElement<RenditionElement> EntryR
		{
			get
			{
				// Autodetect lets each array item become the rendition subclass that fits its
				// dictionary, including a nested selector.
				if (mEntryR == null) mEntryR = GetArrayElement<RenditionElement>(RichMediaTokens.R, false, false, false, ElementFactories.AutodetectFactory);
				return mEntryR;
			}
			set
			{
				mEntryR = SetArrayElement<RenditionElement>(RichMediaTokens.R, false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached content
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryR = null;
		}

	}
}
