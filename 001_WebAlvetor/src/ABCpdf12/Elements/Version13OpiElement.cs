using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	public class Version13OpiElement : OpiElement
	{
		/// <summary>
		/// Constructs an uninitialized object
		/// </summary>
		public Version13OpiElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an object of the appropriate type from the atom's host, if the types are compatible. Otherwise it fails.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The atom's host.</param>
		public Version13OpiElement(Atoms.Atom atom, IndirectObject host)
			: this()
		{
			// The atom is adopted only when Assign accepts it; an incompatible atom throws, so no
			// half-initialized element is ever returned from this constructor.
			if (!Assign(atom, host))
			{
				throw new ArgumentException("Atom type incompatible with element type");
			}
		}

		/// <summary>
		/// Constructs an object of the appropriate type from an indirect object's atom, if the types are compatible. Otherwise it fails.
		/// </summary>
		/// <param name="obj">The indirect object.</param>
		public Version13OpiElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException("Atom type incompatible with element type");
			}
		}

		/// <summary>
		/// Constructs an object from an element. The created object is independent but related to the original element.
		/// </summary>
		/// <param name="relation">The element relating to the newly constructed object.</param>
		/// <param name="options">The desired options controlling object creation.</param>
		public Version13OpiElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the parameterless constructor set it; only the explicit
			// Indirect and Direct options change it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}
			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}
			// The new object is created in the same host as the relation; a null relation throws
			// when Host is read.
			Create(relation.Host);
		}

		/// <summary>
		/// Clones this object.
		/// </summary>
		/// <returns>A clone of this object.</returns>
		public override object Clone()
		{
			// The clone keeps this element's Indirect setting.
			return Element.Clone<Version13OpiElement>(this, Indirect);
		}

		/// <summary>
		/// Retrieves a list containing the names of required entries.
		/// </summary>
		/// <param name="entries">The list to append the names to</param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Base entries are appended first, then the five entries this dictionary always
			// requires; the list passed in is not cleared.
			base.GetRequiredEntries(entries);
			entries.AddRange(
				new[] {
					"Version",
					"F",
					"Size",
					"CropRect",
					"Position",
				}
			);
		}

		/// <summary>
		/// The minimum PDF version required for specific entries
		/// </summary>
		/// <param name="entry">The entry.</param>
		public override ABCpdf12.PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take its version first; only names it reports as
			// None fall through to this switch.
			PDFVersion ret = base.GetEntryVersion(entry);
			if (ret != PDFVersion.None)
			{
				return ret;
			}
			switch (entry)
			{
				case "Type":
					return PDFVersion.PDF10;
				case "Version":
					return PDFVersion.PDF10;
				case "F":
					return PDFVersion.PDF10;
				case "ID":
					return PDFVersion.PDF10;
				case "Comments":
					return PDFVersion.PDF10;
				case "Size":
					return PDFVersion.PDF10;
				case "CropRect":
					return PDFVersion.PDF10;
				case "CropFixed":
					return PDFVersion.PDF10;
				case "Position":
					return PDFVersion.PDF10;
				case "Resolution":
					return PDFVersion.PDF10;
				case "ColorType":
					return PDFVersion.PDF10;
				case "Color":
					return PDFVersion.PDF10;
				case "Tint":
					return PDFVersion.PDF10;
				case "Overprint":
					return PDFVersion.PDF10;
				case "ImageType":
					return PDFVersion.PDF10;
				case "GrayMap":
					return PDFVersion.PDF10;
				case "Transparency":
					return PDFVersion.PDF10;
				case "Tags":
					return PDFVersion.PDF10;
			}
			// Any entry not named here, including misspelt names, yields None.
			return PDFVersion.None;
		}

		/// <summary>
		/// Performs validation, checking if all entries follow specification.
		/// </summary>
		/// <param name="validation">An utility object for cascading validation that holds the report.</param>
		/// <exception cref="System.Exception">Thrown when a validation error is found.</exception>
		public override void Validate(Validation validation)
		{
			// Any exception raised while checking entries is caught below and added to the
			// validation report instead of propagating, and the finally block always clears the
			// context and calls Finish, even on the early return.
			try
			{
				// When Start returns false this element is not checked again, but the finally
				// block still runs, so Finish is paired with every Start.
				if (!validation.Start(this))
				{
					return;
				}
				base.Validate(validation);
				// Set only after the base class has validated. It is read by the array entries
				// below and reset to null in the finally block so it never outlives this call.
				ValidationContext = validation;
				validation.Start("Type");
				string Type = EntryType;
				// A missing Type passes; only a present value other than OPI is reported.
				switch (Type)
				{
					case "OPI":
						break;
					default:
						if (Type != null)
						{
							validation.ReportIncorrectEntryValue(Type);
						}
						break;
				}
				validation.Start("Version");
				// A missing required entry is reported, and validation carries on with the
				// remaining entries.
				if (EntryVersion == null) // required
				{
					validation.ReportMissingRequiredEntry();
				}
				validation.Start("F");
				FileSpecificationElement F = EntryF;
				if (F == null) // required
				{
					validation.ReportMissingRequiredEntry();
				}
				// F is validated in place only when present, so its errors are reported under this
				// element's F entry.
				if (F != null)
				{
					F.Validate(validation);
				}
				validation.Start("ID");
				string ID = EntryID;
				validation.Start("Comments");
				string Comments = EntryComments;
				validation.Start("Size");
				IList<int> Size = EntrySize;
				if (Size == null) // required
				{
					validation.ReportMissingRequiredEntry();
				}
				if (Size != null)
				{
					int c = Size.Count;
					if (c != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, c);
					}
					try
					{
						// Each item is read while the array holds the validation context, and the
						// finally block detaches the context even if a read throws. Size must hold
						// exactly 2 numbers; a count of 3 is reported as expected 2, found 3.
						mEntrySize.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = Size[j];
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}
				validation.Start("CropRect");
				RectangleElement CropRect = EntryCropRect;
				if (CropRect == null) // required
				{
					validation.ReportMissingRequiredEntry();
				}
				if (CropRect != null)
				{
					CropRect.Validate(validation);
				}
				validation.Start("CropFixed");
				IList<double> CropFixed = EntryCropFixed;
				if (CropFixed != null)
				{
					int c = CropFixed.Count;
					// CropFixed is optional, but when present it must hold exactly 4 numbers.
					if (c != 4)
					{
						validation.ReportIncorrectNumberOfEntries(4, c);
					}
					try
					{
						mEntryCropFixed.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = CropFixed[j];
						}
					}
					finally
					{
						mEntryCropFixed.ValidationContext = null;
					}
				}
				validation.Start("Position");
				IList<double> Position = EntryPosition;
				if (Position == null) // required
				{
					validation.ReportMissingRequiredEntry();
				}
				if (Position != null)
				{
					int c = Position.Count;
					// Position must hold exactly 8 numbers; a missing Position is reported above
					// and skips this count check.
					if (c != 8)
					{
						validation.ReportIncorrectNumberOfEntries(8, c);
					}
					try
					{
						mEntryPosition.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = Position[j];
						}
					}
					finally
					{
						mEntryPosition.ValidationContext = null;
					}
				}
				validation.Start("Resolution");
				IList<double> Resolution = EntryResolution;
				if (Resolution != null)
				{
					int c = Resolution.Count;
					// Resolution is optional, but when present it must hold exactly 2 numbers.
					if (c != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, c);
					}
					try
					{
						mEntryResolution.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = Resolution[j];
						}
					}
					finally
					{
						mEntryResolution.ValidationContext = null;
					}
				}
				validation.Start("ColorType");
				string ColorType = EntryColorType;
				// Only Process, Spot and Separation are accepted; a missing ColorType passes.
				switch (ColorType)
				{
					case "Process":
						break;
					case "Spot":
						break;
					case "Separation":
						break;
					default:
						if (ColorType != null)
						{
							validation.ReportIncorrectEntryValue(ColorType);
						}
						break;
				}
				validation.Start("Color");
				ArrayElement<Element> Color = EntryColor;
				// Color has no fixed length; null items are skipped and each present item
				// validates itself.
				if (Color != null)
				{
					int c = Color.Count;
					try
					{
						mEntryColor.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = Color[j];
							if (k != null)
							{
								k.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryColor.ValidationContext = null;
					}
				}
				validation.Start("Tint");
				double?  Tint = EntryTint;
				// The lifted comparison is false when Tint is null, so an absent Tint is never
				// reported. Only values outside 0 to 1 are reported, for example -0.2 or 1.5.
				if (Tint < 0)
				{
					validation.ReportIncorrectEntryValue(Tint.ToString());
				}
				if (Tint > 1)
				{
					validation.ReportIncorrectEntryValue(Tint.ToString());
				}
				validation.Start("Overprint");
				bool?  Overprint = EntryOverprint;
				validation.Start("ImageType");
				IList<int> ImageType = EntryImageType;
				if (ImageType != null)
				{
					int c = ImageType.Count;
					// ImageType is optional, but when present it must hold exactly 2 numbers.
					if (c != 2)
					{
						validation.ReportIncorrectNumberOfEntries(2, c);
					}
					try
					{
						mEntryImageType.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = ImageType[j];
						}
					}
					finally
					{
						mEntryImageType.ValidationContext = null;
					}
				}
				validation.Start("GrayMap");
				IList<int> GrayMap = EntryGrayMap;
				// GrayMap has no length rule here; its items are only read under the validation
				// context.
				if (GrayMap != null)
				{
					int c = GrayMap.Count;
					try
					{
						mEntryGrayMap.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = GrayMap[j];
						}
					}
					finally
					{
						mEntryGrayMap.ValidationContext = null;
					}
				}
				validation.Start("Transparency");
				bool?  Transparency = EntryTransparency;
				validation.Start("Tags");
				ArrayElement<Element> Tags = EntryTags;
				// Tags has no length rule; null items are skipped and each present item validates
				// itself.
				if (Tags != null)
				{
					int c = Tags.Count;
					try
					{
						mEntryTags.ValidationContext = ValidationContext;
						for (int j = 0; j < c; j++)
						{
							var k = Tags[j];
							if (k != null)
							{
								k.Validate(validation);
							}
						}
					}
					finally
					{
						mEntryTags.ValidationContext = null;
					}
				}
			}
			catch (Exception e)
			{
				validation.ReportException(this, e);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#region Properties

		/// <summary>
		/// Gets or sets the entry F {FileSpecification}.
		/// </summary>
		/// <value>The entry F.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public FileSpecificationElement EntryF
		{
			// The element is built once and cached; later reads return the same object until
			// ClearCache or the setter replaces it.
			get
			{
				if (mEntryF == null)
				{
					mEntryF = GetElement<FileSpecificationElement>("F", false, ElementFactories.FileSpecificationFactory);
				}
				return mEntryF;
			}
			set
			{
				// The cache takes whatever SetElement returns, so a later read sees the stored
				// element rather than the value passed in.
				mEntryF = SetElement("F", false, ElementFactories.FileSpecificationFactory, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry ID {string}.
		/// </summary>
		/// <value>The entry ID.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public string EntryID
		{
			get
			{
				return GetString("ID");
			}
			set
			{
				SetString("ID", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Comments {string}.
		/// </summary>
		/// <value>The entry Comments.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public string EntryComments
		{
			get
			{
				return GetString("Comments");
			}
			set
			{
				SetString("Comments", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Size {([int])}.
		/// </summary>
		/// <value>The entry Size.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<int> EntrySize
		{
			get
			{
				if (mEntrySize == null)
				{
					mEntrySize = GetAtomicArrayElement<int>("Size", false, AtomicTypes.Numbers);
				}
				return mEntrySize;
			}
			set
			{
				// The current cached array is handed to SetAtomicArrayElement along with the new
				// value, and its result becomes the new cache.
				mEntrySize = SetAtomicArrayElement("Size", AtomicTypes.Numbers, mEntrySize, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry CropRect {Rectangle}.
		/// </summary>
		/// <value>The entry CropRect.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public RectangleElement EntryCropRect
		{
			get
			{
				if (mEntryCropRect == null)
				{
					mEntryCropRect = GetElement<RectangleElement>("CropRect", false, null);
				}
				return mEntryCropRect;
			}
			set
			{
				mEntryCropRect = SetElement<RectangleElement>("CropRect", false, null, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry CropFixed {([real])}.
		/// </summary>
		/// <value>The entry CropFixed.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<double> EntryCropFixed
		{
			get
			{
				if (mEntryCropFixed == null)
				{
					mEntryCropFixed = GetAtomicArrayElement<double>("CropFixed", false, AtomicTypes.Numbers);
				}
				return mEntryCropFixed;
			}
			set
			{
				mEntryCropFixed = SetAtomicArrayElement("CropFixed", AtomicTypes.Numbers, mEntryCropFixed, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Position {([real])}.
		/// </summary>
		/// <value>The entry Position.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<double> EntryPosition
		{
			get
			{
				if (mEntryPosition == null)
				{
					mEntryPosition = GetAtomicArrayElement<double>("Position", false, AtomicTypes.Numbers);
				}
				return mEntryPosition;
			}
			set
			{
				mEntryPosition = SetAtomicArrayElement("Position", AtomicTypes.Numbers, mEntryPosition, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Resolution {([real])}.
		/// </summary>
		/// <value>The entry Resolution.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<double> EntryResolution
		{
			get
			{
				if (mEntryResolution == null)
				{
					mEntryResolution = GetAtomicArrayElement<double>("Resolution", false, AtomicTypes.Numbers);
				}
				return mEntryResolution;
			}
			set
			{
				mEntryResolution = SetAtomicArrayElement("Resolution", AtomicTypes.Numbers, mEntryResolution, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry ColorType {Name}.
		/// </summary>
		/// <value>The entry ColorType.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public string EntryColorType
		{
			get
			{
				return GetName("ColorType");
			}
			set
			{
				SetName("ColorType", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Color {[NameElement|Separation|DeviceN|Lab|CalGray|CalRGB|ICC|Indexed|Separation|DeviceN]}.
		/// </summary>
		/// <value>The entry Color.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public ArrayElement<Element> EntryColor
		{
			get
			{
				if (mEntryColor == null)
				{
					// Items are built by the autodetect factory, so each one is typed by its own
					// content rather than by a single fixed element type.
					mEntryColor = GetArrayElement<Element>("Color", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryColor;
			}
			set
			{
				mEntryColor = SetArrayElement("Color", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Tint {real}.
		/// </summary>
		/// <value>The entry Tint.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public double?  EntryTint
		{
			get
			{
				return GetReal("Tint");
			}
			set
			{
				SetReal("Tint", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Overprint {bool}.
		/// </summary>
		/// <value>The entry Overprint.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public bool?  EntryOverprint
		{
			get
			{
				return GetBool("Overprint");
			}
			set
			{
				SetBool("Overprint", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry ImageType {([int])}.
		/// </summary>
		/// <value>The entry ImageType.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<int> EntryImageType
		{
			get
			{
				if (mEntryImageType == null)
				{
					mEntryImageType = GetAtomicArrayElement<int>("ImageType", false, AtomicTypes.Numbers);
				}
				return mEntryImageType;
			}
			set
			{
				mEntryImageType = SetAtomicArrayElement("ImageType", AtomicTypes.Numbers, mEntryImageType, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry GrayMap {([int])}.
		/// </summary>
		/// <value>The entry GrayMap.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public IList<int> EntryGrayMap
		{
			get
			{
				if (mEntryGrayMap == null)
				{
					mEntryGrayMap = GetAtomicArrayElement<int>("GrayMap", false, AtomicTypes.Numbers);
				}
				return mEntryGrayMap;
			}
			set
			{
				mEntryGrayMap = SetAtomicArrayElement("GrayMap", AtomicTypes.Numbers, mEntryGrayMap, value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Transparency {bool}.
		/// </summary>
		/// <value>The entry Transparency.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public bool?  EntryTransparency
		{
			get
			{
				return GetBool("Transparency");
			}
			set
			{
				SetBool("Transparency", value);
			}
		}

		/// <summary>
		/// Gets or sets the entry Tags {[string]}.
		/// </summary>
		/// <value>The entry Tags.</value>
		/// <exception cref="System.Exception">Thrown when Host is <c>null</c>.</exception> 
		public ArrayElement<Element> EntryTags
		{
			get
			{
				if (mEntryTags == null)
				{
					mEntryTags = GetArrayElement<Element>("Tags", false, false, false, ElementFactories.AutodetectFactory);
				}
				return mEntryTags;
			}
			set
			{
				mEntryTags = SetArrayElement("Tags", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}
		#endregion

		/// <summary>
		/// The nested elements cached in this object.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FileSpecificationElement mEntryF;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntrySize;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryCropRect;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryCropFixed;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryPosition;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryResolution;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryColor;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryImageType;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryGrayMap;
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryTags;
		/// <summary>
		/// Clears the cache of constructed elements
		/// </summary>
		public override void ClearCache()
		{
			// Every cached entry is dropped so the next property read rebuilds it from the host; a
			// field added above must also be reset here or it will keep returning stale data.
			base.ClearCache();
			mEntryF=null;
			mEntrySize=null;
			mEntryCropRect=null;
			mEntryCropFixed=null;
			mEntryPosition=null;
			mEntryResolution=null;
			mEntryColor=null;
			mEntryImageType=null;
			mEntryGrayMap=null;
			mEntryTags=null;
		}
	}
}
