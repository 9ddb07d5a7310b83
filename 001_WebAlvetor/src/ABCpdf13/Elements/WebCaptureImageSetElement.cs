namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Internal;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// <para/>The WebCaptureImageSetElement class is used to manage an image set element in the PDF document.
	/// </summary>
	public class WebCaptureImageSetElement : WebCaptureContentSetElement
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of the WebCaptureImageSetElement class.
		/// </summary>
		public WebCaptureImageSetElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureImageSetElement class.
		/// </summary>
		/// <param name="atom">Atom to bind to. Must be a DictAtom.</param>
		/// <param name="host">Containing IndirectObject.</param>
		/// <exception cref="ArgumentNullException">Atom or host parameters are null.</exception>
		/// <exception cref="ArgumentException">atom does not reference an object in PDF document.</exception>
		public WebCaptureImageSetElement(Atom atom, IndirectObject host): this()
		{
			// Assign is the inherited override, so this element must also be a dictionary.
			if (!Assign(atom, host)) throw new System.ArgumentException(ABCpdfErrorMessages.atomAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureImageSetElement class.
		/// </summary>
		/// <param name="obj">IndirectObject to bind to. Must be a dictionary.</param>
		/// <exception cref="ArgumentNullException">Obj parameter is null.</exception>
		/// <exception cref="ArgumentException">Obj is not a dictionary.</exception>
		public WebCaptureImageSetElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(ABCpdfErrorMessages.objectAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureImageSetElement class.
		/// </summary>
		/// <param name="relation">Element to derive host object from.</param>
		/// <param name="options">Creation options.</param>
		public WebCaptureImageSetElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion Constructors

		#region Overridden Methods

		/// <summary>
		/// Creates a copy of the current instance of <see cref="WebCaptureImageSetElement"/>.
		/// </summary>
		/// <returns>A copy of the current instance <see cref="WebCaptureImageSetElement"/>.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary> Allows to check for entries that are required (shall be present).</summary>
		/// <param name="entries"> List of entries. </param>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These are added after the base list, so "S" appears twice in the combined list.
			entries.AddRange(new string[] { "S", "R" });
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
				case "S":
				case "R": return PDFVersion.PDF10;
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
				// The base validation already reports a missing S and checks O and SI; this
				// override checks S a second time with a narrower rule.
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("S");
				string sValue = EntryS;
				if (sValue is null) validation.ReportMissingRequiredEntry();
				// Only the image set name is valid here; a page set name, allowed by the base
				// check, is reported at this level.
				if (sValue != ValidationConstants.WebCaptureImageSet && sValue != null)
					validation.ReportIncorrectEntryValue(sValue);
				validation.Start("R");
				IList<int> rValue = EntryR;
				if (rValue is null) validation.ReportMissingRequiredEntry();
				if (rValue != null)
				{
					int rValueCount = rValue.Count;
					try
					{
						// EntryR has filled mEntryR, so mEntryR is non-null here.
						mEntryR.ValidationContext = ValidationContext;
						for (int i = 0; i < rValueCount; i++)
						{
							// The items are only read, not compared, so any integer passes;
							// reading them through the indexer can still throw, and that is
							// reported by the catch below.
							int rValueItem = rValue[i];
						}
					}
					finally { mEntryR.ValidationContext = null; }
				}
				return;
			}
			catch (Exception error) { validation.ReportException(this, error); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion Validation Methods

		#region Properties

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<int> mEntryR;
		public IList<int> EntryR
		{
			get
			{
				// The getter is created on first read and reused; the second argument differs from
				// the setter's, so reading and writing go through different calls.
				if (mEntryR is null) mEntryR = GetAtomicArrayElement<int>("R", true, AtomicTypes.Numbers); return mEntryR;
			}
			set
			{
				// The setter is given the current cache so the new list can be written in its
				// place.
				mEntryR = SetAtomicArrayElement<int>("R", AtomicTypes.Numbers, mEntryR, value);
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
			// Only R is cleared here; the base class clears O and SI.
			mEntryR = null;
		}
		#endregion Cache Control
	}
}
