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
	/// Provides specialized access to <b>Separation</b> PDF object
	/// </summary>
	public class SeparationElement : Element
	{

		#region Creation Methods

		/// <summary>
		/// Initializes a new instance (a PDF object not associated with any
		/// document or pagetree)
		/// </summary>
		public SeparationElement()
			: base()
		{
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="atom">PDF atom</param>
		/// <param name="host">PDF document hosting the element</param>
		public SeparationElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException(Utility.ExceptionMessage(Are.NotNull_3));
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="obj">PDF object</param>
		public SeparationElement(IndirectObject obj)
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
		public SeparationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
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
			// Base assignment must succeed first; a non-dictionary atom is then rejected, which
			// DictAtom use in EntryDeviceColorant relies on.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Clone the element and its children
		/// </summary>
		/// <returns>Cloned element</returns>
		public override object Clone()
		{
			return Clone<SeparationElement>(this, Indirect);
		}

		/// <summary>
		/// Determine entries required by the element
		/// </summary>
		/// <param name="entries">List of required entries</param>
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Pages and DeviceColorant are required; ColorSpace stays optional and is validated
			// only when present.
			entries.AddRange(new string[] { PageTokens.SeparationPages, PageTokens.SeparationDeviceColorant });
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
			// Pages, DeviceColorant and ColorSpace report PDF10.
			if (entry == PageTokens.SeparationPages || entry == PageTokens.SeparationDeviceColorant || entry == PageTokens.SeparationColorSpace)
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
					validation.Start(PageTokens.SeparationPages);
					int i, k;
					var list5 = EntryPages;
					// Missing Pages is reported, while an empty Pages array produces no error
					// here.
					if (list5 == null)
						validation.ReportMissingRequiredEntry();
					if (list5 != null)
					{
						int pageCount = list5.Count;
						try
						{
							// The context is set on the cached array, and the finally block clears
							// it even when a page's validation throws.
							mEntryPages.ValidationContext = ValidationContext;
							for (k = 0; k < pageCount; ++k)
							{
								var po = list5[k];
								if (po != null)
									po.Validate(validation);
							}
						}
						finally
						{
							mEntryPages.ValidationContext = null;
						}
					}
					validation.Start(PageTokens.SeparationDeviceColorant);
					var elem = EntryDeviceColorant;
					if (elem == null)
						validation.ReportMissingRequiredEntry();
					// DeviceColorant can be a name or a string; each type is read only to check
					// that it is accessible, so a failure is caught and reported as an exception.
					if (elem != null && elem.Atom is NameAtom)
					{
						var instEntryDeviceColorant_TypeSwitch_S1 = ((NameAtom)(elem.Atom)).Text;
					}
					if (elem != null && elem.Atom is StringAtom)
					{
						var instEntryDeviceColorant_TypeSwitch_S2 = ((StringAtom)(elem.Atom)).Text;
					}
					// ColorSpace is optional, so an absent array adds no report.
					validation.Start(PageTokens.SeparationColorSpace);
					var ary2 = EntryColorSpace;
					if (ary2 != null)
					{
						int colorSpaceCount = ary2.Count;
						try
						{
							mEntryColorSpace.ValidationContext = ValidationContext;
							for (i = 0; i < colorSpaceCount; ++i)
							{
								var cs2 = ary2[i];
								if (cs2 != null)
									cs2.Validate(validation);
							}
						}
						finally
						{
							mEntryColorSpace.ValidationContext = null;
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
		protected ArrayElement<PageObjectElement> mEntryPages;
		public ArrayElement<PageObjectElement> EntryPages
		{
			get
			{
				// The true flag differs from the other arrays here; every other array entry in
				// these files passes false in that position.
				if (mEntryPages == null) mEntryPages = GetArrayElement<PageObjectElement>(PageTokens.SeparationPages, true, false, false, null);
				return mEntryPages;
			}
			set
			{
				mEntryPages = SetArrayElement<PageObjectElement>(PageTokens.SeparationPages, true, false, false, null, value);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryDeviceColorant;
		public Element EntryDeviceColorant
		{
			get
			{
				if (mEntryDeviceColorant == null)
				{
					// The raw atom, which may be a reference, is what gets wrapped; resolving it
					// only decides its type.
					var ato = DictAtom[PageTokens.SeparationDeviceColorant];
					var resolvedAtom = Host.Resolve(ato);
					// A value that resolves to neither a name nor a string leaves the getter
					// returning null, the same as an absent entry.
					if (resolvedAtom != null)
					{
						if (resolvedAtom is NameAtom) { mEntryDeviceColorant = new Element(ato, Host); }
						else if (resolvedAtom is StringAtom) { mEntryDeviceColorant = new Element(ato, Host); }
					}
				}
				return mEntryDeviceColorant;
			}
			set
			{
				// The name, string and other branches all store the value the same way; a null
				// value removes the entry and clears the cache.
				if (value != null && value.Atom is NameAtom) { mEntryDeviceColorant = SetElement<Element>(PageTokens.SeparationDeviceColorant, false, ElementFactories.AutodetectFactory, value); }
				else if (value != null && value.Atom is StringAtom) { mEntryDeviceColorant = SetElement<Element>(PageTokens.SeparationDeviceColorant, false, ElementFactories.AutodetectFactory, value); }
				else if (value != null) mEntryDeviceColorant = SetElement<Element>(PageTokens.SeparationDeviceColorant, false, ElementFactories.AutodetectFactory, value);
				else mEntryDeviceColorant = SetElement<Element>(PageTokens.SeparationDeviceColorant, false, null, null);
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<ColorSpaceElement> mEntryColorSpace;
		public ArrayElement<ColorSpaceElement> EntryColorSpace
		{
			get
			{
				if (mEntryColorSpace == null) mEntryColorSpace = GetArrayElement<ColorSpaceElement>(PageTokens.SeparationColorSpace, false, false, false, ElementFactories.ColorSpaceFactory);
				return mEntryColorSpace;
			}
			set
			{
				mEntryColorSpace = SetArrayElement<ColorSpaceElement>(PageTokens.SeparationColorSpace, false, false, false, ElementFactories.ColorSpaceFactory, value);
			}
		}
		#endregion

		/// <summary>
		/// Clear cached content
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			mEntryPages = null;
			// DeviceColorant is cached like the arrays, so it has to be cleared together with
			// them.
			mEntryDeviceColorant = null;
			mEntryColorSpace = null;
		}

	}
}
