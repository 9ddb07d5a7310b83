using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents halftone dictionary with an object type of type1 (TYPE1HALFTONE).
	/// </summary>
	public class Type1HalftoneElement : HalftoneElement
	{
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntrySpotFunction;
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Element mEntryTransferFunction;

		/// <summary>
		/// Creates a new type1 halftone element.
		/// </summary>
		public Type1HalftoneElement() : base()
		{
		}

		/// <summary>
		/// Creates a new type1 halftone element..
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public Type1HalftoneElement(Atom atom, IndirectObject host)
			: this()
		{
			// The host is an argument to Assign, so a failure here comes from the atom not
			// resolving to a dictionary this wrapper accepts.
			if (!Assign(atom, host))
				throw new ArgumentException(am._("SampleHostForInt"));
		}

		/// <summary>
		/// Creates a new type1 halftone element..
		/// </summary>
		public Type1HalftoneElement(IndirectObject obj)
			: this()
		{
			// Fails when the object does not hold a dictionary, leaving no half-built wrapper
			// behind.
			if (!Assign(obj))
				throw new ArgumentException(am._("NonDictionaryObject"));
		}

		/// <summary>
		/// Creates a new type1 halftone element.
		/// </summary>
		/// <param name="relation">Relation</param>
		/// <param name="options">Creation options</param>
		public Type1HalftoneElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the base constructor set it, so only an explicit option
			// overrides it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Creation happens after Indirect is settled, so the new dictionary is placed directly
			// or indirectly in relation's host as chosen.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// Extends the base list rather than replacing it, so base-required entries stay
			// required.
			entries.AddRange(new string[] { "HalftoneType", "Frequency", "Angle", "SpotFunction" });	}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A version known to the base class wins; the switch below only answers entries the
			// base leaves NotSpecified, and unknown names stay NotSpecified.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "Type":
					version = PDFVersion.PDF10;
					break;
				case "HalftoneType":
					version = PDFVersion.PDF10;
					break;
				case "HalftoneName":
					version = PDFVersion.PDF10;
					break;
				case "Frequency":
					version = PDFVersion.PDF10;
					break;
				case "Angle":
					version = PDFVersion.PDF10;
					break;
				case "SpotFunction":
					version = PDFVersion.PDF10;
					break;
				case "AccurateScreens":
					version = PDFVersion.PDF10;
					break;
				case "TransferFunction":
					version = PDFVersion.PDF10;
					break;
			}
			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start means this element is not to be checked now; the finally block
				// still runs Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				// Set after base.Validate, so nested checks on entries report into this
				// validation, and cleared in finally even on an exception.
				ValidationContext = validation;
				validation.Start("Type");
				string key;
				switch (key = EntryType)
				{
					case "Halftone":
						break;
					default:
						// An absent Type is allowed; only a present value other than Halftone is
						// reported.
						if (key != null)
							validation.ReportIncorrectEntryValue(key);
						break;
				}
				validation.Start("HalftoneType");
				int? halftonetype = EntryHalftoneType;
				if (!halftonetype.HasValue)
					validation.ReportMissingRequiredEntry();
				// A present HalftoneType must be exactly 1; an absent one was reported as missing
				// above, so the two reports never both fire.
				if (halftonetype.HasValue && halftonetype.GetValueOrDefault() != 1)
					validation.ReportIncorrectEntryValue(halftonetype.ToString());
				validation.Start("HalftoneName");
				// Read only to touch the entry under its own Start; no rule is applied to the
				// name.
				string halftonename = EntryHalftoneName;
				validation.Start("Frequency");
				double? frequency = EntryFrequency;
				if (!frequency.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("Angle");
				double? angle = EntryAngle;
				if (!angle.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("SpotFunction");
				Element spotfunction = EntrySpotFunction;
				if (spotfunction == null)
					validation.ReportMissingRequiredEntry();
				// Only a name is checked against the list of spot function names; a function
				// object is validated by its own Validate below.
				if ((spotfunction != null) && (spotfunction.Atom is NameAtom))
				{
					switch (key = ((NameAtom)spotfunction.Atom).Text)
					{
						case "SimpleDot":
							break;
						case "InvertedSimpleDot":
							break;
						case "DoubleDot":
							break;
						case "InvertedDoubleDot":
							break;
						case "CosineDot":
							break;
						case "Double":
							break;
						case "InvertedDouble":
							break;
						case "Line":
							break;
						case "LineX":
							break;
						case "LineY":
							break;
						case "Round":
							break;
						case "Ellipse":
							break;
						case "EllipseA":
							break;
						case "InvertedEllipseA":
							break;
						case "EllipseB":
							break;
						case "EllipseC":
							break;
						case "InvertedEllipseC":
							break;
						case "Square":
							break;
						case "Cross":
							break;
						case "Rhomboid":
							break;
						case "Diamond":
							break;
						default:
							// Any name outside the list is reported; Text is not expected to be
							// null but the check keeps the report from getting a null.
							if (key != null)
								validation.ReportIncorrectEntryValue(key);
							break;
					}
				}
				if (spotfunction != null)
					spotfunction.Validate(validation);
				validation.Start("AccurateScreens");
				bool? accuratescreens = EntryAccurateScreens;
				validation.Start("TransferFunction");
				Element transferfunction = EntryTransferFunction;
				// A name here is accepted only when it is Identity; any other name is reported,
				// while a function object goes on to its own check.
				if ((transferfunction != null) && transferfunction.Atom is NameAtom && (key = ((NameAtom)transferfunction.Atom).Text) != "Identity" && key != null)
					validation.ReportIncorrectEntryValue(key);
				if (transferfunction != null)
					transferfunction.Validate(validation);
			}
			catch (Exception ex)
			{
				// Any exception during checking is reported against this element instead of
				// escaping, so one bad entry does not stop a wider validation.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Entry HalftoneName.
		/// </summary>
		public string EntryHalftoneName
		{
			get { return GetString("HalftoneName"); }
			set { SetString("HalftoneName", value); }
		}

		/// <summary>
		/// Entry Frequency.
		/// </summary>
		public double? EntryFrequency
		{
			get { return GetReal("Frequency"); }
			set { SetReal("Frequency", value); }
		}

		/// <summary>
		/// Entry Angle.
		/// </summary>
		public double? EntryAngle
		{
			get { return GetReal("Angle"); }
			set { SetReal("Angle", value); }
		}

		/// <summary>
		/// Entry SpotFunction of type Element.<br />
		/// A symbol naming the prototype spot function defined in Table 6.2. Required for halftone type 1 and type 16; prohibited otherwise.<br />
		/// A function object that provides an arbitrary function definition. Required for halftone type 5 and type 10. In the latter case, only a dictionary (type 0) or stream (type 4) function may be used.
		/// </summary>
		public Element EntrySpotFunction
		{
			get
			{
				// The cached wrapper is reused until the setter or ClearCache replaces it; a null
				// cache means the entry is read again on every call.
				if (mEntrySpotFunction == null)
				{
					Atom atom = DictAtom["SpotFunction"];
					// The entry may be an indirect reference, so the resolved atom decides the
					// kind, while the wrapper keeps the unresolved atom.
					Atom result = Host.Resolve(atom);
					// A missing entry leaves the cache null and the getter returns null.
					if (result != null)
						if (result is NameAtom)
							mEntrySpotFunction = new Element(atom, Host);
						else
							mEntrySpotFunction = GetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory);
				}
				return mEntrySpotFunction;
			}
			set
			{
				// A name is stored as a plain element, a function keeps its function type, and
				// null removes the entry.
				if (value != null && value.Atom is NameAtom)
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntrySpotFunction = SetElement<FunctionElement>("SpotFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntrySpotFunction = SetElement<Element>("SpotFunction", false, null, null);
			}
		}

		/// <summary>
		/// Entry AccurateScreens.
		/// </summary>
		public bool? EntryAccurateScreens
		{
			get { return GetBool("AccurateScreens"); }
			set { SetBool("AccurateScreens", value); }
		}

		/// <summary>
		/// Entry TransferFunction of type ? Element.<br />
		/// A function object that provides an arbitrary function definition. Required for halftone type 5 and type 10. In the latter case, only a dictionary (type 0) or stream (type 4) function may be used.
		/// </summary>
		public Element EntryTransferFunction
		{
			get
			{
				// Same caching rule as SpotFunction: a name or a function object is wrapped, and a
				// missing entry gives null.
				if (mEntryTransferFunction == null)
				{
					Atom atom = DictAtom["TransferFunction"];
					Atom result = Host.Resolve(atom);
					if (result != null)
						if (result is NameAtom)
							mEntryTransferFunction = new Element(atom, Host);
						else
							mEntryTransferFunction = GetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory);
				}
				return mEntryTransferFunction;
			}
			set
			{
				if (value != null && value.Atom is NameAtom)
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else if (value is FunctionElement)
					mEntryTransferFunction = SetElement<FunctionElement>("TransferFunction", false, ElementFactories.AutodetectFactory, value as FunctionElement);
				else if (value != null)
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, ElementFactories.AutodetectFactory, value);
				else
					mEntryTransferFunction = SetElement<Element>("TransferFunction", false, null, null);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			// Drops the cached wrappers so the next read rebuilds them from the dictionary as it
			// is now.
			base.ClearCache();
			mEntrySpotFunction = null;
			mEntryTransferFunction = null;
		}
	}
}
