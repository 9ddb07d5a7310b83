/*
 * Extends the markup annotation wrapper with eight more entries: EntryVertices, EntryLE, EntryBS,
 * EntryIC, EntryBE, EntryIT, EntryMeasure and EntryPath. Each of these except EntryIT is read
 * lazily and cached in a protected field until ClearCache. EntryIT is read through GetName on
 * every access. The base class's required entries and version map apply first, and this class adds
 * two required keys and a version for each of nine keys. Validate runs the base checks, then the
 * required entries, then each optional entry, all inside one try block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

namespace WebAlvetor.ABCpdf14.Elements
{
	/// <summary>
	/// Derives from MarkupAnnotationElement, so base.Validate, GetRequiredEntries and
	/// GetEntryVersion handle the inherited entries before this class adds its own.
	/// </summary>
	public class PolygonAnnotationElement : MarkupAnnotationElement
	{
		// members
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryVertices;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryLE;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected MeasureElement mEntryMeasure;
		[System.Diagnostics.DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		protected ArrayElement<Element> mEntryPath;

		// construction
		public PolygonAnnotationElement() : base() {this.Indirect = true;}
		/// <summary>
		/// The chained parameterless constructor sets Indirect to true before Assign runs.
		/// </summary>
		public PolygonAnnotationElement(Atom atom, IndirectObject host) : this()
		{
			if (!this.Assign(atom, host)) throw new System.ArgumentException(am.bkj(1512992882));
		}
		public PolygonAnnotationElement(IndirectObject obj) : this()
		{
			if (!this.Assign(obj)) throw new System.ArgumentException(am.bkj(1512992830));
		}
		/// <summary>
		/// Default keeps the Indirect = true set by the parameterless constructor. Only Direct
		/// turns it off before Create.
		/// </summary>
		public PolygonAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if (options==CreationOptions.Indirect) this.Indirect = true;
			if (options==CreationOptions.Direct) this.Indirect = false;
			this.Create(relation.Host);
		}

		// assignment
		public override object Clone()
		{
			// Passes the instance's current Indirect flag, not the constructor default, so a
			// direct instance is cloned with false.
			return Clone<PolygonAnnotationElement>(this, this.Indirect);
		}

		// conformance
		internal override void GetRequiredEntries(List<String> entries)
		{
			base.GetRequiredEntries(entries);
			// The Subtype and Vertices keys join whatever the markup base class already requires.
			entries.AddRange(new string[]{am.bkj(1512964490), am.bkj(1513019449)});
		}
		public override PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion version = base.GetEntryVersion(entry);
			// A key the base class versions keeps that version. Only keys the base class leaves at
			// None reach the chain below, and a key outside the chain stays None.
			if (version!=PDFVersion.None) return version;
			// The keys behind Subtype, EntryVertices, EntryLE, EntryBS and EntryBE map to PDF10.
			// Those behind EntryIC, EntryIT, EntryMeasure and EntryPath map to PDF14, PDF16, PDF17
			// and PDF20 respectively.
			if (entry==am.bkj(1512964490)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1513019449)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1513007938)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1512992600)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1512992593)) version = PDFVersion.PDF14; else
			if (entry==am.bkj(1512992558)) version = PDFVersion.PDF10; else
			if (entry==am.bkj(1512991598)) version = PDFVersion.PDF16; else
			if (entry==am.bkj(1513008052)) version = PDFVersion.PDF17; else
			if (entry==am.bkj(1513009071)) version = PDFVersion.PDF20; else
			{
			}
			return version;
		}
		public override void Validate(Validation validation)
		{
			try
			{
				if (!validation.Start(this)) return;
				// The inherited checks run before this element's context is set, so their reports
				// come ahead of the ones below.
				base.Validate(validation);

				// context
				this.ValidationContext = validation;

				// required
				{ // Subtype : name = "Polygon"
					validation.Start(am.bkj(1512964490));
					var text = this.EntrySubtype;
					// A null is reported only as missing, because the chain below also requires a
					// non-null text.
					if (text==null) validation.ReportMissingRequiredEntry();
					if     (text==am.bkj(1513009340)) ; else
					if (text!=null) validation.ReportIncorrectEntryValue(text);
				}
				{ // Vertices : array of number pairs
					validation.Start(am.bkj(1513019449));
					var array = this.EntryVertices;
					// A missing Vertices array gets one report, and the block below is skipped.
					if (array==null) validation.ReportMissingRequiredEntry();
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							this.mEntryVertices.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var item = array[i];
							}
						}
						finally
						{
							this.mEntryVertices.ValidationContext = null;
						}
					}
				}

				// optional
				{ // LE : array of line end names
					validation.Start(am.bkj(1513007938));
					var array = this.EntryLE;
					// Optional entries report nothing when absent. Only values that are present
					// get checked.
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							this.mEntryLE.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var item = array[i];
								// AutodetectFactory builds each item, and every non-null item
								// validates itself against the shared Validation.
								if (item!=null) item.Validate(validation);
							}
						}
						finally
						{
							this.mEntryLE.ValidationContext = null;
						}
					}
				}
				{ // BS : border style
					validation.Start(am.bkj(1512992600));
					var item = this.EntryBS;
					// BorderStyleElement and BorderEffectElement check their own contents. This
					// element only hands them the shared Validation.
					if (item!=null) item.Validate(validation);
				}
				{ // IC : array of numbers in the range 0 to 1
					validation.Start(am.bkj(1512992593));
					var array = this.EntryIC;
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							// Lends the context to the cached mEntryIC, the same wrapper that
							// array refers to, and the finally block below withdraws it.
							this.mEntryIC.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var item = array[i];
								// The bounds are strict, so 0 and 1 pass. For example, the items
								// 0.5, 1.2 and -0.1 give two reports, with the text from
								// double.ToString under the current culture.
								if (item < 0) validation.ReportIncorrectEntryValue(item.ToString());
								if (item > 1) validation.ReportIncorrectEntryValue(item.ToString());
							}
						}
						finally
						{
							this.mEntryIC.ValidationContext = null;
						}
					}
				}
				{ // BE : border effect
					validation.Start(am.bkj(1512992558));
					var item = this.EntryBE;
					if (item!=null) item.Validate(validation);
				}
				{ // IT : name
					validation.Start(am.bkj(1512991598));
					var text = this.EntryIT;
					// Three names are accepted. A null value skips the final report, so an absent
					// entry passes silently.
					if     (text==am.bkj(1513019400)) ; else
					if     (text==am.bkj(1513019423)) ; else
					if     (text==am.bkj(1513019879)) ; else
					if (text!=null) validation.ReportIncorrectEntryValue(text);
				}
				{ // Measure : measure
					validation.Start(am.bkj(1513008052));
					var item = this.EntryMeasure;
					if (item!=null) item.Validate(validation);
				}
				{ // Path : array of path arrays
					validation.Start(am.bkj(1513009071));
					var array = this.EntryPath;
					if (array!=null)
					{
						int count = array.Count;
						try
						{
							this.mEntryPath.ValidationContext = this.ValidationContext;
							for (int i = 0; i<count; i++)
							{
								var item = array[i];
								// Path items are validated the same way as the items of EntryLE:
								// each non-null element checks itself.
								if (item!=null) item.Validate(validation);
							}
						}
						finally
						{
							this.mEntryPath.ValidationContext = null;
						}
					}
				}
			}
			catch (System.Exception exception)
			{
				// An exception from the base checks or from any entry getter skips the remaining
				// entries and is recorded against this element.
				validation.ReportException(this, exception);
			}
			finally
			{
				// This also runs on the early return from Start, so ValidationContext never
				// remains set after Validate.
				this.ValidationContext = null;
				validation.Finish(this);
			}
		}

		// entry
		public IList<double> EntryVertices
		{
			// AtomicTypes.Numbers types the items as numbers, which gives the double list that
			// Validate indexes.
			get {if (this.mEntryVertices==null) this.mEntryVertices = this.GetAtomicArrayElement<double>(am.bkj(1513019449), false, AtomicTypes.Numbers); return this.mEntryVertices;}
			set {this.mEntryVertices = this.SetAtomicArrayElement<double>(am.bkj(1513019449), AtomicTypes.Numbers, this.mEntryVertices, value);}
		}
		public ArrayElement<Element> EntryLE
		{
			get {if (this.mEntryLE==null) this.mEntryLE = this.GetArrayElement<Element>(am.bkj(1513007938), false, false, false, ElementFactories.AutodetectFactory); return this.mEntryLE;}
			set {this.mEntryLE = this.SetArrayElement<Element>(am.bkj(1513007938), false, false, false, ElementFactories.AutodetectFactory, value);}
		}
		public BorderStyleElement EntryBS
		{
			get {if (this.mEntryBS==null) this.mEntryBS = this.GetElement<BorderStyleElement>(am.bkj(1512992600), false, null); return this.mEntryBS;}
			set {this.mEntryBS = this.SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);}
		}
		public IList<double> EntryIC
		{
			get {if (this.mEntryIC==null) this.mEntryIC = this.GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers); return this.mEntryIC;}
			set {this.mEntryIC = this.SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, this.mEntryIC, value);}
		}
		public BorderEffectElement EntryBE
		{
			get {if (this.mEntryBE==null) this.mEntryBE = this.GetElement<BorderEffectElement>(am.bkj(1512992558), false, null); return this.mEntryBE;}
			set {this.mEntryBE = this.SetElement<BorderEffectElement>(am.bkj(1512992558), false, null, value);}
		}
		/// <summary>
		/// Overrides the base property and, unlike the cached entries, reads the name through
		/// GetName on every access.
		/// </summary>
		public override string EntryIT
		{
			get {return this.GetName(am.bkj(1512991598));}
			set {this.SetName(am.bkj(1512991598), value);}
		}
		public MeasureElement EntryMeasure
		{
			// EntryBS and EntryBE pass null here, while this getter and its setter pass
			// MeasureElementFactory to build the element.
			get {if (this.mEntryMeasure==null) this.mEntryMeasure = this.GetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory); return this.mEntryMeasure;}
			set {this.mEntryMeasure = this.SetElement<MeasureElement>(am.bkj(1513008052), false, ElementFactories.MeasureElementFactory, value);}
		}
		public ArrayElement<Element> EntryPath
		{
			get {if (this.mEntryPath==null) this.mEntryPath = this.GetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory); return this.mEntryPath;}
			set {this.mEntryPath = this.SetArrayElement<Element>(am.bkj(1513009071), false, false, false, ElementFactories.AutodetectFactory, value);}
		}

		// caching
		public override void ClearCache()
		{
			// All seven cached fields are reset after the base cache. EntryIT has no cache to
			// clear.
			base.ClearCache();
			this.mEntryVertices = null;
			this.mEntryLE = null;
			this.mEntryBS = null;
			this.mEntryIC = null;
			this.mEntryBE = null;
			this.mEntryMeasure = null;
			this.mEntryPath = null;
		}
	}
}
