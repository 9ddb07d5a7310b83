using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Encryption;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	///  The Type1PatternElement class contains the pattern-specific aspects of a Type 1
	///  pattern dictionary or stream and provides an interface for manipulating individual entries.
	/// </summary>
	/// <remarks>
	///   <para>Unlike other pattern dictionaries, Type 1 patterns are based on streams, and not
	///    dictionaries. This means that a Type 1 pattern may be a primitive element, or a
	///    part of a higher order element as defined by StreamElement.</para>
	/// </remarks>
	public class Type1PatternElement : PatternElement
	{
		// entry functions

		/// <summary>
		/// If this is a StreamElement, obtain this element as a StreamElement, else return null.
		/// </summary>
		/// <value>The stream element.</value>
		public StreamElement StreamElement => GetStreamElement();

		// entry caches

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		/// <summary>
		/// These caches are filled lazily by the properties and emptied by ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		// constructors

		/// <summary>
		/// Initializes a new instance of the Type1PatternElement class. The Indirect property is set to <b>true</b>. The Assign method must be called after the object is created to configure it.
		/// </summary>
		public Type1PatternElement()  : base() { Indirect = true; }

		/// <summary>
		/// Initializes a new instance of the Type1PatternElement class based around the supplied atom and host.
		/// </summary>
		/// <param name="atom">The source atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1PatternElement(Atom atom, IndirectObject host) : this()
		{
			// This Assign override also fails when the atom is not a stream, so a dictionary
			// cannot be wrapped here.
			if (!Assign(atom, host))
				throw new ArgumentException("NoCreateAtom");
		}

		/// <summary>
		/// Initializes a new instance of the Type1PatternElement class using the supplied IndirectObject.
		/// Indirect is not applicable to Type1Pattern elements as they are always stream based.
		/// </summary>
		/// <param name="obj">The source IndirectObject.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1PatternElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("NoCreateIndirect");
		}

		/// <summary>
		/// Initializes a new instance of the Type1PatternElement class using the supplied Element instance.
		/// </summary>
		/// <param name="relation">The relation Element.</param>
		/// <param name="options">The CreationOptions to use if a new atom must be created. Indirect is not applicable.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		/// <remarks><para>A new Atom matching this Element instance is created and added to the IndirectObject in the supplied Element.</para>
		/// </remarks>
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// The constructor sets Indirect to true first, so Default keeps the pattern indirect.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		// methods

		///<inheritdoc />
		protected override void Create(IndirectObject host)
		{
			// A new stream object is always created in the host's soup, since a tiling pattern
			// must be a stream.
			Assign(new StreamObject(host.Soup));
		}

		///<inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// This check runs after the base assignment, so Object is already set when it is
			// tested.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		///<inheritdoc />
		public override object Clone()
		{
			return Element.Clone(this, Indirect);
		}

		///<inheritdoc />
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new String[] {
					"PatternType",
					"PaintType",
					"TilingType",
					"BBox",
					"XStep",
					"YStep",
					"Resources"
			});
		}

		///<inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion minVersion = base.GetEntryVersion(entry);
			if (minVersion != PDFVersion.Unknown)
				return minVersion;
			// Entries that belong to the stream dictionary, such as Length or Filter, take their
			// version from the stream element before the pattern-specific switch is used.
			StreamElement se = StreamElement;
			if (se != null)
			{
				minVersion = se.GetEntryVersion(entry);
				if (minVersion != PDFVersion.Unknown)
					return minVersion;
			}
			switch (entry) {
				case "PatternType":
					return PDFVersion.PDF10;
				case "PaintType":
					return PDFVersion.PDF10;
				case "TilingType":
					return PDFVersion.PDF10;
				case "BBox":
					return PDFVersion.PDF10;
				case "XStep":
					return PDFVersion.PDF10;
				case "YStep":
					return PDFVersion.PDF10;
				case "Resources":
					return PDFVersion.PDF10;
				case "Matrix":
					return PDFVersion.PDF10;
				default:
					break;
			}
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

				ValidationContext = validation;

				// stream element

				StreamElement stream = StreamElement;
				// The stream's own entries are validated first; a pattern that is not backed by a
				// stream is reported as missing a required entry.
				if (stream != null)
					stream.Validate(validation);
				if (stream == null)
					validation.ReportMissingRequiredEntry();

				// PatternType

				validation.Start("PatternType");
				int? patternType = EntryPatternType;
				if (patternType == null)
					validation.ReportMissingRequiredEntry();
				if (patternType != null && patternType != 1)
					validation.ReportIncorrectEntryValue(patternType.ToString());

				// PaintType

				validation.Start("PaintType");
				int? paintType = EntryPaintType;
				// PaintType and TilingType are checked only for presence; their values are not
				// range-checked here.
				if (paintType == null)
					validation.ReportMissingRequiredEntry();

				// TilingType

				validation.Start("TilingType");
				int? tilingType = EntryTilingType;
				if (tilingType == null)
					validation.ReportMissingRequiredEntry();

				// BBox

				validation.Start("BBox");
				RectangleElement bbox = EntryBBox;
				if (bbox == null)
					validation.ReportMissingRequiredEntry();
				if (bbox != null)
					bbox.Validate(validation);

				// XStep

				validation.Start("XStep");
				double? xStep = EntryXStep;
				if (xStep == null)
					validation.ReportMissingRequiredEntry();

				// YStep

				validation.Start("YStep");
				double? yStep = EntryYStep;
				if (yStep == null)
					validation.ReportMissingRequiredEntry();
				// A lifted comparison on a null YStep is false, so a missing value gets only the
				// missing-entry report; zero or a negative value is reported as incorrect.
				if (yStep <= 0)
					validation.ReportIncorrectEntryValue(yStep.ToString());


				// Resources

				validation.Start("Resources");
				ResourceElement res = EntryResources;
				if (res == null)
					validation.ReportMissingRequiredEntry();
				if (res != null)
					res.Validate(validation);

				// Matrix

				validation.Start("Matrix");
				IList<double> matrix = EntryMatrix;
				if (matrix != null)
				{
					// A Matrix of a count other than 6 is reported, but each element is still read
					// so that bad values get reported too.
					int count = matrix.Count;
					if (count != 6)
						validation.ReportIncorrectNumberOfEntries(6, count);
					try
					{
						// The context is set on the cached array so that reading each element
						// reports type errors into this validation.
						mEntryMatrix.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
							_ = matrix[n];
					}
					finally
					{
						// The context is cleared even if reading an element throws.
						mEntryMatrix.ValidationContext = null;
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

		// properties

		/// <summary>
		/// Obtains or sets a value indicating the kind of pattern represented by the pattern object.
		/// </summary>
		/// <value>The type of the pattern.</value>
		public int? EntryPatternType
		{
			get { return GetNum("PatternType"); }
			set { SetNum("PatternType", value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating whether the pattern's content
		/// specifies the colour of the pattern.
		/// </summary>
		/// <value>The type of the paint.</value>
		public int? EntryPaintType
		{
			get { return GetNum("PaintType"); }
			set { SetNum("PaintType", value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating the method for positioning adjacent
		/// pattern cells.
		/// </summary>
		/// <value>The type of the tiling.</value>
		public int? EntryTilingType
		{
			get { return GetNum("TilingType"); }
			set { SetNum("TilingType", value); }
		}

		/// <summary>
		/// Obtains or sets the boundary of the pattern's bounding box,
		/// in default user space coordinates.
		/// </summary>
		/// <value>The bounding box.</value>
		public RectangleElement EntryBBox
		{
			get
			{
				if (mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				return mEntryBBox;
			}
			set { mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating the horizontal spacing between pattern
		/// cells, in the pattern's coordinate system.
		/// </summary>
		/// <value>The x step.</value>
		public double? EntryXStep
		{
			get { return GetReal("XStep"); }
			set { SetReal("XStep", value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating the vertical spacing between
		/// pattern cells, in the pattern's coordinate system.
		/// </summary>
		/// <value>The y step.</value>
		public double? EntryYStep
		{
			get { return GetReal("YStep"); }
			set { SetReal("YStep", value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating a resource dictionary containing the named
		/// resources required by the pattern's content stream.
		/// </summary>
		/// <value>The resources.</value>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>("Resources", false, null);
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>("Resources", false, null, value); }
		}

		/// <summary>
		/// Obtains or sets a value indicating the transformation matrix to apply to the tiling pattern.
		/// </summary>
		/// <value>The matrix.</value>
		public IList<double> EntryMatrix
		{
			get
			{
				if (mEntryMatrix == null)
					mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
				return mEntryMatrix;
			}
			// The current cache is passed in so the setter can reuse or replace the existing array
			// element.
			set { mEntryMatrix = SetAtomicArrayElement("Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
		}

		///<inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Clearing the caches makes the next property read reparse the entry from the stream
			// dictionary.
			mEntryBBox = null;
			mEntryResources = null;
			mEntryMatrix = null;
		}
	}
}
