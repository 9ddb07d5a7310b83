using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Objects;
using WebAlvetor.ABCpdf11.Operators;
using WebAlvetor.ABCpdf11.Atoms;

namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Reads and checks a caret annotation dictionary on top of the shared markup annotation
	/// entries.
	/// </summary>
	public class CaretAnnotationElement : MarkupAnnotationElement
	{
		/***********************************************************************************************/
		#region Constructors & Overrides

		/// <seealso cref="T:WebAlvetor.ABCpdf11.Elements.CaretAnnotationElement" />
		public CaretAnnotationElement()
			: base()
		{
			// Annotations are made indirect by default; the relation constructor may still switch
			// this with an explicit option.
			this.Indirect = true;
		}

		/// <summary>
		/// Create element from an atom.
		/// </summary>
		/// <param name="atom"></param>
		/// <param name="host"></param>
		/// <exception cref="ArgumentException"></exception>
		public CaretAnnotationElement(Atom atom, IndirectObject host)
			: this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882)); }

		/// <summary>
		/// Create element from an object.
		/// </summary>
		/// <param name="obj"></param>
		/// <exception cref="ArgumentException"></exception>
		public CaretAnnotationElement(IndirectObject obj)
			: this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830)); }

		/// <summary>
		/// Create a direct or indirect element from scratch.
		/// <para>By default the element will share the indirectness of the relation on which it is based.</para>
		/// </summary>
		/// <param name="relation"></param>
		public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options == CreationOptions.Indirect) Indirect = true;
			if (options == CreationOptions.Direct) Indirect = false;
			Create(relation.Host);
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Clone" />
		public override object Clone()
			=> Clone(this, Indirect);

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetRequiredEntries(System.Collections.Generic.List{System.String})" />
		internal override void GetRequiredEntries(List<string> entries)
		{
			base.GetRequiredEntries(entries);
			// The subtype key is added to the base list, so the markup base's required entries
			// still apply.
			entries.AddRange(new string[] { am.bkj(1512964490) });
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.GetEntryVersion(System.String)" />
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// Base markup keys keep their own versions; only keys the base does not know are
			// resolved here.
			if (version != PDFVersion.PDFNone) return version;

			if (entry == am.bkj(1512964490)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991640)) version = PDFVersion.PDF15;
			else if (entry == am.bkj(1512991633)) version = PDFVersion.PDF10;
			else if (entry == am.bkj(1512991598)) version = PDFVersion.PDF16;
			return version;
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.Validate(WebAlvetor.ABCpdf11.Validation)" />
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				base.Validate(validation);
				ValidationContext = validation;

				// check Subtype
				validation.Start(am.bkj(1512964490));
				string subtype = EntrySubtype;
				if (subtype == null) validation.ReportMissingRequiredEntry();
				// A missing subtype is reported only once, as missing, and not also as an
				// incorrect value.
				if (subtype != am.bkj(1512991591) && subtype != null) validation.ReportIncorrectEntryValue(subtype);

				// check RD ( Rectangle Difference )
				validation.Start(am.bkj(1512991640));
				RectangleElement rd = EntryRD; // optional
				// The rectangle difference is optional and validates itself only when present.
				if (rd != null) rd.Validate(validation);

				// check Sy ( Symbol )
				validation.Start(am.bkj(1512991633));
				string sy = EntrySy; // optional
				// Only two symbol names are accepted; an absent symbol is not reported.
				if (sy != am.bkj(1512964928) && sy != am.bkj(1512991603) && sy != null) validation.ReportIncorrectEntryValue(sy);

				// check IT ( Intent )
				validation.Start(am.bkj(1512991598));
				string it = EntryIT;
			}
			catch (Exception exception) { validation.ReportException(this, exception); }
			finally { ValidationContext = null; validation.Finish(this); }
		}

		#endregion
		/***********************************************************************************************/
		#region Public

		/// <summary>
		/// Gets or sets the /RD element.
		/// </summary>
		public RectangleElement EntryRD
		{
			// The rectangle element is cached on first read; ClearCache must drop it when the
			// dictionary changes.
			get { if (mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null); return mEntryRD; }
			set { mEntryRD = SetElement<RectangleElement>(am.bkj(1512991640), false, null, value); }
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;

		/// <summary>
		/// Gets or sets the /Sy entry.
		/// </summary>
		public string EntrySy
		{
			// Names are read from the dictionary each time, so Sy and IT need no cache field.
			get { return GetName(am.bkj(1512991633)); }
			set { SetName(am.bkj(1512991633), value); }
		}

		/// <summary>
		/// Gets or sets the /IT entry.
		/// </summary>
		public string EntryIT
		{
			get { return GetName(am.bkj(1512991598)); }
			set { SetName(am.bkj(1512991598), value); }
		}

		/// <seealso cref="M:WebAlvetor.ABCpdf11.Elements.Element.ClearCache" />
		public override void ClearCache()
		{
			base.ClearCache();
			// Only the rectangle is cached here, so it is the one field to reset after the base
			// cache is cleared.
			mEntryRD = null;
		}

		#endregion
		/***********************************************************************************************/
	}
}
