/*
 * Wraps a PDF type 1 (function-based) shading dictionary, adding Domain, Matrix and Function
 * entries to what the ShadingElement base provides. Each array entry is read through a base-class
 * helper on first access and cached in a protected field. The cache stays until ClearCache resets
 * it or a setter replaces it with the helper's result. Validate requires ShadingType to be 1,
 * checks the item counts of Domain and Matrix, requires Function, and validates each function it
 * holds. While it reads array items, it hands its ValidationContext to the cached array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>Represents a Type1 (smoothly varying) shading that defines a colour blend that varies in a function-specified manner.</summary>
	///<exclude/>
    public class Type1ShadingElement : ShadingElement
    {
		#region private members - none
		#endregion

		#region protected members
		/// <summary>
		/// Cached Domain array, null until EntryDomain is first read with the entry present.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryDomain;
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<Double> mEntryMatrix;
		/// <summary>
		/// Cached Function array, built through the autodetecting factory, so its items may be any
		/// FunctionElement subtype.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;
		#endregion

		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1ShadingElement"/> class.
		/// </summary>
		public Type1ShadingElement()
        {
        }
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1ShadingElement"/> class. Binds to atom with host.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <param name="host">The host.</param>
		public Type1ShadingElement(Atom atom, IndirectObject host)
			: this()
		{
			// A failed Assign throws rather than leave the element unbound.
			if (!Assign(atom, host))
				throw new ArgumentException("Atom could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1ShadingElement"/> class. Binds atom to indirect object.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public Type1ShadingElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
				throw new ArgumentException("Object could not be assigned to this element.");
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Type1ShadingElement"/> class. Relates element to host of provided existing element.
		/// </summary>
		/// <param name="relation">The relation.</param>
		/// <param name="options">The options.</param>
		public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default)
            : this()
        {
			// Default keeps the Indirect value already set; only the explicit options override it
			// before Create runs in the relation's host.
			if (options == CreationOptions.Indirect)
				Indirect = true;
			if (options == CreationOptions.Direct)
				Indirect = false;
			Create(relation.Host);
        }
		/// <summary>
		/// Creates a copy of this element.
		/// </summary>
		public override object Clone()
		{
			return Clone<Type1ShadingElement>(this, Indirect);
		}
		#endregion

		#region class defaults - none
		#endregion

		#region class overrides
		internal override void GetRequiredEntries(List<String> entries)
        {
            base.GetRequiredEntries(entries);

			// Domain and Matrix are optional, so only ShadingType and Function join the base
			// class's required keys.
			entries.AddRange(new String[] {
				"ShadingType",
				"Function",
			});
        }
		/// <summary>
		/// Gets version of an entry.
		/// </summary>
		/// <param name="entry">The entry.</param>
		public override PDFVersion GetEntryVersion(String entry)
		{
			// A nonzero base version takes precedence over the switch below.
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != 0)
				return version;
			switch (entry)
			{
			case "ShadingType":
				return PDFVersion.PDF10;
			case "Domain":
				return PDFVersion.PDF10;
			case "Matrix":
				return PDFVersion.PDF10;
			case "Function":
				return PDFVersion.PDF10;
			}
			return version;
		}
		/// <summary>
		/// Validates and repairs this Type1ShadingElement.
		/// </summary>
		/// <param name="validation">The validation.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				// The finally block still runs on this early return, so Finish is always paired
				// with Start's call.
				if (!validation.Start(this))
					return;

				base.Validate(validation);

				ValidationContext = validation;
				validation.Start("ShadingType");
				Int32? entryShadingType = EntryShadingType;
				if (entryShadingType == null)
					validation.ReportMissingRequiredEntry();
				// ShadingType must be exactly 1; any other stored number is reported as its text.
				if ((entryShadingType != null) && ((Int32)entryShadingType != (Int32)1))
					validation.ReportIncorrectEntryValue(entryShadingType.ToString());
				validation.Start("Domain");
				IList<Double> entryDomain = EntryDomain;
				if (entryDomain != null)
				{
					Int32 count = entryDomain.Count;
					// Domain must hold exactly four numbers. For example, a two-number array is
					// reported as expected 4, found 2, and the loop still reads both items.
					if (count != 4)
						validation.ReportIncorrectNumberOfEntries(4, count);
					try
					{
						// mEntryDomain is the object EntryDomain just returned, so giving it the
						// context covers every item read in the loop.
						mEntryDomain.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < count; i++)
						{
							// Items are read only so that the read happens with the context set;
							// the values themselves are not used.
							Double? x = entryDomain[i];
						}
					}
					finally
					{
						// Clearing in finally means the array does not keep this run's context,
						// even if an item read throws.
						mEntryDomain.ValidationContext = null;
					}
				}
				validation.Start("Matrix");
				IList<Double> entryMatrix = EntryMatrix;
				if (entryMatrix != null)
				{
					Int32 count = entryMatrix.Count;
					// Matrix must hold exactly six numbers; a wrong count is reported, and the
					// items present are still read.
					if (count != 6)
						validation.ReportIncorrectNumberOfEntries(6, count);
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < count; i++)
						{
							Double? x = entryMatrix[i];
						}
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}
				validation.Start("Function");
				ArrayElement<FunctionElement> entryFunction = EntryFunction;
				if (entryFunction == null)
					validation.ReportMissingRequiredEntry();
				if (entryFunction != null)
				{
					// No length is enforced for Function, and null items are skipped rather than
					// reported.
					Int32 count = entryFunction.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (Int32 i = 0; i < count; i++)
						{
							FunctionElement x = entryFunction[i];
							if (x != null)
								x.Validate(validation);
						}
					}
					finally
					{
						mEntryFunction.ValidationContext = null;
					}
				}
			}
			catch (System.Exception ex)
			{
				// An exception raised while reading entries is reported against this shading
				// instead of propagating.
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
		public IList<Double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<Double>("Domain", false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set
			{
				// The current cached array is passed in with the new value, and whatever the
				// helper returns becomes the new cache.
				mEntryDomain = SetAtomicArrayElement<Double>("Domain", AtomicTypes.Numbers, mEntryDomain, value);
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
				mEntryMatrix = SetAtomicArrayElement<Double>("Matrix", AtomicTypes.Numbers, mEntryMatrix, value);
			}
		}

		///<include/>
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set
			{
				mEntryFunction = SetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory, value);
			}
		}

		///<exclude/>
		public override void ClearCache()
		{
			base.ClearCache();
			// Resetting the three caches makes the next getter call rebuild each array from the
			// dictionary.
			mEntryDomain = null;
			mEntryMatrix = null;
			mEntryFunction = null;
		}
		#endregion

		#region static helpers - none
		#endregion
	}
}
