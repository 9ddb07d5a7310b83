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
    /// Manipulates a JavaScript action element.
    /// </summary>
    public class JavaScriptActionElement : ActionElement
    {
        /// <summary>
        /// Holds either a plain Element over a string atom or a TextStreamElement, depending on the
        /// stored JS value.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        protected Element mEntryJS;


        #region Constructors

        /// <summary>
        /// Initializes a new instance of an object.
        /// </summary>
        public JavaScriptActionElement()
        {
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="Atom"/> belonging to an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="atom">The <see cref="Atom"/> used to initialize the element.</param>
        /// <param name="host">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public JavaScriptActionElement( Atom atom, IndirectObject host )
            : this()
        {
            if ( !Assign( atom, host ) )
                throw new ArgumentException( XL.am( "Passed atom cannot be represented by this element." ) );
        }

        /// <summary>
        /// Initializes a new instance of an object from an <see cref="IndirectObject"/>.
        /// </summary>
        /// <param name="obj">The <see cref="IndirectObject"/> used to initialize the element.</param>
        public JavaScriptActionElement( IndirectObject obj )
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
        public JavaScriptActionElement( Element relation, CreationOptions options = CreationOptions.Default )
            : this()
        {
            if ( options == CreationOptions.Indirect )
                Indirect = true;
            if ( options == CreationOptions.Direct )
                Indirect = false;
            // Create uses the relation's host, so the new action belongs to the same document as
            // the relation.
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
            return Element.Clone<JavaScriptActionElement>( this, Indirect );
        }

        /// <summary>
        /// S and JS follow the base names; S may repeat a name the base already lists.
        /// </summary>
        internal override void GetRequiredEntries( List<String> entries )
        {
            base.GetRequiredEntries( entries );
            entries.AddRange( new string[] {
            XL.am("S"),
                XL.am("JS")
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
                case "S": return PDFVersion.PDF10;
                case "JS": return PDFVersion.PDF10;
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
                validation.Start( XL.am( "S" ) );
                string s = EntryS;
                if ( s == null )
                    validation.ReportMissingRequiredEntry();
                // Only the name JavaScript is accepted for S; a null S was already reported as
                // missing above.
                if ( s != XL.am( "JavaScript" ) )
                    if ( s != null )
                        validation.ReportIncorrectEntryValue( s );
                validation.Start( XL.am( "JS" ) );
                Element jS = EntryJS;
                // The string text is read but not checked, so a bad string atom can only fail
                // through an exception.
                if ( jS != null && jS.Atom is StringAtom )
                {
                    String st = ( (StringAtom)jS.Atom ).Text;
                }
                // String and stream forms both get the general Validate call after the string read
                // above.
                if ( jS != null && jS != null )
                    jS.Validate( validation );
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
        /// Gets or sets the <b>JS</b> entry.
        /// </summary>
        /// <remarks>A required entry of type <see cref="String"/> or <see cref="TextStreamElement"/>; <see langword="null"/> if not set.</remarks>
        public Element EntryJS
        {
            get
            {
                if ( mEntryJS == null )
                {
                    Atom atom = DictAtom[XL.am( "JS" )];
                    // Resolved so a reference to a string still yields a string-based element over
                    // the original atom.
                    Atom target = Host.Resolve( atom );
                    if ( target != null )
                        if ( target is StringAtom )
                            mEntryJS = new Element( atom, Host );
                        else
                            mEntryJS = GetElement<TextStreamElement>( XL.am( "JS" ), true, null );
                }
                return mEntryJS;
            }

            set
            {
                // String values are written with false for the second argument; streams and other
                // elements pass true.
                if ( value != null && value.Atom is StringAtom )
                    mEntryJS = SetElement<Element>( XL.am( "JS" ), false, (Factory)ElementFactories.AutodetectFactory, value );
                else
                    if ( value is TextStreamElement )
                    mEntryJS = SetElement( XL.am( "JS" ), true, null, value as TextStreamElement );
                else
                    if ( value != null )
                    mEntryJS = SetElement( XL.am( "JS" ), true, (Factory)ElementFactories.AutodetectFactory, value );
                else
                    mEntryJS = SetElement<Element>( XL.am( "JS" ), false, null, null );
            }
        }
        #endregion


        /// <summary>
        /// Releases cached data, so updated data can be retrieved. 
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            mEntryJS = null;
        }

    }
}
