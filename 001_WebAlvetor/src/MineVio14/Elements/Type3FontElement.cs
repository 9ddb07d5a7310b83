using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Resources;
using System.Runtime.InteropServices;
using WebAlvetor.MineVio14.Atoms;
using WebAlvetor.MineVio14.Objects;
using WebAlvetor.MineVio14.Resources;
 

namespace WebAlvetor.MineVio14.Elements
{
	/// <summary>
	/// See "Portable Document Format Reference Manual Version 1.7" for information.
	/// </summary>
	public class Type3FontElement : FontElement
	{
		// entry objects are cached for performance
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected RectangleElement mEntryFontBBox = null;

		/// <summary>
		/// Cached adaptor for the font matrix array; Validate sets and clears its validation
		/// context directly, so it must be filled by the getter before that happens.
		/// </summary>
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryFontMatrix = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected DictElement<StreamElement> mEntryCharProcs = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected EncodingElement mEntryEncoding = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryWidths = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FontDescriptorElement mEntryFontDescriptor = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ResourceElement mEntryResources = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected StreamElement mEntryToUnicode = null;

		public Type3FontElement()
			: base()
		{
			// Type 3 fonts default to being written as indirect objects; the relation constructor
			// can still override this through its options.
			this.Indirect = true;
		}

		public Type3FontElement( WebAlvetor.MineVio14.Atoms.Atom atom, WebAlvetor.MineVio14.Objects.IndirectObject host )
			: this()
		{
			// Assign returning false means the atom cannot be read as this element; the
			// constructor throws rather than leave a half-built view.
			if ( !this.Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkj( 1512992882 ) );
			}
		}

		public Type3FontElement( WebAlvetor.MineVio14.Objects.IndirectObject obj )
			: this()
		{
			if ( !this.Assign( obj ) )
			{
				throw new ArgumentException( am.bkj( 1512992830 ) );
			}
		}

