using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>Represents a Type1 (coloured tiling) pattern which provides a description of a pattern using a content stream.</summary>
	///<exclude/>
    public class Type1PatternElement : PatternElement
    {
		#region private members - none
		#endregion

		#region protected members
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryBBox;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ResourceElement mEntryResources;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryMatrix;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1PatternElement"/> class.
		/// </summary>
		public Type1PatternElement()
        {
			// Patterns default to indirect because a tiling pattern is stored as a stream, which
			// cannot be a direct object.
			Indirect = true;
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1PatternElement"/> class. Binds to atom with host.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type1PatternElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("Atom could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1PatternElement"/> class. Binds atom to indirect object.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public Type1PatternElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Object could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1PatternElement"/> class. Relates element to host of provided existing element.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="options">The options.</param>
		public Type1PatternElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
        }
		/// <summary>
		/// <para>Fill this element with reasonable default data.</para>
		/// </summary>
		/// <param name="host">Host.</param>
		protected override void Create(IndirectObject host)
		{
			// A fresh stream object is created in the host's document rather than a plain
			// dictionary, since the pattern content lives in the stream.
			Assign(new StreamObject(host.Soup));
		}
		/// <summary>
		/// Associate this element with an atom in the supplied host. Must be performed before this element is read or written.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		/// <returns>If an existing atom has been linked. If not, the assignment is deferred.</returns>
		public override Boolean Assign(Atom atom, IndirectObject host)
		{
			// Binding succeeds only when the target is a stream object, so a plain dictionary is
			// rejected and the atom constructor throws.
			return (base.Assign(atom, host) && (Object is StreamObject));
			
		}
		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		public override object Clone()
		{
			return Clone<Type1PatternElement>(this, Indirect);
		}
		#endregion

		#region class defaults - none
		#endregion

		#region class overrides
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
				"Resources",
			});
        }
		/// <summary>
		/// Gets version of an entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public override PDFVersion GetEntryVersion(String entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;
			// The stream dictionary keys such as Length or Filter are asked of the stream element
			// before the pattern's own switch.
			StreamElement entryStream = StreamElement;
			if (entryStream != null)
			{
				version = entryStream.GetEntryVersion(entry);
				if (version != 0)
					return version;
			}
			switch (entry)
			{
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
			}
			return version;
		}
		/// <summary>
		/// Validates and repairs this Type1PatternElement.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
				// A pattern without a stream element is reported as missing its required content.
				StreamElement entryStream = StreamElement;
				if (entryStream != null)
					entryStream.Validate(validation);
				if (entryStream == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("PatternType");
				Int32? entryPatternType = EntryPatternType;
				if (entryPatternType == null)
					validation.ReportMissingRequiredEntry();
				// PatternType must equal 1 for a coloured tiling pattern; null is reported
				// separately as missing.
				if ((entryPatternType != null) && ((Int32)entryPatternType != (Int32)1))
					validation.ReportIncorrectEntryValue(entryPatternType.ToString());
				validation.Start("PaintType");
				Int32? entryPaintType = EntryPaintType;
				if (entryPaintType == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("TilingType");
				Int32? entryTilingType = EntryTilingType;
				if (entryTilingType == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("BBox");
				RectangleElement entryBBox = EntryBBox;
				if (entryBBox == null)
					validation.ReportMissingRequiredEntry();
				if (entryBBox != null)
					entryBBox.Validate(validation);
				validation.Start("XStep");
				Double? entryXStep = EntryXStep;
				if (entryXStep == null)
					validation.ReportMissingRequiredEntry();
				validation.Start("YStep");
				Double? entryYStep = EntryYStep;
				if (entryYStep == null)
					validation.ReportMissingRequiredEntry();
				// YStep must be positive, so zero or a negative value is reported, for example a
				// YStep of -10. XStep is only checked for presence.
				if ((entryYStep != null) && ((Double)entryYStep <= 0))
					validation.ReportIncorrectEntryValue(entryYStep.ToString());
				validation.Start("Resources");
				ResourceElement entryResources = EntryResources;
				if (entryResources == null)
					validation.ReportMissingRequiredEntry();
				if (entryResources != null)
					entryResources.Validate(validation);
				validation.Start("Matrix");
				IList<Double> entryMatrix = EntryMatrix;
				if (entryMatrix != null)
				{
					Int32 count = entryMatrix.Count;
					// A transformation matrix has exactly six numbers; a different count is
					// reported but each present element is still read.
					if (count != 6)
						validation.ReportIncorrectNumberOfEntries(6, count);
					try
					{
						// Setting the array's context makes each indexed read report its own bad
						// values, and finally resets it so later reads stay silent.
						mEntryMatrix.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < count; i++)
						{
							// The value is discarded; the read exists only to trigger
							// element-level reporting through the context.
							Double? x = entryMatrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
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
		public StreamElement StreamElement
		{
			get
			{
				return GetStreamElement();
			}
		}

		///<include/>
		public Int32? EntryPatternType
		{
			get
			{
				return GetNum("PatternType");
			}
			set
			{
				SetNum("PatternType", value);
			}
		}

		///<include/>
		public Int32? EntryPaintType
		{
			get
			{
				return GetNum("PaintType");
			}
			set
			{
				SetNum("PaintType", value);
			}
		}

		///<include/>
		public Int32? EntryTilingType
		{
			get
			{
				return GetNum("TilingType");
			}
			set
			{
				SetNum("TilingType", value);
			}
		}

		///<include/>
		public RectangleElement EntryBBox
		{
			get
			{
				if (mEntryBBox == null)
					mEntryBBox = GetElement<RectangleElement>("BBox", false, null);
				return mEntryBBox;
			}
			set
			{
				mEntryBBox = SetElement<RectangleElement>("BBox", false, null, value);
			}
		}

		///<include/>
		public Double? EntryXStep
		{
			get
			{
				return GetReal("XStep");
			}
			set
			{
				SetReal("XStep", value);
			}
		}

		///<include/>
		public Double? EntryYStep
		{
			get
			{
				return GetReal("YStep");
			}
			set
			{
				SetReal("YStep", value);
			}
		}

		///<include/>
		public ResourceElement EntryResources
		{
			get
			{
				if (mEntryResources == null)
					mEntryResources = GetElement<ResourceElement>("Resources", false, null);
				return mEntryResources;
			}
			set
			{
				mEntryResources = SetElement<ResourceElement>("Resources", false, null, value);
			}
		}

		///<include/>
		public IList<Double> EntryMatrix
		{
			get
			{
				if (mEntryMatrix == null)
					mEntryMatrix = GetAtomicArrayElement<Double>("Matrix", false, AtomicTypes.Numbers);
				return mEntryMatrix;
			}
			set
			{
				// The old cached array is passed in so the setter can reuse or replace it; the
				// result becomes the new cache.
				mEntryMatrix = SetAtomicArrayElement<Double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		///<exclude/>
		public override void ClearCache()
		{
			// Clears cached BBox, Resources and Matrix so the next access rereads them from the
			// dictionary.
			base.ClearCache();
			mEntryBBox = null;
			mEntryResources = null;
			mEntryMatrix = null;
		}
		#endregion

		#region static helpers - none
		#endregion
	}
}
