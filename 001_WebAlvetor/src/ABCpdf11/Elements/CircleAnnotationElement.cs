using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element object that wraps a CircleAnnotation atom.
	/// </summary>
	public class CircleAnnotationElement : MarkupAnnotationElement
	{
		/// <summary>
		/// Creates an element object that wraps a <b>CircleAnnotation</b> atom.
		/// </summary>
		public CircleAnnotationElement() {Indirect = true;}

		/// <summary>
		///	Creates an element object that references an atom and a host object.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	 
		public CircleAnnotationElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));}

		/// <summary>
		///	Creates an element object that references the root atom of an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>	 
		public CircleAnnotationElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));}
        
		/// <summary>
		///	Creates an element object configured by the passed options, derived from a parent relation.
		/// </summary>
		/// <param name="relation">A parent element.</param>	 
		/// <param name="options">An enumeration of configuration options.</param>
		public CircleAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host);}

		/// <summary>
		/// Creates a copy of this element and contents.
		/// </summary>
		/// <returns>A copy of this element</returns>
		public override object Clone() { return Clone<CircleAnnotationElement>(this, Indirect);}

		/// <summary>
		/// These fields are caches for the entry getters and are reset in ClearCache. While its
		/// items are checked, mEntryIC also carries the validation context.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderStyleElement mEntryBS;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected AtomicArrayElement<double> mEntryIC;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected BorderEffectElement mEntryBE;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected RectangleElement mEntryRD;

		/// <summary>
		/// Gets the required entries of this element in the Output List.
		/// </summary>
		/// <param name="entries">The list to contain the entries being output.</param>
		internal override void GetRequiredEntries(List<string> entries)
		{ 
			base.GetRequiredEntries(entries);
			// The key checked first in Validate is added to the entries required in output.
			// Validate also reports it as missing when it is absent.
			entries.AddRange(new string[]{am.bkj(1512964490)});
		}

		/// <summary>
		/// Gets the earliest version of PDF that supports document entry specified.
		/// <para>Use as indication of need during validation - does not guarantee presence of an entry in document</para>
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>PDFVersion</returns>
		public override Atoms.PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			if(result != 0) return result;

			// The first two keys, the ones checked first in Validate and read by EntryBS, are PDF
			// 1.0. Then come EntryIC at 1.4, EntryBE and EntryRD at 1.5, and EntryIT at 1.6.
			if(entry == am.bkj(1512964490))	
				return PDFVersion.PDF10;
			if(entry == am.bkj(1512992600))	
				return PDFVersion.PDF10;
			if(entry == am.bkj(1512992593))	
				return PDFVersion.PDF14;
			if(entry == am.bkj(1512992558))	
				return PDFVersion.PDF15;
			if(entry == am.bkj(1512991640))
				return PDFVersion.PDF15;
			if(entry == am.bkj(1512991598))
				return PDFVersion.PDF16;
			return result;
		}
		
		/// <summary>
		/// Validates the element. Any problems are reported to the Validation object passed.
		/// </summary>
		/// <param name="validation">A validation results object</param>
		public override void Validate(Validation validation)
		{
			try
			{
				if(!validation.Start(this)) return;	 
				base.Validate(validation);
				ValidationContext = validation;
				validation.Start(am.bkj(1512964490));
				string entrySubtype = EntrySubtype; 
				// A missing subtype is a required-entry failure. The check below then skips the
				// null, so no second report is made.
				if(entrySubtype == null){validation.ReportMissingRequiredEntry();}
				// Only one subtype value is accepted, and any other present value is reported.
				if(entrySubtype != am.bkj(1512992551) && entrySubtype != null)
				{							
					validation.ReportIncorrectEntryValue(entrySubtype);
				}
				validation.Start(am.bkj(1512992600));
				{			
					BorderStyleElement entryBS = EntryBS;
					if (entryBS != null) entryBS.Validate(validation);
				}
				validation.Start(am.bkj(1512992593));
				{			
					IList<double> agg = EntryIC;
					if (agg != null)
					{			
						int jCount = agg.Count;
						try
						{
							// The getter call above creates mEntryIC, so the context can be set on
							// it here.
							mEntryIC.ValidationContext = ValidationContext;
							for(int j = 0; j < jCount; j++)
							{
								double dblVal =agg[j];
								// Each colour component must lie between 0.0 and 1.0 inclusive.
								// For example, 1.2 and -0.1 are both reported, each with its own
								// value.
								if(dblVal < 0.0) validation.ReportIncorrectEntryValue(dblVal.ToString());
								if(dblVal > 1.0) validation.ReportIncorrectEntryValue(dblVal.ToString());
							}
						}
						finally	{mEntryIC.ValidationContext = null;}
					}
				}
				validation.Start(am.bkj(1512992558));
				{			
					BorderEffectElement entryBE = EntryBE;
					if (entryBE != null) entryBE.Validate(validation);
				}
				validation.Start(am.bkj(1512991640));
				{			
					RectangleElement entryRD = EntryRD;
					if (entryRD != null) entryRD.Validate(validation);
				}
				validation.Start(am.bkj(1512991598));
#pragma warning disable CS0219
                string entryIT = EntryIT; 
#pragma warning restore CS0219
			}
			catch(Exception ex) {validation.ReportException(this,ex);}
			finally
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Entry: BS
		/// <summary>
		/// Gets or sets an element entry.
		/// Shall be a border style dictionary specifying the width and dash pattern
		/// that shall be used in drawing the border.
		/// <para>Matching Elements: BorderStyleElement</para>
		/// </summary>
		public BorderStyleElement EntryBS
		{
			get
			{
				// The border style wrapper is looked up once and cached until ClearCache runs.
				if(mEntryBS == null) mEntryBS = GetElement<BorderStyleElement>(am.bkj(1512992600), false, null);
				return mEntryBS;

			}
			set
			{
				mEntryBS = SetElement<BorderStyleElement>(am.bkj(1512992600), false, null, value);
			}
		}
		
		/// <summary>
		/// Gets or sets an array of number entries.
		/// </summary>
		public IList<double> EntryIC
		{
			get
			{
				if(mEntryIC == null) mEntryIC = GetAtomicArrayElement<double>(am.bkj(1512992593), false, AtomicTypes.Numbers);
				return mEntryIC;
			}
			set
			{
				mEntryIC = SetAtomicArrayElement<double>(am.bkj(1512992593), AtomicTypes.Numbers, mEntryIC, value);	
			}
		}
		
		// Entry: BE
		/// <summary>
		/// Gets or sets an element entry.
		/// <para>Matching Elements: BorderEffectElement</para>
		/// </summary>
		public BorderEffectElement EntryBE
		{
			get
			{
				if(mEntryBE == null) mEntryBE = GetElement<BorderEffectElement>(am.bkj(1512992558), false, null);
				return mEntryBE;

			}
			set
			{
				mEntryBE = SetElement<BorderEffectElement>(am.bkj(1512992558), false, null, value);
			}
		}
		
		// Entry: RD
		/// <summary>
		/// Gets or sets an element entry.
		/// <para> 
		///A rectangle array that shall describe the numerical differences
		///between two rectangles: the Rect entry of the annotation and the
		///actual boundaries of the underlying circle. This enables the
		///annotation to expand or shrink its Rect entry to accommodate
		///a cloudy border, dashed border, or border line width.
		/// </para>
		/// <para>Matching Elements: RectangleElement</para>
		/// </summary>
		public RectangleElement EntryRD
		{
			get
			{
				if(mEntryRD == null) mEntryRD = GetElement<RectangleElement>(am.bkj(1512991640), false, null);
				return mEntryRD;

			}
			set
			{
				mEntryRD = SetElement<RectangleElement>(am.bkj(1512991640), false, null, value);
			}
		}
		
		// Entry: IT
		/// <summary>
		/// Gets or sets a name entry.
		/// </summary>
		public string EntryIT
		{
			get {return GetName(am.bkj(1512991598));}
			set {SetName(am.bkj(1512991598),value);}
		}
		

		/// <summary>
		/// Clears cached lookup table information. Next use will recalculate.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			// Dropping these caches makes the next access re-read BS, IC, BE and RD from the atom.
			mEntryBS = null;
			mEntryIC = null;
			mEntryBE = null;
			mEntryRD = null;
		}

	}
}
