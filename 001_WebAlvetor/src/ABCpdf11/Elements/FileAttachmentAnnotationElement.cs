namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using System.Collections.Generic;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /FileAttachment element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008 12.5.6.15
    /// </remarks>
    public class FileAttachmentAnnotationElement : MarkupAnnotationElement
    {
        /// <summary>
        /// Holds value for /FS entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected FileSpecificationElement mEntryFS;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FileAttachmentAnnotationElement()
        {
            // Annotations default to indirect objects; the relation constructor can still override
            // this before Create runs.
            Indirect = true;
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
        public FileAttachmentAnnotationElement(Atom atom, IndirectObject host): this()
        {
            // Assign is virtual, so a subclass check runs here too; a false result means the atom
            // cannot back this element, and construction fails rather than leaving an unbound
            // element.
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FileAttachmentAnnotationElement(IndirectObject obj): this()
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
        public FileAttachmentAnnotationElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        {
            // Default leaves the Indirect value set by the parameterless constructor untouched;
            // only explicit Indirect or Direct options change it.
            if (options == CreationOptions.Indirect)
                Indirect = true;
                
            if (options == CreationOptions.Direct)
                Indirect = false;

            // Create needs the final Indirect setting, so both option checks must run first. The
            // new element shares the relation's host but not its atom.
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
        /// Request required entries
        /// </summary>
        /// <param name="entries">Generic list of required entries</param>
        /// <seealso cref="Element"/>
        internal override void GetRequiredEntries(List<string> entries)
        {
            // Base required entries are kept and these are appended, so the list is cumulative
            // through the class chain.
            base.GetRequiredEntries(entries);
			
			entries.AddRange(new string[]{
                    am.bkj(1512964490), // @"Subtype"
                    am.bkj(1513010685) // @"FS"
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
            // Entries known to a base class take their version from the base; only keys it reports
            // as Unknown are resolved here.
            PDFVersion result = base.GetEntryVersion(entry);
            if ( result != PDFVersion.Unknown )
                return result;

                    if(entry == am.bkj(1512964490) ) // @"Subtype"
                    {
                        result = PDFVersion.PDF10;
                    }
                    else
                    {
                        if( entry == am.bkj(1513010685) ) // @"FS"
                        {
                            result = PDFVersion.PDF10;
                        }
                        else
                        {
                            if( entry == am.bkj(1512998614) ) // @"Name"
                            {
                                result = PDFVersion.PDF10;
                            }
                            else
                            {
                                if( entry == am.bkj(1512991598) ) // @"IT"
                                {
                                    // IT is the only entry here reported as later than PDF 1.0; an
                                    // unrecognized key still returns Unknown.
                                    result = PDFVersion.PDF16;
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
                // A false Start means the element should not be checked again, and the finally
                // block still calls Finish for it.
                if ( !validation.Start(this) )
                    return;

                base.Validate(validation);

                    // Entry getters can report through ValidationContext while it is set; the
                    // finally block clears it so later reads outside validation report nothing.
                    ValidationContext = validation;
                    validation.Start(am.bkj(1512964490) ); // @"Subtype"

                                    string entrySubtype = EntrySubtype;
                if ( entrySubtype == null )
                    validation.ReportMissingRequiredEntry();

                // A missing Subtype is reported once as missing; the null check below stops it
                // from also being reported as an incorrect value.
                if ( entrySubtype != am.bkj(1513009260) ) // @"FileAttachment"
                {
                    if ( entrySubtype != null )
                        validation.ReportIncorrectEntryValue(entrySubtype);
                }
                validation.Start(am.bkj(1513010685) ); // @"FS"

                                            FileSpecificationElement entryFS = EntryFS;
                                                            if ( entryFS == null )
                                        validation.ReportMissingRequiredEntry();
                                                    // The nested file specification is validated with
                                                    // the same agent, so its findings are recorded under
                                                    // this element's FS entry.
                                                    if ( entryFS != null )
                                        entryFS.Validate(validation);
                    validation.Start(am.bkj(1512998614) ); // @"Name"

                // Name and IT have no rule to check; reading them only lets a read failure be
                // reported under the right entry name.
                var entryName = EntryName;
                        validation.Start(am.bkj(1512991598) ); // @"IT"

                var entryIT = EntryIT;
            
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



		
								
				                                        public FileSpecificationElement EntryFS
                        {
                            get
                            {
                                // The FS element is built once and cached; ClearCache resets it so
                                // it is rebuilt from the atom on the next read.
                                if ( mEntryFS == null)
                                    mEntryFS = GetElement<FileSpecificationElement>( am.bkj(1513010685), false,  // @"FS"
                                                ElementFactories.FileSpecificationFactory );
                                                                        return mEntryFS;
                            }
                            set
                            {                                
                                // The setter stores whatever SetElement returns, so the cache
                                // stays in step with what was written to the atom.
                                mEntryFS = SetElement<FileSpecificationElement>( am.bkj(1513010685), false,  // @"FS"
                                    ElementFactories.FileSpecificationFactory, value );
                                                            }
                        }								
                                                                                    public string EntryName
                    {
                        get
                        {
                            return GetName( am.bkj(1512998614) ); // @"Name"
                        }
                        set
                        {
                                                        SetName( am.bkj(1512998614), value ); // @"Name"
                            
                        }
                    }								
                                                                                    public string EntryIT
                    {
                        get
                        {
                            return GetName( am.bkj(1512991598) ); // @"IT"
                        }
                        set
                        {
                                                        SetName( am.bkj(1512991598), value ); // @"IT"
                            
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
            
                                            // Only FS needs resetting because Name and IT are read
                                            // directly from the atom on each access.
                                            mEntryFS = null;
                                                                                                                    }
    }
}
