using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Internal;
using WebAlvetor.ABCpdf11.Objects;


namespace WebAlvetor.ABCpdf11.Elements
{
	/// <summary>
	/// Element object that wraps a CcittParameters atom.
	/// </summary>
	public class CcittParametersElement : ParameterElement
	{
		/// <summary>
		/// Creates an element object that wraps a <b>CcittParameters</b> atom.
		/// </summary>
		public CcittParametersElement() {}

		/// <summary>
		///	Creates an element object that references an atom and a host object.
		/// </summary>
		/// <param name="atom">An atom.</param>	 
		/// <param name="host">A host indirect object.</param>	 
		public CcittParametersElement(Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) throw new ArgumentException(am.bkj(1512992882));}

		/// <summary>
		///	Creates an element object that references the root atom of an indirect object.
		/// </summary>
		/// <param name="obj">An indirect object.</param>	 
		public CcittParametersElement(IndirectObject obj) : this() { if (!Assign(obj)) throw new ArgumentException(am.bkj(1512992830));}
        
		/// <summary>
		///	Creates an element object configured by the passed options, derived from a parent relation.
		/// </summary>
		/// <param name="relation">A parent element.</param>	 
		/// <param name="options">An enumeration of configuration options.</param>
		public CcittParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this() { if (options == CreationOptions.Indirect) Indirect = true; if(options == CreationOptions.Direct) Indirect = false; Create(relation.Host);}

		/// <summary>
		/// Creates a copy of this element and contents.
		/// </summary>
		/// <returns>A copy of this element</returns>
		public override object Clone() { return Clone<CcittParametersElement>(this, Indirect);}

		/// <summary>
		/// Gets the earliest version of PDF that supports document entry specified.
		/// <para>Use as indication of need during validation - does not guarantee presence of an entry in document</para>
		/// </summary>
		/// <param name="entry">The name of the entry.</param>
		/// <returns>PDFVersion</returns>
		public override Atoms.PDFVersion GetEntryVersion(string entry)
		{
			PDFVersion result = base.GetEntryVersion(entry);
			// Zero means the base class did not claim the entry, so the keys of this dictionary
			// are tried next.
			if(result != 0) return result;
			// Every entry read by the Entry properties of this class is reported as PDF 1.0. Any
			// other name stays 0.
			if(entry == am.bkj(1512981740)
				|| entry == am.bkj(1512992430)
				|| entry == am.bkj(1512992446)
				|| entry == am.bkj(1512992385)
				|| entry == am.bkj(1512992403)
				|| entry == am.bkj(1512992366)
				|| entry == am.bkj(1512992383)
				|| entry == am.bkj(1512992334))
				result = PDFVersion.PDF10;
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
				// Each Start names the entry that a following report or exception is attributed
				// to. Keep each Start directly before the read of the same key.
				validation.Start(am.bkj(1512981740));
#pragma warning disable CS0219
                // Only the getter is run here, so a read failure is reported. Negative, zero or
                // missing values of EntryK are all accepted.
                int? entryK = EntryK; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992430));
#pragma warning disable CS0219
                bool? entryEndOfLine = EntryEndOfLine; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992446));
#pragma warning disable CS0219
                bool? entryEncodedByteAlign = EntryEncodedByteAlign; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992385));
#pragma warning disable CS0219
                int? entryColumns = EntryColumns; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992403));
#pragma warning disable CS0219
                int? entryRows = EntryRows; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992366));
#pragma warning disable CS0219
                bool? entryEndOfBlock = EntryEndOfBlock; 
#pragma warning restore CS0219
				validation.Start(am.bkj(1512992383));
#pragma warning disable CS0219
                bool? entryBlackIs1 = EntryBlackIs1; 
