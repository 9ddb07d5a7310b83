namespace WebAlvetor.ABCpdf13.Elements
{
	using System;
	using System.Collections.Generic;
	using WebAlvetor.ABCpdf13.Atoms;
	using WebAlvetor.ABCpdf13.Internal;
	using WebAlvetor.ABCpdf13.Objects;

	/// <summary>
	/// <para/>The WebCaptureContentSetElement class is used to manage a content set element in the PDF document.
	/// </summary>
	public class WebCaptureContentSetElement : Element
	{
		#region Constructors

		/// <summary>
		/// Constructs an instance of the WebCaptureContentSetElement class.
		/// </summary>
		public WebCaptureContentSetElement()
			: base()
		{
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureContentSetElement class.
		/// </summary>
		/// <param name="atom">Atom to bind to. Must be a DictAtom.</param>
		/// <param name="host">Containing IndirectObject.</param>
		/// <exception cref="ArgumentNullException">Atom or host parameters are null.</exception>
		/// <exception cref="ArgumentException">atom does not reference an object in PDF document.</exception>
		public WebCaptureContentSetElement(Atom atom, IndirectObject host): this()
		{
			// Assign rejects atoms that are not dictionaries, so a non-dictionary atom ends here
			// as an ArgumentException rather than as a half-bound element.
			if (!Assign(atom, host)) throw new System.ArgumentException(ABCpdfErrorMessages.atomAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureContentSetElement class.
		/// </summary>
		/// <param name="obj">IndirectObject to bind to. Must be a dictionary.</param>
		/// <exception cref="ArgumentNullException">Obj parameter is null.</exception>
		/// <exception cref="ArgumentException">Obj is not a dictionary.</exception>
		public WebCaptureContentSetElement(IndirectObject obj): this()
		{
			if (!Assign(obj)) throw new System.ArgumentException(ABCpdfErrorMessages.objectAssignmentFailed);
		}

		/// <summary>
		/// Constructs an instance of the WebCaptureContentSetElement class.
		/// </summary>
		/// <param name="relation">Element to derive host object from.</param>
		/// <param name="options">Creation options.</param>
		public WebCaptureContentSetElement(Element relation, CreationOptions options = CreationOptions.Default): this()
		{
			// Any option other than Indirect or Direct leaves Indirect at whatever the base
			// constructor set.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			// Create runs after Indirect is set, so the new dictionary is made direct or indirect
			// as chosen.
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
			// The base assignment runs first; the binding counts only if the resulting atom is a
			// dictionary.
			return base.Assign(atom, host) && Atom is DictAtom;
		}

		/// <summary>
		/// Creates a copy of the current instance of <see cref="WebCaptureContentSetElement"/>.
		/// </summary>
		/// <returns>A copy of the current instance <see cref="WebCaptureContentSetElement"/>.</returns>
		public override object Clone()
		{
			return Clone(this, Indirect);
		}

		/// <summary> Allows to check for entries that are required (shall be present).</summary>
		/// <param name="entries"> List of entries. </param>
		internal override void GetRequiredEntries(System.Collections.Generic.List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// These names are added to whatever the base class requires, and subclasses add their
			// own after these, so the list can hold duplicates such as "S".
			entries.AddRange(new string[] { "S", "ID", "O", "SI" });
		}

		/// <summary>
		/// Reports PDF version required for usage of specific dictionary entry.
		/// All old entries are reported as PDF 1.0.
		/// </summary>
		/// <param name="entry">Entry as string.</param>
		/// <returns>Enum value of PDFVersion.</returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// Entries known to the base class take its version; only names it reports as Unknown
			// fall through to this switch.
			PDFVersion ver = base.GetEntryVersion(entry);
			if (ver != PDFVersion.Unknown) return ver;
			switch (entry)
			{
				case "Type":
				case "S":
				case "ID":
				case "O":
				case "SI":
				case "CT":
				case "TS": return PDFVersion.PDF10;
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
				// Start returning false ends validation early, but the finally block still clears
				// the context and calls Finish.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				// Set only after base validation, so the base pass runs without this element's
				// context.
				ValidationContext = validation;
				validation.Start("Type");
				string typeValue = EntryType;
				// A missing Type is accepted; only a present value that differs from the content
				// set name is reported.
				if (typeValue != ValidationConstants.WebCaptureContentSet && typeValue != null)
					validation.ReportIncorrectEntryValue(typeValue);
				validation.Start("S");
				string sValue = EntryS;
				// A missing S and a wrong S are separate reports; a null value skips the second
				// check.
				if (sValue is null) validation.ReportMissingRequiredEntry();
				// Either a page set or an image set name is allowed at this level; the subclasses
				// narrow it to one.
				if (sValue != ValidationConstants.WebCapturePageSet && sValue != ValidationConstants.WebCaptureImageSet
					&& sValue != null) validation.ReportIncorrectEntryValue(sValue);
				validation.Start("ID");
				if (EntryID is null) validation.ReportMissingRequiredEntry();
				validation.Start("O");
				ArrayElement<Element> oValue = EntryO;
				if (oValue is null) validation.ReportMissingRequiredEntry();
				if (oValue != null)
				{
					int oValueCount = oValue.Count;
					try
					{
						// EntryO has just filled mEntryO, so the array shares this element's
						// context while its items are checked, and the finally clears it even if
						// an item throws.
						mEntryO.ValidationContext = ValidationContext;
						for (int i = 0; i < oValueCount; i++)
						{
							Element oValueItem = oValue[i];
							// Null items are skipped silently, so a bad slot in the array does not
							// stop the loop.
							if (oValueItem != null) oValueItem.Validate(validation);
						}
					}
					finally { mEntryO.ValidationContext = null; }
				}
				validation.Start("SI");
				ArrayElement<SourceInformationElement> siValue = EntrySI;
				if (siValue is null) validation.ReportMissingRequiredEntry();
				if (siValue != null)
				{
					int siValueCount = siValue.Count;
					try
					{
						// Same pattern as O: the cached array carries the context only for the
						// length of the loop.
						mEntrySI.ValidationContext = ValidationContext;
						for (int i = 0; i < siValueCount; i++)
						{
							SourceInformationElement siValueItem = siValue[i];
							if (siValueItem != null) siValueItem.Validate(validation);
						}
					}
					finally { mEntrySI.ValidationContext = null; }
				}
				// CT and TS are read but have no value checks, so any string passes.
				validation.Start("CT");
				string ctValue = EntryCT;
				validation.Start("TS");
				string tsValue = EntryTS;
				// Errors thrown anywhere above are caught and reported against this element
				// instead of leaving the method.
				return;
			}
			catch (Exception error) { validation.ReportException(this, error); }
			finally { ValidationContext = null; validation.Finish(this); }
		}
		#endregion Validation Methods

		#region Properties

		public string EntryType
		{
			get { return GetName("Type"); }
			set { SetName("Type", value); }
		}

		public string EntryS
		{
			get { return GetName("S"); }
			set { SetName("S", value); }
		}

		public string EntryID
		{
			get { return GetString("ID"); }
			set { SetString("ID", value); }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryO;
		public ArrayElement<Element> EntryO
		{
			get
			{
				// Cached on first read; later reads return the same ArrayElement until ClearCache
				// or the setter replaces it.
				if (mEntryO is null) mEntryO = GetArrayElement<Element>("O", false, false, false, ElementFactories.AutodetectFactory); return mEntryO;
			}
			set
			{
				// The setter stores whatever SetArrayElement returns, so the cache always matches
				// what was written.
				mEntryO = SetArrayElement<Element>("O", false, false, false, ElementFactories.AutodetectFactory, value);
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		protected ArrayElement<SourceInformationElement> mEntrySI;
		public ArrayElement<SourceInformationElement> EntrySI
		{
			get
			{
				if (mEntrySI is null) mEntrySI = GetArrayElement<SourceInformationElement>("SI", false, true, false, null); return mEntrySI;
			}
			set
			{
				mEntrySI = SetArrayElement<SourceInformationElement>("SI", false, true, false, null, value);
			}
		}

		public string EntryCT
		{
			get { return GetString("CT"); }
			set { SetString("CT", value); }
		}

		public string EntryTS
		{
			get { return GetString("TS"); }
			set { SetString("TS", value); }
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
			// Dropping the cached arrays makes the next read build fresh views from the
			// dictionary.
			mEntryO = null;
			mEntrySI = null;
		}
		#endregion Cache Control

		#region Shared Constructs

		/// <summary> Contains all shared constructs. Used for initialization when needed. </summary>
		private static class SharedConstructs
		{
			public static Element.Factory Factory0;
		}
		#endregion Shared Constructs
	}
}
