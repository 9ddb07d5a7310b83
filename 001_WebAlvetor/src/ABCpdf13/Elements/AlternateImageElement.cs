using System;
using System.Diagnostics;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Elements
{
	// ==============================================================================

	/// <summary>
	/// A Nested array entry that shall describe one substitute image.
	/// </summary>
	public class AlternateImageElement : Element
	{
		// ==============================================================================
		#region Factory

		#endregion
		// ==============================================================================
		#region Constructors

		public AlternateImageElement()
		{
		}

		// ==============================================================================

		public AlternateImageElement(WebAlvetor.ABCpdf13.Atoms.Atom atom, WebAlvetor.ABCpdf13.Objects.IndirectObject host) : this()
		{
			if (!Assign(atom, host)) { throw new ArgumentException(am.bkj(1512992882)); }
		}

		// ==============================================================================

		public AlternateImageElement(WebAlvetor.ABCpdf13.Objects.IndirectObject obj) : this()
		{
			if (!Assign(obj)) { throw new ArgumentException(am.bkj(1512992830)); }
		}

		// ==============================================================================

		/// <param name="relation">Reference object used to place the object into context.</param>
		/// <param name="options">Design and appearance of the field.</param>
		public AlternateImageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) { Indirect = true;  }
			if (options == CreationOptions.Direct  ) { Indirect = false; }

			Create(relation.Host);
		}

		#endregion
		// ==============================================================================
		#region Object Implementation

		public override bool Assign(Atoms.Atom atom, Objects.IndirectObject host)
		{ return base.Assign(atom, host) && Atom is DictAtom; }

		// ==============================================================================

		public override object Clone() { return Clone<AlternateImageElement>(this, Indirect); }

		#endregion
		// ==============================================================================
		#region Element Implementation

		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);

			entries.AddRange(new string[]
			{
				am.bkj(1512994465), // "Image"
			});
		}

		// ==============================================================================

		/// <summary>
		/// Get the PDF version where it first appeared for the entry in the context of the object.
		/// </summary>
		/// <param name="entry">The entry to determine the version for.</param>
		/// <returns>
		/// Pdf 1.0 for Image and DefaultForPrinting ・ Pdf 1.5 for OC ・ otherwise the version of the base
		/// </returns>
		public override WebAlvetor.ABCpdf13.PDFVersion GetEntryVersion(string entry)
		{
			// The base version is used first. Image and DefaultForPrinting map to 1.0 and OC maps
			// to 1.5 only when the base reports Unknown.
			var entryVersion = base.GetEntryVersion(entry);
			if (entryVersion != PDFVersion.Unknown) { return entryVersion; }

			if (entry ==  am.bkj(1512994465)) entryVersion = PDFVersion.PDF10; // "Image"
			if (entry ==  am.bkj(1512994493)) entryVersion = PDFVersion.PDF10; // "DefaultForPrinting"
			if (entry ==  am.bkj(1512994458)) entryVersion = PDFVersion.PDF15; // "OC"

			return entryVersion;
		}

		// ==============================================================================

		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) { return; }

				base.Validate(validation);
				ValidationContext = validation;
				{
					// Image is required. A missing value is reported, and a value that is not
					// stored as an indirect object is reported too.
					validation.Start(am.bkj(1512994465)); // Image
					{
						var entry = EntryImage;
						if (entry == null) { validation.ReportMissingRequiredEntry(); }
						if (entry != null)
						{
							// A null Ref means the image is stored directly. The image is still
							// validated after that report.
							if (entry.Ref == null && ValidationContext != null)
							{
								ValidationContext.ReportNotIndirectObject();
							}
							entry.Validate(validation);
						}
					}
					{
						validation.Start(am.bkj(1512994493)); // DefaultForPrinting
						// The value is read but not checked. Only the DefaultForPrinting key is
						// registered with the validator.
						var entry = EntryDefaultForPrinting;
					}
					{
						validation.Start(am.bkj(1512994458)); // OC
						var entry = EntryOC;
						if (entry != null) { entry.Validate(validation); }
					}
				}
			}
			catch (Exception x)
			{
				validation.ReportException(this, x);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		#endregion
		// ==============================================================================
		#region Entries

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected ImageXObjectElement mEntryImage;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.ImageXObject)
		///(Required) An image XObject defining the substitute image
		/// </summary>
		public ImageXObjectElement EntryImage
		{
			get
			{
				if (mEntryImage == null)
				{ mEntryImage = GetElement<ImageXObjectElement>(am.bkj(1512994465), true,  null); } // "Image"
				return mEntryImage;
			}
			set
			{ mEntryImage = SetElement<ImageXObjectElement>(am.bkj(1512994465), true,  null, value); } // "Image"
		}

		// ==============================================================================

		/// <summary>
		/// Dictionary Entry(w:Boolean)
		///(Optional) A flag indicating whether an image shall be used for printing. At most one image shall be designated as the default for printing.
		/// </summary>
		public bool? EntryDefaultForPrinting
		{
			get { return GetBool(am.bkj(1512994493)); }
			set { SetBool(am.bkj(1512994493), value); }
		}

		// ==============================================================================

		[DebuggerBrowsable(DebuggerBrowsableState.Never)] protected OptionalContentGroupElement mEntryOC;

		/// <summary>
		/// Dictionary Entry(o:WebAlvetor.ABCpdf13.Elements.OptionalContentGroup)
		///(Optional) An optional content group that controls whether the image is shown
		/// </summary>
		public OptionalContentGroupElement EntryOC
		{
			get
			{
				if (mEntryOC == null)
				{ mEntryOC = GetElement<OptionalContentGroupElement>(am.bkj(1512994458), false,  null); } // "OC"
				return mEntryOC;
			}
			set
			{ mEntryOC = SetElement<OptionalContentGroupElement>(am.bkj(1512994458), false,  null, value); } // "OC"
		}

		// ==============================================================================

		public override void ClearCache()
		{
			base.ClearCache();
			// Both cached child elements are cleared so that later reads see the current
			// dictionary contents.
			mEntryImage = null;
			mEntryOC = null;
		}

		#endregion
		// ==============================================================================
	}
}
