namespace WebAlvetor.ABCpdf11.Elements
{
using System;
using System.Collections.Generic;
using Atoms;
using Objects;
    /// <summary>
    /// Represents /FWParams element.
    /// </summary>
    /// <remarks>
    /// ISO spec 32000:2008 13.6.4
    /// </remarks>
    public class FloatingWindowParametersElement : Element
    {
        /// <summary>
        /// Holds value for /D entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<int> mEntryD;

        /// <summary>
        /// Holds value for /TT entry
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected AtomicArrayElement<string> mEntryTT;

        /// <summary>
        /// Default constructor
        /// </summary>
        public FloatingWindowParametersElement(): base()        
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
        public FloatingWindowParametersElement(Atom atom, IndirectObject host): this()        
        {
            if (!Assign(atom, host))
                throw new ArgumentException( am.bkj(1512992882) );
        }
        
        /// <summary>
        /// Construct element from an indirect object.
        /// </summary>
        /// <param name="obj">Associated indirect object.</param>
        public FloatingWindowParametersElement(IndirectObject obj): this()        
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
        public FloatingWindowParametersElement(Element relation, CreationOptions options = CreationOptions.Default): this()        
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
            // Floating window parameters are accepted only when backed by a dictionary atom.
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
			
			// D is the only required entry; Type is optional and is checked only when present.
			entries.AddRange(new string[]{
                    am.bkj(1512994389) // @"D"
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
            // Every entry known here maps to PDF 1.0 unless the base already knows the key.
            PDFVersion result = base.GetEntryVersion(entry);
            if ( result != PDFVersion.Unknown )
                return result;

                    if(entry == am.bkj(1512978064) ) // @"Type"
                    {
                        result = PDFVersion.PDF10;
                    }
                    else
                    {
                        if( entry == am.bkj(1512994389) ) // @"D"
                        {
                            result = PDFVersion.PDF10;
                        }
                        else
                        {
                            if( entry == am.bkj(1513010644) ) // @"RT"
                            {
                                result = PDFVersion.PDF10;
                            }
                            else
                            {
                                if( entry == am.bkj(1512964928) ) // @"P"
                                {
                                    result = PDFVersion.PDF10;
                                }
                                else
                                {
                                    if( entry == am.bkj(1512994265) ) // @"O"
                                    {
                                        result = PDFVersion.PDF10;
                                    }
                                    else
                                    {
                                        if( entry == am.bkj(1512991442) ) // @"T"
                                        {
                                            result = PDFVersion.PDF10;
                                        }
                                        else
                                        {
                                            if( entry == am.bkj(1513010605) ) // @"UC"
                                            {
                                                result = PDFVersion.PDF10;
                                            }
                                            else
                                            {
                                                if( entry == am.bkj(1512987189) ) // @"R"
                                                {
                                                    result = PDFVersion.PDF10;
                                                }
                                                else
                                                {
                                                    if( entry == am.bkj(1513010618) ) // @"TT"
                                                    {
                                                        result = PDFVersion.PDF10;
                                                    }
                                                }
                                            }
                                        }
                                    }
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
                    validation.Start(am.bkj(1512978064) ); // @"Type"

                                    string entryType = EntryType;
                // Unlike FixedPrint, a missing Type is not reported; only a present value other
                // than FWParams is flagged.
                if ( entryType != am.bkj(1513012235) ) // @"FWParams"
                {
                    if ( entryType != null )
                        validation.ReportIncorrectEntryValue(entryType);
                }
                validation.Start(am.bkj(1512994389) ); // @"D"
 
                    IList<int> entryD = EntryD;
                                                            if ( entryD == null )
                                        validation.ReportMissingRequiredEntry();
                                                    if ( entryD != null )
                    {
                        int count = entryD.Count;
                        // D must hold exactly two numbers; a different count is reported, but
                        // every element present is still checked.
                        if ( count != 2 )
                            validation.ReportIncorrectNumberOfEntries(2, count);

		            try
              		{
		                    // Per-item reads report conversion problems through this context,
		                    // cleared in finally even if a read throws.
		                    mEntryD.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            var item = entryD[i];

                            // Each dimension must be zero or more; for example [400 -1] reports -1
                            // while 400 passes.
                            if (item < 0 )
                                validation.ReportIncorrectEntryValue(item.ToString());
                        }
                    }
                    finally
                    {
		                    mEntryD.ValidationContext = null;
                    }                        
                    }
                    validation.Start(am.bkj(1513010644) ); // @"RT"

                // RT, P, O, T, UC and R are read without range checks so only read failures are
                // reported.
                var entryRT = EntryRT;
                        validation.Start(am.bkj(1512964928) ); // @"P"

                var entryP = EntryP;
                        validation.Start(am.bkj(1512994265) ); // @"O"

                var entryO = EntryO;
                        validation.Start(am.bkj(1512991442) ); // @"T"

                var entryT = EntryT;
                        validation.Start(am.bkj(1513010605) ); // @"UC"

                var entryUC = EntryUC;
                        validation.Start(am.bkj(1512987189) ); // @"R"

                var entryR = EntryR;
                        validation.Start(am.bkj(1513010618) ); // @"TT"
 
                    var entryTT = EntryTT;
                    // TT is optional and has no length rule; each item is read only so a bad
                    // string element is reported.
                    if (entryTT != null)
                    {
                        int count = entryTT.Count;
		            try
              		{
		                    // Same scoping as for D: the context is set only while the TT items
		                    // are read.
		                    mEntryTT.ValidationContext = ValidationContext;
                        for (int i = 0; i < count; ++i)
                        {
                            var item = entryTT[i];
                        }
                    }
                    finally
                    {
		                    mEntryTT.ValidationContext = null;
                    }                        
                    }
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
                                                                public IList<int> EntryD
                    {
                        get
                        {
                            if (mEntryD == null)
                                mEntryD = GetAtomicArrayElement<int>( am.bkj(1512994389), false, AtomicTypes.Numbers ); // @"D"
                            
                            return mEntryD;
                        }
                        set
                        {
                            // The existing cached array is passed in so the helper can reuse or
                            // replace it; the result becomes the new cache.
                            mEntryD = SetAtomicArrayElement<int>( am.bkj(1512994389), AtomicTypes.Numbers, mEntryD, value ); // @"D"
                        }
                    }								
                                                                                    public int? EntryRT
                    {
                        get
                        {
                            return GetNum( am.bkj(1513010644) ); // @"RT"
                        }
                        set
                        {
                            SetNum( am.bkj(1513010644), value ); // @"RT"
                        }
                    }								
                                        public int? EntryP
                    {
                        get
                        {
                            return GetNum( am.bkj(1512964928) ); // @"P"
                        }
                        set
                        {
                            SetNum( am.bkj(1512964928), value ); // @"P"
                        }
                    }								
                                        public int? EntryO
                    {
                        get
                        {
                            return GetNum( am.bkj(1512994265) ); // @"O"
                        }
                        set
                        {
                            SetNum( am.bkj(1512994265), value ); // @"O"
                        }
                    }								
                                        /// <summary>
                                        /// T and UC are booleans; a non-boolean value reads as
                                        /// null.
                                        /// </summary>
                                        public bool? EntryT
                    {
                        get
                        {
                            return GetBool( am.bkj(1512991442) ); // @"T"
                        }
                        set
                        {
                            SetBool( am.bkj(1512991442), value ); // @"T"
                        }
                    }								
                                        public bool? EntryUC
                    {
                        get
                        {
                            return GetBool( am.bkj(1513010605) ); // @"UC"
                        }
                        set
                        {
                            SetBool( am.bkj(1513010605), value ); // @"UC"
                        }
                    }								
                                        public int? EntryR
                    {
                        get
                        {
                            return GetNum( am.bkj(1512987189) ); // @"R"
                        }
                        set
                        {
                            SetNum( am.bkj(1512987189), value ); // @"R"
                        }
                    }								
                                                                public IList<string> EntryTT
                    {
                        get
                        {
                            if (mEntryTT == null)
                                mEntryTT = GetAtomicArrayElement<string>( am.bkj(1513010618), false, AtomicTypes.Strings ); // @"TT"
                            
                            return mEntryTT;
                        }
                        set
                        {
                            mEntryTT = SetAtomicArrayElement<string>( am.bkj(1513010618), AtomicTypes.Strings, mEntryTT, value ); // @"TT"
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
            
                                                    // Only the two array entries are cached; the
                                                    // numeric, boolean and Type entries are read from
                                                    // the atom each time.
                                                    mEntryD = null;
                                                                                mEntryTT = null;
                                    }
    }
}
