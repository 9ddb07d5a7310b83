using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delta;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Manipulates a lab color space attributes element.
    /// </summary>
    public class LabColorSpaceAttributesElement : Element
    {
        /// <summary>
        /// Cached number arrays built from the dictionary on first read and dropped by ClearCache
        /// or replaced by the setters.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected AtomicArrayElement<double> mEntryWhitePoint;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected AtomicArrayElement<double> mEntryBlackPoint;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected AtomicArrayElement<double> mEntryRange;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of an object.
        /// </summary>
        public LabColorSpaceAttributesElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="Atom"/> belonging to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">The <see cref="Atom"/> used to initialize the element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public LabColorSpaceAttributesElement( Atom atom, IndirectObject host )
            : this()
        {
            if ( !Assign( atom, host ) )
                throw new ArgumentException( XL.am( "Passed atom cannot be represented by this element." ) );
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public LabColorSpaceAttributesElement( IndirectObject obj )
            : this()
        {
            if ( !Assign( obj ) )
                throw new ArgumentException( XL.am( "Passed object cannot be represented by this element." ) );
        }

        /// <summary>
        /// Creates a new instance of an object that uses the same <see cref="Doc"/> and <see cref="Atoms.AtomFactory"/> as the related element.
        /// </summary>
        /// <param name="relation">The related element to match.</param>
        /// <param name="options">Indicates whether new entities should be 'direct' or indirect'.</param>
        public LabColorSpaceAttributesElement( Element relation, CreationOptions options = CreationOptions.Default )
            : this()
        {
            if ( options == CreationOptions.Indirect )
                Indirect = true;
            if ( options == CreationOptions.Direct )
                Indirect = false;
            Create( relation.Host );
        }

        #endregion


        #region Misc

        /// <summary>
        /// Assigns <see cref="Element"/> data from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">An <see cref="Atoms.Atom"/> providing the data.</param>
        /// <param name="host">An <see cref="IndirectObject"/> holding the data.</param>
        /// <returns><see langword="true"/> if the element was initialized; otherwise <see langword="false"/>.</returns>
        public override bool Assign( Atom atom, IndirectObject host )
        {
            // Only a dictionary atom can hold Lab attributes, so any other atom makes Assign fail
            // and the constructors throw.
            return
                base.Assign( atom, host ) &&
                Atom is DictAtom;
        }

        /// <summary>
        /// Duplicates an existing <see cref="Element"/>.
        /// </summary>
        /// <returns>The duplicated element.</returns>
        public override object Clone()
        {
            return Element.Clone<LabColorSpaceAttributesElement>( this, Indirect );
        }

        internal override void GetRequiredEntries( List<String> entries )
        {
            base.GetRequiredEntries( entries );
            // Only WhitePoint is required; BlackPoint and Range are optional.
            entries.AddRange( new string[] {
                XL.am("WhitePoint")
            } );
        }

        /// <summary>
        /// Gets the version for a specified entry.
        /// </summary>
        /// <param name="entry">The entry whose version is being requested.</param>
        /// <returns>A <see cref="PDFVersion"/> value.</returns>
        public override PDFVersion GetEntryVersion( String entry )
        {
            PDFVersion version = base.GetEntryVersion( entry );
            if ( version != 0 )
                return version;
            switch ( entry )
            {
                case "WhitePoint": return PDFVersion.PDF10;
                case "BlackPoint": return PDFVersion.PDF10;
                case "Range": return PDFVersion.PDF10;
            }
            return version;
        }
        #endregion


        
        /// <inheritdoc cref="Element.Validate(Validation)"/>
        public override void Validate( Validation validation )
        {
            try
            {
                if ( !validation.Start( this ) )
                    return;
                    
                base.Validate( validation );
        
                ValidationContext = validation;

                #region WhitePoint
                validation.Start( XL.am( "WhitePoint" ) );
                IList<double> whitePoint = EntryWhitePoint;
                if ( whitePoint == null )
                    validation.ReportMissingRequiredEntry();
                if ( whitePoint != null )
                {
                    int n = whitePoint.Count;
                    // A wrong count is reported but every present item is still checked, so a
                    // 2-item array gets one count report plus value reports.
                    if ( n != 3 )
                        validation.ReportIncorrectNumberOfEntries( 3, n );
                    try
                    {
                        mEntryWhitePoint.ValidationContext = ValidationContext;
                        for ( int i = 0; i < n; i++ )
                        {
                            double whitePointItem = whitePoint[i];
                            // Every white point component must be strictly positive, so 0 is
                            // reported, for example [0.9505 1.0 0] fails on its last item.
                            if ( whitePointItem <= 0 )
                                validation.ReportIncorrectEntryValue( ( whitePointItem ).ToString() );
                        }
                    }
                    finally
                    {
                        mEntryWhitePoint.ValidationContext = null;
                    }
                }
                #endregion

                #region BlackPoint
                validation.Start( XL.am( "BlackPoint" ) );
                IList<double> blackPoint = EntryBlackPoint;
                if ( blackPoint != null )
                {
                    int n = blackPoint.Count;
                    if ( n != 3 )
                        validation.ReportIncorrectNumberOfEntries( 3, n );
                    try
                    {
                        mEntryBlackPoint.ValidationContext = ValidationContext;
                        for ( int i = 0; i < n; i++ )
                        {
                            double blackPointItem = blackPoint[i];
                            // Black point components may be zero but not negative, so the
                            // default-like [0 0 0] passes.
                            if ( blackPointItem < 0 )
                                validation.ReportIncorrectEntryValue( ( blackPointItem ).ToString() );
                        }
                    }
                    finally
                    {
                        mEntryBlackPoint.ValidationContext = null;
                    }
                }
                #endregion

                #region Range
                validation.Start( XL.am( "Range" ) );
                IList<double> range = EntryRange;
                if ( range != null )
                {
                    int n = range.Count;
                    // Range holds four numbers, as two min and max pairs, for example [-100 100
                    // -100 100].
                    if ( n != 4 )
                        validation.ReportIncorrectNumberOfEntries( 4, n );
                    try
                    {
                        mEntryRange.ValidationContext = ValidationContext;
                        for ( int i = 0; i < n; i++ )
                        {
                            // Items are read so a bad number surfaces as an exception; their order
                            // and bounds are not compared.
                            double rangeItem = range[i];
                        }
                    }
                    finally
                    {
                        mEntryRange.ValidationContext = null;
                    }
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

        #region Delta Entries
        /// <summary>
        /// Gets or sets the <b>WhitePoint</b> entry.
        /// </summary>
        /// <remarks>A required entry of type <see cref="AtomicArrayElement&lt;System.Double&gt;"/>; <see langword="null"/> if not set.</remarks>
        public IList<double> EntryWhitePoint
        {
            get
            {
                if ( mEntryWhitePoint == null )
                    mEntryWhitePoint = GetAtomicArrayElement<double>( XL.am( "WhitePoint" ), false, AtomicTypes.Numbers );
                return mEntryWhitePoint;
            }

            set
            {
                // The current cached wrapper is passed in so the setter can update it, and the
                // result replaces the cache.
                mEntryWhitePoint = SetAtomicArrayElement<double>( XL.am( "WhitePoint" ), AtomicTypes.Numbers, mEntryWhitePoint, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>BlackPoint</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="AtomicArrayElement&lt;System.Double&gt;"/>; <see langword="null"/> if not set.</remarks>
        public IList<double> EntryBlackPoint
        {
            get
            {
                if ( mEntryBlackPoint == null )
                    mEntryBlackPoint = GetAtomicArrayElement<double>( XL.am( "BlackPoint" ), false, AtomicTypes.Numbers );
                return mEntryBlackPoint;
            }

            set
            {
                mEntryBlackPoint = SetAtomicArrayElement<double>( XL.am( "BlackPoint" ), AtomicTypes.Numbers, mEntryBlackPoint, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>Range</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="AtomicArrayElement&lt;System.Double&gt;"/>; <see langword="null"/> if not set.</remarks>
        public IList<double> EntryRange
        {
            get
            {
                if ( mEntryRange == null )
                    mEntryRange = GetAtomicArrayElement<double>( XL.am( "Range" ), false, AtomicTypes.Numbers );
                return mEntryRange;
            }

            set
            {
                mEntryRange = SetAtomicArrayElement<double>( XL.am( "Range" ), AtomicTypes.Numbers, mEntryRange, value );
            }
        }
        #endregion


        /// <summary>
        /// Releases cached data, so updated data can be retrieved. 
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Dropping the number arrays makes the next getter rebuild them from the dictionary,
            // picking up outside edits.
            mEntryWhitePoint = null;
            mEntryBlackPoint = null;
            mEntryRange = null;
        }

    }
}
