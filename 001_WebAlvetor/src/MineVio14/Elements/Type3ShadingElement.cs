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
	public class Type3ShadingElement : ShadingElement
	{
		// entry objects are cached for performance
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryCoords = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<double> mEntryDomain = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected ArrayElement<FunctionElement> mEntryFunction = null;

		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		protected AtomicArrayElement<bool> mEntryExtend = null;

		public Type3ShadingElement()
			: base()
		{
		}

		public Type3ShadingElement( WebAlvetor.MineVio14.Atoms.Atom atom, WebAlvetor.MineVio14.Objects.IndirectObject host )
			: this()
		{
			if ( !this.Assign( atom, host ) )
			{
				throw new ArgumentException( am.bkj( 1512992882 ) );
			}
		}

		public Type3ShadingElement( WebAlvetor.MineVio14.Objects.IndirectObject obj )
			: this()
		{
			if ( !this.Assign( obj ) )
			{
				throw new ArgumentException( am.bkj( 1512992830 ) );
			}
		}

		public Type3ShadingElement( Element relation, CreationOptions options = CreationOptions.Default )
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
		/// Clones the Type3ShadingElement to produce a good copy.
		/// </summary>
		/// <returns>An independent copy of this <see cref="Type3ShadingElement" />.</returns>
		public override object Clone()
		{
			return WebAlvetor.MineVio14.Elements.Element.Clone<Type3ShadingElement>( this, this.Indirect );
		}	
		internal override void GetRequiredEntries( List<string> entries )
		{
			base.GetRequiredEntries( entries );
			// Domain and Extend are optional and so are left out, though GetEntryVersion still
			// classifies them.
			entries.AddRange( new string[] { am.bkj( 1513009554 ), am.bkj( 1513016998 ), am.bkj( 1513017025 ) } );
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
			PDFVersion result = base.GetEntryVersion( entry );
			if ( result != PDFVersion.AllVersions )
			{
				return result;
			}
			// Optional entries are listed here too so their versions can be reported.
			if ( entry == am.bkj( 1513009554 )
				|| entry == am.bkj( 1513016998 )
				|| entry == am.bkj( 1513007200 )
				|| entry == am.bkj( 1513017025 )
				|| entry == am.bkj( 1513017011 ) )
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
				validation.Start( am.bkj( 1513009554 ) );
				int? shadingType = this.EntryShadingType;
				if ( !shadingType.HasValue )
				{
					validation.ReportMissingRequiredEntry();
				}
				// A shading type other than 3 is reported with its value.
				if ( shadingType.HasValue && shadingType.GetValueOrDefault() != 3 )
				{
					validation.ReportIncorrectEntryValue( shadingType.ToString() );
				}
				// required
				validation.Start( am.bkj( 1513016998 ) );
				IList<double> coords = this.EntryCoords;
				if ( coords == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( coords != null )
				{
					int count = coords.Count;
					// Coords must hold six numbers; a wrong count is reported and the items
					// present are still read.
					if ( count != 6 )
					{
						validation.ReportIncorrectNumberOfEntries( 6, count );
					}
					try
					{
						this.mEntryCoords.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							double value = coords[ i ];
						}
					}
					finally
					{
						this.mEntryCoords.ValidationContext = null;
					}
				}
				// optional
				validation.Start( am.bkj( 1513007200 ) );
				IList<double> domain = this.EntryDomain;
				// An absent Domain is not an error; a present one must have exactly two numbers.
				if ( domain != null )
				{
					int count = domain.Count;
					if ( count != 2 )
					{
						validation.ReportIncorrectNumberOfEntries( 2, count );
					}
					try
					{
						this.mEntryDomain.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							// Reading each item lets the adaptor report a non-number element.
							double value = domain[ i ];
						}
					}
					finally
					{
						this.mEntryDomain.ValidationContext = null;
					}
				}
				// required
				validation.Start( am.bkj( 1513017025 ) );
				// A missing Function entry is reported; null items inside the array are skipped.
				ArrayElement<FunctionElement> function = this.EntryFunction;
				if ( function == null )
				{
					validation.ReportMissingRequiredEntry();
				}
				if ( function != null )
				{
					int count = function.Count;
					try
					{
						this.mEntryFunction.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							FunctionElement function2 = function[ i ];
							if ( function2 != null )
							{
								function2.Validate( validation );
							}
						}
					}
					finally
					{
						this.mEntryFunction.ValidationContext = null;
					}
				}
				// optional
				validation.Start( am.bkj( 1513017011 ) );
				IList<bool> extend = this.EntryExtend;
				// An absent Extend is accepted; a present one must hold exactly two booleans.
				if ( extend != null )
				{
					int count = extend.Count;
					if ( count != 2 )
					{
						validation.ReportIncorrectNumberOfEntries( 2, count );
					}
					try
					{
						this.mEntryExtend.ValidationContext = this.ValidationContext;
						for ( int i = 0; i < count; i++ )
						{
							// The read lets the adaptor report an element that is not a boolean.
							bool value = extend[ i ];
						}
					}
					finally
					{
						this.mEntryExtend.ValidationContext = null;
					}
				}
			}
			catch ( Exception exception )
			{
				validation.ReportException( this, exception );
			}
			finally
			{
				this.ValidationContext = null;
				validation.Finish( this );
			}
		}

		/// <summary>
		/// Coords (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryCoords
		{ 
			get
			{   
				if ( this.mEntryCoords == null ) this.mEntryCoords = GetAtomicArrayElement<double>( am.bkj( 1513016998 ), false, AtomicTypes.Numbers );
				return this.mEntryCoords; 
			}
			set
			{
				this.mEntryCoords = SetAtomicArrayElement<double>( am.bkj( 1513016998 ), AtomicTypes.Numbers, this.mEntryCoords, value );
			}
		}

		/// <summary>
		/// Domain (PDF 1.0): Optional; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<double> EntryDomain
		{ 
			get
			{   
				if ( this.mEntryDomain == null ) this.mEntryDomain = GetAtomicArrayElement<double>( am.bkj( 1513007200 ), false, AtomicTypes.Numbers );
				return this.mEntryDomain; 
			}
			set
			{
				this.mEntryDomain = SetAtomicArrayElement<double>( am.bkj( 1513007200 ), AtomicTypes.Numbers, this.mEntryDomain, value );
			}
		}

		/// <summary>
		/// Function (PDF 1.0): Required; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public ArrayElement<FunctionElement> EntryFunction
		{ 
			get
			{   
				// The second flag is true here, unlike the Functions array of the stitching
				// function, so this array adaptor is built differently.
				if ( this.mEntryFunction == null ) this.mEntryFunction = GetArrayElement<FunctionElement>( am.bkj( 1513017025 ), false, true, false, ElementFactories.AutodetectFactory); 
				return this.mEntryFunction; 
			}
			set
			{
				this.mEntryFunction = SetArrayElement<FunctionElement>( am.bkj( 1513017025 ), false, true, false, ElementFactories.AutodetectFactory, value );
			}
		}

		/// <summary>
		/// Extend (PDF 1.0): Optional; the returned element adaptor or a newly created entry with the specified value.
		/// </summary>
		public IList<bool> EntryExtend
		{ 
			get
			{   
				// Booleans, not numbers, are the atomic type for this array, so getter and setter
				// must agree on AtomicTypes.Booleans.
				if ( this.mEntryExtend == null ) this.mEntryExtend = GetAtomicArrayElement<bool>( am.bkj( 1513017011 ), false, AtomicTypes.Booleans );
				return this.mEntryExtend; 
			}
			set
			{
				this.mEntryExtend = SetAtomicArrayElement<bool>( am.bkj( 1513017011 ), AtomicTypes.Booleans, this.mEntryExtend, value );
			}
		}

		/// <summary>
		/// Clears all four adaptors so the next read rebuilds them from the dictionary.
		/// </summary>
		public override void ClearCache()
		{
			base.ClearCache();
			this.mEntryCoords = null;
			this.mEntryDomain = null;
			this.mEntryFunction = null;
			this.mEntryExtend = null;
		}
	}
}