#pragma warning restore CS0219
				// Of all the entries here, only EntryDamagedRowsBeforeError gets a range check.
				validation.Start(am.bkj(1512992334));
				int? num;
				num = EntryDamagedRowsBeforeError;
				// A missing entry gives null, and GetValueOrDefault turns null into 0, which
				// passes. The null test is kept so only a present negative value, such as -1, is
				// reported. A value of 0 is accepted.
				if(num.GetValueOrDefault() < 0 && num != null){validation.ReportIncorrectEntryValue(num.ToString());}
			}
			catch(Exception ex) {validation.ReportException(this,ex);}
			finally
			{
				// The context is cleared even after an exception so later use of this element does
				// not report into a finished validation.
				ValidationContext = null;
				validation.Finish(this);
			}
		}
		
		// Entry: K
		/// <summary>
		/// Gets or sets a numeric entry.
		/// If the value is negative, the encoding scheme used is two-dimensional.
		/// <para>(<b>Required</b>)</para>
		/// </summary>
		public int? EntryK
		{
			get {return GetNum(am.bkj(1512981740));}
			set {SetNum(am.bkj(1512981740),value);}
		}
		
		// Entry: EndOfLine
		/// <summary>
		/// Gets or sets a flag entry. If true,
		/// end-of-line bit patterns are required to be present in the encoding.
		/// The default value is false.
		/// </summary>
		public bool? EntryEndOfLine
		{
			get {return GetBool(am.bkj(1512992430));}
			set {SetBool(am.bkj(1512992430),value);}
		}
		
		// Entry: EncodedByteAlign
		/// <summary>
		/// Gets or sets a flag entry. If true,
		///some number of fill bits are added before
		/// each end-of-line (EOL) bit pattern of each row.
		/// The default value is false.
		/// </summary>
		public bool? EntryEncodedByteAlign
		{
			get {return GetBool(am.bkj(1512992446));}
			set {SetBool(am.bkj(1512992446),value);}
		}
		
		// Entry: Columns
		/// <summary>
		/// Gets or sets a numeric entry.
		/// The width of the image in pixels (see Width in Table 89).
		/// The default value is 1728.
		/// </summary>
		public int? EntryColumns
		{
			get {return GetNum(am.bkj(1512992385));}
			set {SetNum(am.bkj(1512992385),value);}
		}
		
		// Entry: Rows
		/// <summary>
		/// Gets or sets a numeric entry.
		///The height of the image in scan lines (see Height in Table 89).
		///If the value is 0 or absent, the image’s Height entry determines
		///the height of the decoded image.
		///The default value is 0.
		/// </summary>
		public int? EntryRows
		{
			get {return GetNum(am.bkj(1512992403));}
			set {SetNum(am.bkj(1512992403),value);}
		}
		
		// Entry: EndOfBlock
		/// <summary>
		/// Gets or sets a flag entry. If false,
		/// the filter’s encoding stops as soon as the number of scan lines specified
		/// by the Rows key has been decoded. Otherwise,
		/// the decoding filter looks for an end-of-block pattern after decoding
		/// the number of rows specified by Rows.
		/// If one is encountered, any further data is ignored.
		/// The default value is true.		
		/// </summary>
		public bool? EntryEndOfBlock
		{
			get {return GetBool(am.bkj(1512992366));}
			set {SetBool(am.bkj(1512992366),value);}
		}
		
		// Entry: BlackIs1
		/// <summary>
		/// Gets or sets a flag entry. If true,
		/// 1 bits in the decoded output are to be interpreted as black pixels
		/// and 0 bits as white pixels, which corresponds to a BitsPerComponent
		/// value of 1 and a DeviceGray color space (see Table 88).
		/// If false, the colors of white and black should be determined from
		/// the image’s ImageMask and Decode entries, as described in
		/// “CCITTFaxDecode Filter” on page 79.
		/// The default value is false.		
		/// </summary>
		public bool? EntryBlackIs1
		{
			get {return GetBool(am.bkj(1512992383));}
			set {SetBool(am.bkj(1512992383),value);}
		}
		
		// Entry: DamagedRowsBeforeError
		/// <summary>
		/// Gets or sets a numeric entry.
		/// The number of damaged rows of data to be tolerated before an error occurs.
		/// If the filter detects a invalid code in the data, it can skip to the next
		/// end-of-line pattern and resume decoding. The filter allows the number of rows
		/// specified by this entry to be decoded in error (using whatever positions are
		/// encoded in the data) before reporting the error.
		/// Otherwise, after an invalid code is detected, the filter reports an error
		/// without attempting to find another end-of-line pattern.
		/// The default value is 0.
		/// </summary>
		public int? EntryDamagedRowsBeforeError
		{
			get {return GetNum(am.bkj(1512992334));}
			set {SetNum(am.bkj(1512992334),value);}
		}
		

		/// <summary>
		/// Clears cached lookup table information. Next use will recalculate.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
		}

	}
}
