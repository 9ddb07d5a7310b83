namespace WebAlvetor.ABCpdf11.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf11.Atoms;
	using WebAlvetor.ABCpdf11.Objects;

	/// <summary>Provides access to a Media Rendition Element.</summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1124", Justification = "Generated")]
	public class MediaRenditionElement : RenditionElement
	{
		/// <summary>
		/// Cached wrapper for the C entry, loaded lazily and dropped by ClearCache.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaClipElement mEntryC;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaPlayParametersElement mEntryP;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		protected MediaScreenParametersElement mEntrySP;

		/// <summary>Creates an empty element.</summary>
		/// <remarks>The element will not be bound to any PDF and must be created using other methods. To create an element bound to
		/// an existing PDF, specify <see cref="Relation"/> when creating the element.</remarks>
		public MediaRenditionElement()
			: base()
		{
		}

		/// <summary>Creates an element from an Atom.</summary>
		/// <param name="atom">Atom for this element to represent.</param>
		/// <param name="host">Indirect object that will host this element.</param>
		public MediaRenditionElement(Atom atom, IndirectObject host)
			: this()
		{
			// Assign is not overridden here, so the type check it applies comes from
			// RenditionElement.
			if (!Assign(atom, host))
			{
				throw new ArgumentException(Extensions.ReadableId(1512992882));
			}
		}

		/// <summary>Creates an element from an indirect object that hosts an Atom.</summary>
		/// <param name="obj">Indirect object that hosts an atom for this element to represent.</param>
		public MediaRenditionElement(IndirectObject obj)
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
		public MediaRenditionElement(Element relation, CreationOptions options = CreationOptions.Default)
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

			Create(relation.Host);
		}

		/// <inheritdoc />
		public override object Clone()
		{
			// The copy keeps this element's Indirect setting.
			return Element.Clone<MediaRenditionElement>(this, Indirect);
		}

		/// <inheritdoc />
		internal override void GetRequiredEntries(List<string> entries)
		{
			// Entries from the base come first and this class adds its own after them, so the list
			// may repeat a name the base already gives.
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]
			{
				Extensions.ReadableId(1512988249),
				Extensions.ReadableId(1512964928),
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

			if (entry == Extensions.ReadableId(1512978064))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512988249))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512994742))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1512964928))
			{
				version = PDFVersion.PDF10;
			}
			else if (entry == Extensions.ReadableId(1513005613))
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
				validation.Start(Extensions.ReadableId(1512978064));

				string entryType = this.EntryType;
				// A missing Type is accepted; only a present Type with another value is reported.
				if (entryType != Extensions.ReadableId(1512994552) && entryType != null)
				{
					validation.ReportIncorrectEntryValue(entryType);
				}

				validation.Start(Extensions.ReadableId(1512988249));

				string entryS = this.EntryS;
				// A missing S entry is reported once as missing and is not also reported as an
				// incorrect value, because the second test excludes null.
				if (entryS == null)
				{
					validation.ReportMissingRequiredEntry();
				}

				if (entryS != Extensions.ReadableId(1513009610) && entryS != null)
				{
					validation.ReportIncorrectEntryValue(entryS);
				}

				// Each nested dictionary is validated only when it is present; absence is not
				// reported here.
				validation.Start(Extensions.ReadableId(1512994742));
				MediaClipElement entryC = this.EntryC;
				if (entryC != null)
				{
					entryC.Validate(validation);
				}

				// A missing P is not reported here, even though GetRequiredEntries lists it as
				// required.
				validation.Start(Extensions.ReadableId(1512964928));
				MediaPlayParametersElement entryP = this.EntryP;
				if (entryP != null)
				{
					entryP.Validate(validation);
				}

				validation.Start(Extensions.ReadableId(1513005613));
				MediaScreenParametersElement entrySP = this.EntrySP;
				if (entrySP != null)
				{
					entrySP.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <summary>Gets or sets the value of the C entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. A media clip dictionary representing the data to play.</para>
		/// </remarks>
		public MediaClipElement EntryC
		{
			get
			{
				if (this.mEntryC == null)
				{
					// C uses the autodetect factory, so the element type comes from the
					// dictionary's content; P and SP always use their fixed types.
					this.mEntryC = base.GetElement<MediaClipElement>(Extensions.ReadableId(1512994742), false, ElementFactories.AutodetectFactory);
				}

				return this.mEntryC;
			}

			set
			{
				this.mEntryC = base.SetElement<MediaClipElement>(Extensions.ReadableId(1512994742), false, ElementFactories.AutodetectFactory, value);
			}
		}

		/// <summary>Gets or sets the value of the P entry.</summary>
		/// <remarks>
		/// <para>Usage: A media player parameters dictionary specifying how to play the media content.</para>
		/// </remarks>
		public MediaPlayParametersElement EntryP
		{
			get
			{
				if (this.mEntryP == null)
				{
					this.mEntryP = base.GetElement<MediaPlayParametersElement>(Extensions.ReadableId(1512964928), false, (Element.Factory)null);
				}

				return this.mEntryP;
			}

			set
			{
				this.mEntryP = base.SetElement<MediaPlayParametersElement>(Extensions.ReadableId(1512964928), false, (Element.Factory)null, value);
			}
		}

		/// <summary>Gets or sets the value of the SP entry.</summary>
		/// <remarks>
		/// <para>Usage: Optional. A media screen parameters dictionary specifying how to display the player.</para>
		/// </remarks>
		public MediaScreenParametersElement EntrySP
		{
			get
			{
				if (this.mEntrySP == null)
				{
					this.mEntrySP = base.GetElement<MediaScreenParametersElement>(Extensions.ReadableId(1513005613), false, (Element.Factory)null);
				}

				return this.mEntrySP;
			}

			set
			{
				this.mEntrySP = base.SetElement<MediaScreenParametersElement>(Extensions.ReadableId(1513005613), false, (Element.Factory)null, value);
			}
		}

		/// <inheritdoc />
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping the cached wrappers forces the next read to go back to the dictionary.
			this.mEntryC = null;
			this.mEntryP = null;
			this.mEntrySP = null;
		}
	}
}
