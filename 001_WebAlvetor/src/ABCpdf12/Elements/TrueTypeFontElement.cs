#pragma warning disable 1591

#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encoders;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.MapFilters;
using WebAlvetor.ABCpdf12.Objects;

#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	///<para>Supplies interpretation of a TrueType PDF font dictionary.</para>
	///</summary>
	///<remarks>
	///<para>For the most part this class has the same capabilities as the 
	///<see cref="WebAlvetor.ABCpdf12.Atoms.DictAtom">DictAtom</see>, 
	///but is specialized towards the task of representing the PDF 
	///data defined in the reference manual.</para>
	///<para>Note that no checks are made to ensure that imported dictionaries 
	///are valid.</para>
	///</remarks>
	public class TrueTypeFontElement : FontElement
	{
		#region Constructors

		///<summary>
		///<para>Create a default <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see>.</para>
		///</summary>
		public TrueTypeFontElement() : base()
		{
			// Font dictionaries default to indirect objects. The Element/options constructor may
			// change this before Create.
			this.Indirect = true;
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see> referencing an <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see>.</para>
		///</summary>
		///<param name="atom">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see>.</para>
		///</param>
		///<param name="host">
		///<para>The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> to which the above object is relative.</para>
		///</param>
		public TrueTypeFontElement( Atom atom, IndirectObject host ) : this()
		{
			// When Assign rejects the atom, the constructor throws instead of leaving an
			// unattached wrapper.
			if ( this.Assign( atom, host ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see> wrapping an <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see>.</para>
		///</summary>
		///<param name="obj">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see>.</para>
		///</param>
		public TrueTypeFontElement( IndirectObject obj ) : this()
		{
			if ( this.Assign( obj ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see> using an exising element for reference.</para>
		///</summary>
		///<param name="relation">
		///<para>An <see cref="WebAlvetor.ABCpdf12.Elements.Element">Element</see> whose Host will be used to construct the new element.</para>
		///</param>
		///<param name="options">
		///<para>The creation options for the new element.</para>
		///</param>
		///<remarks>
		///The default values of options causes the element to have the same 
		///indirectness as the relation element. If the relation element is 
		///unattached, a direct element will be created.
		///</remarks>
		public TrueTypeFontElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			// With Default options neither branch runs, so Indirect keeps the value set by this()
			// when Create runs.
			if ( options == CreationOptions.Indirect )
				this.Indirect = true;

			if ( options == CreationOptions.Direct )
				this.Indirect = false;

			// Only relation.Host is used, so a null relation throws here.
			this.Create( relation.Host );
		}
		#endregion

		#region Members

		///<summary>
		///<para>The subtype of the font.</para>
		///</summary>
		///<remarks>
		///This entry must be <i>/TrueType</i> for a TrueType font.
		///</remarks>
		public string EntrySubtype
		{
			get
			{
				return this.GetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype ) );
			}
			set
			{
				this.SetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype ), value );
			}
		}


		///<summary>
		///<para>A name by which the resource referenced by the objects content item 
		///dictionary may be referred.</para>
		///</summary>
		///<remarks>
		///For example, if the value of the entry is F12, a content item might 
		///refer to this font as /F12 rather than by its actual font name.
		///</remarks>
		public string EntryName
		{
			get
			{
				return this.GetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Name ) );
			}
			set
			{
				this.SetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Name ), value );
			}
		}


		///<summary>
		///<para>The PostScript name of this font.</para>
		///</summary>
		///<remarks>
		///<para><b>Required</b>.</para>
		///<para>Font subsets are supported by using a tag of the form <i>AB123356ArialMT</i>.</para>
		///</remarks>
		public string EntryBaseFont
		{
			get
			{
				return this.GetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ) );
			}
			set
			{
				this.SetName( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ), value );
			}
		}


		///<summary>
		///<para>The first character code defined in the fonts widths array.</para>
		///</summary>
		public int? EntryFirstChar
		{
			get
			{
				return this.GetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FirstChar ) );
			}
			set
			{
				this.SetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FirstChar ), value );
			}
		}


		///<summary>
		///<para>The last character code defined in the fonts widths array.</para>
		///</summary>
		public int? EntryLastChar
		{
			get
			{
				return this.GetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.LastChar ) );
			}
			set
			{
				this.SetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.LastChar ), value );
			}
		}
		///<summary>
		///<para>A list of entries containing the width of each character code in 
		///text space units.</para>
		///</summary>
		///<remarks>
		///<para>Character codes outside of the 
		///<see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement.EntryFirstChar">EntryFirstChar</see> 
		///and 
		///<see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement.EntryLastChar">EntryLastChar</see> 
		///values will have a width of zero. For character codes outside the of the 
		///widths list, width values will be taken from an entry in the 
		///<see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement.EntryFontDescriptor">EntryFontDescriptor</see> 
		///or from the default values associated with the fonts encoding. This 
		///allows a font to share an embedded widths array. </para>
		///<para>A number is maintained in this collection even if it is invalid.</para>
		///</remarks>
		public IList<double> EntryWidths
		{
			get
			{
				// Widths is read once and cached as a live wrapper. ClearCache drops it so the
				// next read reflects the underlying dictionary.
				if ( mEntryWidths == null )
					mEntryWidths = this.GetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Widths ), false, AtomicTypes.Numbers );

				return mEntryWidths;
			}
			set
			{
				// The helper receives the cached wrapper along with the new list, and its return
				// value replaces the cache.
				mEntryWidths = this.SetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Widths ), AtomicTypes.Numbers, mEntryWidths, value );
			}
		}
		///<summary>
		///<para>The fonts descriptor.</para>
		///</summary>
		///<remarks>
		///<para><b>Required</b>.</para>
		///</remarks>
		public FontDescriptorElement EntryFontDescriptor
		{
			get
			{
				if ( mEntryFontDescriptor == null )
					mEntryFontDescriptor = this.GetElement<FontDescriptorElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FontDescriptor ), true, null );

				return mEntryFontDescriptor;
			}
			set
			{
				mEntryFontDescriptor = this.SetElement<FontDescriptorElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FontDescriptor ), true, null, value );
			}
		}
		///<summary>
		///<para>The fonts encoding information.</para>
		///</summary>
		///<remarks>
		///This may be a <see cref="WebAlvetor.ABCpdf12.Atoms.NameAtom">NameAtom</see> or an
		///<see cref="WebAlvetor.ABCpdf12.Elements.EncodingElement">EncodingElement</see> depending 
		///on its value.
		///</remarks>
		public Element EntryEncoding
		{
			get
			{
				if ( mEntryEncoding == null )
				{
					Atom atom = this.DictAtom[ global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ) ];
					// The Encoding entry may be a name or a dictionary, possibly behind a
					// reference, so the resolved value decides which wrapper is built. A missing
					// entry leaves the cache null, and the lookup is repeated on every read.
					if ( this.Host.Resolve( atom ) != null )
					{
						// A name is wrapped in a plain Element over the unresolved atom. Anything
						// else that resolves is read as an EncodingElement.
						if ( this.Host.Resolve( atom ) is NameAtom )
							mEntryEncoding = new Element( atom, this.Host );
						else
							mEntryEncoding = this.GetElement<EncodingElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, null );
					}
				}
				return mEntryEncoding;
			}
			set
			{
				// The name test must run before the EncodingElement test. Name values are stored
				// through the autodetecting factory and are never forced into a dictionary
				// wrapper.
				if ( value != null && value.Atom is NameAtom )
					mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, ElementFactories.AutodetectFactory, value );
				else
				{
					if ( value is EncodingElement )
						mEntryEncoding = this.SetElement<EncodingElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, null, value as EncodingElement );
					else
					{
						// Any other non-null element is stored through the autodetecting factory.
						// A null value falls to the last branch, which passes null with no
						// factory.
						if ( value != null )
							mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, ElementFactories.AutodetectFactory, value );
						else
							mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, null, null );
					}
				}
			}
		}
		///<summary>
		///<para>A stream containing a CMap that maps character codes to unicode values.</para>
		///</summary>
		///<remarks>
		///This can be useful if the font program has been subject to enciphering or subsetting, 
		///because the original font program may not be easily accessible. PDF version 1.2 or later only. 
		///</remarks>
		public StreamElement EntryToUnicode
		{
			get
			{
				if ( mEntryToUnicode == null )
					mEntryToUnicode = this.GetElement<StreamElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ), true, null );

				return mEntryToUnicode;
			}
			set
			{
				mEntryToUnicode = this.SetElement<StreamElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ), true, null, value );
			}
		}
		#endregion

		#region Overrides

		///<summary>
		///<para>Clone a <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see>.</para>
		///</summary>
		///<returns>
		///<para>A sibling <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see>.</para>
		///</returns>
		public override object Clone()
		{
			// The clone keeps this element's indirectness.
			return Element.Clone<TrueTypeFontElement>( this, this.Indirect );
		}
		///<summary>
		///<para>Get a list of required dictionary entries.</para>
		///</summary>
		///<param name="entries">
		///<para>A list to which entries are added.</para>
		///</param>
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// These names are appended after the entries added by the base, so callers get both
			// lists.
			entries.AddRange( new string[] {
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Type ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Name ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FirstChar ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.LastChar ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Widths ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FontDescriptor ),
			} );
		}
		///<summary>
		///<para>Returns the minimum PDF version in which a specific 
		///<see cref="WebAlvetor.ABCpdf12.Atoms.DictAtom">DictAtom</see> key 
		///was introduced.</para>
		///</summary>
		///<param name="entry">
		///<para>An entry name.</para>
		///</param>
		///<returns>
		///<para>A PDFVersion.</para>
		///</returns>
		public override PDFVersion GetEntryVersion( string entry )
		{
			PDFVersion ret = base.GetEntryVersion( entry );
			// The base class answers first. Only an entry it leaves at None is examined here,
			// so a version from the base is never lowered.
			if ( ret != PDFVersion.None )
				return ret;

			if ( entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Type )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Name )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FirstChar )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.LastChar )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Widths )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FontDescriptor )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ) )
				return PDFVersion.PDF10;

			// ToUnicode is the only entry in this dictionary that needs PDF 1.2.
			if ( entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ) )
				return PDFVersion.PDF12;

			return ret;
		}
		///<summary>
		///<para>Validate an <see cref="WebAlvetor.ABCpdf12.Elements.TrueTypeFontElement">TrueTypeFontElement</see> according to an 
		///<see cref="WebAlvetor.ABCpdf12.Validation">Validation</see> object.</para>
		///</summary>
		///<param name="validation">
		///<para>An <see cref="WebAlvetor.ABCpdf12.Validation">Validation</see> object containing validation settings.</para>
		///</param>
		public override void Validate( Validation validation )
		{
			try
			{
				// When Start returns false, the method returns without checks. The finally block
				// still clears the context and calls Finish.
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );

				// The context is set after the base call so that the array wrappers and nested
				// reads below report into this validation.
				this.ValidationContext = validation;

				// Each Start names the entry that the following reports belong to, so it must come
				// before that entry's checks.
				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Type ) );
				switch ( this.EntryType )
				{ // E.3.3.1
					case null: validation.ReportMissingRequiredEntry(); break;
					case global::WebAlvetor.ABCpdf12.Internal.Utils1.FONT: break;
					default: validation.ReportIncorrectEntryValue( this.EntryType ); break;
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype ) );
				switch (this.EntrySubtype)
				{ // E.3.3.
					case null: validation.ReportMissingRequiredEntry(); break;
					case global::WebAlvetor.ABCpdf12.Internal.Utils1.TRUETYPE: break;
					default: validation.ReportIncorrectEntryValue(this.EntrySubtype); break;
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Name ) );
				// Reading the value is the only check. Any exception is reported by the outer
				// catch.
				_ = this.EntryName;

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ) );
				if ( this.EntryBaseFont == null )
					validation.ReportMissingRequiredEntry();

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FirstChar ) );
				// ToString forces the read. FirstChar has no range check here.
				this.EntryFirstChar.ToString();

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.LastChar ) );
				// LastChar is checked the same way as FirstChar: read only, with no comparison
				// between the two.
				this.EntryLastChar.ToString();

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Widths ) );
				IList<double> widths = this.EntryWidths;
				if ( widths != null )
				{
					int widthsLength = widths.Count;
					try
					{
						// The context is attached to the cached Widths wrapper filled by the
						// getter above, so that per-item reads report here. The finally block
						// detaches it even if a read throws.
						mEntryWidths.ValidationContext = this.ValidationContext;

						for ( int i = 0; i < widthsLength; i++ )
							widths[ i ].ToString();
					}
					finally
					{
						mEntryWidths.ValidationContext = null;
					}
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FontDescriptor ) );
				FontDescriptorElement fontDescriptor = this.EntryFontDescriptor;
				if ( fontDescriptor != null )
				{
					// A font descriptor with no Ref is held directly in the dictionary, and that
					// is reported as not being an indirect object. Its contents are still
					// validated.
					if ( fontDescriptor.Ref == null && this.ValidationContext != null )
						this.ValidationContext.ReportNotIndirectObject();

					fontDescriptor.Validate( validation );
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ) );
				Element encoding = this.EntryEncoding;
				// Only a name encoding is compared against the three predefined names. A
				// dictionary encoding is left to its own Validate below.
				if ( encoding != null && encoding.Atom is NameAtom ) // E.3.3.3.1
				{
					string name = ( (NameAtom)encoding.Atom ).Text;
					switch ( name )
					{
						// A name with null text is accepted without a report.
						case null: break;
						case global::WebAlvetor.ABCpdf12.Internal.Utils1.MAC_ROMAN_ENCODING: break;
						case global::WebAlvetor.ABCpdf12.Internal.Utils1.MAC_EXPERT_ENCODING: break;
						case global::WebAlvetor.ABCpdf12.Internal.Utils1.WIN_ANSI_ENCODING: break;
						default: validation.ReportIncorrectEntryValue( name ); break;
					}
				}
				if ( encoding != null )
					encoding.Validate( validation );

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ) );
				StreamElement toUnicode = this.EntryToUnicode;
				if ( toUnicode != null )
				{
					// ToUnicode must be an indirect stream. A direct one is reported but still
					// validated.
					if ( toUnicode.Ref == null && this.ValidationContext != null )
						this.ValidationContext.ReportNotIndirectObject();

					toUnicode.Validate( validation );
				}
			}
			catch ( Exception e ) { validation.ReportException( this, e ); }
			finally
			{
				// The context is cleared in finally so an exception cannot leave it attached to
				// this element.
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region Overridables

		///<summary>
		///<para>Clear any cached values.</para>
		///</summary>
		///<remarks>
		///<para>Values read from the underlying 
		///<see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> are kept in local storage 
		///so there is no need to generate them twice. If the values used are of a changeable 
		///type, for example a private <i>List</i> of some sort, then the values should be 
		///cached in a private member, and the 
		///<see cref="WebAlvetor.ABCpdf12.Elements.Element.ClearCache">ClearCache</see> 
		///method should be overridden to ensure that the cached values are discarded. Overrides 
		///should be sure to call base.ClearCache().</para>
		///</remarks>
		public override void ClearCache()
		{
			base.ClearCache();

			// Every cached wrapper is dropped. A new cached field must also be cleared here, or it
			// keeps stale data after the dictionary changes.
			this.mEntryWidths = null;
			this.mEntryFontDescriptor = null;
			this.mEntryEncoding = null;
			this.mEntryToUnicode = null;
		}

		#endregion

		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryWidths = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected FontDescriptorElement mEntryFontDescriptor = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryEncoding = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected StreamElement mEntryToUnicode = null;
		#endregion
	}
}
