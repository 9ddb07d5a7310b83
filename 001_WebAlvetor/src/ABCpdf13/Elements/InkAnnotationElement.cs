using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delta;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Collections.Generic;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Manipulates an ink annotation element.
    /// </summary>
    public class InkAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Each cached wrapper is built on first read and dropped by ClearCache, so a null field
        /// means "not read yet" rather than "entry absent".
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<Element> mEntryInkList;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected BorderStyleElement mEntryBS;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<Element> mEntryPath;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of an object.
        /// </summary>
        public InkAnnotationElement()
        {
            // Ink annotations default to indirect objects; the relation constructor can still
            // override this with an explicit Direct option.
            Indirect = true;                
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="Atom"/> belonging to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">The <see cref="Atom"/> used to initialize the element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public InkAnnotationElement( Atom atom, IndirectObject host )
            : this()
        {
            // Assign returning false means the atom is the wrong kind for this wrapper, so
            // construction fails rather than leaving a half-bound element.
            if ( !Assign( atom, host ) )
                throw new ArgumentException( XL.am( "Passed atom cannot be represented by this element." ) );
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public InkAnnotationElement( IndirectObject obj )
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
        public InkAnnotationElement( Element relation, CreationOptions options = CreationOptions.Default )
            : this()
        {
            // CreationOptions.Default leaves Indirect as the parameterless constructor set it, so
            // only explicit Indirect or Direct changes it before Create runs.
            if ( options == CreationOptions.Indirect )
                Indirect = true;
            if ( options == CreationOptions.Direct )
                Indirect = false;
            Create( relation.Host );
        }

        #endregion


        #region Misc

        /// <summary>
        /// Duplicates an existing <see cref="Element"/>.
        /// </summary>
        /// <returns>The duplicated element.</returns>
        public override object Clone()
        {
            return Element.Clone<InkAnnotationElement>( this, Indirect );
        }

        /// <summary>
        /// Base entries come first, so the list holds inherited required names followed by Subtype
        /// and InkList; duplicates are not removed here.
        /// </summary>
        internal override void GetRequiredEntries( List<String> entries )
        {
            base.GetRequiredEntries( entries );
            entries.AddRange( new string[] {
                XL.am("Subtype"),
                XL.am("InkList")
            } );
        }

        /// <summary>
        /// Gets the version for a specified entry.
        /// </summary>
        /// <param name="entry">The entry whose version is being requested.</param>
        /// <returns>A <see cref="PDFVersion"/> value.</returns>
        public override PDFVersion GetEntryVersion( String entry )
        {
            // A non-zero version from the base class wins, so inherited entries keep the version
            // the base reports even if listed again below.
            PDFVersion version = base.GetEntryVersion( entry );
            if ( version != 0 )
                return version;
            switch ( entry )
            {
                case "Subtype": return PDFVersion.PDF10;
                case "InkList": return PDFVersion.PDF10;
                case "BS": return PDFVersion.PDF10;
                case "IT": return PDFVersion.PDF16;
                case "Path": return PDFVersion.PDF20;
            }
            // Unknown entries fall through and return 0, meaning no version is known for them.
            return version;
        }
        #endregion


        
        /// <inheritdoc cref="Element.Validate(Validation)"/>
        public override void Validate( Validation validation )
        {
            try
            {
                // Start returning false stops the walk early, and the finally block still calls
                // Finish for this element.
                if ( !validation.Start( this ) )
                    return;
                    
                base.Validate( validation );
        
                // Set after base.Validate so the base pass cannot clear it; child arrays borrow
                // this context while their items are checked.
                ValidationContext = validation;

                #region Subtype
                validation.Start( XL.am( "Subtype" ) );
                string subtype = EntrySubtype;
                // A missing Subtype and a wrong Subtype are reported separately, so a null value
                // gives only the missing-entry report.
                if ( subtype == null )
                    validation.ReportMissingRequiredEntry();
                if ( subtype != XL.am( "Ink" ) )
                    if ( subtype != null )
                        validation.ReportIncorrectEntryValue( subtype );
                #endregion

                #region InkList
                validation.Start( XL.am( "InkList" ) );
                ArrayElement<Element> inkList = EntryInkList;
                if ( inkList == null )
                    validation.ReportMissingRequiredEntry();
                // Not an else of the null check, so a missing list is reported and then simply
                // skipped.
                if ( inkList != null )
                {
                    int n = inkList.Count;
                    try
                    {
                        // Uses the field the getter just filled, so EntryInkList must be read
                        // before this line or the field could still be null.
                        mEntryInkList.ValidationContext = ValidationContext;
                        for ( int k = 0; k < n; k++ )
                        {
                            Element inkListItem = inkList[k];
                            if ( inkListItem != null )
                                inkListItem.Validate( validation );
                        }
                    }
                    finally
                    {
                        // Cleared in finally so a throwing item does not leave the array holding a
                        // context from a finished validation.
                        mEntryInkList.ValidationContext = null;
                    }
                }
                #endregion

                #region BS
                validation.Start( XL.am( "BS" ) );
                BorderStyleElement bs = EntryBS;
                if ( bs != null )
                    bs.Validate( validation );
                #endregion

                #region IT
                validation.Start( XL.am( "IT" ) );
                // IT is read so a failure to read it reaches the catch block; its value is not
                // checked against allowed names.
                string iT = EntryIT;
                #endregion

                #region Path
                validation.Start( XL.am( "Path" ) );
                // Path is optional, so its absence reports nothing, unlike InkList.
                ArrayElement<Element> path = EntryPath;
                if ( path != null )
                {
                    int n = path.Count;
                    try
                    {
                        mEntryPath.ValidationContext = ValidationContext;
                        for ( int j = 0; j < n; j++ )
                        {
                            Element pathItem = path[j];
                            if ( pathItem != null )
                                pathItem.Validate( validation );
                        }
                    }
                    finally
                    {
                        mEntryPath.ValidationContext = null;
                    }
                }
                #endregion
            }
            catch ( Exception exception )
            {
                // Any exception becomes a validation report instead of escaping, so one bad entry
                // does not abort checking of the caller's tree.
                validation.ReportException( this, exception );
            }
            finally
            {
                // Reset before Finish so the element never keeps a reference to a finished
                // validation.
                ValidationContext = null;
                validation.Finish( this );
            }
        }

        #region Delta Entries
        /// <summary>
        /// Gets or sets the <b>InkList</b> entry.
        /// </summary>
        /// <remarks>A required entry of type <see cref="ArrayElement&lt;Element&gt;"/>; <see langword="null"/> if not set.</remarks>
        public ArrayElement<Element> EntryInkList
        {
            get
            {
                // The reader is built once and reused until ClearCache or the setter replaces it;
                // the factory detects each item's type.
                if ( mEntryInkList == null )
                    mEntryInkList = GetArrayElement<Element>( XL.am( "InkList" ), false, false, false, (Factory)ElementFactories.AutodetectFactory );
                return mEntryInkList;
            }

            set
            {
                // The setter stores the wrapper SetArrayElement returns, keeping the cache tied to
                // what was written into the dictionary.
                mEntryInkList = SetArrayElement<Element>( XL.am( "InkList" ), false, false, false, (Factory)ElementFactories.AutodetectFactory, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>BS</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="BorderStyleElement"/>; <see langword="null"/> if not set.</remarks>
        public BorderStyleElement EntryBS
        {
            get
            {
                if ( mEntryBS == null )
                    mEntryBS = GetElement<BorderStyleElement>( XL.am( "BS" ), false, null );
                return mEntryBS;
            }

            set
            {
                mEntryBS = SetElement( XL.am( "BS" ), false, null, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>IT</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="String"/>; <see langword="null"/> if not set.</remarks>
        public override string EntryIT
        {
            get
            {
                // Read straight from the dictionary each time, so there is no cache for IT to
                // clear.
                return GetName( XL.am( "IT" ) );
            }

            set
            {
                SetName( XL.am( "IT" ), value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>Path</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="ArrayElement&lt;Element&gt;"/>; <see langword="null"/> if not set.</remarks>
        public ArrayElement<Element> EntryPath
        {
            get
            {
                if ( mEntryPath == null )
                    mEntryPath = GetArrayElement<Element>( XL.am( "Path" ), false, false, false, (Factory)ElementFactories.AutodetectFactory );
                return mEntryPath;
            }

            set
            {
                mEntryPath = SetArrayElement<Element>( XL.am( "Path" ), false, false, false, (Factory)ElementFactories.AutodetectFactory, value );
            }
        }

        #endregion


        /// <summary>
        /// Releases cached data, so updated data can be retrieved. 
        /// </summary>
        public override void ClearCache()
        {
            // Base cache goes first, then each cached entry, so the next getter call rereads the
            // dictionary.
            base.ClearCache();
            mEntryInkList = null;
            mEntryBS = null;
            mEntryPath = null;
        }

    }
}
