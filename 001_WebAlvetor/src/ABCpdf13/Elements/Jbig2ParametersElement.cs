using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Delta;
using WebAlvetor.ABCpdf13.Exceptions;
using WebAlvetor.ABCpdf13.Objects;
using System;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf13.Elements
{
    /// <summary>
    /// Manipulates a jbig2 parameters element.
    /// </summary>
    public class Jbig2ParametersElement : ParameterElement
    {
        /// <summary>
        /// Read with the second argument true and validated as needing an indirect reference.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected StreamElement mEntryJBIG2Globals;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of an object.
        /// </summary>
        public Jbig2ParametersElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="Atom"/> belonging to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">The <see cref="Atom"/> used to initialize the element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public Jbig2ParametersElement( Atom atom, IndirectObject host )
            : this()
        {
            if ( !Assign( atom, host ) )
                throw new ArgumentException( XL.am( "Passed atom cannot be represented by this element." ) );
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public Jbig2ParametersElement( IndirectObject obj )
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
        public Jbig2ParametersElement( Element relation, CreationOptions options = CreationOptions.Default )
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
        /// Duplicates an existing <see cref="Element"/>.
        /// </summary>
        /// <returns>The duplicated element.</returns>
        public override object Clone()
        {
            return Element.Clone<Jbig2ParametersElement>( this, Indirect );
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
                case "JBIG2Globals": return PDFVersion.PDF10;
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
                validation.Start( XL.am( "JBIG2Globals" ) );
                StreamElement jBIG2Globals = EntryJBIG2Globals;
                if ( jBIG2Globals != null )
                {
                    // Ref is null when the stream is stored directly, which is reported; the
                    // context check guards against use outside validation.
                    if ( jBIG2Globals.Ref == null && ValidationContext != null )
                        ValidationContext.ReportNotIndirectObject();
                    // The stream is still validated after the report, so its own problems are
                    // listed as well.
                    jBIG2Globals.Validate( validation );
                }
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
        /// Gets or sets the <b>JBIG2Globals</b> entry.
        /// </summary>
        /// <remarks>An optional entry of type <see cref="StreamElement"/>; <see langword="null"/> if not set.</remarks>
        public StreamElement EntryJBIG2Globals
        {
            get
            {
                if ( mEntryJBIG2Globals == null )
                    mEntryJBIG2Globals = GetElement<StreamElement>( XL.am( "JBIG2Globals" ), true, null );
                return mEntryJBIG2Globals;
            }

            set
            {
                // The cache becomes whatever SetElement returns, so assigning null leaves nothing
                // cached.
                mEntryJBIG2Globals = SetElement( XL.am( "JBIG2Globals" ), true, null, value );
            }
        }
        #endregion


        /// <summary>
        /// Releases cached data, so updated data can be retrieved. 
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryJBIG2Globals = null;
        }

    }
}
