/*
 * Wraps the decode parameters for an LZW filter and exposes five integer entries that are read and
 * written directly on the dictionary, with no caching. Validate checks each entry against its
 * allowed values. One check depends on another entry: a BitsPerComponent value passes only when a
 * Predictor above 1 is present. GetEntryVersion also depends on values, deriving the PDF version
 * for Colors and BitsPerComponent from the numbers currently stored.
 */
using System;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements
{
	#region Public Classes

	/// <include file='XmlReference.xml' path='references/class[@name="LzwParametersElement"]/*'/>
	public class LzwParametersElement : ParameterElement
	{
		#region Public Methods

		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_None"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_None"]/example'/>
		public LzwParametersElement()
		{
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_Atom_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_Atom_IndirectObject"]/example'/>
        public LzwParametersElement(Atom atom, IndirectObject host) : this()
		{
			// A failed Assign becomes an ArgumentException instead of a half-built element.
			if(!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_IndirectObject"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_IndirectObject"]/example'/>
        public LzwParametersElement(IndirectObject obj) : this()
		{
			// The same rule applies to an existing indirect object.
			if(!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));
		}

		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_Element_CreationOptions"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_LzwParametersElement_Element_CreationOptions"]/example'/>
		public LzwParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
		{
			if(options == CreationOptions.Indirect) Indirect = true;
			if(options == CreationOptions.Direct) Indirect = false;
			// The new dictionary is created in the relation's host. With CreationOptions.Default,
			// Indirect keeps the base default because the parameterless constructor sets nothing.
			Create(relation.Host);
		}
		
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_Clone"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_Clone"]/example'/>
		public override object Clone()
		{
			// The current Indirect flag is passed so the copy is created in the same way.
			return Element.Clone<LzwParametersElement>(this, Indirect);
		}
		#endregion

		#region Protected Methods

		/// <exclude/>
		public override PDFVersion GetEntryVersion(string entry)
		{
			// The base answer wins whenever it is not None.
			PDFVersion version = base.GetEntryVersion(entry);
			if(version != PDFVersion.None)
				return version;

			if(entry == am.bkj(1513010628)) version = PDFVersion.PDF10;
			// The version depends on the value stored, not just the key. Colors 5 gives PDF13 and
			// Colors 3 gives PDF10. An absent Colors also gives PDF10, because a null compared
			// with 4 is false.
			if(entry == am.bkj(1512991845)) version = EntryColors > 4 ? PDFVersion.PDF13 : PDFVersion.PDF10;
			// Likewise, BitsPerComponent 16 gives PDF15, while 8 or an absent value gives PDF10.
			if(entry == am.bkj(1512974987)) version = EntryBitsPerComponent >= 16 ? PDFVersion.PDF15 : PDFVersion.PDF10;
			if(entry == am.bkj(1512992385)) version = PDFVersion.PDF10;
			if(entry == am.bkj(1513008420)) version = PDFVersion.PDF10;

			return version;
		}
		#endregion

		#region Public Properties
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_Validate"]/*'/>
		/// <include file='XmlReference.xml' path='references/method[@name="LzwParametersElementMeta_Validate"]/example'/>
		public override void Validate(Validation validation)
		{
			try 
			{
				// The early return still runs the finally block, so Finish and the context reset
				// always happen.
				if(!validation.Start(this)) return;
				
				base.Validate(validation);

				ValidationContext = validation;

				// Predictor A code that selects the predictor algorithm 
				validation.Start(am.bkj(1513010628));
				{
					int? ePredictor = EntryPredictor;
					if(ePredictor != null)
					{
						int i = (int)ePredictor;
						// The accepted predictors are 1, 2 and 10 through 15: 12 passes, while 5
						// or 16 is reported.
						if(!(i==1 || i==2 || (i>=10&&i<=15)))
							validation.ReportIncorrectEntryValue(ePredictor.ToString());
					}
				}

				// Colors The number of interleaved colour components per sample. 
				validation.Start(am.bkj(1512991845));
				{
					int? eColors = EntryColors;
					// When present, Colors must be at least 1; 0 or a negative count is reported.
					if(eColors != null && eColors<1) 
						validation.ReportIncorrectEntryValue(eColors.ToString());
				}

				// BitsPerComponent The number of bits used to represent each colour component in a sample. Valid values shall be 1, 2, 4, 8, and (PDF 1.5) 16. 
				validation.Start(am.bkj(1512974987));
				{
					int? eBitsPerComponent = EntryBitsPerComponent;
					if(eBitsPerComponent != null) 
					{
						int bpc = (int)eBitsPerComponent;
						// A value outside 1, 2, 4, 8 and 16 is reported at once; the predictor
						// check runs only for values in that set.
						if(bpc != 1 && bpc != 2 && bpc != 4 && bpc != 8 && bpc != 16) {validation.ReportIncorrectEntryValue(eBitsPerComponent.ToString());}
						else 
						{
							// A missing Predictor counts as 1.
							int pred = EntryPredictor ?? 1;
							// A listed value is still reported when the predictor is 1 or less:
							// BitsPerComponent 8 with Predictor 2 passes, but 8 with no Predictor
							// is reported.
							if(pred <= 1) {validation.ReportIncorrectEntryValue(eBitsPerComponent.ToString());}
						}
					}
				}

				// Columns The number of samples in each row. 
				validation.Start(am.bkj(1512992385));
				{
					int? eColumns = EntryColumns;
					// Columns of 0 passes; only negative values are reported.
					if(eColumns != null && eColumns<0)
						validation.ReportIncorrectEntryValue(eColumns.ToString());
				}
			
				// EarlyChange An indication of when to increase the code length. Valid values shall be 0 and 1. 
				validation.Start(am.bkj(1513008420));
				{
					int? eEarlyChange = EntryEarlyChange;
					// An absent EarlyChange passes, as do 0 and 1, while -1 or 2 is reported.
					if(eEarlyChange != null && eEarlyChange<0 || eEarlyChange>1)
						validation.ReportIncorrectEntryValue(eEarlyChange.ToString());
				}
			}
			catch(Exception e)
			{
				// Any exception from reading an entry is reported against this element and does
				// not escape Validate.
				validation.ReportException(this, e);
			}
			finally 
			{
				ValidationContext = null;
				validation.Finish(this);
			}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryPredictor"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryPredictor"]/example'/>
		public int? EntryPredictor
		{
			// Each read sees the current dictionary value because nothing is cached.
			get {return GetNum(am.bkj(1513010628));}
			set {SetNum(am.bkj(1513010628), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryColors"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryColors"]/example'/>
		public int? EntryColors
		{
			get {return GetNum(am.bkj(1512991845));}
			set {SetNum(am.bkj(1512991845), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryBitsPerComponent"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryBitsPerComponent"]/example'/>
		public int? EntryBitsPerComponent
		{
			get {return GetNum(am.bkj(1512974987));}
			set {SetNum(am.bkj(1512974987), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryColumns"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryColumns"]/example'/>
		public int? EntryColumns
		{
			get {return GetNum(am.bkj(1512992385));}
			set {SetNum(am.bkj(1512992385), value);}
		}

		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryEarlyChange"]/*'/>
		/// <include file='XmlReference.xml' path='references/property[@name="LzwParametersElementMeta_EntryEarlyChange"]/example'/>
		public int? EntryEarlyChange
		{
			get {return GetNum(am.bkj(1513008420));}
			set {SetNum(am.bkj(1513008420), value);}
		}
		#endregion

		#region Internal Methods

		/// <exclude/>
        public override void ClearCache()
		{
			// Only the base caches need clearing, since every entry here is read directly.
			base.ClearCache();
		}
		#endregion
	}
	#endregion
}
