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
    /// Manipulates an interactive form element.
    /// </summary>
    public class InteractiveFormElement : Element
    {
        /// <summary>
        /// Cached entry wrappers; a null field only means the entry has not been read since the
        /// last ClearCache.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<FieldElement> mEntryFields;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ArrayElement<FieldElement> mEntryCO;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected ResourceElement mEntryDR;
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected Element mEntryXFA;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of an object.
        /// </summary>
        public InteractiveFormElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="Atom"/> belonging to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">The <see cref="Atom"/> used to initialize the element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public InteractiveFormElement( Atom atom, IndirectObject host )
            : this()
        {
            if ( !Assign( atom, host ) )
                throw new ArgumentException( XL.am( "Passed atom cannot be represented by this element." ) );
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public InteractiveFormElement( IndirectObject obj )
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
        public InteractiveFormElement( Element relation, CreationOptions options = CreationOptions.Default )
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
            // Base assignment runs first, so Atom is already set when it is tested; only a
            // dictionary is accepted for a form.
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
            return Element.Clone<InteractiveFormElement>( this, Indirect );
        }

        /// <summary>
        /// Fields is added after the inherited names, so the combined list keeps base order
        /// first.
        /// </summary>
        internal override void GetRequiredEntries( List<String> entries )
        {
            base.GetRequiredEntries( entries );
            entries.AddRange( new string[] {
                XL.am("Fields")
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
                case "Fields": return PDFVersion.PDF10;
                // The flag combines the version that introduced the entry with its deprecation in
                // PDF 2.0.
                case "NeedAppearances": return PDFVersion.PDF10 | PDFVersion.PDF20Deprecated;
                case "SigFlags": return PDFVersion.PDF13;
                case "CO": return PDFVersion.PDF13;
                case "DR": return PDFVersion.PDF10;
                case "DA": return PDFVersion.PDF10;
                case "Q": return PDFVersion.PDF10;
                case "XFA": return PDFVersion.PDF15 | PDFVersion.PDF20Deprecated;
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

                #region Fields
                validation.Start( XL.am( "Fields" ) );
                ArrayElement<FieldElement> fields = EntryFields;
                // Absence of Fields is a required-entry report; presence leads to checking every
                // field in the array.
                if ( fields == null )
                    validation.ReportMissingRequiredEntry();
                if ( fields != null )
                {
                    int n = fields.Count;
                    try
                    {
                        // Reads the field filled by EntryFields just above, so the getter call
                        // must stay before this line.
                        mEntryFields.ValidationContext = ValidationContext;
                        for ( int k = 0; k < n; k++ )
                        {
                            FieldElement fieldsItem = fields[k];
                            if ( fieldsItem != null )
                                fieldsItem.Validate( validation );
                        }
                    }
                    finally
                    {
                        mEntryFields.ValidationContext = null;
                    }
                }
                #endregion

                #region NeedAppearances
                validation.Start( XL.am( "NeedAppearances" ) );
                // NeedAppearances, SigFlags, DA and Q are only read, so a read failure reaches the
                // catch; their values are not range-checked.
                bool? needAppearances = EntryNeedAppearances;
                #endregion

                #region SigFlags
                validation.Start( XL.am( "SigFlags" ) );
                int? sigFlags = EntrySigFlags;
                #endregion

                #region CO
                validation.Start( XL.am( "CO" ) );
                ArrayElement<FieldElement> cO = EntryCO;
                // CO is optional, so its absence raises no report in this method.
                if ( cO != null )
                {
                    int n = cO.Count;
                    try
                    {
                        mEntryCO.ValidationContext = ValidationContext;
                        for ( int j = 0; j < n; j++ )
                        {
                            FieldElement cOItem = cO[j];
                            if ( cOItem != null )
                                cOItem.Validate( validation );
                        }
                    }
                    finally
                    {
                        mEntryCO.ValidationContext = null;
                    }
                }
                #endregion

                #region DR
                validation.Start( XL.am( "DR" ) );
                ResourceElement dR = EntryDR;
                if ( dR != null )
                    dR.Validate( validation );
                #endregion

                #region DA
                validation.Start( XL.am( "DA" ) );
                string dA = EntryDA;
                #endregion

                #region Q
                validation.Start( XL.am( "Q" ) );
                int? q = EntryQ;
                #endregion

                #region XFA
                validation.Start( XL.am( "XFA" ) );
                Element xFA = EntryXFA;
                // Only a generic ArrayElement is treated as a list; a stream or other element
                // skips the item loop.
                if ( xFA != null && xFA.GetType().IsGenericType && xFA.GetType().GetGenericTypeDefinition() == typeof( ArrayElement<> ) )
                {
                    // The double cast through object lets the generic array be viewed as IList of
                    // Element for item validation.
                    IList<Element> list = (IList<Element>)(object)xFA;
                    if ( list != null )
                    {
                        int n = list.Count;
                        for ( int i = 0; i < n; i++ )
                        {
                            Element xFAItem = list[i];
                            if ( xFAItem != null )
                                xFAItem.Validate( validation );
                        }
                    }
                }
                // Runs for arrays as well as streams, so an array XFA is validated once through
                // its items and once as a whole.
                if ( xFA != null && xFA != null )
                    xFA.Validate( validation );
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
        /// Gets or sets the <b>Fields</b> entry.
        /// </summary>
        /// <remarks>A required entry of type <see cref="ArrayElement&lt;FieldElement&gt;"/>; <see langword="null"/> if not set.</remarks>
        public ArrayElement<FieldElement> EntryFields
        {
            get
            {
                // The true argument is passed for Fields and CO but false for DR; the factory
                // turns each atom into a FieldElement.
                if ( mEntryFields == null )
                    mEntryFields = GetArrayElement<FieldElement>( XL.am( "Fields" ), true, false, false, ElementFactories.FieldElementFromAtom );
                return mEntryFields;
            }

            set
            {
                mEntryFields = SetArrayElement<FieldElement>( XL.am( "Fields" ), true, false, false, ElementFactories.FieldElementFromAtom, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>NeedAppearances</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="Boolean?"/>; <see langword="null"/> if not set.</remarks>
        public bool? EntryNeedAppearances
        {
            get
            {
                return GetBool( XL.am( "NeedAppearances" ) );
            }

            set
            {
                SetBool( XL.am( "NeedAppearances" ), value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>SigFlags</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="Int32?"/>; <see langword="null"/> if not set.</remarks>
        public int? EntrySigFlags
        {
            get
            {
                return GetNum( XL.am( "SigFlags" ) );
            }

            set
            {
                SetNum( XL.am( "SigFlags" ), value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>CO</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="ArrayElement&lt;FieldElement&gt;"/>; <see langword="null"/> if not set.</remarks>
        public ArrayElement<FieldElement> EntryCO
        {
            get
            {
                if ( mEntryCO == null )
                    mEntryCO = GetArrayElement<FieldElement>( XL.am( "CO" ), true, false, false, ElementFactories.FieldElementFromAtom );
                return mEntryCO;
            }

            set
            {
                mEntryCO = SetArrayElement<FieldElement>( XL.am( "CO" ), true, false, false, ElementFactories.FieldElementFromAtom, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>DR</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="ResourceElement"/>; <see langword="null"/> if not set.</remarks>
        public ResourceElement EntryDR
        {
            get
            {
                if ( mEntryDR == null )
                    mEntryDR = GetElement<ResourceElement>( XL.am( "DR" ), false, null );
                return mEntryDR;
            }

            set
            {
                mEntryDR = SetElement( XL.am( "DR" ), false, null, value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>DA</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="String"/>; <see langword="null"/> if not set.</remarks>
        public string EntryDA
        {
            get
            {
                return GetString( XL.am( "DA" ) );
            }

            set
            {
                SetString( XL.am( "DA" ), value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>Q</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="Int32?"/>; <see langword="null"/> if not set.</remarks>
        public int? EntryQ
        {
            get
            {
                return GetNum( XL.am( "Q" ) );
            }

            set
            {
                SetNum( XL.am( "Q" ), value );
            }
        }

        /// <summary>
        /// Gets or sets the <b>XFA</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="ArrayElement&lt;Element&gt;"/>, <see cref="StreamElement"/> or <see cref="Element"/>; <see langword="null"/> if not set.</remarks>
        public Element EntryXFA
        {
            get
            {
                if ( mEntryXFA == null )
                {
                    // The raw atom is resolved so a reference to an array is still recognised as
                    // an array.
                    Atom atom = DictAtom[XL.am( "XFA" )];
                    Atom target = Host.Resolve( atom );
                    // A missing entry leaves the cache null, so the dictionary is checked again on
                    // every later read.
                    if ( target != null )
                        if ( target is ArrayAtom )
                            mEntryXFA = GetArrayElement<Element>( XL.am( "XFA" ), false, false, false, (Factory)ElementFactories.AutodetectFactory );
                        else
                            mEntryXFA = GetElement<StreamElement>( XL.am( "XFA" ), true, null );
                }
                return mEntryXFA;
            }

            set
            {
                // An ArrayElement of Element is written as an array; other array element types
                // fall through to the general branch.
                if ( value is ArrayElement<Element> )
                    mEntryXFA = SetArrayElement<Element>( XL.am( "XFA" ), true, false, false, (Factory)ElementFactories.AutodetectFactory, value as ArrayElement<Element> );
                else
                    if ( value is StreamElement )
                    mEntryXFA = SetElement( XL.am( "XFA" ), true, null, value as StreamElement );
                else
                    if ( value != null )
                    mEntryXFA = SetElement( XL.am( "XFA" ), true, (Factory)ElementFactories.AutodetectFactory, value );
                else
                    mEntryXFA = SetElement<Element>( XL.am( "XFA" ), false, null, null );
            }
        }
        #endregion


        /// <summary>
        /// Releases cached data, so updated data can be retrieved. 
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryFields = null;
            mEntryCO = null;
            mEntryDR = null;
            // XFA can be an array or a stream, so dropping the cache lets the next read choose the
            // right wrapper again.
            mEntryXFA = null;
        }

    }
}
