namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Media Screen Parameters Mh Be Element.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MediaScreenParametersMhBeElement : Element
	{
		/// <summary>
		/// Cached wrapper for the B number array; its setter passes the old wrapper to
		/// SetAtomicArrayElement.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryB;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected FloatingWindowParametersElement mEntryF;

		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MediaScreenParametersMhBeElement()
			: base()
		{
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MediaScreenParametersMhBeElement(Atom atom, IndirectObject host)
			: this()
		{
			if (!Assign(atom, host))
			{
				// Non-dictionary atoms fail Assign and make this constructor throw.
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MediaScreenParametersMhBeElement(IndirectObject obj)
			: this()
		{
			if (!Assign(obj))
			{
				throw new ArgumentException(Extensions.ReadableId(1512992830));
			}
		}

		/// <summary>Creates an element and adds it to a PDF.</summary>
		/// <param name="relation">The element the new element should be created in.</param>
		/// <param name="options">Options controlling creation of the element.</param>
		/// <remarks>The new element will be inserted in the same PDF as the relating element. If the options specify that the new
		/// element should be indirect, the new element will be inserted as a new indirect object.</remarks>
		public MediaScreenParametersMhBeElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The new dictionary is created in the same PDF as relation.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Element.Clone<MediaScreenParametersMhBeElement>(this, Indirect);
		}

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// F is listed as required, but Validate below does not report it as missing.
			entries.AddRange(new string[]
			{
				Extensions.ReadableId(1512980394),
			});
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
			{
				return version;
			}

			// Entries not listed here return the base result, None if the base knows nothing of
			// them.
			if (entry == Extensions.ReadableId(1512983319))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512982751))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512994265))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512994750))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512980394))
			{
				version = PDFVersion.PDF10;
			}

			return version;
		}

		/// <inheritdoc />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this))
				{
					return;
				}

				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(Extensions.ReadableId(1512983319));
				// W is read only for its side effects; its value and absence are not checked.
				this.EntryW.GetValueOrDefault();

				validation.Start(Extensions.ReadableId(1512982751));
				IList<double> entryB = this.EntryB;
				if (entryB != null)
				{
					int count = entryB.Count;
					// A wrong length is reported, but every element present is still
					// range-checked, so a 2-item array gets one count report plus any range
					// reports.
					if (count != 3)
					{
						validation.ReportIncorrectNumberOfEntries(3, count);
					}

					try
					{
						this.mEntryB.ValidationContext = this.ValidationContext;
						for (int i = 0; i < count; ++i)
						{
							double element = entryB[i];
							// Each component must lie in 0.0 to 1.0 inclusive; for example 1.2 is
							// reported and 1.0 is not.
							if (element < 0.0)
							{
								validation.ReportIncorrectEntryValue(element.ToString());
							}

							if (element > 1.0)
							{
								validation.ReportIncorrectEntryValue(element.ToString());
							}
						}
					}
					finally
					{
						this.mEntryB.ValidationContext = null;
					}
				}

				validation.Start(Extensions.ReadableId(1512994265));
				double? entryO = this.EntryO;
				// Lifted comparisons on a null double? are false, so a missing O entry is never
				// reported.
				if (entryO < 0.0)
				{
					validation.ReportIncorrectEntryValue(entryO.ToString());
				}

				if (entryO > 1.0)
				{
					validation.ReportIncorrectEntryValue(entryO.ToString());
				}

				validation.Start(Extensions.ReadableId(1512994750));
				// M is only read; no range is enforced.
				this.EntryM.GetValueOrDefault();

				validation.Start(Extensions.ReadableId(1512980394));
				FloatingWindowParametersElement entryF = this.EntryF;
				// F is validated only when present; its absence is not reported here.
				if (entryF != null)
				{
					entryF.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				// Context is cleared on every exit path.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets the value of the W entry.</summary>
		/// <remarks>
		/// <para>Usage: The width, in points, of the floating window.</para>
		/// </remarks>
		public int? EntryW
		{
			get
			{
				return this.GetNum(Extensions.ReadableId(1512983319));
			}

			set
			{
				this.SetNum(Extensions.ReadableId(1512983319), value);
			}
		}

		/// <summary>Gets or sets the value of the B entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. An array of three values in the range 0.0 to 1.0, specifying the color for the background of the
		/// floating window using the DeviceRGB color space. Default value: the pane and separator colors defined by the user's operating
		/// system.</para>
		/// </remarks>
		public IList<double> EntryB
		{
			get
			{
				if (this.mEntryB == null)
				{
					this.mEntryB = base.GetAtomicArrayElement<double>(Extensions.ReadableId(1512982751), false, AtomicTypes.Numbers);
				}

				return this.mEntryB;
			}

			set
			{
				// Setting null or a new list goes through SetAtomicArrayElement, and the cache
				// holds its result.
				this.mEntryB = base.SetAtomicArrayElement<double>(Extensions.ReadableId(1512982751), AtomicTypes.Numbers, this.mEntryB, value);
			}
		}

		/// <summary>Gets or sets the value of the O entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. The opacity of the floating window that is being displayed when the window has focus, a number in the
		/// range 0.0 to 1.0. Default value: 1.0.</para>
		/// </remarks>
		public double? EntryO
		{
			get
			{
				return this.GetReal(Extensions.ReadableId(1512994265));
			}

			set
			{
				this.SetReal(Extensions.ReadableId(1512994265), value);
			}
		}

		/// <summary>Gets or sets the value of the M entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. The monitor number on which to position the floating window. Default value: the monitor number of the
		/// primary monitor.</para>
		/// </remarks>
		public int? EntryM
		{
			get
			{
				return this.GetNum(Extensions.ReadableId(1512994750));
			}

			set
			{
				this.SetNum(Extensions.ReadableId(1512994750), value);
			}
		}

		/// <summary>Gets or sets the value of the F entry.</summary>
		/// <remarks>
		/// <para>Usage: Required. A floating window parameters dictionary specifying how to position and display a floating window.</para>
		/// </remarks>
		public FloatingWindowParametersElement EntryF
		{
			get
			{
				if (this.mEntryF == null)
				{
					this.mEntryF = base.GetElement<FloatingWindowParametersElement>(Extensions.ReadableId(1512980394), false, (Element.Factory)null);
				}

				return this.mEntryF;
			}

			set
			{
				this.mEntryF = base.SetElement<FloatingWindowParametersElement>(Extensions.ReadableId(1512980394), false, (Element.Factory)null, value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Cached wrappers are dropped so that later reads see the current dictionary.
			this.mEntryB = null;
			this.mEntryF = null;
		}
	}
}
