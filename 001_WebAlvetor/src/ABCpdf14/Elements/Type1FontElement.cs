#pragma warning disable CS0169
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace WebAlvetor.ABCpdf14.Elements
{
/// <summary>
/// Represents a Type1FontElement.
/// </summary>
	public class Type1FontElement : FontElement
	{
		/// <summary>
		/// These fields cache child elements lazily, and ClearCache resets all four.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryWidths;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected FontDescriptorElement mEntryFontDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryEncoding;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected StreamElement mEntryToUnicode;

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		public Type1FontElement() { Indirect = true; }

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="atom">The Atom being wrapped.</param>
		/// <param name="host">The PDF containing this Element.</param>
		public Type1FontElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom,host)) throw new ArgumentException(EncodedStrings.Get(1512992882));
		}

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="obj">An Atom inside a PDF.</param>
		public Type1FontElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(EncodedStrings.Get(1512992830));
		}

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="relation">An Element inside a PDF.</param>
		/// <param name="options">Use <c>CreationOptions.Direct</c> or <c>CreationOptions.Indirect</c> to specify the indirectness of the new Element. The default is <c>CreationOptions.Default</c>, which uses the existing Element's indirectness.</param>
		public Type1FontElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			switch (options)
			{
				case CreationOptions.Indirect:
					{
						Indirect = true;
						break;
					}

				case CreationOptions.Direct:
					{
						Indirect = false;
						break;
					}
			}

			Create(relation.Host);
		}

		/// <summary>
		/// Returns a clone of this element.
		/// </summary>
		/// <remarks>
		/// <para>Use this method to ensure that this element belongs to a given PDF object. If the element 
		/// already belongs to the specified PDF object, it will be returned unchanged. Otherwise, a copy is 
		/// made.</para>
		/// </remarks>
		public override object Clone()
		{
			return Clone<Type1FontElement>(this,Indirect);
		}

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Unlike the halftone types, Type is listed here and its absence is reported during
			// validation.
			entries.AddRange(new string[] {
							EncodedStrings.Get(1512978064),
							EncodedStrings.Get(1512964490),
							EncodedStrings.Get(1512998614),
							EncodedStrings.Get(1512991329),
							EncodedStrings.Get(1513016072),
							EncodedStrings.Get(1513016088),
							EncodedStrings.Get(1513015531),
							EncodedStrings.Get(1512964450)});
		}

		/// <summary>
		/// Returns the version in which the specified property was added.
		/// </summary>
		/// <returns>A <c>PDFVersion</c>.</returns>
		/// <param name="entry">The entry to check.</param>
		/// <remarks>
		/// <para>This method will return <c>PDFVersion.None</c> if the entry is not recognized.</para>
		/// </remarks>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None) return version;

			if (entry == EncodedStrings.Get(1512978064))
			{
				// Type
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1512964490))
			{
				// Subtype
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1512998614))
			{
				// Name
				version = PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
			}
			else if (entry == EncodedStrings.Get(1512991329))
			{
				// BaseFont
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513016072))
			{
				// FirstChar
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513016088))
			{
				// LastChar
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513015531))
			{
				// Widths
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1512964450))
			{
				// FontDescriptor
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1512964595))
			{
				// Encoding
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1512979679))
			{
				// ToUnicode
				version = PDFVersion.PDF12;
			}

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
                if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(EncodedStrings.Get(1512978064)); // Type
                string type_ = EntryType;
                if (type_ == null) validation.ReportMissingRequiredEntry();
				if (type_ != null && type_ != EncodedStrings.Get(1512967825)) // Font
					validation.ReportIncorrectEntryValue(type_);

				validation.Start(EncodedStrings.Get(1512964490)); // Subtype
                string subtype_ = EntrySubtype;
                if (subtype_ == null) validation.ReportMissingRequiredEntry();
				if (subtype_ != null
					&& subtype_ != EncodedStrings.Get(1512964484) // Type1
					&& subtype_ != EncodedStrings.Get(1512964496)) // MMType1
					validation.ReportIncorrectEntryValue(subtype_);

				validation.Start(EncodedStrings.Get(1512998614)); // Name
                _ = EntryName;

				validation.Start(EncodedStrings.Get(1512991329)); // BaseFont
                string baseFont_ = EntryBaseFont;
                if (baseFont_ == null) validation.ReportMissingRequiredEntry();
				// For the twelve BaseFont names tested below, FirstChar, LastChar, Widths and
				// FontDescriptor may be omitted without a report.
				bool standardFont_ = false;
				if (baseFont_ != null)
				{
					if (baseFont_ == EncodedStrings.Get(1512986715)
						|| baseFont_ == EncodedStrings.Get(1512987112)
						|| baseFont_ == EncodedStrings.Get(1512986986)
						|| baseFont_ == EncodedStrings.Get(1512987057)
						|| baseFont_ == EncodedStrings.Get(1512986687)
						|| baseFont_ == EncodedStrings.Get(1512987015)
						|| baseFont_ == EncodedStrings.Get(1512987072)
						|| baseFont_ == EncodedStrings.Get(1512986709)
						|| baseFont_ == EncodedStrings.Get(1512987003)
						|| baseFont_ == EncodedStrings.Get(1512987128)
						|| baseFont_ == EncodedStrings.Get(1512986626)
						|| baseFont_ == EncodedStrings.Get(1512987093))
					{
						standardFont_ = true;
					}
				}

				validation.Start(EncodedStrings.Get(1513016072)); // FirstChar
                int? firstChar_ = EntryFirstChar;
                if (firstChar_ == null && !standardFont_) validation.ReportMissingRequiredEntry();

				validation.Start(EncodedStrings.Get(1513016088)); // LastChar
                int? lastChar_ = EntryLastChar;
                if (lastChar_ == null && !standardFont_) validation.ReportMissingRequiredEntry();

				validation.Start(EncodedStrings.Get(1513015531)); // Widths
                IList<double>? widths_ = EntryWidths;
                if (widths_ == null && !standardFont_) validation.ReportMissingRequiredEntry();
				if (widths_ != null)
				{

                    // The count is read before the context is set, so a failure in reading Count
                    // is not reported under the Widths context.
                    int widthsCount_ = widths_.Count;
                    try
                    {
						// This uses the cached field that the EntryWidths getter just filled; each
						// element access below is validated with this context.
						mEntryWidths.ValidationContext = ValidationContext;
						for (int n3=0;n3<widthsCount_;n3++)
						{
						    _ = widths_[n3];
						}
					}
					finally
					{
						// Clearing in finally keeps the array from holding the context once
						// validation ends, even after an exception.
						mEntryWidths.ValidationContext = null;
					}
				}

				validation.Start(EncodedStrings.Get(1512964450)); // FontDescriptor
                FontDescriptorElement? fontDescriptor_ = EntryFontDescriptor;
                if (fontDescriptor_ == null && !standardFont_) validation.ReportMissingRequiredEntry();
				if (fontDescriptor_ != null)
				{
					// FontDescriptor must be an indirect object; a direct dictionary is reported
					// here but is still validated.
					if (fontDescriptor_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					if (fontDescriptor_ != null) fontDescriptor_.Validate(validation);
				}

				validation.Start(EncodedStrings.Get(1512964595)); // Encoding
                Element encoding_ = EntryEncoding;
                // A name must be one of the three listed encodings; any other value is validated
                // as an encoding element.
                if (encoding_ != null && encoding_.Atom is NameAtom)
				{
					string text_ = ((NameAtom) encoding_.Atom).Text;
					if (text_ != null
						&& text_ != EncodedStrings.Get(1512976918) // MacExpertEncoding
						&& text_ != EncodedStrings.Get(1512977401) // MacRomanEncoding
						&& text_ != EncodedStrings.Get(1512979726)) // WinAnsiEncoding
						validation.ReportIncorrectEntryValue(text_);
				}

				if (encoding_ != null)
				{
					if (encoding_ != null) encoding_.Validate(validation);
				}

				validation.Start(EncodedStrings.Get(1512979679)); // ToUnicode
                StreamElement? toUnicode_ = EntryToUnicode;
                if (toUnicode_ != null)
				{
					// ToUnicode is optional but must be indirect whenever it is present.
					if (toUnicode_.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					if (toUnicode_ != null) toUnicode_.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this,ex);
			}
			finally
			{
                // This is cleared in finally so that a returned or failed validation never leaves
                // a stale context on the element.
                ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Subtype</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>string?</c>.</value>
		/// <remarks>
		/// <para>This entry must contain one of the following name values:</para>
		/// <p>&#9;&#8226;<c>Type1</c></p>
		/// <p>&#9;&#8226;<c>MMType1</c></p>
		/// </remarks>
		public string? EntrySubtype
		{
			get
			{
				return GetName(EncodedStrings.Get(1512964490)); // Subtype
			}
			set
			{
				SetName(EncodedStrings.Get(1512964490),value); // Subtype
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Name</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>string?</c>.</value>
		public string? EntryName
		{
			get
			{
				return GetName(EncodedStrings.Get(1512998614)); // Name
			}
			set
			{
				SetName(EncodedStrings.Get(1512998614),value); // Name
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>BaseFont</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>string?</c>.</value>
		public string? EntryBaseFont
		{
			get
			{
				return GetName(EncodedStrings.Get(1512991329)); // BaseFont
			}
			set
			{
				SetName(EncodedStrings.Get(1512991329),value); // BaseFont
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>FirstChar</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>int?</c>.</value>
		public int? EntryFirstChar
		{
			get
			{
				return GetNum(EncodedStrings.Get(1513016072)); // FirstChar
			}
			set
			{
				SetNum(EncodedStrings.Get(1513016072),value); // FirstChar
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>LastChar</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>int?</c>.</value>
		public int? EntryLastChar
		{
			get
			{
				return GetNum(EncodedStrings.Get(1513016088)); // LastChar
			}
			set
			{
				SetNum(EncodedStrings.Get(1513016088),value); // LastChar
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Widths</c> entry in the font dictionary.
		/// </summary>
		/// <value>An <c>IList&lt;double&gt;?</c>.</value>
		public IList<double>? EntryWidths
		{
			get
			{
				// This is cached after the first read; if the entry is absent, the field stays
				// null and the lookup runs again next time.
				if (mEntryWidths == null) mEntryWidths = GetAtomicArrayElement<double>(EncodedStrings.Get(1513015531),false,AtomicTypes.Numbers); // Widths
				return mEntryWidths;
			}
			set
			{
				// The current cached array is passed in so that the setter can reuse or replace
				// it.
				mEntryWidths = SetAtomicArrayElement<double>(EncodedStrings.Get(1513015531),AtomicTypes.Numbers,mEntryWidths,value); // Widths
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>FontDescriptor</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>FontDescriptorElement?</c>.</value>
		public FontDescriptorElement? EntryFontDescriptor
		{
			get
			{
				if (mEntryFontDescriptor == null) mEntryFontDescriptor = GetElement<FontDescriptorElement>(EncodedStrings.Get(1512964450),true,null); // FontDescriptor
				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>(EncodedStrings.Get(1512964450),true,null,value); // FontDescriptor
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Encoding</c> entry in the font dictionary.
		/// </summary>
		/// <value>An <c>Element?</c>.</value>
		/// <remarks>
		/// <para>This entry may be set to an Element containing a name with one of the following values:</para>
		/// <p>&#9;&#8226;<c>MacRomanEncoding</c></p>
		/// <p>&#9;&#8226;<c>MacExpertEncoding</c></p>
		/// <p>&#9;&#8226;<c>WinAnsiEncoding</c></p>
		/// </remarks>
		public Element? EntryEncoding
		{
			get
			{
				if (mEntryEncoding == null)
				{
					Atom atom = DictAtom[EncodedStrings.Get(1512964595)]; // Encoding
					// The resolved atom is tested, so an indirect reference to a name is also
					// wrapped as a plain Element rather than as an EncodingElement.
					if (Host.Resolve(atom) is NameAtom) mEntryEncoding = new Element(atom,Host);
					else mEntryEncoding = GetElement<EncodingElement>(EncodedStrings.Get(1512964595),false,null); // Encoding
				}

				return mEntryEncoding;
			}
			set
			{
				// A name goes through first so that it is never wrapped as an EncodingElement.
				if (value != null && value.Atom is NameAtom) mEntryEncoding = SetElement<Element>(EncodedStrings.Get(1512964595),false,ElementFactories.AutodetectFactory, value); // Encoding
				else
				{
					if (value is EncodingElement) mEntryEncoding = SetElement<EncodingElement>(EncodedStrings.Get(1512964595),false,null, value as EncodingElement); // Encoding
					else
					{
						if (value != null) mEntryEncoding = SetElement<Element>(EncodedStrings.Get(1512964595),false,ElementFactories.AutodetectFactory, value); // Encoding
						else mEntryEncoding = SetElement<Element>(EncodedStrings.Get(1512964595),false,null,null); // Encoding
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>ToUnicode</c> entry in the font dictionary.
		/// </summary>
		/// <value>A <c>StreamElement?</c>.</value>
		public StreamElement? EntryToUnicode
		{
			get
			{
				if (mEntryToUnicode == null) mEntryToUnicode = GetElement<StreamElement>(EncodedStrings.Get(1512979679),true,null); // ToUnicode
				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = SetElement<StreamElement>(EncodedStrings.Get(1512979679),true,null,value); // ToUnicode
			}
		}

		/// <summary>
		/// Releases cached copies of child elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Element fields
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}

	}
}
