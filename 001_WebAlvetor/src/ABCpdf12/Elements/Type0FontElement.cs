#pragma warning disable 1591

#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encoders;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

#endregion

namespace WebAlvetor.ABCpdf12.Elements
{

	///<summary>
	///<para>Supplies interpretation of a Type 0 PDF font dictionary.</para>
	///</summary>
	///<remarks>
	///<para>For the most part this class has the same capabilities as the 
	///<see cref="WebAlvetor.ABCpdf12.Atoms.DictAtom">DictAtom</see>, 
	///but is specialized towards the task of representing the PDF 
	///data defined in the reference manual.</para>
	///<para>Note that no checks are made to ensure that imported dictionaries 
	///are valid.</para>
	///</remarks>
	public class Type0FontElement : FontElement
	{
		#region Constructors

		///<summary>
		///<para>Create a default <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see>.</para>
		///</summary>
		public Type0FontElement() : base()
		{
			// Type 0 font dictionaries default to indirect objects. The Element/options
			// constructor may change this before Create.
			this.Indirect = true;
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see> referencing an <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see>.</para>
		///</summary>
		///<param name="atom">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see>.</para>
		///</param>
		///<param name="host">
		///<para>The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> to which the above object is relative.</para>
		///</param>
		public Type0FontElement( Atom atom, IndirectObject host ) : this()
		{
			// When Assign rejects the atom, the constructor throws.
			if ( this.Assign( atom, host ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see> wrapping an <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see>.</para>
		///</summary>
		///<param name="obj">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see>.</para>
		///</param>
		public Type0FontElement( IndirectObject obj ) : this()
		{
			if ( this.Assign( obj ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see> using an exising element for reference.</para>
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
		public Type0FontElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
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
		///<para><b>Required</b>.</para>
		///<para>This entry must be <i>/Type0</i> for a Type 0 font.</para>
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
		///<para>The fonts encoding information.</para>
		///</summary>
		///<remarks>
		///This may be a <see cref="WebAlvetor.ABCpdf12.Atoms.NameAtom">NameAtom</see> or a 
		///<see cref="WebAlvetor.ABCpdf12.Objects.StreamObject">StreamObject</see> depending 
		///on its value.
		///</remarks>
		public Element EntryEncoding
		{
			get
			{
				if ( mEntryEncoding == null )
				{
					Atom atom = this.DictAtom[ global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ) ];
					// A Type 0 font encoding is either a name or a stream. Anything that resolves
					// and is not a name is read as a StreamElement with the true flag.
					if ( this.Host.Resolve( atom ) != null )
					{
						if ( this.Host.Resolve( atom ) is NameAtom )
							mEntryEncoding = new Element( atom, this.Host );
						else
							mEntryEncoding = this.GetElement<StreamElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), true, null );
					}
				}
				return mEntryEncoding;
			}
			set
			{
				if ( value != null && value.Atom is NameAtom )
					mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, ElementFactories.AutodetectFactory, value );
				else
				{
					// Stream encodings and other non-name elements are written with the true flag,
					// while a name is written with false. Only null passes no factory, which
					// clears the entry.
					if ( value is StreamElement )
						mEntryEncoding = this.SetElement<StreamElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), true, null, value as StreamElement );
					else
					{
						if ( value != null )
							mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), true, ElementFactories.AutodetectFactory, value );
						else
							mEntryEncoding = this.SetElement<Element>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ), false, null, null );
					}
				}
			}
		}
		///<summary>
		///<para>The Descendant fonts.</para>
		///</summary>
		public ArrayElement<CIDFontElement> EntryDescendantFonts
		{
			get
			{
				if ( mEntryDescendantFonts == null )
					mEntryDescendantFonts = this.GetArrayElement<CIDFontElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.DescendantFonts ), false, false, false, null );

				return mEntryDescendantFonts;
			}
			set
			{
				mEntryDescendantFonts = this.SetArrayElement<CIDFontElement>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.DescendantFonts ), false, false, false, null, value );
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
		///<para>Clone a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see>.</para>
		///</summary>
		///<returns>
		///<para>A sibling <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see>.</para>
		///</returns>
		public override object Clone()
		{
			return Element.Clone<Type0FontElement>( this, this.Indirect );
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
			entries.AddRange( new string[] {
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Type ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.DescendantFonts ),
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
			// Only entries the base leaves at None are looked up here, so a version from
			// the base is kept.
			if ( ret != PDFVersion.None )
				return ret;

			if ( entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Type )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Subtype )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding )
				|| entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.DescendantFonts ) )
				return PDFVersion.PDF10;

			if ( entry == global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ) )
				return PDFVersion.PDF12;

			return ret;
		}
		///<summary>
		///<para>Validate an <see cref="WebAlvetor.ABCpdf12.Elements.Type0FontElement">Type0FontElement</see> according to an 
		///<see cref="WebAlvetor.ABCpdf12.Validation">Validation</see> object.</para>
		///</summary>
		///<param name="validation">
		///<para>An <see cref="WebAlvetor.ABCpdf12.Validation">Validation</see> object containing validation settings.</para>
		///</param>
		public override void Validate( Validation validation )
		{
			try
			{
				if ( validation.Start( this ) == false )
					return;

				base.Validate( validation );

				this.ValidationContext = validation;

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
					case global::WebAlvetor.ABCpdf12.Internal.Utils1.TYPE0: break;
					default: validation.ReportIncorrectEntryValue(this.EntrySubtype); break;
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BaseFont ) );
				if ( this.EntryBaseFont == null )
					validation.ReportMissingRequiredEntry();

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encoding ) );
				Element encoding = this.EntryEncoding;
				// The name text is only read. Unlike the TrueType font, a Type 0 font name is not
				// compared against a fixed set.
				if ( encoding != null && encoding.Atom is NameAtom ) // E.3.3.3.1
					_ = ( (NameAtom)encoding.Atom ).Text;
				if ( encoding != null )
					encoding.Validate( validation );

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.DescendantFonts ) );
				ArrayElement<CIDFontElement> candidates = this.EntryDescendantFonts;
				// A missing DescendantFonts entry is reported. Null items inside the array are
				// skipped without a report.
				if ( candidates == null )
					validation.ReportMissingRequiredEntry();
				if ( candidates != null)
				{
					int candidatesLength = candidates.Count;
					try
					{
						// The context is attached to the cached array so that reading each font
						// reports here, and finally detaches it even if a nested validation
						// throws.
						mEntryDescendantFonts.ValidationContext = this.ValidationContext;

						for ( int i = 0; i < candidatesLength; i++ )
						{	
							CIDFontElement candidate = candidates[ i ];
							if ( candidate != null )
								candidate.Validate( validation );
						}
					}
					finally
					{
						mEntryDescendantFonts.ValidationContext = null;
					}
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.ToUnicode ) );
				StreamElement toUnicode = this.EntryToUnicode;
				if ( toUnicode != null )
				{
					// ToUnicode must be indirect. A direct stream is reported but still validated.
					if ( toUnicode.Ref == null && this.ValidationContext != null )
						this.ValidationContext.ReportNotIndirectObject();

					toUnicode.Validate( validation );
				}
			}
			catch ( Exception e ) { validation.ReportException( this, e ); }
			finally
			{
				// The context is cleared in finally so an exception cannot leave it set. Finish
				// always runs.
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

			// Every cached wrapper is dropped so the next read rebuilds it from the dictionary.
			this.mEntryEncoding = null;
			this.mEntryDescendantFonts = null;
			this.mEntryToUnicode = null;
		}
		#endregion

		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected Element mEntryEncoding = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<CIDFontElement> mEntryDescendantFonts = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected StreamElement mEntryToUnicode = null;
		#endregion
	}
}
