/*
 * Wraps a type 1 PDF shading dictionary and exposes its Domain, Matrix and Function entries. It
 * does not override Create or Assign, so objects are built and attached through the base class.
 * The three entries are cached lazily in protected fields, which the setters replace and
 * ClearCache resets. GetEntryVersion falls back from the base class to a switch that maps the
 * shading keys to PDF10. Validate reports a missing ShadingType or Function, a ShadingType other
 * than 1, a Domain that does not have 4 entries and a Matrix that does not have 6, and validates
 * each non-null function.
 */
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Represents shading dictionary with an object type of type1 (TYPE1SHADING).
	/// </summary>
	public class Type1ShadingElement : ShadingElement
	{
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		/// <summary>
		/// Cache entry.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		/// <summary>
		/// Creates a new type1 shading element.
		/// </summary>
		public Type1ShadingElement() : base()
		{
		}

		/// <summary>
		/// Creates a new type1 shading element..
		/// </summary>
		/// <param name="atom">Atom.</param>
		/// <param name="host">Host.</param>
		public Type1ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			// Any atom that the inherited Assign rejects makes construction fail with this
			// exception.
			if (!Assign(atom, host))
				throw new ArgumentException(am._("SampleHostForInt"));
		}

		/// <summary>
		/// Creates a new type1 shading element..
		/// </summary>
		public Type1ShadingElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException(am._("NonDictionaryObject"));
		}

		/// <summary>
		/// Creates a new type1 shading element.
		/// </summary>
		/// <param name="relation">Relation</param>
		/// <param name="options">Creation options</param>
		public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Options other than Indirect and Direct leave the Indirect flag as the base
			// constructor set it.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			// Only relation.Host is used, so relation must be non-null and hosted.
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
			// Domain and Matrix are not added, so they stay optional.
			entries.AddRange(new string[] { "ShadingType", "Function" });	}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			// A non-None version from the base class takes precedence over the switch below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
				return version;
			switch (entry)
			{
				case "ShadingType":
					version = PDFVersion.PDF10;
					break;
				case "Domain":
					version = PDFVersion.PDF10;
					break;
				case "Matrix":
					version = PDFVersion.PDF10;
					break;
				case "Function":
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
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("ShadingType");
				int? shadingtype = EntryShadingType;
				if (!shadingtype.HasValue)
					validation.ReportMissingRequiredEntry();
				// A present but wrong value is reported by its text, for example ShadingType 2
				// reports "2"; an absent value is reported only as missing.
				if (shadingtype.HasValue && shadingtype.GetValueOrDefault() != 1)
					validation.ReportIncorrectEntryValue(shadingtype.ToString());
				validation.Start("Domain");
				IList<double> domain = EntryDomain;
				if (domain != null)
				{
					// A present Domain must hold four numbers: a four-item array passes, while a
					// two-item array reports expected 4, found 2.
					int __numberOfDomainEntries = domain.Count;
					if (__numberOfDomainEntries != 4)
						validation.ReportIncorrectNumberOfEntries(4, __numberOfDomainEntries);
					try
					{
						// mEntryDomain was filled by the EntryDomain getter just above, so it is
						// non-null here.
						mEntryDomain.ValidationContext = ValidationContext;
						for (int i = 0; i < __numberOfDomainEntries; i++)
						{
							double item = domain[i];
						}
					}
					finally
					{
						mEntryDomain.ValidationContext = null;
					}
				}
				validation.Start("Matrix");
				IList<double> matrix = EntryMatrix;
				if (matrix != null)
				{
					int __numberOfMatrixEntries = matrix.Count;
					// A present Matrix must hold exactly six numbers; its items are then read the
					// same way as the Domain items.
					if (__numberOfMatrixEntries != 6)
						validation.ReportIncorrectNumberOfEntries(6, __numberOfMatrixEntries);
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (int i = 0; i < __numberOfMatrixEntries; i++)
						{
							double item = matrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}
				validation.Start("Function");
				ArrayElement<FunctionElement> function = EntryFunction;
				if (function == null)
					validation.ReportMissingRequiredEntry();
				if (function != null)
				{
					// The Function array has no length check; only its items are examined.
					int __numberOfFunctionEntries = function.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (int i = 0; i < __numberOfFunctionEntries; i++)
						{
							FunctionElement item = function[i];
							// Null items are skipped without a report, and every other item is
							// validated in turn.
							if (item != null)
							{
								item.Validate(validation);
							}
						}
					}
					finally
					{
						// The context is cleared even when an item's validation throws, before the
						// outer catch reports the exception.
						mEntryFunction.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				// Finish runs on every path, including the early return after a false Start.
				validation.Finish(this);
			}
		}

		/// <summary>
		/// Entry Domain of type Array with element type List &lt;Double&gt;
		/// </summary>
		public IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null)
				{
					mEntryDomain = GetAtomicArrayElement<double>("Domain", false, AtomicTypes.Numbers);
				}
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement<double>("Domain", AtomicTypes.Numbers, mEntryDomain, value); }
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
			set { mEntryMatrix = SetAtomicArrayElement<double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
		}

		/// <summary>
		/// Entry Function.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
				{
					// Items are created through ElementFactories.AutodetectFactory, and the array
					// is cached until the setter or ClearCache replaces it.
					mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
				}
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value); }
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			// Resetting all three caches makes the next getter call rebuild them from the
			// dictionary.
			base.ClearCache();
			mEntryDomain = null;
			mEntryMatrix = null;
			mEntryFunction = null;
		}
	}
}
