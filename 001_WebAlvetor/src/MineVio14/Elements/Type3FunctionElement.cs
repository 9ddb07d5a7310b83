using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Resources;
using WebAlvetor.MineVio14.Atoms;
using WebAlvetor.MineVio14.Objects;
using WebAlvetor.MineVio14.Resources;
 

namespace WebAlvetor.MineVio14.Elements
{
	/// <summary>
	/// See "Portable Document Format Reference Manual Version 1.7" for information.
	/// </summary>
	public class Type3FunctionElement : FunctionElement
	{
		// entry objects are cached for performance
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<FunctionElement> mEntryFunctions = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryBounds = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryEncode = null;

		public Type3FunctionElement()
			: base()
		{
		}

		public Type3FunctionElement( WebAlvetor.MineVio14.Atoms.Atom atom, WebAlvetor.MineVio14.Objects.IndirectObject host )
			: this()
		{
			if ( !this.Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkj( 1512992882 ) );
			}
		}

		public Type3FunctionElement( WebAlvetor.MineVio14.Objects.IndirectObject obj )
			: this()
		{
			if ( !this.Assign( obj ) )
			{
				throw new ArgumentException( am.bkj( 1512992830 ) );
			}
		}

		public Type3FunctionElement( Element relation, CreationOptions options = CreationOptions.Default )
			: this()
		{
			if ( options == CreationOptions.Indirect )
			{
				this.Indirect = true;
			}
			if ( options == CreationOptions.Direct )
			{
				this.Indirect = false;
			}
			this.Create( relation.Host );
		}

		/// <summary>
		/// Clones the Type3FunctionElement to produce a good copy.
		/// </summary>
		/// <returns>An independent copy of this <see cref="Type3FunctionElement" />.</returns>
		public override object Clone()
		{
			return WebAlvetor.MineVio14.Elements.Element.Clone<Type3FunctionElement>( this, this.Indirect );
		}	
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Each name is appended to the entries reported by the base function class.
			entries.AddRange( new string[] { am.bkj( 1513009593 ), am.bkj( 1513016941 ), am.bkj( 1513007113 ), am.bkj( 1513015496 ) } );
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
			// A version already set by the base class is returned unchanged.
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.AllVersions )
			{
				return result;
			}
			if ( entry == am.bkj( 1513009593 )
				|| entry == am.bkj( 1513016941 )
				|| entry == am.bkj( 1513007113 )
				|| entry == am.bkj( 1513015496 ) )
			{
				result = PDFVersion.PDF10;
			}
			return result;
		}

		public override void Validate( Validation validation )
		{
			try
			{
				if ( !validation.Start( this ) )
				{
					return;
				}
				base.Validate( validation );
				this.ValidationContext = validation;
				// required
				validation.Start( am.bkj( 1513009593 ) );
				int? functionType = this.EntryFunctionType;
				if ( !functionType.HasValue )
				{
					validation.ReportMissingRequiredEntry();
				}
				// Any value other than 3 is reported, using its text form.
				if ( functionType.HasValue && functionType.GetValueOrDefault() != 3 )
				{
					validation.ReportIncorrectEntryValue( functionType.ToString() );
				}
				// required
				validation.Start( am.bkj( 1513016941 ) );
				ArrayElement<FunctionElement> functions = this.EntryFunctions;
				if ( functions == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( functions != null )
				{
					int count = functions.Count;
					try
					{
						// The getter has just filled this cache, so the field can be used
						// directly.
						this.mEntryFunctions.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							// Null items are skipped; each present function is validated with the
							// same validation pass.
							FunctionElement function = functions[ i ];
							if ( function != null )
							{
								function.Validate( validation );
							}
						}
					}
					finally
					{
						this.mEntryFunctions.ValidationContext = null;
					}
				}
				// required
				validation.Start( am.bkj( 1513007113 ) );
				// Bounds gets no length check against the Functions count here; an empty array
				// passes.
				IList<double> bounds = this.EntryBounds;
				if ( bounds == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( bounds != null )
				{
					int count = bounds.Count;
					try
					{
						this.mEntryBounds.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							// The read lets the adaptor report a non-number element; the value
							// itself is unused.
							double value = bounds[ i ];
						}
					}
					finally
					{
						this.mEntryBounds.ValidationContext = null;
					}
				}
				// required
				validation.Start( am.bkj( 1513015496 ) );
				// The Encode array gets no length check against the Functions count either.
				IList<double> array = this.EntryEncode;
				if ( array == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( array != null )
				{
					int count = array.Count;
					try
					{
						this.mEntryEncode.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							double value = array[ i ];
						}
					}
					finally
					{
						this.mEntryEncode.ValidationContext = null;
					}
				}
			}
			catch ( Exception exception )
			{
				validation.ReportException( this, exception );
			}
			finally
			{
				// Cleared whatever the outcome, so the context never outlives this call.
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Functions (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunctions
		{ 
			get
			{   
				// The three flags differ from the shading Function entry, which passes true for
				// the second flag.
				if ( this.mEntryFunctions == null ) this.mEntryFunctions = GetArrayElement<FunctionElement>( am.bkj( 1513016941 ), false, false, false, ElementFactories.AutodetectFactory); 
				return this.mEntryFunctions; 
			}
			set
			{
				this.mEntryFunctions = SetArrayElement<FunctionElement>( am.bkj( 1513016941 ), false, false, false, ElementFactories.AutodetectFactory, value );
			}
		}

		/// <summary>
		/// Bounds (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryBounds
		{ 
			get
			{   
				if ( this.mEntryBounds == null ) this.mEntryBounds = GetAtomicArrayElement<double>( am.bkj( 1513007113 ), false, AtomicTypes.Numbers );
				return this.mEntryBounds; 
			}
			set
			{
				this.mEntryBounds = SetAtomicArrayElement<double>( am.bkj( 1513007113 ), AtomicTypes.Numbers, this.mEntryBounds, value );
			}
		}

		/// <summary>
		/// Encode (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryEncode
		{ 
			get
			{   
				if ( this.mEntryEncode == null ) this.mEntryEncode = GetAtomicArrayElement<double>( am.bkj( 1513015496 ), false, AtomicTypes.Numbers );
				return this.mEntryEncode; 
			}
			set
			{
				this.mEntryEncode = SetAtomicArrayElement<double>( am.bkj( 1513015496 ), AtomicTypes.Numbers, this.mEntryEncode, value );
			}
		}

		/// <summary>
		/// A new cached entry must also be cleared here, or a stale adaptor would survive a reload.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryFunctions = null;
			this.mEntryBounds = null;
			this.mEntryEncode = null;
		}
	}
}
