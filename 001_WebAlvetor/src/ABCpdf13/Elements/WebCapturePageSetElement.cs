namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Internal;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// <para/>The WebCapturePageSetElement class is used to manage a page set element in the PDF document.
	/// </summary>
	public class WebCapturePageSetElement : WebCaptureContentSetElement
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of the WebCapturePageSetElement class.
		/// </summary>
		public WebCapturePageSetElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the WebCapturePageSetElement class.
		/// </summary>
		/// <param name="atom">Atom to bind to. Must be a DictAtom.</param>
		/// <param name="host">Containing IndirectObject.</param>
		/// <exception cref="ArgumentNullException">Atom or host parameters are null.</exception>
		/// <exception cref="ArgumentException">atom does not reference an object in PDF document.</exception>
		public WebCapturePageSetElement(Atom atom, IndirectObject host): this()
		{
			if (!Assign(atom, host)) throw new System.ArgumentException(ABCpdfErrorMessages.atomAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCapturePageSetElement class.
		/// </summary>
		/// <param name="obj">IndirectObject to bind to. Must be a dictionary.</param>
		/// <exception cref="ArgumentNullException">Obj parameter is null.</exception>
		/// <exception cref="ArgumentException">Obj is not a dictionary.</exception>
		public WebCapturePageSetElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(ABCpdfErrorMessages.objectAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCapturePageSetElement class.
		/// </summary>
		/// <param name="relation">Element to derive host object from.</param>
		/// <param name="options">Creation options.</param>
		public WebCapturePageSetElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion Constructors

		#region Overridden Methods

		/// <summary>
		/// Creates a copy of the current instance of <see cref="WebCapturePageSetElement"/>.
		/// </summary>
		/// <returns>A copy of the current instance <see cref="WebCapturePageSetElement"/>.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary> Allows to check for entries that are required (shall be present).</summary>
		/// <param name="entries"> List of entries. </param>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// This adds "S" again after the base list, which already contains it.
			entries.AddRange(new string[] { "S" });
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
				case "T":
				case "TID": return PDFVersion.PDF10;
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
				validation.Start("S");
				string sValue = EntryS;
				if (sValue is null) validation.ReportMissingRequiredEntry();
				// Only the page set name is valid here, although the base check would also accept
				// an image set name.
				if (sValue != ValidationConstants.WebCapturePageSet && sValue != null)
					validation.ReportIncorrectEntryValue(sValue);
				validation.Start("T");
				// T and TID are read but not checked, so any string or a missing entry passes.
				string tValue = EntryT;
				validation.Start("TID");
				string tidValue = EntryTID;
				return;
			}
			catch (Exception error) { validation.ReportException(this, error); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion Validation Methods

		#region Properties

		public string EntryT
		{
			get { return GetString("T"); }
			set { SetString("T", value); }
		}

		public string EntryTID
		{
			get { return GetString("TID"); }
			set { SetString("TID", value); }
		}

		#endregion Properties

		#region Cache Control

		/// <summary> Clears all cached data associated with the element.
		/// <para/>Cached data may be cleared without loss of formatting information. Cache is used, for
		/// instance, to hold a segment of decoded data.
		/// </summary>
		public override void ClearCache()
		{
			// This class caches nothing of its own, so the base clears O and SI.
			base.ClearCache();
		}
		#endregion Cache Control
	}
}
