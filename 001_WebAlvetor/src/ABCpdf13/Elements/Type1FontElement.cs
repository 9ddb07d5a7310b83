/*
 * Wraps a font dictionary of subtype Type1 or MMType1, and exposes its entries as typed properties
 * backed by the dictionary atom. The Widths array and the element-valued entries are cached in
 * fields that ClearCache resets. New instances default to indirect objects, and each constructor
 * chains to that default before attaching to existing data or creating a new dictionary. Validate
 * checks the entries in a fixed order and relaxes FirstChar, LastChar, Widths and FontDescriptor
 * for twelve listed standard font names. It also reads every width while the array carries this
 * validation's context.
 */
using System;
using WebAlvetor.ABCpdf13;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Objects;

namespace WebAlvetor.ABCpdf13.Elements {
	public class
	Type1FontElement :
		FontElement {

		#region constructors

		public
		Type1FontElement(
		)
		{
			// Every other constructor chains here, so fonts start as indirect unless
			// CreationOptions.Direct later overrides this.
			Indirect = true;
		}

		public
		Type1FontElement(
			Atom atom,
			IndirectObject host
		) :
			this()
		{
			if ( !Assign( atom, host ) )
			throw new ArgumentException( @"Unable to create from atom." );
		}

		public
		Type1FontElement(
			IndirectObject obj
		) :
			this ()
		{
			if ( !Assign( obj ) )
			throw new ArgumentException( @"Unable to create from object." );
		}

		public
		Type1FontElement(
			Element relation,
			CreationOptions options = CreationOptions.Default
		) :
			this()
		{
			// Default keeps the indirect setting from the parameterless constructor; only Direct
			// turns it off before Create runs.
			if ( options == CreationOptions.Indirect )
			Indirect = true;

			if ( options == CreationOptions.Direct )
			Indirect = false;

			Create( relation.Host );
		}

		#endregion

		#region ICloneable

		public override
		Object
		Clone(
		)
		{
			return Element.Clone<Type1FontElement>( this, Indirect );
		}

		#endregion

		#region Validation

		internal override
		void
		GetRequiredEntries(
			System.Collections.Generic.List<String> entries
		)
		{
			base.GetRequiredEntries( entries );

			// These names are added unconditionally after the base entries. The standard-font
			// exemption in Validate does not change this list.
			entries.AddRange( new String[] {
				"Type",
				"Subtype",
				"Name",
				"BaseFont",
				"FirstChar",
				"LastChar",
				"Widths",
				"FontDescriptor",
			});
		}

		public override
		PDFVersion
		GetEntryVersion(
			String entry
		)
		{
			PDFVersion version = base.GetEntryVersion( entry );

			if ( version != PDFVersion.Unspecified )
			return version;

			switch ( entry )
			{
				case ( "Type" ): return PDFVersion.PDF10;
				case ( "Subtype" ): return PDFVersion.PDF10;
				// Flags are combined, so Name carries its first version plus the obsolescent and
				// deprecated markers.
				case ( "Name" ): return PDFVersion.PDF10 | PDFVersion.PDF17Obsolescent | PDFVersion.PDF20Deprecated;
				case ( "BaseFont" ): return PDFVersion.PDF10;
				case ( "FirstChar" ): return PDFVersion.PDF10;
				case ( "LastChar" ): return PDFVersion.PDF10;
				case ( "Widths" ): return PDFVersion.PDF10;
				case ( "FontDescriptor" ): return PDFVersion.PDF10;
				case ( "Encoding" ): return PDFVersion.PDF10;
				case ( "ToUnicode" ): return PDFVersion.PDF12;
			}
			return PDFVersion.Unspecified;
		}

		public override
		void
		Validate(
			Validation validation
		)
		{
			try
			{
				if ( !validation.Start( this ) )
				return;

				base.Validate( validation );
				ValidationContext = validation;

				#region Required and Optional Entries from Relevant Dictionary

				validation.Start( "Type" );
				string EntryTypeVal = EntryType;

				// Unlike halftones, Type is required here. A null value gets only the missing
				// report, never an incorrect-value report.
				if ( EntryTypeVal == null )
				validation.ReportMissingRequiredEntry();

				if ( EntryTypeVal != "Font" && EntryTypeVal != null )
				validation.ReportIncorrectEntryValue( EntryTypeVal );

				validation.Start( "Subtype" );
				string EntrySubtypeVal = EntrySubtype;

				if ( EntrySubtypeVal == null )
				validation.ReportMissingRequiredEntry();

				// Both Type1 and MMType1 are accepted; any other present subtype is reported by
				// its name.
				if ( EntrySubtypeVal != "Type1" && EntrySubtypeVal != "MMType1" && EntrySubtypeVal != null )
				validation.ReportIncorrectEntryValue( EntrySubtypeVal );

				validation.Start( "Name" );
				string EntryNameVal = EntryName;

				validation.Start( "BaseFont" );
				string EntryBaseFontVal = EntryBaseFont;

				if ( EntryBaseFontVal == null )
				validation.ReportMissingRequiredEntry();

				// Set only by an exact, case-sensitive match on BaseFont. For example, "Helvetica"
				// exempts the font and "helvetica" does not. It relaxes only the presence checks
				// that follow.
				bool isStandardFont = false;

				if ( EntryBaseFontVal != null )
				switch ( EntryBaseFontVal )
				{
					case ( "Times-Bold" ): case ( "Times-BoldItalic" ): case ( "Times-Italic" ):
					case ( "Times-Roman" ): case ( "Courier-Bold" ): case ( "Courier-BoldOblique" ):
					case ( "Courier-Oblique" ): case ( "Courier" ): case ( "Helvetica-Bold" ):
					case ( "Helvetica-BoldOblique" ): case ( "Helvetica-Oblique" ): case ( "Helvetica" ):
					isStandardFont = true; break;
				}

				validation.Start( "FirstChar" );
				// Only presence is checked. FirstChar 32 with LastChar 31 would pass, as would a
				// Widths count that differs from the character range.
				if ( !EntryFirstChar.HasValue && !isStandardFont )
				validation.ReportMissingRequiredEntry();

				validation.Start( "LastChar" );
				if ( !EntryLastChar.HasValue && !isStandardFont )
				validation.ReportMissingRequiredEntry();

				validation.Start( "Widths" );
				System.Collections.Generic.IList<Double> EntryWidthsVal = EntryWidths;
				
				if ( EntryWidthsVal == null && !isStandardFont )
				validation.ReportMissingRequiredEntry();

				if ( EntryWidthsVal != null )
				{
					// The EntryWidths getter above has already filled mEntryWidths, so the field
					// is non-null here. Each index is read only for its side effect while the
					// array holds this context, and the value is discarded. The finally block
					// clears the context even if an index read throws.
					var count = EntryWidthsVal.Count;
					try
					{
						mEntryWidths.ValidationContext = ValidationContext;
						for ( var i = 0; i < count; ++i )
						{
							var dummy = EntryWidthsVal[ i ];
						}
					}
					finally
					{
						mEntryWidths.ValidationContext = null;
					}
				}

				validation.Start( "FontDescriptor" );
				FontDescriptorElement EntryFontDescriptorVal = EntryFontDescriptor;

				if ( EntryFontDescriptorVal == null && !isStandardFont )
				validation.ReportMissingRequiredEntry();

				if ( EntryFontDescriptorVal != null )
				{
					// A descriptor that is not an indirect object (Ref is null) is reported, but
					// it is still validated.
					if ( EntryFontDescriptorVal.Ref == null && ValidationContext != null )
					ValidationContext.ReportNotIndirectObject();
					EntryFontDescriptorVal.Validate( validation );
				}

				validation.Start( "Encoding" );
				Element EntryEncodingVal = EntryEncoding;
				
				// A name encoding must be MacRomanEncoding, MacExpertEncoding or WinAnsiEncoding.
				// A dictionary encoding skips this check and goes straight to its own validation.
				if ( EntryEncodingVal != null && EntryEncodingVal.Atom is NameAtom )
				{
					string name = ( (NameAtom)EntryEncodingVal.Atom ).Text;
					if ( name != "MacRomanEncoding" && name != "MacExpertEncoding" && name != "WinAnsiEncoding" && name != null )
					validation.ReportIncorrectEntryValue( name );
				}
				if ( EntryEncodingVal != null && EntryEncodingVal != null )
				EntryEncodingVal.Validate( validation );

				validation.Start( "ToUnicode" );
				StreamElement EntryToUnicodeVal = EntryToUnicode;

				if ( EntryToUnicodeVal != null )
				{
					// ToUnicode must also be indirect; a direct stream is reported and then
					// validated anyway.
					if ( EntryToUnicodeVal.Ref == null && ValidationContext != null )
					ValidationContext.ReportNotIndirectObject();
				EntryToUnicodeVal.Validate( validation );
				}

				#endregion

			}
			catch ( Exception exception )
			{
				validation.ReportException( this, exception );
			}
			finally
			{
				ValidationContext = null;
				validation.Finish( this );
			}
		}

		#endregion

		#region Entries

		public
		String
		EntrySubtype
		{
			get { return GetName( "Subtype" ); }
			set { SetName( "Subtype", value ); }
		}

		public
		String
		EntryName
		{
			get { return GetName( "Name" ); }
			set { SetName( "Name", value ); }
		}

		public
		String
		EntryBaseFont
		{
			get { return GetName( "BaseFont" ); }
			set { SetName( "BaseFont", value ); }
		}

		public
		int?
		EntryFirstChar
		{
			get { return GetNum( "FirstChar" ); }
			set { SetNum( "FirstChar", value ); }
		}

		public
		int?
		EntryLastChar
		{
			get { return GetNum( "LastChar" ); }
			set { SetNum( "LastChar", value ); }
		}

		public
		System.Collections.Generic.IList<Double>
		EntryWidths
		{
			get
			{
				// Read once and cached. The setter passes the current cache and the new values,
				// and the returned array becomes the cache.
				if ( mEntryWidths == null )
				mEntryWidths = GetAtomicArrayElement<Double>( "Widths", false, AtomicTypes.Numbers );
				return mEntryWidths;
			}
			set
			{
				mEntryWidths = SetAtomicArrayElement<Double>( "Widths", AtomicTypes.Numbers, mEntryWidths, value );
			}
		}

		public
		FontDescriptorElement
		EntryFontDescriptor
		{
			get
			{
				// A null result is not cached, so an absent descriptor is looked up again on each
				// get.
				if ( mEntryFontDescriptor == null )
				mEntryFontDescriptor = GetElement<FontDescriptorElement>( "FontDescriptor", true, null );
				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = SetElement<FontDescriptorElement>( "FontDescriptor", true, null, value );
			}
		}

		public
		Element
		EntryEncoding
		{
			get
			{
				// The entry is resolved through the host to choose its kind: a name stays a plain
				// Element on the reference atom, and anything else is read as an EncodingElement.
				// Nothing is cached when resolution gives null.
				if ( mEntryEncoding == null )
				{
					Atom referenceAtom = DictAtom[ "Encoding" ];
					Atom resolved = Host.Resolve( referenceAtom );

					if ( resolved != null )
					{
						if ( resolved is NameAtom )
						mEntryEncoding = new Element( referenceAtom, Host );
						else
						mEntryEncoding = GetElement<EncodingElement>( "Encoding", false, null );
					}
				}
				return mEntryEncoding;
			}
			set
			{
				// A name, or an element that is not an EncodingElement, is written through the
				// autodetect factory; an EncodingElement keeps its type; null is written with no
				// factory.
				if ( value != null && value.Atom is NameAtom )
				mEntryEncoding = SetElement<Element>( "Encoding", false, ElementFactories.AutodetectFactory, value );

				else if ( value is EncodingElement )
				mEntryEncoding = SetElement<EncodingElement>( "Encoding", false, null, value as EncodingElement );

				else if ( value != null )
				mEntryEncoding = SetElement<Element>( "Encoding", false, ElementFactories.AutodetectFactory, value );

				else
				mEntryEncoding = SetElement<Element>( "Encoding", false, null, null );
			}
		}

		public
		StreamElement
		EntryToUnicode
		{
			get
			{
				// Cached on first non-null read, so an absent ToUnicode is looked up again on each
				// get.
				if ( mEntryToUnicode == null )
				mEntryToUnicode = GetElement<StreamElement>( "ToUnicode", true, null );
				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = SetElement<StreamElement>( "ToUnicode", true, null, value );
			}
		}

		#endregion

		public override
		void
		ClearCache(
		)
		{
			// Resets all four caches so the next reads come from the dictionary; needed after the
			// atom is changed other than through these setters.
			base.ClearCache();
			mEntryWidths = null;
			mEntryFontDescriptor = null;
			mEntryEncoding = null;
			mEntryToUnicode = null;
		}

		#region Variables

		/// <summary>
		/// Validate sets this array's ValidationContext only while it reads the widths, then clears
		/// it.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<Double> mEntryWidths;

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected FontDescriptorElement mEntryFontDescriptor;

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected Element mEntryEncoding;

		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		protected StreamElement mEntryToUnicode;

		#endregion
	}
}
