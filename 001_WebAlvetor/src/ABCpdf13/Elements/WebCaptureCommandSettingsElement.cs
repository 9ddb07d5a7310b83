namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Internal;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// <para/>The WebCaptureCommandSettingsElement class is used to manage a web capture command settings element in the PDF document.
	/// </summary>
	public class WebCaptureCommandSettingsElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of the WebCaptureCommandSettingsElement class.
		/// </summary>
		public WebCaptureCommandSettingsElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureCommandSettingsElement class.
		/// </summary>
		/// <param name="atom">Atom to bind to. Must be a DictAtom.</param>
		/// <param name="host">Containing IndirectObject.</param>
		/// <exception cref="ArgumentNullException">Atom or host parameters are null.</exception>
		/// <exception cref="ArgumentException">atom does not reference an object in PDF document.</exception>
		public WebCaptureCommandSettingsElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(ABCpdfErrorMessages.atomAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureCommandSettingsElement class.
		/// </summary>
		/// <param name="obj">IndirectObject to bind to. Must be a dictionary.</param>
		/// <exception cref="ArgumentNullException">Obj parameter is null.</exception>
		/// <exception cref="ArgumentException">Obj is not a dictionary.</exception>
		public WebCaptureCommandSettingsElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(ABCpdfErrorMessages.objectAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureCommandSettingsElement class.
		/// </summary>
		/// <param name="relation">Element to derive host object from.</param>
		/// <param name="options">Creation options.</param>
		public WebCaptureCommandSettingsElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion Constructors

		#region Overridden Methods

		/// <summary> Assign an element to atom/host pair. </summary>
		/// <param name="atom">Atom to use.</param>
		/// <param name="host">Host to use.</param>
		/// <returns>Boolean value. True if successful, otherwise false.</returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// A non-dictionary atom fails the binding even when the base assignment succeeds.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the current instance of <see cref="WebCaptureCommandSettingsElement"/>.
		/// </summary>
		/// <returns>A copy of the current instance <see cref="WebCaptureCommandSettingsElement"/>.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary>
		/// Reports PDF version required for usage of specific dictionary entry.
		/// All old entries are reported as PDF 1.0.
		/// </summary>
		/// <param name="entry">Entry as string.</param>
		/// <returns>Enum value of PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			// This class adds no required entries, so only the version table is extended.
			switch (entry)
			{
				case "G":
				case "C": return PDFVersion.PDF10;
				default: return PDFVersion.Unknown;
			}
		}
		#endregion Overridden Methods

		#region Validation Methods

		/// <summary> Invoked by <see cref="Util.Validate"/> method to perform detailed
		/// validation of all values(entries).</summary>
		/// <param name="validation"> Validation context used in this process.</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("G");
				Element gValue = EntryG;
				// G and C are validated only when present; neither is required.
				if (gValue != null) gValue.Validate(validation);
				validation.Start("C");
				Element cValue = EntryC;
				if (cValue != null) cValue.Validate(validation);
				return;
			}
			catch (Exception error) { validation.ReportException(this, error); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion Validation Methods

		#region Properties

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryG;
		public Element EntryG
		{
			get
			{
				// No factory is given, so G is read as a plain Element.
				if (mEntryG is null) mEntryG = GetElement<Element>("G", false, null);
				// AnyEntryOK is set on every read, including reads that hit the cache, so unknown
				// entries in G are accepted.
				if (mEntryG != null) mEntryG.AnyEntryOK = true;
				return mEntryG;
			}
			set
			{
				// The setter does not set AnyEntryOK; the next read through the getter sets it.
				mEntryG = SetElement<Element>("G", false, null, value);
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected Element mEntryC;
		public Element EntryC
		{
			get
			{
				if (mEntryC is null) mEntryC = GetElement<Element>("C", false, null);
				// Same as G: the flag is applied each time C is read.
				if (mEntryC != null) mEntryC.AnyEntryOK = true;
				return mEntryC;
			}
			set
			{
				mEntryC = SetElement<Element>("C", false, null, value);
			}
		}

		#endregion Properties

		#region Cache Control

		/// <summary> Clears all cached data associated with the element.
		/// <para/>Cached data may be cleared without loss of formatting information. Cache is used, for
		/// instance, to hold a segment of decoded data.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Both views are dropped together, so the next read builds them again and sets the
			// flag again.
			mEntryG = null;
			mEntryC = null;
		}
		#endregion Cache Control
	}
}
