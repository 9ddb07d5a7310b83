namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using System.Collections.Generic;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /FixedPrint element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008
    /// </remarks>
    public class FixedPrintElement : Element
    {
        /// <summary>
        /// Holds value for /Matrix entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected MatrixElement mEntryMatrix;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FixedPrintElement(): base()        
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
        public FixedPrintElement(Atom atom, IndirectObject host): this()        
        {
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FixedPrintElement(IndirectObject obj): this()        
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
        public FixedPrintElement(Element relation, CreationOptions options = CreationOptions.Default): this()        
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;
                
            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }
        
        /// <summary>
        /// Assign atom and associated object.
        /// </summary>
        /// <remarks>
        /// When atom is a dictionary, the type is set to DictSimple.
        /// Type can be refined if it is possible to infer it from a lower layer structure.
        /// Similarly when atom is an array, type is set to ArraySimple and can be refined for
        /// instance to ArrayText or ArrayStructured.
        /// </remarks>
        /// <param name="atom">Atom to assign to.</param>
        /// <param name="host">Associated host.</param>
        /// <returns><b>true</b> if successfully assigned, <b>false</b> otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Fixed-print settings are accepted only when backed by a dictionary atom.
            return base.Assign(atom, host) && 
                    (Atom is DictAtom);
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
        /// Request required entries
        /// </summary>
        /// <param name="entries">Generic list of required entries</param>
        /// <seealso cref="Element"/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
			
			// Type is the only required entry; Matrix, H and V are optional.
			entries.AddRange(new string[]{
                    am.bkj(1512978064) // @"Type"
                }
            );
        }

        /// <summary>
        /// Returns PDF Version for the specified key or PDFVersion.Unknown, if key is unrecognized.
        /// </summary>
        /// <param name="entry">Element's entry key</param>
        /// <returns>Corresponding PDF version</returns>
        /// <seealso cref="Element"/>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion result = base.GetEntryVersion(entry);
            if ( result != PDFVersion.Unknown )
                return result;

                    if(entry == am.bkj(1512978064) ) // @"Type"
                    {
                        result = PDFVersion.PDF10;
                    }
                    else
                    {
                        if( entry == am.bkj(1512977176) ) // @"Matrix"
                        {
                            result = PDFVersion.PDF10;
                        }
                        else
                        {
                            if( entry == am.bkj(1512991810) ) // @"H"
                            {
                                result = PDFVersion.PDF10;
                            }
                            else
                            {
                                if( entry == am.bkj(1512991402) ) // @"V"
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
                    // A missing Type is reported once as missing; a present but different value is
                    // reported as incorrect.
                    validation.Start(am.bkj(1512978064) ); // @"Type"

                                    string entryType = EntryType;
                if ( entryType == null )
                    validation.ReportMissingRequiredEntry();

                // The null check inside stops a missing Type from being reported twice.
                if ( entryType != am.bkj(1513012345) ) // @"FixedPrint"
                {
                    if ( entryType != null )
                        validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512977176) ); // @"Matrix"

                                            MatrixElement entryMatrix = EntryMatrix;
                                                            // The matrix is optional and is validated by its own
                                                            // element when present.
                                                            if ( entryMatrix != null )
                                        entryMatrix.Validate(validation);
                    validation.Start(am.bkj(1512991810) ); // @"H"

                // H and V have no range rule here; they are read only so a read failure is
                // reported under the right entry.
                var entryH = EntryH;
                        validation.Start(am.bkj(1512991402) ); // @"V"

                var entryV = EntryV;
            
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



		
                                                public string EntryType
                    {
                        get
                        {
                            return GetName( am.bkj(1512978064) ); // @"Type"
                        }
                        set
                        {
                                                        SetName( am.bkj(1512978064), value ); // @"Type"
                            
                        }
                    }								
                                                                    public MatrixElement EntryMatrix
                        {
                            get
                            {
                                if ( mEntryMatrix == null)
                                    mEntryMatrix = GetElement<MatrixElement>( am.bkj(1512977176), false,  // @"Matrix"
                                                 null );
                                                                        return mEntryMatrix;
                            }
                            set
                            {                                
                                mEntryMatrix = SetElement<MatrixElement>( am.bkj(1512977176), false,  // @"Matrix"
                                    null, value );
                                                            }
                        }								
                                                                                    public double? EntryH
                    {
                        get
                        {
                            // H and V are read as reals, so a non-numeric value gives null.
                            return GetReal( am.bkj(1512991810) ); // @"H"
                        }
                        set
                        {
                            SetReal( am.bkj(1512991810), value ); // @"H"
                        }
                    }								
                                        public double? EntryV
                    {
                        get
                        {
                            return GetReal( am.bkj(1512991402) ); // @"V"
                        }
                        set
                        {
                            SetReal( am.bkj(1512991402), value ); // @"V"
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
            base.ClearCache();
            
                                            // Only the matrix is cached; Type, H and V go straight
                                            // to the atom.
                                            mEntryMatrix = null;
                                                                                                    }
    }
}
