using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	///  The Type1HalftoneElement class contains the halftone-specific aspects of
	///  the Type 1 halftone dictionary and provides an interface for manipulating individual entries.
	/// </summary>
	/// <remarks>
	///   <para>Any text strings in a halftone dictionary (such as the entry for EntryHalftoneName)
	///     should be encoded in <i>PDFDocEncoding</i> or <i>UTF-16BE</i>,
	///   as defined by {T:WebAlvetor.ABCpdf11.Encryption.ByteString}.</para>
	/// </remarks>
	public class Type1HalftoneElement : HalftoneElement
	{	
		// entry caches

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;

		// constructors

		/// <summary>
		/// Initializes a new instance of the Type1HalftoneElement class. The Assign method must be called after the object is created to configure it.
		/// </summary>
		public Type1HalftoneElement() : base() { }

		/// <summary>
		/// Initializes a new instance of the Type1HalftoneElement class based around the supplied atom and host.
		/// </summary>
		/// <param name="atom">The source atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1HalftoneElement(Atom atom, IndirectObject host) : this()
		{
			// Assign returns false when the atom does not fit this element, and that failure is
			// turned into an exception so a constructed instance is always assigned.
			if (!Assign(atom, host))
				throw new ArgumentException("NoCreateAtom");
		}

		/// <summary>
		/// Initializes a new instance of the Type1HalftoneElement class using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">The source IndirectObject.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1HalftoneElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("NoCreateIndirect");
		}

		/// <summary>
		/// Initializes a new instance of the Type1HalftoneElement class using the supplied Element instance.
		/// </summary>
		/// <param name="relation">The relation Element.</param>
		/// <param name="options">The CreationOptions to use if a new atom must be created. Indirect is not applicable.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		/// <remarks><para>A new Atom matching this Element instance is created and added to the IndirectObject in the supplied Element.</para>
		/// </remarks>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Only Indirect and Direct change the flag; Default keeps whatever the parameterless
			// constructor set.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// The new atom is created in the relation's host, not attached to the relation itself.
			Create(relation.Host);
		}

		// methods

		///<inheritdoc />
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		///<inheritdoc />
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// Base entries are added first, so the list holds the inherited required entries
			// followed by the four halftone-specific ones.
			entries.AddRange(new String[] {
					"HalftoneType",
					"Frequency",
					"Angle",
					"SpotFunction"
			});
		}

		///<inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the switch below covers only entries the
			// base reports as Unknown.
			PDFVersion minVersion = base.GetEntryVersion(entry);
			if (minVersion != PDFVersion.Unknown)
				return minVersion;
			switch (entry) {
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
				default:
					break;
			}
			// Entries not listed here return Unknown rather than a guess.
			return minVersion;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;
				base.Validate(validation);

				// The context is set only after the base validation so that property reads below
				// report into this validation; the finally block clears it again on every exit
				// path.
				ValidationContext = validation;

				// Type

				validation.Start("Type");
				string type = EntryType;
				switch (type)
				{
					case "Halftone": break;
					// A missing Type is accepted because the entry is optional; only a present
					// value other than Halftone is reported.
					case null: break;
					default: validation.ReportIncorrectEntryValue(type); break;
				}

				// HalftoneType

				validation.Start("HalftoneType");
				int? halftoneType = EntryHalftoneType;
				if (halftoneType == null)
					validation.ReportMissingRequiredEntry();
				// A missing HalftoneType is reported only once, as missing, and not also as an
				// incorrect value.
				if (halftoneType != null && halftoneType != 1)
					validation.ReportIncorrectEntryValue(halftoneType.ToString());

				// HalftoneName

				validation.Start("HalftoneName");
				// Read only so that a faulty string raises inside the try and gets reported; the
				// value itself is not checked.
				string name = EntryHalftoneName;

				// Frequency

				validation.Start("Frequency");
				if (EntryFrequency == null)
					validation.ReportMissingRequiredEntry();

				// Angle

				validation.Start("Angle");
				if (EntryAngle == null)
					validation.ReportMissingRequiredEntry();

				// SpotFunction

				validation.Start("SpotFunction");
				Element spotFunction = EntrySpotFunction;
				// Only a name is checked against the list of predefined spot functions; a function
				// value is handed to its own Validate below.
				if (spotFunction != null && spotFunction.Atom is NameAtom)
				{
					// This reuses the local that held HalftoneName, which is no longer needed.
					name = ((NameAtom)spotFunction.Atom).Text;
					switch (name)
					{
						case "SimpleDot": break;
						case "InvertedSimpleDot": break;
						case "DoubleDot": break;
						case "InvertedDoubleDot": break;
						case "CosineDot": break;
						case "Double": break;
						case "InvertedDouble": break;
						case "Line": break;
						case "LineX": break;
						case "LineY": break;
						case "Round": break;
						case "Ellipse": break;
						case "EllipseA": break;
						case "InvertedEllipseA": break;
						case "EllipseB": break;
						case "EllipseC": break;
						case "InvertedEllipseC": break;
						case "Square": break;
						case "Cross": break;
						case "Rhomboid": break;
						case "Diamond": break;
						default:
							// Unknown names are reported; a null name text is let through without
							// a report.
							if (name != null) validation.ReportIncorrectEntryValue(name);
							break;
					}
				}
				// This runs for both name and function values, so a name element is also asked to
				// validate itself.
				if (spotFunction != null)
					spotFunction.Validate(validation);

				// AccurateScreens

				validation.Start("AccurateScreens");
				// Read only so that a value of the wrong type is reported through the catch block.
				bool? accurate = EntryAccurateScreens;

				// TransferFunction

				validation.Start("TransferFunction");
				Element transferFunction = EntryTransferFunction;
				// Identity is the only name accepted for TransferFunction.
				if (transferFunction != null && transferFunction.Atom is NameAtom)
				{
					name = ((NameAtom)transferFunction.Atom).Text;
					switch (name)
					{
						case "Identity": break;
						case null: break;
						default: validation.ReportIncorrectEntryValue(name); break;
					}
				}
				if (transferFunction != null)
					transferFunction.Validate(validation);
			}
			catch (Exception e)
			{
				// Any exception from an entry is recorded against this element instead of stopping
				// validation of the whole document.
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				// Finish always pairs with the Start that was called at the top, including the
				// early return when Start refuses.
				validation.Finish(this);
			}
		}

		// properties

		/// <summary>
		///  The name of the half-tone dictionary.
		/// </summary>
		/// <value>The half-tone name.</value>
		public string EntryHalftoneName
		{
			get { return GetString("HalftoneName"); }
			set { SetString("HalftoneName", value); }
		}

		/// <summary>
		/// The screen frequency of the half-tone, in half-tone cells per inch in default user space.
		/// </summary>
		/// <value>The half-tone frequency value.</value>
		public double? EntryFrequency
		{
			get { return GetReal("Frequency"); }
			set { SetReal("Frequency", value); }
		}

		/// <summary>
		/// The screen angle of the half-tone, in degrees of rotation counter-clockwise relative to the positive u axis of default space.
		/// </summary>
		/// <value>The halftone angle value.</value>
		public double? EntryAngle
		{
			get { return GetReal("Angle"); }
			set { SetReal("Angle", value); }
		}

		/// <summary>
		///  The spot function used to generate the half-tone cells of the
		///  half-tone screen. This may be a function or the name of a predefined spot function.
		/// </summary>
		/// <value>The spot function.</value>
		public Element EntrySpotFunction
		{
			get
			{
				// The cache is filled only when the entry resolves, so an absent entry is looked
				// up again on every read.
				if (mEntrySpotFunction == null)
				{
					Atom atom = DictAtom["SpotFunction"];
					Atom resolution = Host.Resolve(atom);
					if (resolution != null)
					{
						// The type is decided from the resolved atom, but the raw atom is kept so
						// a reference to a name stays a reference.
						if (resolution is NameAtom)
							mEntrySpotFunction = new Element(atom, Host);
						else
							mEntrySpotFunction = GetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory);
					}
				}
				return mEntrySpotFunction;
			}
			set
			{
				// A name value is stored as a plain Element; only a non-name FunctionElement takes
				// the typed path.
				if (value != null && value.Atom is NameAtom)
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntrySpotFunction = SetElement("SpotFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, null, null);
			}
		}

		/// <summary>
		/// A flag indicating whether a highly precise but computationally expensive
		/// algorithm should be used to generate the half-tone screen cell.
		/// </summary>
		/// <value>The accurate screens.</value>
		public bool? EntryAccurateScreens
		{
			get { return GetBool("AccurateScreens"); }
			set { SetBool("AccurateScreens", value); }
		}

		/// <summary>
		/// The transfer function to be used to adjust colorant values before half-toning.
		/// This may be a function or the name Identity.
		/// </summary>
		/// <value>The transfer function.</value>
		public Element EntryTransferFunction
		{
			get
			{
				if (mEntryTransferFunction == null)
				{
					Atom atom = DictAtom["TransferFunction"];
					Atom resolution = Host.Resolve(atom);
					if (resolution != null)
					{
						// This follows the same rule as SpotFunction: a name stays a plain Element
						// and anything else is read as a function.
						if (resolution is NameAtom)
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
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntryTransferFunction = SetElement("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, null);
			}
		}

		///<inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// The element caches are dropped so the next read rebuilds them from the current
			// dictionary.
			mEntrySpotFunction = null;
			mEntryTransferFunction = null;
		}
	}
}
