namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using System.Collections.Generic;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /FlateParameters element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008 7.4.4.4
    /// </remarks>
    public class FlateParametersElement : ParameterElement
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public FlateParametersElement(): base()        
        {            
        }

        /// <summary>
        /// Construct element from an atom given its host object.
        /// </summary>
        /// <remarks>
        /// The element takes ownership of the given atom and host object.
        /// Element's type is inferred from the atom's type.
        /// If the atom is not an indirect atom, the element will be direct.
        /// </remarks>
        /// <param name="atom">Associated Atom.</param>
        /// <param name="host">Associated Host Object.</param>
        public FlateParametersElement(Atom atom, IndirectObject host): this()        
        {
            // This class has no Assign override, so the atom check comes from ParameterElement.
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FlateParametersElement(IndirectObject obj): this()        
        {
            if (!Assign(obj))
                throw new ArgumentException( am.bkj(1512992830) );
        }

        /// <summary>
        /// Construct element based on existing element.
        /// </summary>
        /// <remarks>
        /// Construct element constructed from a base element, using creation context.
        /// For instance if new instance should be indirect, the base element itself can be direct.
        /// </remarks>
        /// <param name="relation">Element used to establish context for creation.</param>
        /// <param name="options">Creation options.</param>
        public FlateParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()        
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
                
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }
        

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Copy of this element.</returns>
        /// <seealso cref="Element"/>
        public override object Clone()
        {
            return Clone(this, Indirect);
        }


        /// <summary>
        /// Returns PDF Version for the specified key or PDFVersion.Unknown, if key is unrecognized.
        /// </summary>
        /// <param name="entry">Element's entry key</param>
        /// <returns>Corresponding PDF version</returns>
        /// <seealso cref="Element"/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base parameter entries keep their base version; these four keys are all mapped to
            // PDF 1.0.
            PDFVersion result = base.GetEntryVersion(entry);
            if ( result != PDFVersion.Unknown )
                return result;

                    if(entry == am.bkj(1513010628) ) // @"Predictor"
                    {
                        result = PDFVersion.PDF10;
                    }
                    else
                    {
                        if( entry == am.bkj(1512991845) ) // @"Colors"
                        {
                            result = PDFVersion.PDF10;
                        }
                        else
                        {
                            if( entry == am.bkj(1512974987) ) // @"BitsPerComponent"
                            {
                                result = PDFVersion.PDF10;
                            }
                            else
                            {
                                if( entry == am.bkj(1512992385) ) // @"Columns"
                                {
                                    result = PDFVersion.PDF10;
                                }
                            }
                        }
                    }
                    					
            return result;
        }
        
        /// <summary>
        /// Sanity checks associated element.
        /// </summary>
        /// <param name="validation">Validation agent.</param>
        /// <seealso cref="Element"/>
        public override void Validate(Validation validation)
        {
            try
            {
                if ( !validation.Start(this) )
                    return;

                base.Validate(validation);

                    ValidationContext = validation;
                    validation.Start(am.bkj(1513010628) ); // @"Predictor"

                // Predictor, Colors and Columns have no range check here; they are read only so
                // read failures are reported.
                var entryPredictor = EntryPredictor;
                        validation.Start(am.bkj(1512991845) ); // @"Colors"

                var entryColors = EntryColors;
                        validation.Start(am.bkj(1512974987) ); // @"BitsPerComponent"

                    var entryBitsPerComponent = EntryBitsPerComponent;
                    // An absent BitsPerComponent is accepted; only a present value is checked.
                    if ( entryBitsPerComponent.HasValue )
                    {
                        switch (entryBitsPerComponent.GetValueOrDefault())
                        {
                            // 1, 2, 4, 8 and 16 are the only accepted values; for example 3 or 12
                            // is reported as incorrect.
                            case 1:
                            case 2:
                            case 4:
                            case 8:
                            case 16:
                                break;

                            default:
                                // The nullable's string form is reported, which for a present
                                // value is just the number, such as "12".
                                validation.ReportIncorrectEntryValue(entryBitsPerComponent.ToString());
                                break;
                        }
                    }
                    validation.Start(am.bkj(1512992385) ); // @"Columns"

                var entryColumns = EntryColumns;
            
                return;
            }
            catch ( Exception exception )
            {
                validation.ReportException( this, exception );
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }



		
                                                public int? EntryPredictor
                    {
                        get
                        {
                            return GetNum( am.bkj(1513010628) ); // @"Predictor"
                        }
                        set
                        {
                            SetNum( am.bkj(1513010628), value ); // @"Predictor"
                        }
                    }								
                                        public int? EntryColors
                    {
                        get
                        {
                            return GetNum( am.bkj(1512991845) ); // @"Colors"
                        }
                        set
                        {
                            SetNum( am.bkj(1512991845), value ); // @"Colors"
                        }
                    }								
                                        public int? EntryBitsPerComponent
                    {
                        get
                        {
                            return GetNum( am.bkj(1512974987) ); // @"BitsPerComponent"
                        }
                        set
                        {
                            SetNum( am.bkj(1512974987), value ); // @"BitsPerComponent"
                        }
                    }								
                                        public int? EntryColumns
                    {
                        get
                        {
                            return GetNum( am.bkj(1512992385) ); // @"Columns"
                        }
                        set
                        {
                            SetNum( am.bkj(1512992385), value ); // @"Columns"
                        }
                    }								
						
		/// <summary>
        /// Clear Element Cache.
        /// </summary>
        /// <remarks>
        /// Entry value cache is cleared when an entry is written directly to the atom.
        /// This method allow entry caches to be cleared manually.
        /// </remarks>
        public override void ClearCache()
        {
            // All entries here are plain numbers read from the atom, so there is no local cache to
            // reset.
            base.ClearCache();
        }
    }
}
