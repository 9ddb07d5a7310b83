/*
 * Wraps a PDF type 1 halftone dictionary and exposes its entries as typed properties that read and
 * write the underlying dictionary through base-class helpers. SpotFunction and TransferFunction
 * may hold either a name or a function. Their getters therefore look at the resolved atom and wrap
 * a name as a plain Element, or anything else as a FunctionElement. The result is cached in a
 * protected field until ClearCache drops it. Validate walks the entries in order, reports missing
 * required entries and unaccepted values, and then validates the function elements it found.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>Represents a Type1 (halftoning) which provides instructions for generating high-quality halftone screens.</summary>
	///<exclude/>
    public class Type1HalftoneElement : HalftoneElement
    {
		#region private members - none
		#endregion

		#region protected members
		/// <summary>
		/// Cached wrapper for the SpotFunction entry, filled by the getter on first read and
		/// replaced by whatever the setter's SetElement call returns.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;
		/// <summary>
		/// Cached wrapper for the TransferFunction entry, managed the same way as
		/// mEntrySpotFunction.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1HalftoneElement"/> class.
		/// </summary>
		public Type1HalftoneElement()
        {
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1HalftoneElement"/> class. Binds to atom with host.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type1HalftoneElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign reports failure as false, so the constructor throws rather than hand back an
			// element bound to nothing.
			if (!Assign(atom, host))
				throw new ArgumentException("Atom could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1HalftoneElement"/> class. Binds atom to indirect object.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public Type1HalftoneElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Object could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1HalftoneElement"/> class. Relates element to host of provided existing element.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="options">The options.</param>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
			// Default leaves Indirect as the parameterless constructor left it; only the explicit
			// Indirect and Direct options change it before the dictionary is created.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// The new dictionary is created in the relation's host, so relation must not be null.
			Create(relation.Host);
        }
		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		public override object Clone()
		{
			// The current Indirect flag is passed on so the copy keeps the same direct or indirect
			// form.
			return Clone<Type1HalftoneElement>(this, Indirect);
		}
		#endregion

		#region class defaults - none
		#endregion

		#region class overrides
		internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);

			// These keys are added after the base class's own; HalftoneName, AccurateScreens and
			// TransferFunction stay optional.
			entries.AddRange(new String[] {
				"HalftoneType",
				"Frequency",
				"Angle",
				"SpotFunction",
			});
        }
		/// <summary>
		/// Gets version of an entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public override PDFVersion GetEntryVersion(String entry)
		{
			// A nonzero answer from the base class wins, so only keys it does not know reach the
			// switch.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;
			switch (entry)
			{
			case "Type":
				return PDFVersion.PDF10;
			case "HalftoneType":
				return PDFVersion.PDF10;
			case "HalftoneName":
				return PDFVersion.PDF10;
			case "Frequency":
				return PDFVersion.PDF10;
			case "Angle":
				return PDFVersion.PDF10;
			case "SpotFunction":
				return PDFVersion.PDF10;
			case "AccurateScreens":
				return PDFVersion.PDF10;
			case "TransferFunction":
				return PDFVersion.PDF10;
			}
			// A key neither level knows returns the zero version from the base.
			return version;
		}
		/// <summary>
		/// Validates and repairs this Type1HalftoneElement.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// Returning early still runs the finally block, so Finish is called and
				// ValidationContext is cleared even when Start declines.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				// ValidationContext holds the current run while the entries below are read, and
				// the finally block resets it to null.
				ValidationContext = validation;
				validation.Start("Type");
				// Type is optional: a missing entry (null) passes, and only a value other than
				// Halftone is reported.
				switch (EntryType)
				{
				case "Halftone":
				case null:
					break;
				default:
					validation.ReportIncorrectEntryValue(EntryType);
					break;
				}
				validation.Start("HalftoneType");
				Int32? entryHalftoneType = EntryHalftoneType;
				if (entryHalftoneType == null)
					validation.ReportMissingRequiredEntry();
				// HalftoneType must be exactly 1; for example, a stored 5 is reported as the text
				// "5".
				if ((entryHalftoneType != null) && ((Int32)entryHalftoneType != (Int32)1))
					validation.ReportIncorrectEntryValue(entryHalftoneType.ToString());
				// HalftoneName is only read here, with no check on its value.
				validation.Start("HalftoneName");
				String entryHalftoneName = EntryHalftoneName;
				validation.Start("Frequency");
				// A null from this getter is what Validate treats as a missing required entry; the
				// same holds for Angle below.
				Double? entryFrequency = EntryFrequency;
				if (entryFrequency == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("Angle");
				Double? entryAngle = EntryAngle;
				if (entryAngle == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("SpotFunction");
				Element entrySpotFunction = EntrySpotFunction;
				// Only a name-valued SpotFunction is compared with the accepted names; a
				// function-valued one skips this check and is validated afterwards.
				if ((entrySpotFunction != null) && (entrySpotFunction.Atom is NameAtom))
				{
					String text = ((NameAtom)entrySpotFunction.Atom).Text;
					if ((text != null)
						&& (text == "SimpleDot"
						|| text == "InvertDot"
						|| text == "DoubleDot"
						|| text == "CosineSimpleDot"
						|| text == "CosineDoubleDot"
						|| text == "Snap00"
						|| text == "DoCP2-2"
						|| text == "Snapx"
						|| text == "Snapy"
						|| text == "Snaps"
						|| text == "Snapd"
						|| text == "Euclidean"
						|| text == "Diamond"
						|| text == "InvertedDecimationDoubleDot4x4"
						|| text == "DecimationDoubleDot8x8"
						|| text == "DecimationDoubleDot16x16"
						|| text == "DecimationDoubleDot4x4"
						|| text == "InvertedSimpleDoubleDot"
						|| text == "InvertedSimpleDoubleDotb"
						|| text == "Userasteristic" || text == "User"))
					{
					}
					else if (text != null)
					{
						// A name outside the accepted list is reported with its text; accepted
						// names fall into the empty branch above.
						validation.ReportIncorrectEntryValue(text);
					}
				}
				if ((entrySpotFunction != null) && (entrySpotFunction != null))
					entrySpotFunction.Validate(validation);
				validation.Start("AccurateScreens");
				Boolean? entryAccurateScreens = EntryAccurateScreens;
				validation.Start("TransferFunction");
				Element entryTransferFunction = EntryTransferFunction;
				if ((entryTransferFunction != null) && (entryTransferFunction.Atom is NameAtom))
				{
					String text2 = ((NameAtom)entryTransferFunction.Atom).Text;
					// For TransferFunction, the only name accepted is Identity.
					if (!(text2 == "Identity") && text2 != null)
					{
						validation.ReportIncorrectEntryValue(text2);
					}
				}
				if ((entryTransferFunction != null) && (entryTransferFunction != null))
					entryTransferFunction.Validate(validation);
			}
			catch (System.Exception ex)
			{
				// An exception thrown while reading entries is reported against this element
				// instead of escaping Validate.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region public members
		///<include/>
		public String EntryHalftoneName
		{
			get
			{
				return GetString("HalftoneName");
			}
			set
			{
				SetString("HalftoneName", value);
			}
		}

		///<include/>
		public Double? EntryFrequency
		{
			get
			{
				return GetReal("Frequency");
			}
			set
			{
				SetReal("Frequency", value);
			}
		}

		///<include/>
		public Double? EntryAngle
		{
			get
			{
				return GetReal("Angle");
			}
			set
			{
				SetReal("Angle", value);
			}
		}

		///<include/>
		public Element EntrySpotFunction
		{
			get
			{
				// A null result is not cached, so while the entry is absent every call repeats the
				// dictionary lookup.
				if (mEntrySpotFunction == null)
				{
					Atom atom = DictAtom["SpotFunction"];
					// The resolved atom only decides the kind; a name is wrapped from the
					// unresolved atom as it stands in the dictionary.
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if (atom2 is NameAtom)
							mEntrySpotFunction = new Element(atom, Host);
						else
							mEntrySpotFunction = GetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntrySpotFunction;
			}
			set
			{
				// The setter picks SetElement's type argument by the value's kind: a name, a
				// FunctionElement, any other element, or null, which passes no factory and no
				// value.
				if (value != null && value.Atom is NameAtom)
				{
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is FunctionElement)
				{
					mEntrySpotFunction = SetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
					return;
				}
				if (value != null)
				{
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntrySpotFunction = SetElement<Element>("SpotFunction", false, null, null);
			}
		}

		///<include/>
		public Boolean? EntryAccurateScreens
		{
			get
			{
				return GetBool("AccurateScreens");
			}
			set
			{
				SetBool("AccurateScreens", value);
			}
		}

		///<include/>
		public Element EntryTransferFunction
		{
			get
			{
				// TransferFunction follows the same lazy name-or-function pattern as SpotFunction.
				if (mEntryTransferFunction == null)
				{
					Atom atom = DictAtom["TransferFunction"];
					Atom atom2 = Host.Resolve(atom);
					if (atom2 != null)
					{
						if ((atom2 is NameAtom))
							mEntryTransferFunction = new Element(atom, Host);
						else
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntryTransferFunction;
			}
			set
			{
				if (value != null && value.Atom is NameAtom)
				{
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				if (value is FunctionElement)
				{
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
					return;
				}
				if (value != null)
				{
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
					return;
				}
				mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, null);
			}
		}

		///<exclude/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping both wrappers makes the next getter call rebuild them from the dictionary.
			mEntrySpotFunction = null;
			mEntryTransferFunction = null;
		}
		#endregion

		#region static helpers - none
		#endregion
	}
}
