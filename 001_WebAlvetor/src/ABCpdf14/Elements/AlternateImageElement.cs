using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// <para>Represents a Pdf AlternateImage Element</para>
	/// <para>Value is Dict</para>
	/// </summary>
	public class AlternateImageElement : Element
	{
		#region Fields
		#region Entries
		/// <summary>
		/// Required image
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ImageXObjectElement mEntryImage;

		/// <summary>
		/// Optional Content Group
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected OptionalContentGroupElement mEntryOC;
		#endregion
		#endregion

		#region Constructors
		/// <summary>
		/// Create a new direct alternate image element (<see cref="CreationOptions.Auto"/>)
		/// </summary>
		public AlternateImageElement()
		{
		}

		/// <summary>
		/// Initialise a new alternate image element from an <see cref="Atom"/> and the owning <see cref="IndirectObject"/>
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		public AlternateImageElement(Atom atom, IndirectObject host) : this()
		{
			// Throws when the atom is not a dictionary or the base class rejects the assignment.
			if (!Assign(atom, host)) throw new ArgumentException("Invalid Alternate Image");
		}

		/// <summary>
		/// Initialise a new alternate image element from an existing indirect object
		/// </summary>
		/// <param name="obj"></param>
		public AlternateImageElement(IndirectObject obj) : this()
		{
			if (!Assign(obj)) throw new ArgumentException("Invalid Alternate Image");
		}

		/// <summary>
		/// Initialise a new alternate image element using an existing element as the host
		/// </summary>
		/// <param name="relation"></param>
		/// <param name="options"></param>
		public AlternateImageElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			// Default leaves Indirect unchanged, so only the explicit options force one state or
			// the other.
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}
		#endregion

		#region Access
		/// <summary>
		/// Assign atom and host
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <returns></returns>
		public override bool Assign(Atom atom, IndirectObject host)
		{
			// Only a dictionary atom is accepted as an alternate image.
			return base.Assign(atom, host) && Atom is DictAtom;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Clone (with specified Indirect state)
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			return Clone<AlternateImageElement>(this, Indirect);
		}

		/// <summary>
		/// Get required entries
		/// </summary>
		/// <param name="entries"></param>
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[] {
				"Image",
			});
		}

		/// <summary>
		/// Get relevant pdf version
		/// </summary>
		/// <param name="entry"></param>
		/// <returns></returns>
		public override PDFVersion GetEntryVersion(string entry)
		{
			var versionInfo = base.GetEntryVersion(entry);
			// A version known to the base class takes precedence; entries unknown here return the
			// default value.
			if (versionInfo != default(PDFVersion)) return versionInfo;
			switch (entry)
			{
				case "Image":
					versionInfo = PDFVersion.PDF10;
					break;
				case "DefaultForPrinting":
					versionInfo = PDFVersion.PDF10;
					break;
				case "OC":
					versionInfo = PDFVersion.PDF15;
					break;
			}
			return versionInfo;
		}

		/// <summary>
		/// Validate against document standards
		/// </summary>
		/// <param name="validation"></param>
		public override void Validate(Validation validation)
		{
			try
			{
				// A false Start skips this element, but the finally still calls Finish so Start
				// and Finish stay paired.
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("Image");
				var entryImage = EntryImage;
				if (entryImage == null) validation.ReportMissingRequiredEntry();
				if (entryImage != null)
				{
					// Image must be held by reference, so a direct image is reported as not being
					// an indirect object, and it is still validated afterwards.
					if (entryImage.Ref == null && ValidationContext != null) ValidationContext.ReportNotIndirectObject();
					entryImage.Validate(validation);
				}
				validation.Start("DefaultForPrinting");
				// The value is read but not checked; a missing flag is allowed because the entry
				// is optional.
				var entryDefaultForPrinting = EntryDefaultForPrinting;
				validation.Start("OC");
				var entryOC = EntryOC;
				if (entryOC != null)
				{
					entryOC.Validate(validation);
				}
			}
			catch (Exception ex)
			{
				validation.ReportException(this, ex);
			}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion

		#region Properties
		#region Entries
		/// <summary>
		/// Required image
		/// <para>Required</para>
		/// <para>PDFVersion.1.0</para>
		/// <para>Indirect</para>
		/// </summary>
		public ImageXObjectElement EntryImage
		{
			get
			{
				// The true argument marks Image as indirect, matching the check made during
				// validation.
				return mEntryImage = mEntryImage ?? GetElement<ImageXObjectElement>("Image", true, null);
			}
			set
			{
				mEntryImage = SetElement<ImageXObjectElement>("Image", true, null, value);
			}
		}

		/// <summary>
		/// Flag indicating is the alternate should be used for printing
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.0</para>
		/// <para>Direct</para>
		/// </summary>
		public bool? EntryDefaultForPrinting
		{
			get
			{
				return GetBool("DefaultForPrinting");
			}
			set
			{
				SetBool("DefaultForPrinting", value);
			}
		}

		/// <summary>
		/// Optional Content Group
		/// <para>Not Required</para>
		/// <para>PDFVersion.1.5</para>
		/// <para>Indirect</para>
		/// </summary>
		public OptionalContentGroupElement EntryOC
		{
			get
			{
				// OC is read as a direct lookup and is not required to be indirect during
				// validation.
				return mEntryOC = mEntryOC ?? GetElement<OptionalContentGroupElement>("OC", false, null);
			}
			set
			{
				mEntryOC = SetElement<OptionalContentGroupElement>("OC", false, null, value);
			}
		}
		#endregion
		#endregion

		#region Events
		/// <summary>
		/// Used to clear any caches that the instance may have
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Drops the cached child elements so the next access reads them again from the
			// document.
			mEntryImage = null;
			mEntryOC = null;
		}
		#endregion
	}
}
