namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Media Players Element.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MediaPlayersElement : Element
	{
		/// <summary>
		/// Cached wrapper for the MU array; it stays null until first read and is cleared by
		/// ClearCache so that it is re-read from the dictionary.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryMU;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryA;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<MediaPlayerInfoElement> mEntryNU;

		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MediaPlayersElement()
			: base()
		{
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MediaPlayersElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign succeeds only when the atom is a dictionary, so a non-dictionary atom makes
			// the constructor throw rather than leaving an unbound element.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MediaPlayersElement(IndirectObject obj)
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
		public MediaPlayersElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this()
		{
			// Default leaves Indirect as the base class set it; only the explicit Indirect and
			// Direct options override it.
			if (options == CreationOptions.Indirect)
			{
				Indirect = true;
			}

			if (options == CreationOptions.Direct)
			{
				Indirect = false;
			}

			// The new element lands in the same PDF as the relation, so relation must already be
			// bound to a host or this call has nothing to create in.
			Create(relation.Host);
		}

		/// <inheritdoc />
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// The base assignment runs first; a failed type check still returns false, and the
			// constructors turn that into an ArgumentException.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <inheritdoc />
		public override object Clone()
		{
			return Element.Clone<MediaPlayersElement>(this, Indirect);
		}

		/// <inheritdoc />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			if (version != PDFVersion.None)
			{
				return version;
			}

			// Entries not matched here keep the None result from the base, which tells callers
			// this class assigns no version to them.
			if (entry == Extensions.ReadableId(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1513005663))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512987307))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1513005652))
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
				// A false Start means this element is not to be walked, for example when already
				// visited, so every entry check below is skipped.
				if (!validation.Start(this))
				{
					return;
				}

				// Base checks run before this element becomes the validation context, so they are
				// never reported against this element's entries.
				base.Validate(validation);

				this.ValidationContext = validation;
				validation.Start(Extensions.ReadableId(1512978064));

				string entryType = this.EntryType;
				// A missing Type is accepted; only a present Type with another value is reported.
				if (entryType != Extensions.ReadableId(1513012702) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}

				validation.Start(Extensions.ReadableId(1513005663));
				ArrayElement<MediaPlayerInfoElement> entryMu = this.EntryMU;
				if (entryMu != null)
				{
					int c = entryMu.Count;
					try
					{
						// The array takes this element's context for the loop, and the finally
						// clears it even when an item's validation throws.
						this.mEntryMU.ValidationContext = this.ValidationContext;
						for (int i = 0; i < c; ++i)
						{
							MediaPlayerInfoElement element = entryMu[i];
							// Null items are skipped without a report, so an array with holes
							// passes item validation.
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryMU.ValidationContext = null;
					}
				}

				validation.Start(Extensions.ReadableId(1512987307));
				ArrayElement<MediaPlayerInfoElement> entryA = this.EntryA;
				if (entryA != null)
				{
					int c = entryA.Count;
					try
					{
						this.mEntryA.ValidationContext = this.ValidationContext;
						for (int i = 0; i < c; ++i)
						{
							MediaPlayerInfoElement element = entryA[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryA.ValidationContext = null;
					}
				}

				validation.Start(Extensions.ReadableId(1513005652));
				ArrayElement<MediaPlayerInfoElement> entryNu = this.EntryNU;
				if (entryNu != null)
				{
					int c = entryNu.Count;
					try
					{
						this.mEntryNU.ValidationContext = this.ValidationContext;
						for (int i = 0; i < c; ++i)
						{
							MediaPlayerInfoElement element = entryNu[i];
							if (element != null)
							{
								element.Validate(validation);
							}
						}
					}
					finally
					{
						this.mEntryNU.ValidationContext = null;
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception is reported against this element instead of escaping, so one
				// broken entry does not stop validation of the rest of the document.
				validation.ReportException(this, ex);
			}
			finally
			{
				// The context is cleared and Finish called on every path, including the early
				// return when Start refuses the element.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets the value of the Type entry.</summary>
		/// <remarks>
		/// <para>Usage: The string <c>MediaPlayers</c>.</para>
		/// </remarks>
		public string EntryType
		{
			get
			{
				return this.GetName(Extensions.ReadableId(1512978064));
			}

			set
			{
				this.SetName(Extensions.ReadableId(1512978064), value);
			}
		}

		/// <summary>Gets or sets the value of the MU entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. An array of MediaPlayer dictionaries.</para>
		/// </remarks>
		public ArrayElement<MediaPlayerInfoElement> EntryMU
		{
			get
			{
				// The wrapper is made once and reused, so edits through it act on the same array
				// until ClearCache or the setter replaces it.
				if (this.mEntryMU == null)
				{
					this.mEntryMU = base.GetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1513005663), false, false, false, (Element.Factory)null);
				}

				return this.mEntryMU;
			}

			set
			{
				// The setter keeps whatever SetArrayElement returns, so the cache always matches
				// what was written to the dictionary.
				this.mEntryMU = base.SetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1513005663), false, false, false, (Element.Factory)null, value);
			}
		}

		/// <summary>Gets or sets the value of the A entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. An array of MediaPlayer dictionaries.</para>
		/// </remarks>
		public ArrayElement<MediaPlayerInfoElement> EntryA
		{
			get
			{
				if (this.mEntryA == null)
				{
					this.mEntryA = base.GetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1512987307), false, false, false, (Element.Factory)null);
				}

				return this.mEntryA;
			}

			set
			{
				this.mEntryA = base.SetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1512987307), false, false, false, (Element.Factory)null, value);
			}
		}

		/// <summary>Gets or sets the value of the NU entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. An array of MediaPlayer dictionaries.</para>
		/// </remarks>
		public ArrayElement<MediaPlayerInfoElement> EntryNU
		{
			get
			{
				if (this.mEntryNU == null)
				{
					this.mEntryNU = base.GetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1513005652), false, false, false, (Element.Factory)null);
				}

				return this.mEntryNU;
			}

			set
			{
				this.mEntryNU = base.SetArrayElement<MediaPlayerInfoElement>(Extensions.ReadableId(1513005652), false, false, false, (Element.Factory)null, value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// All cached wrappers are dropped together; keeping any of them would serve stale data
			// after the underlying dictionary changes.
			this.mEntryMU = null;
			this.mEntryA = null;
			this.mEntryNU = null;
		}
	}
}
