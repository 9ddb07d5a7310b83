using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	///  The Type1ShadingElement class contains the Shading-specific aspects of the Type 1 Shading
	///  dictionary and provides an interface for manipulating individual entries.
	/// </summary>
	/// <remarks>
	///  <para>Type 1 Shadings are function-based: the colour at every point of the shading
	///  is defined by the function elements held in the Function entry.</para>
	/// </remarks>

	public class Type1ShadingElement : ShadingElement
	{
		// entry caches

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryDomain;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryMatrix;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ArrayElement<FunctionElement> mEntryFunction;

		// constructors

		/// <summary>
		/// Initializes a new instance of the Type1ShadingElement class. The Assign method must be called after the object is created to configure it.
		/// </summary>
		public Type1ShadingElement() : base() { }

		/// <summary>
		/// Initializes a new instance of the Type1ShadingElement class based around the supplied atom and host.
		/// </summary>
		/// <param name="atom">The source atom.</param>
		/// <param name="host">The host indirect object.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1ShadingElement(Atom atom, IndirectObject host) : this()
		{
			if (!Assign(atom, host))
				throw new ArgumentException("NoCreateAtom");
		}

		/// <summary>
		/// Initializes a new instance of the Type1ShadingElement class using the supplied IndirectObject.
		/// </summary>
		/// <param name="obj">The source IndirectObject.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		public Type1ShadingElement(IndirectObject obj) : this()
		{
			if (!Assign(obj))
				throw new ArgumentException("NoCreateIndirect");
		}

		/// <summary>
		/// Initializes a new instance of the Type1ShadingElement class using the supplied Element instance.
		/// </summary>
		/// <param name="relation">The relation Element.</param>
		/// <param name="options">The CreationOptions to use if a new atom must be created. Indirect is not applicable.</param>
		/// <exception cref="System.ArgumentException">Thrown if the given atom cannot be resolved as required, or does not fit within the specific Element class being instantiated.</exception>
		/// <remarks><para>A new Atom matching this Element instance is created and added to the IndirectObject in the supplied Element.</para>
		/// </remarks>
		public Type1ShadingElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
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
			entries.AddRange(new String[] {
					"ShadingType",
					"Function"
			});
		}

		///<inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion minVersion = base.GetEntryVersion(entry);
			if (minVersion != PDFVersion.Unknown)
				return minVersion;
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

				// shading type

				validation.Start("ShadingType");
				int? shadingType = EntryShadingType;
				if (shadingType == null)
					validation.ReportMissingRequiredEntry();
				// A missing ShadingType is reported only as missing and not also as an incorrect
				// value.
				if (shadingType != null && shadingType != 1)
					validation.ReportIncorrectEntryValue(shadingType.ToString());

				// domain

				validation.Start("Domain");
				IList<double> domain = EntryDomain;
				if (domain != null)
				{
					// A Domain must hold four numbers, xmin xmax ymin ymax; for example [0 1 0 1]
					// gives a count of 4.
					int count = domain.Count;
					if (count != 4)
						validation.ReportIncorrectNumberOfEntries(4, count);
					try
					{
						mEntryDomain.ValidationContext = ValidationContext;
						// Each element is read under this validation's context so that non-numeric
						// items are reported.
						for (int n = 0; n < count; n++)
							_ = domain[n];
					}
					finally
					{
						mEntryDomain.ValidationContext = null;
					}
				}

				// matrix

				validation.Start("Matrix");
				IList<double> matrix = EntryMatrix;
				if (matrix != null)
				{
					int count = matrix.Count;
					// A Matrix holds six numbers, for example [1 0 0 1 0 0].
					if (count != 6)
						validation.ReportIncorrectNumberOfEntries(6, count);
					try
					{
						mEntryMatrix.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
							_ = matrix[n];
					}
					finally
					{
						mEntryMatrix.ValidationContext = null;
					}
				}

				// function

				validation.Start("Function");
				// Function may be a single function or an array of functions; both are read
				// through the array element.
				ArrayElement<FunctionElement> function = EntryFunction;
				if (function == null)
					validation.ReportMissingRequiredEntry();
				if (function != null)
				{
					int count = function.Count;
					try
					{
						mEntryFunction.ValidationContext = ValidationContext;
						for (int n = 0; n < count; n++)
						{
							FunctionElement fn = function[n];
							// Null slots are skipped, so an item that cannot be read as a function
							// is not validated here.
							if (fn != null)
								fn.Validate(validation);
						}
					}
					finally
					{
						// The context is cleared even when a function's Validate throws partway
						// through.
						mEntryFunction.ValidationContext = null;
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
		/// Obtains or sets a value that is used to control domain behaviour when executing the shading.
		/// </summary>
		/// <value>The domain.</value>
		public IList<double> EntryDomain
		{
			get
			{
				if (mEntryDomain == null)
					mEntryDomain = GetAtomicArrayElement<double>("Domain", false, AtomicTypes.Numbers);
				return mEntryDomain;
			}
			set { mEntryDomain = SetAtomicArrayElement("Domain", AtomicTypes.Numbers, mEntryDomain, value); }
		}

		/// <summary>
		/// Obtains or sets a value that is used to control how co-ordinates are transformed when executing the shading.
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
			set { mEntryMatrix = SetAtomicArrayElement("Matrix", AtomicTypes.Numbers, mEntryMatrix, value); }
		}

		/// <summary>
		/// Obtains or sets a single 2-in, n-out function or an array of n 2-in, 1-out functions
		/// (where n is the number of colour components in the shading dictionary's colour space).
		/// </summary>
		/// <value>The function.</value>
		public ArrayElement<FunctionElement> EntryFunction
		{
			get
			{
				if (mEntryFunction == null)
					mEntryFunction = GetArrayElement<FunctionElement>("Function", false, true, false, ElementFactories.AutodetectFactory);
				return mEntryFunction;
			}
			set { mEntryFunction = SetArrayElement("Function", false, true, false, ElementFactories.AutodetectFactory, value); }
		}

		///<inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// All three caches are dropped together so none keeps a stale view of the dictionary.
			mEntryDomain = null;
			mEntryMatrix = null;
			mEntryFunction = null;
		}
	}
}
