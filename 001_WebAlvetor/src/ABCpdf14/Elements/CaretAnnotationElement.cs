using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf14.Elements {
	/// <summary>
	/// Caret Annotation (15).
	/// </summary>
	public class CaretAnnotationElement : MarkupAnnotationElement {
		#region Constructor
		/// <summary>
		/// RD is cached after its first read and cleared in ClearCache.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;
		/// <summary>
		/// Create Caret Annotation (15).
		/// </summary>
		public CaretAnnotationElement() {
			// Caret annotations are indirect objects by default; only CreationOptions.Direct
			// changes this.
			Indirect = true;
		}
		/// <summary>
		/// Create Caret Annotation (15) from the passed Atom.
		/// </summary>
		/// <param name="atom">The atom to create the element from.</param>
		/// <param name="host">The defining PDF document.</param>
		public CaretAnnotationElement(Atom atom, IndirectObject host)
			: this() {
				if (!Assign(atom,host))
					throw new ArgumentException("am.bkj(1512992882)");
		}
		/// <summary>
		/// Create Caret Annotation (15) from the passed IndirectObject.
		/// </summary>
		/// <param name="obj">The object to create the element from.</param>
		public CaretAnnotationElement(IndirectObject obj)
			: this() {
				if (!Assign(obj))
					throw new ArgumentException("am.bkj(1512992830)");
		}
		/// <summary>
		/// Create Caret Annotation (15) based on the specificied relation.
		/// </summary>
		/// <param name="relation">The parent element.</param>
		/// <param name="options">Direct or Indirect Create Option.</param>
		public CaretAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default)
			: this() {
				if (options == CreationOptions.Indirect)
					Indirect = true;
				if (options == CreationOptions.Direct)
					Indirect = false;
				Create(relation.Host);
		}
		public override object Clone() {
			return Clone<CaretAnnotationElement>(this,Indirect);
		}
		internal override void GetRequiredEntries(List<string> entries) {
			base.GetRequiredEntries(entries);
			entries.AddRange(new string[]{"am.bkj(1512964490)"});
		}
		/// <summary>
		/// Base versions win; RD dates from PDF 1.5 and IT from 1.6, and anything else falls back
		/// to Any.
		/// </summary>
		public override PDFVersion GetEntryVersion(string entry) {
			PDFVersion v = base.GetEntryVersion(entry);
			if (v != PDFVersion.None)
				return v;
			if (entry == "am.bkj(1512964490)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512991640)")
				v = PDFVersion.PDF15;
			else if (entry == "am.bkj(1512991633)")
				v = PDFVersion.PDF10;
			else if (entry == "am.bkj(1512991598)")
				v = PDFVersion.PDF16;
			return v;
		}
		public override void Validate(Validation validation) {
			try {
				if (!validation.Start(this))
					return;
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start("am.bkj(1512964490)");
				string Subtype = EntrySubtype;
				if (Subtype == null)
					validation.ReportMissingRequiredEntry();
				// A Subtype other than the one accepted name is reported; a missing one is
				// reported once, as missing, not twice.
				if (Subtype != "am.bkj(1512991591)" && Subtype != null)
					validation.ReportIncorrectEntryValue(Subtype);
				validation.Start("am.bkj(1512991640)");
				RectangleElement RD = EntryRD;
				// RD is optional; when present the rectangle runs its own checks.
				if (RD != null)
					RD.Validate(validation);
				validation.Start("am.bkj(1512991633)");
				string Sy = EntrySy;
				// Sy is optional and may take only one of two names; anything else is reported.
				if (Sy != "am.bkj(1512964928)" && Sy != "am.bkj(1512991603)" && Sy != null)
					validation.ReportIncorrectEntryValue(Sy);
				// IT is read inside the try, so an exception while reading it goes into the
				// report, but its value is not checked.
				validation.Start("am.bkj(1512991598)");
				string IT = EntryIT;
			
			}
			catch (Exception ex) {
				validation.ReportException(this,ex);
			}
			finally {
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		#endregion
		#region Entries
		/// <summary>
		/// Access to the RD entry.
		/// </summary>
		public RectangleElement EntryRD {
			get			{
				if (mEntryRD == null)
					mEntryRD = GetElement<RectangleElement>("am.bkj(1512991640)",false,null);
				return mEntryRD;
			}
			set			{mEntryRD = SetElement<RectangleElement>("am.bkj(1512991640)",false,null,value);}
		}
		/// <summary>
		/// Access to the Sy entry.
		/// </summary>
		public string EntrySy {
			get			{return GetName("am.bkj(1512991633)");}
			set			{SetName("am.bkj(1512991633)",value);}
		}
		/// <summary>
		/// Access to the IT entry.
		/// </summary>
		public override string EntryIT {
			get			{return GetName("am.bkj(1512991598)");}
			set			{SetName("am.bkj(1512991598)",value);}
		}
		public override void ClearCache() {
			base.ClearCache();
			mEntryRD = null;
		}
		#endregion
	}
}