		public Type3FontElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			// Default leaves the Indirect flag set by the parameterless constructor; only the
			// explicit Indirect or Direct options change it.
			if ( options == CreationOptions.Indirect )
			{
				this.Indirect = true;
			}
			if ( options == CreationOptions.Direct )
			{
				this.Indirect = false;
			}
			// The new entry is created in the host of the relation, so relation must already be
			// attached to a host.
			this.Create( relation.Host );
		}

		/// <summary>
		/// Clones the Type3FontElement to produce a good copy.
		/// </summary>
		/// <returns>An independent copy of this <see cref="Type3FontElement" />.</returns>
		public override object Clone()
		{
			// The copy keeps the same direct or indirect form as the source.
			return WebAlvetor.MineVio14.Elements.Element.Clone<Type3FontElement>( this, this.Indirect );
		}	
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// The list adds to the base class entries; names appear once each, in the same order
			// the Validate method checks them.
			entries.AddRange( new string[] { am.bkj( 1512978064 ), am.bkj( 1512964490 ), am.bkj( 1512998614 ), am.bkj( 1512979633 ), am.bkj( 1513016972 ), am.bkj( 1513016989 ), am.bkj( 1512964595 ), am.bkj( 1513016072 ), am.bkj( 1513016088 ), am.bkj( 1513015531 ), am.bkj( 1512964450 ), am.bkj( 1512976504 ) } );
		}
	
		/// <summary>
		/// Computes the minimum required PDF version of the specified entry. If the
		/// extension that widens the range of permitted values to include the specified
		/// entry has not been installed, the returned version number will exceed the
		/// maximum supported version of the extension. Default array length constraints
		/// also disappear in extended versions of the PDF specification, but are reported
		/// here too, allowing calling code to determine whether the default constraint
		/// is being met, ignoring the nominal length of arrays where applicable.
		/// </summary>
		/// <param name="entry">The name of the entry to query.</param>
		/// <returns>The minimum PDF version required for the specified entry for the element to be fully PDF compliant.</returns>
		public override PDFVersion GetEntryVersion( string entry )
		{
			// A version reported by the base class wins; only entries the base leaves at
			// AllVersions are classified here.
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.AllVersions )
			{
				return result;
			}
			// Names not listed in either branch keep AllVersions.
			if ( entry == am.bkj( 1512978064 )
				|| entry == am.bkj( 1512964490 )
				|| entry == am.bkj( 1512998614 )
				|| entry == am.bkj( 1512979633 )
				|| entry == am.bkj( 1513016972 )
				|| entry == am.bkj( 1513016989 )
				|| entry == am.bkj( 1512964595 )
				|| entry == am.bkj( 1513016072 )
				|| entry == am.bkj( 1513016088 )
				|| entry == am.bkj( 1513015531 )
				|| entry == am.bkj( 1512964450 ) )
			{
				result = PDFVersion.PDF10;
			}
			else if ( entry == am.bkj( 1512976504 ) || entry == am.bkj( 1512979679 ) )
			{
				result = PDFVersion.PDF12;
			}
			return result;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				// Start returning false means this element is not to be checked again in this
				// pass, for example when it has already been visited.
				if ( !validation.Start( this ) )
				{
					return;
				}
				base.Validate( validation );
				// ValidationContext is set only after the base class has validated, and is cleared
				// in the finally block so later reads outside validation report nothing.
				this.ValidationContext = validation;
				// required
				validation.Start( am.bkj( 1512978064 ) );
				string s = this.EntryType;
				if ( s == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				// A missing entry is reported once as missing, not also as an incorrect value.
				if ( !(s == am.bkj( 1512967825 )) && s != null )
				{
					validation.ReportIncorrectEntryValue( s );
				}
				// required
				validation.Start( am.bkj( 1512964490 ) );
				string s2 = this.EntrySubtype;
				if ( s2 == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( !(s2 == am.bkj( 1513010030 )) && s2 != null )
				{
					validation.ReportIncorrectEntryValue( s2 );
				}
				// optional
				validation.Start( am.bkj( 1512998614 ) );
				string name = this.EntryName;
				// required
				validation.Start( am.bkj( 1512979633 ) );
				// Reading the property fills the cache, which later code relies on.
				RectangleElement fontBBox = this.EntryFontBBox;
				if ( fontBBox == null )
				{
					validation.ReportMissingRequiredEntry();
				}

				if ( fontBBox != null )
				{
					fontBBox.Validate( validation );
				}
				// required
				validation.Start( am.bkj( 1513016972 ) );
				IList<double> fontMatrix = this.EntryFontMatrix;
				if ( fontMatrix == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( fontMatrix != null )
				{
					int count = fontMatrix.Count;
					// The count mismatch is reported but the loop still reads every element
					// present, so a short or long matrix is checked item by item.
					if ( count != 6 )
					{
						validation.ReportIncorrectNumberOfEntries( 6, count );
					}
					try
					{
						// The getter above ran first, so the cache field is not null here; the
						// context lets each element read report its own type errors.
						this.mEntryFontMatrix.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							// The value is read only so the array adaptor can report an element
							// that is not a number; the result is discarded.
							double value = fontMatrix[ i ];
						}
					}
					finally
					{
						this.mEntryFontMatrix.ValidationContext = null;
					}
				}
				// required
				validation.Start( am.bkj( 1513016989 ) );
				// A missing entry here is not reported as missing, even though it is listed as
				// required; only the streams present are validated, and null values are skipped.
				DictElement<StreamElement> charProcs = this.EntryCharProcs;
				if ( charProcs != null )
				{
					foreach ( KeyValuePair<string, StreamElement> current in charProcs )
					{
						if ( current.Value != null )
						{
							current.Value.Validate( validation );
						}
					}
				}
				// required
				validation.Start( am.bkj( 1512964595 ) );
				EncodingElement encoding = this.EntryEncoding;
				if ( encoding == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( encoding != null )
				{
					encoding.Validate( validation );
				}
				// required
				validation.Start( am.bkj( 1513016072 ) );
				// Only presence is checked; the range between the first and last character codes
				// is not compared with the widths count.
				int? firstChar = this.EntryFirstChar;
				if ( !firstChar.HasValue )
				{
					validation.ReportMissingRequiredEntry();
				}
				// required
				validation.Start( am.bkj( 1513016088 ) );
				int? lastChar = this.EntryLastChar;
				if ( !lastChar.HasValue )
				{
					validation.ReportMissingRequiredEntry();
				}
				// required
				validation.Start( am.bkj( 1513015531 ) );
				IList<double> widths = this.EntryWidths;
				if ( widths == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( widths != null )
				{
					int count = widths.Count;
					try
					{
						// The widths array has no fixed length check here, unlike the font matrix.
						this.mEntryWidths.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							double value = widths[ i ];
						}
					}
					finally
					{
						this.mEntryWidths.ValidationContext = null;
					}
				}
				// optional
				validation.Start( am.bkj( 1512964450 ) );
				FontDescriptorElement fontDescriptor = this.EntryFontDescriptor;
				if ( fontDescriptor != null )
				{
					// The flag lets the descriptor apply the rules that hold when it belongs to a
					// Type 3 font; it stays set after validation.
					fontDescriptor.ValidateAsType3Font = true;
					// The descriptor must be an indirect object; a direct dictionary is reported
					// but still validated.
					if ( fontDescriptor.Ref == null && this.ValidationContext != null )
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					fontDescriptor.Validate( validation );
				}
				// optional
				validation.Start( am.bkj( 1512976504 ) );
				ResourceElement resources = this.EntryResources;
				if ( resources != null )
				{
					resources.Validate( validation );
				}
				// optional
				validation.Start( am.bkj( 1512979679 ) );
				StreamElement toUnicode = this.EntryToUnicode;
				if ( toUnicode != null )
				{
					// A direct ToUnicode stream is reported the same way as a direct descriptor.
					if ( toUnicode.Ref == null && this.ValidationContext != null )
					{
						this.ValidationContext.ReportNotIndirectObject();
					}
					toUnicode.Validate( validation );
				}
			}
			catch ( Exception exception )
			{
				// Any exception during the checks is recorded against this element instead of
				// escaping, so one bad entry does not stop the whole validation.
				validation.ReportException( this, exception );
			}
			finally
			{
				// Runs even on early return or exception, so Finish always pairs with the Start
				// call above.
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Subtype (PDF 1.0): Required; the returned value or a newly created entry with the specified value.
		/// </summary>
		public string EntrySubtype
		{ 
			get
			{
				return GetName(am.bkj( 1512964490 ) );
			}
			set
			{
				SetName(am.bkj( 1512964490 ), value);
			}
		}

		/// <summary>
		/// Name (PDF 1.0): Optional; the returned value or a newly created entry with the specified value.
		/// </summary>
		public string EntryName
		{ 
			get
			{
				return GetName(am.bkj( 1512998614 ) );
			}
			set
			{
				SetName(am.bkj( 1512998614 ), value);
			}
		}

		/// <summary>
		/// FontBBox (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public RectangleElement EntryFontBBox
		{ 
			get
			{   
				// The lookup runs only while the cache is null; a missing entry leaves the cache
				// null, so each later read looks it up again.
				if ( this.mEntryFontBBox == null ) this.mEntryFontBBox = GetElement<RectangleElement>( am.bkj( 1512979633 ), false, null); 
				return this.mEntryFontBBox; 
			}
			set
			{
				this.mEntryFontBBox = SetElement<RectangleElement>( am.bkj( 1512979633 ), false, null, value );
			}
		}

		/// <summary>
		/// FontMatrix (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryFontMatrix
		{ 
			get
			{   
				if ( this.mEntryFontMatrix == null ) this.mEntryFontMatrix = GetAtomicArrayElement<double>( am.bkj( 1513016972 ), false, AtomicTypes.Numbers );
				return this.mEntryFontMatrix; 
			}
			set
			{
				// The current cache is passed in so the setter can reuse or replace the existing
				// adaptor.
				this.mEntryFontMatrix = SetAtomicArrayElement<double>( am.bkj( 1513016972 ), AtomicTypes.Numbers, this.mEntryFontMatrix, value );
			}
		}

		/// <summary>
		/// CharProcs (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public DictElement<StreamElement> EntryCharProcs
		{ 
			get
			{   
				if ( this.mEntryCharProcs == null ) this.mEntryCharProcs = GetDictElement<StreamElement>( am.bkj( 1513016989 ), false, ElementFactories.AutodetectFactory); 
				return this.mEntryCharProcs; 
			}
			set
			{
				this.mEntryCharProcs = SetDictElement<StreamElement>( am.bkj( 1513016989 ), false, ElementFactories.AutodetectFactory, value );
			}
		}

		/// <summary>
		/// Encoding (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public EncodingElement EntryEncoding
		{ 
			get
			{   
				if ( this.mEntryEncoding == null ) this.mEntryEncoding = GetElement<EncodingElement>( am.bkj( 1512964595 ), false, null); 
				return this.mEntryEncoding; 
			}
			set
			{
				this.mEntryEncoding = SetElement<EncodingElement>( am.bkj( 1512964595 ), false, null, value );
			}
		}

		/// <summary>
		/// FirstChar (PDF 1.0): Required; the returned value or a newly created entry with the specified value.
		/// </summary>
		public int? EntryFirstChar
		{ 
			get
			{
				return GetNum(am.bkj( 1513016072 ) );
			}
			set
			{
				SetNum(am.bkj( 1513016072 ), value);
			}
		}

		/// <summary>
		/// LastChar (PDF 1.0): Required; the returned value or a newly created entry with the specified value.
		/// </summary>
		public int? EntryLastChar
		{ 
			get
			{
				return GetNum(am.bkj( 1513016088 ) );
			}
			set
			{
				SetNum(am.bkj( 1513016088 ), value);
			}
		}

		/// <summary>
		/// Widths (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryWidths
		{ 
			get
			{   
				if ( this.mEntryWidths == null ) this.mEntryWidths = GetAtomicArrayElement<double>( am.bkj( 1513015531 ), false, AtomicTypes.Numbers );
				return this.mEntryWidths; 
			}
			set
			{
				this.mEntryWidths = SetAtomicArrayElement<double>( am.bkj( 1513015531 ), AtomicTypes.Numbers, this.mEntryWidths, value );
			}
		}

		/// <summary>
		/// FontDescriptor (PDF 1.0): Required if the font type is Type3, the font is tagged, or 
		/// the font contains glyphs other than those in the standard Latin character set; 
		/// the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public FontDescriptorElement EntryFontDescriptor
		{ 
			get
			{   
				// The true flag differs from the other entries here and matches the indirect
				// requirement checked in Validate.
				if ( this.mEntryFontDescriptor == null ) this.mEntryFontDescriptor = GetElement<FontDescriptorElement>( am.bkj( 1512964450 ), true, null); 
				return this.mEntryFontDescriptor; 
			}
			set
			{
				this.mEntryFontDescriptor = SetElement<FontDescriptorElement>( am.bkj( 1512964450 ), true, null, value );
			}
		}

		/// <summary>
		/// Resources (PDF 1.2): Required if the content streams of the font's glyphs refer to resources, 
		/// such as fonts or images; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public ResourceElement EntryResources
		{ 
			get
			{   
				if ( this.mEntryResources == null ) this.mEntryResources = GetElement<ResourceElement>( am.bkj( 1512976504 ), false, null); 
				return this.mEntryResources; 
			}
			set
			{
				this.mEntryResources = SetElement<ResourceElement>( am.bkj( 1512976504 ), false, null, value );
			}
		}

		/// <summary>
		/// ToUnicode (PDF 1.2): Optional; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public StreamElement EntryToUnicode
		{ 
			get
			{   
				if ( this.mEntryToUnicode == null ) this.mEntryToUnicode = GetElement<StreamElement>( am.bkj( 1512979679 ), true, null); 
				return this.mEntryToUnicode; 
			}
			set
			{
				this.mEntryToUnicode = SetElement<StreamElement>( am.bkj( 1512979679 ), true, null, value );
			}
		}

		/// <summary>
		/// Every cached adaptor is dropped so the next read goes back to the underlying dictionary;
		/// a new cached entry must be added here too.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryFontBBox = null;
			this.mEntryFontMatrix = null;
			this.mEntryCharProcs = null;
			this.mEntryEncoding = null;
			this.mEntryWidths = null;
			this.mEntryFontDescriptor = null;
			this.mEntryResources = null;
			this.mEntryToUnicode = null;
		}
	}
}
