#pragma warning disable CS0169
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Atoms;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
/// <summary>
/// Represents a Type10HalftoneElement.
/// </summary>
	public class Type10HalftoneElement : HalftoneElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		public Type10HalftoneElement() { }

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="atom">The Atom being wrapped.</param>
		/// <param name="host">The PDF containing this Element.</param>
		public Type10HalftoneElement(Atoms.Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom,host)) throw new ArgumentException(EncodedStrings.Get(1512992882));
		}

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="obj">An Atom inside a PDF.</param>
		public Type10HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException(EncodedStrings.Get(1512992830));
		}

		/// <summary>
		/// Creates a new Element.
		/// </summary>
		/// <param name="relation">An Element inside a PDF.</param>
		/// <param name="options">Use <c>CreationOptions.Direct</c> or <c>CreationOptions.Indirect</c> to specify the indirectness of the new Element. The default is <c>CreationOptions.Default</c>, which uses the existing Element's indirectness.</param>
		public Type10HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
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
			return Clone<Type10HalftoneElement>(this,Indirect);
		}

		/// <summary>
		/// The base class adds its required entries first; these three follow. Type is left out
		/// because the dictionary may omit it.
		/// </summary>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			// Type is optional
			entries.AddRange(new string[] {
							EncodedStrings.Get(1513009504),
							EncodedStrings.Get(1513015493),
							EncodedStrings.Get(1513015511)});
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
			else if (entry == EncodedStrings.Get(1513009504))
			{
				// HalftoneType
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513015457))
			{
				// HalftoneName
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513015493))
			{
				// Xsquare
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513015511))
			{
				// Ysquare
				version = PDFVersion.PDF10;
			}
			else if (entry == EncodedStrings.Get(1513015476))
			{
				// TransferFunction
				version = PDFVersion.PDF10;
			}

			return version;
		}

		public override void Validate(Validation validation)
		{
			try
			{
                // When Start returns false, the finally block still runs Finish and clears the
                // context.
                if (!validation.Start(this)) return;

				base.Validate(validation);
				ValidationContext = validation;

				validation.Start(EncodedStrings.Get(1512978064)); // Type
                string type_ = EntryType;
                if (type_ != null && type_ != EncodedStrings.Get(1513008755)) // Halftone
					validation.ReportIncorrectEntryValue(type_);

				validation.Start(EncodedStrings.Get(1513009504)); // HalftoneType
                int? halftoneType_ = EntryHalftoneType;
                if (halftoneType_ == null) validation.ReportMissingRequiredEntry();
				// A null HalftoneType falls through here without a second report, because the
				// missing entry was already reported just above.
				switch (halftoneType_)
				{
					case 10:
					case null:
						break;

					default:
						validation.ReportIncorrectEntryValue(String.Empty+halftoneType_);
						break;
				}

				validation.Start(EncodedStrings.Get(1513015457)); // HalftoneName
                _ = EntryHalftoneName;

				validation.Start(EncodedStrings.Get(1513015493)); // Xsquare
                int? xsquare_ = EntryXsquare;
                if (xsquare_ == null) validation.ReportMissingRequiredEntry();

				validation.Start(EncodedStrings.Get(1513015511)); // Ysquare
                int? ysquare_ = EntryYsquare;
                if (ysquare_ == null) validation.ReportMissingRequiredEntry();

				validation.Start(EncodedStrings.Get(1513015476)); // TransferFunction
                Element transferFunction_ = EntryTransferFunction;
                // A name is accepted only as Identity; any other value is validated as a function
                // element instead.
                if (transferFunction_ != null && transferFunction_.Atom is NameAtom)
				{
					string text_ = ((NameAtom) transferFunction_.Atom).Text;
					if (text_ != null && text_ != EncodedStrings.Get(1512983572)) // Identity
						validation.ReportIncorrectEntryValue(text_);
				}

				if (transferFunction_ != null)
				{
					// This runs for both names and functions, so a name Element is validated as
					// well as being checked above.
					if (transferFunction_ != null) transferFunction_.Validate(validation);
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
		/// Gets or sets the value of the validated <c>HalftoneName</c> entry in the halftone dictionary.
		/// </summary>
		/// <value>A <c>string?</c>.</value>
		public string? EntryHalftoneName
		{
			get
			{
				return GetString(EncodedStrings.Get(1513015457)); // HalftoneName
			}
			set
			{
				SetString(EncodedStrings.Get(1513015457),value); // HalftoneName
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Xsquare</c> entry in the halftone dictionary.
		/// </summary>
		/// <value>A <c>int?</c>.</value>
		public int? EntryXsquare
		{
			get
			{
				return GetNum(EncodedStrings.Get(1513015493)); // Xsquare
			}
			set
			{
				SetNum(EncodedStrings.Get(1513015493),value); // Xsquare
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>Ysquare</c> entry in the halftone dictionary.
		/// </summary>
		/// <value>A <c>int?</c>.</value>
		public int? EntryYsquare
		{
			get
			{
				return GetNum(EncodedStrings.Get(1513015511)); // Ysquare
			}
			set
			{
				SetNum(EncodedStrings.Get(1513015511),value); // Ysquare
			}
		}

		/// <summary>
		/// Gets or sets the value of the validated <c>TransferFunction</c> entry in the halftone dictionary.
		/// </summary>
		/// <value>An <c>Element?</c>.</value>
		/// <remarks>
		/// <para>This entry may be set to an Element containing a name with a value of <c>Identity</c>.</para>
		/// </remarks>
		public Element? EntryTransferFunction
		{
			get
			{
				// The entry is read once and then cached; ClearCache must reset the field, or
				// later reads return the old value.
				if (mEntryTransferFunction == null)
				{
					Atom atom = DictAtom[EncodedStrings.Get(1513015476)]; // TransferFunction
					// The resolved atom is tested, so an indirect reference to a name is also
					// wrapped as a plain Element rather than as a function.
					if (Host.Resolve(atom) is NameAtom) mEntryTransferFunction = new Element(atom,Host);
					else mEntryTransferFunction = GetElement<FunctionElement>(EncodedStrings.Get(1513015476),false,ElementFactories.AutodetectFactory); // TransferFunction
				}

				return mEntryTransferFunction;
			}
			set
			{
				// A name goes through first so that it is never wrapped as a FunctionElement.
				if (value != null && value.Atom is NameAtom) mEntryTransferFunction = SetElement<Element>(EncodedStrings.Get(1513015476),false,ElementFactories.AutodetectFactory, value); // TransferFunction
				else
				{
					if (value is FunctionElement) mEntryTransferFunction = SetElement<FunctionElement>(EncodedStrings.Get(1513015476),false,ElementFactories.AutodetectFactory, value as FunctionElement); // TransferFunction
					else
					{
						if (value != null) mEntryTransferFunction = SetElement<Element>(EncodedStrings.Get(1513015476),false,ElementFactories.AutodetectFactory, value); // TransferFunction
						else mEntryTransferFunction = SetElement<Element>(EncodedStrings.Get(1513015476),false,null,null); // TransferFunction
					}
				}
			}
		}

		/// <summary>
		/// Releases cached copies of child elements.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();

			// Element fields
			mEntryTransferFunction = null;
		}

	}
}
