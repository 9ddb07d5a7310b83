namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Internal;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// <para/>The WebCaptureInformationElement class is used to manage an web capture information element in the PDF document.
	/// </summary>
	public class WebCaptureInformationElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of the WebCaptureInformationElement class.
		/// </summary>
		public WebCaptureInformationElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureInformationElement class.
		/// </summary>
		/// <param name="atom">Atom to bind to. Must be a DictAtom.</param>
		/// <param name="host">Containing IndirectObject.</param>
		/// <exception cref="ArgumentNullException">Atom or host parameters are null.</exception>
		/// <exception cref="ArgumentException">atom does not reference an object in PDF document.</exception>
		public WebCaptureInformationElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(ABCpdfErrorMessages.atomAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureInformationElement class.
		/// </summary>
		/// <param name="obj">IndirectObject to bind to. Must be a dictionary.</param>
		/// <exception cref="ArgumentNullException">Obj parameter is null.</exception>
		/// <exception cref="ArgumentException">Obj is not a dictionary.</exception>
		public WebCaptureInformationElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(ABCpdfErrorMessages.objectAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureInformationElement class.
		/// </summary>
		/// <param name="relation">Element to derive host object from.</param>
		/// <param name="options">Creation options.</param>
		public WebCaptureInformationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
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
			// Binding succeeds only for dictionary atoms, the same as the other views.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the current instance of <see cref="WebCaptureInformationElement"/>.
		/// </summary>
		/// <returns>A copy of the current instance <see cref="WebCaptureInformationElement"/>.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary> Allows to check for entries that are required (shall be present).</summary>
		/// <param name="entries"> List of entries. </param>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// V is the only required entry; C may be absent.
			entries.AddRange(new string[] { "V" });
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
			switch (entry)
			{
				case "V":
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
				validation.Start("V");
				// V is checked for presence only; any number is accepted.
				if (!EntryV.HasValue) validation.ReportMissingRequiredEntry();
				validation.Start("C");
				ArrayElement<WebCaptureCommandElement> cValue = EntryC;
				// A missing C is allowed, so there is no missing-entry report here, unlike O and
				// SI in the content set.
				if (cValue != null)
				{
					int cValueCount = cValue.Count;
					try
					{
						// The cached array holds the context only while its commands are
						// validated, and the finally clears it even on an exception.
						mEntryC.ValidationContext = ValidationContext;
						for (int i = 0; i < cValueCount; i++)
						{
							WebCaptureCommandElement cValueItem = cValue[i];
							// Null commands are skipped instead of being reported.
							if (cValueItem != null) cValueItem.Validate(validation);
						}
					}
					finally { mEntryC.ValidationContext = null; }
				}
				return;
			}
			catch (Exception error) { validation.ReportException(this, error); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion Validation Methods

		#region Properties

		public double? EntryV
		{
			// A missing V reads as null, which is the case the validation reports.
			get { return GetReal("V"); }
			set { SetReal("V", value); }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<WebCaptureCommandElement> mEntryC;
		public ArrayElement<WebCaptureCommandElement> EntryC
		{
			get
			{
				// Built once and then served from the cache until ClearCache or the setter runs.
				if (mEntryC is null) mEntryC = GetArrayElement<WebCaptureCommandElement>("C", true, false, false, null); return mEntryC;
			}
			set
			{
				mEntryC = SetArrayElement<WebCaptureCommandElement>("C", true, false, false, null, value);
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
			// Clearing the cache forces the next read of C to rebuild from the dictionary.
			mEntryC = null;
		}
		#endregion Cache Control
	}
}
