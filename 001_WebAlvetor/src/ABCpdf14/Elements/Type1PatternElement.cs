/*
 * Wraps a PDF tiling-pattern dictionary that has to sit on a stream object. Create builds a new
 * StreamObject in the host's soup, and Assign accepts a target only when the base assignment
 * succeeds and the resulting Object is a StreamObject. The typed Entry properties read and write
 * dictionary keys, and BBox, Resources and Matrix are cached in protected fields until a setter or
 * ClearCache replaces them. GetEntryVersion and Validate consult the base class first, then the
 * stream element, then the pattern keys. Validate reports missing required keys, a PatternType
 * other than 1, a YStep that is not positive and a Matrix whose length is not 6.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents pattern dictionary with an object type of type1 (TYPE1PATTERN).
	/// </summary>
	public class Type1PatternElement : PatternElement
	{
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;

		/// <summary>
		/// Creates a new type1 pattern element.
		/// </summary>
		public Type1PatternElement() : base()
		{
			// Defaulting to indirect means the relation constructor produces an indirect object
			// under CreationOptions.Default, and a direct one only when Direct is passed.
			Indirect = true;
		}

		/// <summary>
		/// Creates a new type1 pattern element..
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public Type1PatternElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign here is the override below, so an atom that resolves to something other than
			// a stream object also lands in this exception.
			if (!Assign(atom, host))
				throw new ArgumentException(am._("SampleHostForInt"));
		}

		/// <summary>
		/// Creates a new type1 pattern element..
		/// </summary>
		public Type1PatternElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am._("NonDictionaryObject"));
		}

		/// <summary>
		/// Creates a new type1 pattern element.
		/// </summary>
		/// <param name="relation">Relation</param>
		/// <param name="options">Creation options</param>
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Only Indirect and Direct change the flag; any other option keeps the true set by the
			// parameterless constructor.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// relation is used only for its Host, so it must be non-null and already hosted;
			// Create is the override below.
			Create(relation.Host);
		}

		/// <inheritdoc />
		protected override void Create(IndirectObject host)
		{
			// The new object is created in the same soup as the host, so the pattern belongs to
			// the relation's document.
			Assign(new StreamObject(host.Soup));
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The && short-circuits: the Object check runs only after a successful base
			// assignment, and a dictionary that is not a stream makes the result false.
			return base.Assign(atom, host) && Object is StreamObject;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Clone(this, Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The pattern keys are appended after whatever the base added; duplicates are not
			// filtered.
			entries.AddRange(new string[] { "PatternType", "PaintType", "TilingType", "BBox", "XStep", "YStep", "Resources" });	}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Lookup order is base class, then stream keys, then the pattern switch; the first
			// result that is not None wins, and an unknown key returns None.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			StreamElement selement = StreamElement;
			if (selement != null)
			{
				version = selement.GetEntryVersion(entry);
				if (version != PDFVersion.None)
					return version;
			}
			switch (entry)
			{
				case "PatternType":
					version = PDFVersion.PDF10;
					break;
				case "PaintType":
					version = PDFVersion.PDF10;
					break;
				case "TilingType":
					version = PDFVersion.PDF10;
					break;
				case "BBox":
					version = PDFVersion.PDF10;
					break;
				case "XStep":
					version = PDFVersion.PDF10;
					break;
				case "YStep":
					version = PDFVersion.PDF10;
					break;
				case "Resources":
					version = PDFVersion.PDF10;
					break;
				case "Matrix":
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
				// A false Start returns early, but the finally below still resets
				// ValidationContext and calls Finish.
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				int i;
				StreamElement selement = StreamElement;
				if (selement != null)
				{
					selement.Validate(validation);
				}
				// A missing stream element is reported before any key-specific Start call, so it
				// is attributed to the element itself.
				if (selement == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("PatternType");
				int? patterntype = EntryPatternType;
				if (!patterntype.HasValue)
					validation.ReportMissingRequiredEntry();
				if (patterntype.HasValue && patterntype.GetValueOrDefault() != 1)
					validation.ReportIncorrectEntryValue(patterntype.ToString());
				validation.Start("PaintType");
				int? painttype = EntryPaintType;
				if (!painttype.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("TilingType");
				int? tilingtype = EntryTilingType;
				if (!tilingtype.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("BBox");
				RectangleElement bbox = EntryBBox;
				if (bbox == null)
					validation.ReportMissingRequiredEntry();
				if (bbox != null)
				{
					bbox.Validate(validation);
				}
				validation.Start("XStep");
				double? xstep = EntryXStep;
				if (!xstep.HasValue)
					validation.ReportMissingRequiredEntry();
				validation.Start("YStep");
				double? ystep = EntryYStep;
				if (!ystep.HasValue)
					validation.ReportMissingRequiredEntry();
				// YStep must be strictly positive: 12 passes, while 0 or -5 are reported with
				// their text value.
				if (ystep.HasValue && ystep.GetValueOrDefault() <= 0.0 && ystep != null)
					validation.ReportIncorrectEntryValue(ystep.ToString());
				validation.Start("Resources");
				ResourceElement resources = EntryResources;
				if (resources == null)
					validation.ReportMissingRequiredEntry();
				if (resources != null)
				{
					resources.Validate(validation);
				}
				validation.Start("Matrix");
				IList<double> matrix = EntryMatrix;
				if (matrix != null)
				{
					// Matrix is optional, but when present it must have exactly six numbers; a
					// four-item array reports expected 6, found 4 and is still read item by item.
					int __numberOfMatrixEntries = matrix.Count;
					if (__numberOfMatrixEntries != 6)
						validation.ReportIncorrectNumberOfEntries(6, __numberOfMatrixEntries);
					try
					{
						// mEntryMatrix is the cache that the EntryMatrix getter just filled, so it
						// is non-null whenever matrix is.
						mEntryMatrix.ValidationContext = ValidationContext;
						for (i = 0; i < __numberOfMatrixEntries; i++)
						{
							// Each item is only read while the array's ValidationContext points at
							// this validation; the inner finally clears it even if a read throws.
							double item = matrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception from a getter or child validation is reported against this element
				// instead of propagating.
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Segment dictionary.
		/// </summary>
		public StreamElement StreamElement
		{
			// Not cached here; each read calls GetStreamElement again.
			get { return GetStreamElement(); }
		}

		/// <summary>
		/// Entry PatternType.
		/// </summary>
		public int? EntryPatternType
		{
			get { return GetNum("PatternType"); }
			set { SetNum("PatternType", value); }
		}

		/// <summary>
		/// Entry PaintType.
		/// </summary>
		public int? EntryPaintType
		{
			get { return GetNum("PaintType"); }
			set { SetNum("PaintType", value); }
		}

		/// <summary>
		/// Entry TilingType.
		/// </summary>
		public int? EntryTilingType
		{
			get { return GetNum("TilingType"); }
			set { SetNum("TilingType", value); }
		}

		/// <summary>
		/// Entry BBox.
		/// </summary>
		public RectangleElement EntryBBox
		{
			get
			{
				if (mEntryBBox == null)
				{
					// The result is kept until ClearCache or the setter replaces it, so repeated
					// reads return the same instance.
					mEntryBBox = GetElement<RectangleElement>("BBox", false);
				}
				return mEntryBBox;
			}
			// The cache takes whatever SetElement returns, not necessarily the value passed in.
			set { mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value); }
		}

		/// <summary>
		/// Entry XStep.
		/// </summary>
		public double? EntryXStep
		{
			get { return GetReal("XStep"); }
			set { SetReal("XStep", value); }
		}

		/// <summary>
		/// Entry YStep.
		/// </summary>
		public double? EntryYStep
		{
			get { return GetReal("YStep"); }
			set { SetReal("YStep", value); }
		}

		/// <summary>
		/// Entry Resources.
		/// </summary>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
				{
					mEntryResources = GetElement<ResourceElement>("Resources", false);
				}
				return mEntryResources;
			}
			set { mEntryResources = SetElement<ResourceElement>("Resources", false, null, value); }
		}

		/// <summary>
		/// Entry Matrix of type Array with element type List &lt;Double&gt;
		/// </summary>
		public IList<double> EntryMatrix
		{
			get
			{
				if (mEntryMatrix == null)
				{
					mEntryMatrix = GetAtomicArrayElement<double>("Matrix", false, AtomicTypes.Numbers);
				}
				return mEntryMatrix;
			}
			// The current cache is passed in together with the new value, and the returned array
			// replaces it.
			set { mEntryMatrix = SetAtomicArrayElement<double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			// Clearing the caches makes the next getter call rebuild them from the dictionary.
			base.ClearCache();
			mEntryBBox = null;
			mEntryResources = null;
			mEntryMatrix = null;
		}
	}
}
