#pragma warning disable 1591

#region Using

using System;
using System.Collections.Generic;
using System.Diagnostics;

using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encoders;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Objects;

#endregion

namespace WebAlvetor.ABCpdf12.Elements
{
	///<summary>
	/// <para>Supplies interpretation of a Type 0 PDF function dictionary.</para>
	///</summary>
	///<remarks>
	///<para>For the most part this class has the same capabilities as the 
	///<see cref="WebAlvetor.ABCpdf12.Atoms.DictAtom">DictAtom</see>, 
	///but is specialized towards the task of representing the PDF 
	///data defined in the reference manual.</para>
	///<para>Note that no checks are made to ensure that imported dictionaries 
	///are valid.</para>
	///</remarks>
	public class Type0FunctionElement : FunctionElement
	{
		#region Constructors

		///<summary>
		///<para>Create a default <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see>.</para>
		///</summary>
		public Type0FunctionElement()
		{
			// Functions default to indirect objects. The Element/options constructor can change
			// this before Create.
			this.Indirect = true;
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see> referencing a <see cref="WebAlvetor.ABCpdf12.Objects.StreamObject">StreamObject</see>.</para>
		///</summary>
		///<param name="atom">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Objects.StreamObject">StreamObject</see>.</para>
		///</param>
		///<param name="host">
		///<para>The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> to which the above object is relative.</para>
		///</param>
		public Type0FunctionElement( Atom atom, IndirectObject host ) : this()
		{
			if ( this.Assign( atom, host ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see> wrapping a <see cref="WebAlvetor.ABCpdf12.Objects.StreamObject">StreamObject</see>.</para>
		///</summary>
		///<param name="obj">
		///<para>The target <see cref="WebAlvetor.ABCpdf12.Objects.StreamObject">StreamObject</see>.</para>
		///</param>
		public Type0FunctionElement( IndirectObject obj ) : this()
		{
			if ( this.Assign( obj ) == false )
				throw new ArgumentException( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsExceptionStrings.IllegalArgument ) );
		}

		///<summary>
		///<para>Create a <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see> using an exising element for reference.</para>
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
		public Type0FunctionElement( Element relation, CreationOptions options = CreationOptions.Default ) : this()
		{
			if ( options == CreationOptions.Indirect )
				this.Indirect = true;

			if ( options == CreationOptions.Direct )
				this.Indirect = false;

			// Only relation.Host is used, so a null relation throws here.
			this.Create( relation.Host );
		}

		#endregion

		#region Overrides

		///<summary>
		///<para>Create an empty stream object in the specified host.</para>
		///</summary>
		///<param name="host">
		///<para>The host <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see>.</para>
		///</param>
		protected override void Create( IndirectObject host )
		{
			// A Type 0 function lives in a stream object rather than a plain dictionary, so Create
			// makes an empty StreamObject in the host's Soup instead of calling the base Create.
			this.Assign( new StreamObject( host.Soup ) );
		}
		///<summary>
		///<para>Imports a <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see> and 
		///its <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> host.</para>
		///</summary>
		///<param name="atom">
		///<para>An <see cref="WebAlvetor.ABCpdf12.Atoms.Atom">Atom</see>.</para>
		///</param>
		///<param name="host">
		///<para>The <see cref="WebAlvetor.ABCpdf12.Objects.IndirectObject">IndirectObject</see> to which the above atom is relative.</para>
		///</param>
		///<returns>
		///<para>A success code.</para>
		///</returns>
		public override bool Assign( Atom atom, IndirectObject host )
		{
			// Assign fails for any object that is not a StreamObject, even if the base accepted
			// it. The Atom and IndirectObject constructors then throw ArgumentException for a
			// plain dictionary.
			return base.Assign( atom, host ) && ( this.Object is StreamObject );
		}
		///<summary>
		///<para>Clone an <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see>.</para>
		///</summary>
		///<returns>
		///<para>A sibling <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see>.</para>
		///</returns>
		public override object Clone()
		{
			return Element.Clone<Type0FunctionElement>( this, this.Indirect );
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
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FunctionType ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Size ),
				global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BitsPerSample ),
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
			if ( ret != PDFVersion.None )
				return ret;

			// Stream-level entries are versioned by the stream element. This lookup runs only when
			// the base has answered None, and any version it returns is passed straight
			// back.
			StreamElement element = this.StreamElement;
			if ( element != null )
			{
				ret = element.GetEntryVersion( entry );
				if ( ret != PDFVersion.None )
					return ret;
			}

			// All the sampled-function entries named here date from PDF 1.0. Entries not listed
			// keep the answer already in ret.
			switch (entry)
			{
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.FUNCTION_TYPE: return PDFVersion.PDF10;
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.SIZE: return PDFVersion.PDF10;
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.BITS_PER_SAMPLE: return PDFVersion.PDF10;
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.ORDER: return PDFVersion.PDF10;
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.ENCODE: return PDFVersion.PDF10;
				case global::WebAlvetor.ABCpdf12.Internal.Utils1.DECODE: return PDFVersion.PDF10;
			}

			return ret;
		}
		///<summary>
		///<para>Validate an <see cref="WebAlvetor.ABCpdf12.Elements.Type0FunctionElement">Type0FunctionElement</see> according to an 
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

				// A missing stream is reported as a missing required entry. Validation then
				// carries on through the dictionary entries and does not stop.
				StreamElement streamElement = this.StreamElement;
				if ( streamElement != null )
					streamElement.Validate( validation );

				if ( streamElement == null )
					validation.ReportMissingRequiredEntry(); 

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.FunctionType ) );
				int? functionType = this.EntryFunctionType;
				if ( functionType == null )
					validation.ReportMissingRequiredEntry();
				// FunctionType must be exactly 0 for this element. A missing value and a wrong
				// value are reported separately, so each case produces one report.
				if ( functionType != null && functionType != 0 )
					validation.ReportIncorrectEntryValue( functionType.ToString() );

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Size ) );
				IList<int> entrySize = this.EntrySize;
				if ( entrySize == null )
					validation.ReportMissingRequiredEntry();
				if ( entrySize != null )
				{					
					int size2Length = entrySize.Count;
					try
					{
						// The array wrapper gets the context so that reading an item reports into
						// this validation. The finally block detaches it even when a read throws.
						// This relies on mEntrySize having been filled by the EntrySize read
						// above.
						this.mEntrySize.ValidationContext = this.ValidationContext;

						for ( int i = 0; i < size2Length; i++ )
						{
							int size = entrySize[ i ];
							// Each Size item must be at least 1. For example, [0 4] reports "0"
							// and passes 4.
							if ( size < 1 )
								validation.ReportIncorrectEntryValue( size.ToString() );
						}
					}
					finally
					{
						mEntrySize.ValidationContext = null;
					}
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BitsPerSample ) );
				
				if ( this.EntryBitsPerSample == null )
					validation.ReportMissingRequiredEntry();

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Order ) );
				int? order = EntryOrder;
				// An absent Order is never reported. A present Order is reported when it is below
				// 1 or above 3, so 0 and 4 are reported and 1 to 3 are not.
				if ( order.GetValueOrDefault() < 1 && order != null )
					validation.ReportIncorrectEntryValue( order.ToString() );
				if ( order.GetValueOrDefault() > 3 && order != null )
					validation.ReportIncorrectEntryValue( order.ToString() );

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encode ) );
				IList<double> entryEncode = this.EntryEncode;
				if ( entryEncode != null )
				{
					int encodeLength = entryEncode.Count;
					try
					{
						// Reading each item is the whole check, since Encode has no range rule
						// here. Any failure is reported through the attached context or the outer
						// catch.
						this.mEntryEncode.ValidationContext = this.ValidationContext;

						for ( int i = 0; i < encodeLength; i++ )
							entryEncode[ i ].ToString();
					}
					finally
					{
						mEntryEncode.ValidationContext = null;
					}
				}

				validation.Start( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Decode ) );
				IList<double> entryDecode = this.EntryDecode;
				if ( entryDecode != null )
				{
					int decodeLength = entryDecode.Count;
					try
					{
						// Decode is handled the same way as Encode: each item is read with the
						// context attached, and the context is detached in finally.
						this.mEntryDecode.ValidationContext = this.ValidationContext;

						for ( int j = 0; j < decodeLength; j++ )
							entryDecode[ j ].ToString();
					}
					finally
					{
						mEntryDecode.ValidationContext = null;
					}
				}
			}
			catch ( Exception e ) { validation.ReportException( this, e ); }
			finally
			{
				// The context is cleared in finally so it does not stay attached after an
				// exception. Finish always pairs with a successful or failed Start.
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}
		#endregion

		#region Members
		///<summary>
		///<para>The function data stream.</para>
		///</summary>
		public StreamElement StreamElement
		{
			get
			{
				// This value is not cached, so a new stream element is fetched on every read. That
				// is why ClearCache has nothing to drop for it.
				return this.GetStreamElement();
			}
		}
		///<summary>
		///<para>An array of positive integers, one for each dimension in the domain.</para>
		///</summary>
		///<remarks>
		///Each integer specifies the number of samples in the domain in the 
		///corresponding dimension. Together with BitsPerSample, this determines 
		///the amount of data to be read from the stream.	
		///</remarks>
		public IList<int> EntrySize
		{
			get
			{
				if ( mEntrySize == null )
					mEntrySize = this.GetAtomicArrayElement<int>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Size ), false, AtomicTypes.Numbers );

				return mEntrySize;
			}
			set
			{
				// The current cached wrapper is handed to the helper together with the new list,
				// and whatever it returns becomes the new cache.
				mEntrySize = this.SetAtomicArrayElement<int>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Size ), AtomicTypes.Numbers, mEntrySize, value );
			}
		}
		///<summary>
		///<para>The number of bits used to represent each sample.</para>
		///</summary>
		public int? EntryBitsPerSample
		{
			get
			{
				return this.GetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BitsPerSample ) );
			}
			set
			{
				this.SetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.BitsPerSample ), value );
			}
		}
		///<summary>
		///<para><b>Optional</b>.</para>
		///<para>The order of interpolation between samples.</para>
		///</summary>
		///<remarks>
		///<para>Valid values are 1 and 3.</para>
		///<para>A value of 1 specifies linear interpolation; a value of 3 specifies cubic spline interpolation.</para>
		///</remarks>
		public int? EntryOrder
		{
			get
			{
				return this.GetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Order ) );
			}
			set
			{
				this.SetNum( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Order ), value );
			}
		}
		///<summary>
		///<para>An array of 2 x m numbers specifying the linear mapping of sample values into the domain for each input of the function, where m is the number of inputs.</para>
		///</summary>
		///<remarks>
		///Default value: equal to the concatenation of the Domain values m times (Table 3.29).
		///</remarks>
		public IList<double> EntryEncode
		{
			get
			{
				if ( mEntryEncode == null )
					mEntryEncode = this.GetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encode ), false, AtomicTypes.Numbers );

				return mEntryEncode;
			}
			set
			{
				mEntryEncode = this.SetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Encode ), AtomicTypes.Numbers, mEntryEncode, value );
			}
		}
		///<summary>
		///<para>An array of 2 x n numbers specifying the linear mapping of sample values into the range for each output of the function, where n is the number of outputs.</para>
		///</summary>
		///<remarks>
		///Default value: equal to Range.
		///</remarks>
		public IList<double> EntryDecode
		{
			get
			{
				if ( mEntryDecode == null )
					mEntryDecode = this.GetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Decode ), false, AtomicTypes.Numbers );

				return mEntryDecode;
			}
			set
			{
				mEntryDecode = this.SetAtomicArrayElement<double>( global::WebAlvetor.ABCpdf12.Internal.Utils1.GetString( global::WebAlvetor.ABCpdf12.Localization.XpsElementStrings.Decode ), AtomicTypes.Numbers, mEntryDecode, value );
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

			// Every cached array is dropped so the next read rebuilds it from the dictionary. A
			// newly added cached field must also be cleared here.
			this.mEntrySize = null;
			this.mEntryEncode = null;
			this.mEntryDecode = null;
		}
		#endregion

		#region Fields

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<int> mEntrySize = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryEncode = null;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryDecode = null;
		#endregion
	}
}
