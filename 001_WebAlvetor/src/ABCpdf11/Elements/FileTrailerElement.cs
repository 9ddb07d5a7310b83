namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using System.Collections.Generic;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /Trailer element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008 7.5.5
    /// </remarks>
    public class FileTrailerElement : Element
    {
        /// <summary>
        /// Holds value for /Root entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected CatalogElement mEntryRoot;

        /// <summary>
        /// Holds value for /Encrypt entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected EncryptionElement mEntryEncrypt;

        /// <summary>
        /// Holds value for /Info entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected DocumentInformationElement mEntryInfo;

        /// <summary>
        /// Holds value for /ID entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryID;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FileTrailerElement(): base()        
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
        public FileTrailerElement(Atom atom, IndirectObject host): this()        
        {
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FileTrailerElement(IndirectObject obj): this()        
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
        public FileTrailerElement(Element relation, CreationOptions options = CreationOptions.Default): this()        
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
            // The trailer is accepted only when backed by a dictionary atom.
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
			
			// Encrypt and ID are listed with Size, Prev and Root, yet Validate below reports only
			// a missing Size or Root; this list and Validate are separate rules.
			entries.AddRange(new string[]{
                    am.bkj(1512991803), // @"Size"
                    am.bkj(1512997266), // @"Prev"
                    am.bkj(1512997225), // @"Root"
                    am.bkj(1512997220), // @"Encrypt"
                    am.bkj(1512997238) // @"ID"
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
            // Base class versions take precedence; only keys unknown to the base are mapped here.
            PDFVersion result = base.GetEntryVersion(entry);
            if ( result != PDFVersion.Unknown )
                return result;

            if ( entry == am.bkj(1512991803) ) // @"Size"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512997266) ) // @"Prev"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512997225) ) // @"Root"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512997220) ) // @"Encrypt"
            {
                result = PDFVersion.PDF11;
            }
            else if ( entry == am.bkj(1512997199) ) // @"Info"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512997238) ) // @"ID"
            {
                result = PDFVersion.PDF11;
            }
            else if ( entry == am.bkj(1513010634) ) // @"XRefStm"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512978064) ) // @"Type"
            {
                result = PDFVersion.PDF10;
            }
            else if ( entry == am.bkj(1512997131) )
            {
                result = PDFVersion.PDF10;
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
                    validation.Start(am.bkj(1512991803) ); // @"Size"

                // Size is an integer entry, so a missing or non-numeric value both leave it
                // without a value and are reported as missing.
                if ( !EntrySize.HasValue )
                    validation.ReportMissingRequiredEntry();
                        validation.Start(am.bkj(1512997266) ); // @"Prev"

                var entryPrev = EntryPrev;
                        validation.Start(am.bkj(1512997225) ); // @"Root"

                                    CatalogElement entryRoot = EntryRoot;
                                                            if ( entryRoot == null )
                                        validation.ReportMissingRequiredEntry();
                                                    if ( entryRoot != null )
                                        {
                        // Root must be an indirect reference; a direct catalog dictionary is still
                        // validated but is reported first.
                        if (entryRoot.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();

                        entryRoot.Validate(validation);
                    }
                    validation.Start(am.bkj(1512997220) ); // @"Encrypt"

                                    // Encrypt is optional here, so it is checked only when
                                    // present.
                                    EncryptionElement entryEncrypt = EntryEncrypt;
                                                            if ( entryEncrypt != null )
                                        entryEncrypt.Validate(validation);
                    validation.Start(am.bkj(1512997199) ); // @"Info"

                                    DocumentInformationElement entryInfo = EntryInfo;
                                                            if ( entryInfo != null )
                                        {
                        // Info, like Root, is expected to be an indirect object when present.
                        if (entryInfo.Ref == null && ValidationContext != null)
                            ValidationContext.ReportNotIndirectObject();

                        entryInfo.Validate(validation);
                    }
                    validation.Start(am.bkj(1512997238) ); // @"ID"
 
                    var entryID = EntryID;
                    if (entryID != null)
                    {
                        int count = entryID.Count;
                        // ID must hold exactly two strings; a different count is reported, yet
                        // every element present is still read.
                        if ( count != 2 )
                            validation.ReportIncorrectNumberOfEntries(2, count);

		            try
              		{
		                    // Each indexed read below may report a conversion problem through this
		                    // context, which is cleared in finally even if a read throws.
		                    mEntryID.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            var item = entryID[i];
                        }
                    }
                    finally
                    {
		                    mEntryID.ValidationContext = null;
                    }                        
                    }
                    validation.Start(am.bkj(1513010634) ); // @"XRefStm"

                var entryXRefStm = EntryXRefStm;
            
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



		
                                                public int? EntrySize
                    {
                        get
                        {
                            return GetNum( am.bkj(1512991803) ); // @"Size"
                        }
                        set
                        {
                            SetNum( am.bkj(1512991803), value ); // @"Size"
                        }
                    }								
                                        public int? EntryPrev
                    {
                        get
                        {
                            return GetNum( am.bkj(1512997266) ); // @"Prev"
                        }
                        set
                        {
                            SetNum( am.bkj(1512997266), value ); // @"Prev"
                        }
                    }								
                                                                            public CatalogElement EntryRoot
                        {
                            get
                            {
                                if ( mEntryRoot == null)
                                    mEntryRoot = GetElement<CatalogElement>( am.bkj(1512997225), true, // @"Root"
                                                 null );
                                                                        return mEntryRoot;
                            }
                            set
                            {                                
                                mEntryRoot = SetElement<CatalogElement>( am.bkj(1512997225), true, // @"Root"
                                    null, value );
                                                            }
                        }								
                                                                    public EncryptionElement EntryEncrypt
                        {
                            get
                            {
                                if ( mEntryEncrypt == null)
                                    mEntryEncrypt = GetElement<EncryptionElement>( am.bkj(1512997220), false,  // @"Encrypt"
                                                 ElementFactories.EncryptionElementFromAtom);
                                                                        return mEntryEncrypt;
                            }
                            set
                            {                                
                                mEntryEncrypt = SetElement<EncryptionElement>( am.bkj(1512997220), false,  // @"Encrypt"
                                    ElementFactories.EncryptionElementFromAtom, value );
                                                            }
                        }								
                                                                            public DocumentInformationElement EntryInfo
                        {
                            get
                            {
                                if ( mEntryInfo == null)
                                    mEntryInfo = GetElement<DocumentInformationElement>( am.bkj(1512997199), true, // @"Info"
                                                 null );
                                                                        return mEntryInfo;
                            }
                            set
                            {                                
                                mEntryInfo = SetElement<DocumentInformationElement>( am.bkj(1512997199), true, // @"Info"
                                    null, value );
                                                            }
                        }								
                                                                public IList<string> EntryID
                    {
                        get
                        {
                            if (mEntryID == null)
                                mEntryID = GetAtomicArrayElement<string>( am.bkj(1512997238), false, AtomicTypes.Strings ); // @"ID"
                            
                            return mEntryID;
                        }
                        set
                        {
                            // The current cached array is passed in so SetAtomicArrayElement can
                            // reuse or replace it; its result becomes the new cache.
                            mEntryID = SetAtomicArrayElement<string>( am.bkj(1512997238), AtomicTypes.Strings, mEntryID, value ); // @"ID"
                        }
                    }								
                                                                                    public int? EntryXRefStm
                    {
                        get
                        {
                            return GetNum( am.bkj(1513010634) ); // @"XRefStm"
                        }
                        set
                        {
                            SetNum( am.bkj(1513010634), value ); // @"XRefStm"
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
            
                                                                    // Object-valued and array entries are cached and
                                                                    // must be reset; numeric entries such as Size and
                                                                    // Prev are read fresh each time.
                                                                    mEntryRoot = null;
                                                                                                mEntryEncrypt = null;
                                                                                                mEntryInfo = null;
                                                                            mEntryID = null;
                                                                                                                    }
    }
}
