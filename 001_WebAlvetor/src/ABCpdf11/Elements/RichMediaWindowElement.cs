using System;
using System.Diagnostics;

using WebAlvetor.ABCpdf11;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Operators;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Provides specialized access to <b>RichMediaWindow</b> PDF object
	/// </summary>
	public class RichMediaWindowElement : Element
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree)
		/// </summary>
		public RichMediaWindowElement()
			: base()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public RichMediaWindowElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign returns false when the atom cannot back this element, and that case throws
			// here instead of leaving an element with no atom.
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public RichMediaWindowElement(IndirectObject obj)
			: this()
		{
			// A failed Assign throws here, so a constructed element is never left unbound.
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
		public RichMediaWindowElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default matches neither branch, so the Indirect value left by the parameterless
			// constructor is kept.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			this.Create(relation.Host);
		}
		#endregion

		#region Inherited Interface

		/// <summary>
		/// Override of <see cref="Element.Assign(Atom, IndirectObject)"/>
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		/// <returns><b>True</b> on success</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment must succeed first; any atom that is not a dictionary is then
			// rejected, so entry access can rely on a DictAtom.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone the element and its children
		/// </summary>
		/// <returns>Cloned element</returns>
		public override object Clone()
		{
			return Clone<RichMediaWindowElement>(this, Indirect);
		}

		/// <summary>
		/// Version of element
		/// </summary>
		/// <param name="entry">Entry name</param>
		/// <returns>PDF version where new entry <paramref name="entry"/> has been defined</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version other than None from the base means the base already knows the entry, and
			// that answer takes precedence.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			// Type, Width, Height and Position are reported as PDF 1.7 extension level 3 entries;
			// any other name keeps the base answer.
			if (entry == DictionaryTokens.Type || entry == DictionaryTokens.Width || entry == DictionaryTokens.Height || entry == DictionaryTokens.Position)
				return PDFVersion.PDF17Extension3;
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
					// Set only after base.Validate, because the base clears ValidationContext in
					// its own finally block; it is cleared again in this method's finally block.
					ValidationContext = validation;
					validation.Start(DictionaryTokens.Type);
					String value;
					// A missing Type is allowed, and only a present value other than
					// RichMediaWindow is reported.
					value = EntryType; if (!(value == RichMediaTokens.TypeRichMediaWindow)) if (value != null) validation.ReportIncorrectEntryValue(value);
					validation.Start(DictionaryTokens.Width);
					RichMediaDimensionsElement instEntryWidth = EntryWidth; if (instEntryWidth != null) instEntryWidth.Validate(validation);
					validation.Start(DictionaryTokens.Height);
					RichMediaDimensionsElement instEntryHeight = EntryHeight; if (instEntryHeight != null) instEntryHeight.Validate(validation);
					validation.Start(DictionaryTokens.Position);
					RichMediaPositionElement instEntryPosition = EntryPosition; if (instEntryPosition != null) instEntryPosition.Validate(validation);
				}
			}
			catch (Exception exception)
			{
				validation.ReportException(this, exception);
			}
			finally
			{
				// This runs even after an exception or a refused Start, so the context never
				// outlives the call and Finish always pairs with Start.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Entry Access

		public string EntryType
		{
			get
			{
				return GetName(DictionaryTokens.Type);
			}
			set
			{
				SetName(DictionaryTokens.Type, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryWidth;
		public RichMediaDimensionsElement EntryWidth
		{
			get
			{
				// The element is cached on first read; ClearCache must reset this field, or it
				// goes on returning a wrapper over a replaced atom.
				if (mEntryWidth == null) mEntryWidth = GetElement<RichMediaDimensionsElement>(DictionaryTokens.Width, false, null);
				return mEntryWidth;
			}
			set
			{
				// The cache takes whatever SetElement returns, so a later read sees the stored
				// element and not the caller's argument.
				mEntryWidth = SetElement<RichMediaDimensionsElement>(DictionaryTokens.Width, false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaDimensionsElement mEntryHeight;
		public RichMediaDimensionsElement EntryHeight
		{
			get
			{
				if (mEntryHeight == null) mEntryHeight = GetElement<RichMediaDimensionsElement>(DictionaryTokens.Height, false, null);
				return mEntryHeight;
			}
			set
			{
				mEntryHeight = SetElement<RichMediaDimensionsElement>(DictionaryTokens.Height, false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RichMediaPositionElement mEntryPosition;
		public RichMediaPositionElement EntryPosition
		{
			get
			{
				if (mEntryPosition == null) mEntryPosition = GetElement<RichMediaPositionElement>(DictionaryTokens.Position, false, null);
				return mEntryPosition;
			}
			set
			{
				mEntryPosition = SetElement<RichMediaPositionElement>(DictionaryTokens.Position, false, null, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached content
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry field must be nulled here, otherwise reads after an atom change
			// return stale wrappers.
			base.ClearCache();
			mEntryWidth = null;
			mEntryHeight = null;
			mEntryPosition = null;
		}

	}
}
