namespace WebAlvetor.ABCpdf14.Elements
{
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

    /// <summary>
    /// Type 4 mesh shading element, which must be held in a stream object; Assign rejects
    /// non-stream atoms.
    /// </summary>
    public class Type4ShadingElement : ShadingElement
    {
        /// <summary>
        /// Creates a new Type4ShadingElement.
        /// </summary>
        public Type4ShadingElement() : base()
        { 
            // New instances default to indirect unless the relation constructor sets Direct.
            Indirect = true;
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        public Type4ShadingElement(Atom atom, IndirectObject host): this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException(am.bkj(1512992882));
            }
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="obj">An existing IndirectObject.</param>
        public Type4ShadingElement(IndirectObject obj): this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException(am.bkj(1512992830));
            }
        }

        /// <summary>
        /// Creates a directly or indirectly inserted Element with an IndirectObject host.
        /// </summary>
        /// <param name="relation">An existing Element, the host of whose IndirectObject shall be used to create this one.</param>
        ///<param name="options">A CreationOption enumeration specifying whether the Element should be Indirect (a separate object) or Direct (stored in-line). The defaut is Indirect.</param>
        public Type4ShadingElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        { 
            // CreationOptions.Default leaves the indirect setting from the parameterless
            // constructor unchanged.
            if (options == CreationOptions.Indirect)
            { 
                Indirect = true;
            }
            if (options == CreationOptions.Direct)
            { 
                Indirect = false;
            }
            Create(relation.Host);
        }

        /// <param name="host">An IndirectObject to act as host.</param>
        protected override void Create(IndirectObject host) =>
            Assign(new StreamObject(host.Soup));
        
        /// <summary>
        /// Creates an Element from an existing Atom and host IndirectObject.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        /// <returns>True if the Element can be created, false otherwise.</returns>
        public override bool Assign(Atom atom, IndirectObject host) =>
            base.Assign(atom, host) && Object is StreamObject;

        /// <summary>
        /// Performs a deep copy of the Element.
        /// </summary>
        /// <returns>A deep copy of the Element.</returns>
        public override object Clone() =>
            Clone<Type4ShadingElement>(this, Indirect);
        

#region Entry

        /// <summary>
        /// Returns the version in which a specific entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>A PDFVersion indicating when the tested entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base class, then stream dictionary, then this type's keys; the first non-default
            // version is returned.
            PDFVersion vers = base.GetEntryVersion(entry);
            if (vers != default)
            {
                return vers;
            }
            StreamElement strEl = StreamElement;
            if (strEl != null)
            {
                vers = strEl.GetEntryVersion(entry);
                if (vers != default)
                {
                    return vers;
                }
            }
            // The function key is versioned here but is not in the required list, so it is
            // optional.
            if (entry == am.bkj(1513009554))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513016957))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1512974987))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513008691))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513017025))
            {
                vers = PDFVersion.PDF10;
            }
            else if (entry == am.bkj(1513016901))
            {
                vers = PDFVersion.PDF10;
            }
            return vers;
        }

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            // Five required keys are added; the function key is left out because it is optional.
            entries.AddRange(new string[]{am.bkj(1513009554),am.bkj(1513016957),am.bkj(1512974987),am.bkj(1513008691),am.bkj(1513016901)});
        }

        /// <summary>
        /// Audits an Element and its sub-Elements for errors.
        /// </summary>
        /// <param name="validation">A Validation object to collect the result.</param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                {
                    return;
                }
                base.Validate(validation);

                ValidationContext = validation;

                StreamElement strEl=StreamElement;
                if (strEl != null)
                {
                    strEl.Validate(validation);
                }
                else
                {
                    validation.ReportMissingRequiredEntry();
                }

                // A missing shading type is reported as missing; any present value other than 4 is
                // reported as incorrect.
                validation.Start(am.bkj(1513009554));
                Nullable<Int32> shadType=EntryShadingType;
                if (shadType==default)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (shadType!=default && shadType!=4)
                {
                    validation.ReportIncorrectEntryValue(shadType.ToString());
                }
                validation.Start(am.bkj(1513016957));
                if (!EntryBitsPerCoordinate.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1512974987));
                if (!EntryBitsPerComponent.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
                validation.Start(am.bkj(1513008691));
                // Reading EntryDecode fills mEntryDecode, so mEntryDecode is non-null in the block
                // below whenever decode is.
                IList<Double> decode=EntryDecode;
                if (decode==null)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (decode!=null)
                { 
                    Int32 decodeCount=decode.Count;
                    try
                    {
                        // The array borrows this element's context only for the loop; finally
                        // restores null even if an element read throws.
                        mEntryDecode.ValidationContext = ValidationContext;
                        for (Int32 i0=0; i0<decodeCount; ++i0)
                        {
                            // Each value is read but not checked, so any read problem surfaces
                            // under the array's context.
                            Double el=decode[i0];
                        }
                    }
                    finally
                    {
                        mEntryDecode.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513017025));
                // No missing report here: the function entry is optional, and null elements in the
                // array are skipped.
                ArrayElement<FunctionElement> func=EntryFunction;
                if (func!=null)
                { 
                    Int32 funcCount=func.Count;
                    try
                    {
                        // mEntryFunction was filled by the EntryFunction read above, so it is
                        // non-null here.
                        mEntryFunction.ValidationContext = ValidationContext;
                        for (Int32 i1=0; i1<funcCount; ++i1)
                        { 
                            FunctionElement el=func[i1];
                            if (el!=null)
                            {
                                el.Validate(validation);
                            }
                        }
                    }
                    finally
                    {
                        mEntryFunction.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513016901));
                if (!EntryBitsPerFlag.HasValue)
                {
                    validation.ReportMissingRequiredEntry();
                }
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }


#endregion

#region Properties

        /// <summary>
        /// Gets the StreamElement corresponding to this Element.
        /// </summary>
        public StreamElement StreamElement =>
            GetStreamElement();
        
        /// <summary>
        /// Gets or sets the value of the BitsPerCoordinate entry.
        /// </summary>
        public Nullable<Int32> EntryBitsPerCoordinate
        {
            get => GetNum(am.bkj(1513016957));
            set => SetNum(am.bkj(1513016957), value);
        }

        /// <summary>
        /// Gets or sets the value of the BitsPerComponent entry.
        /// </summary>
        public Nullable<Int32> EntryBitsPerComponent
        {
            get => GetNum(am.bkj(1512974987));
            set => SetNum(am.bkj(1512974987), value);
        }

        /// <summary>
        /// Gets or sets the value of the Decode entry.
        /// </summary>
        public IList<Double> EntryDecode
        {
            get
            {
                if (mEntryDecode==null)
                {
                    // The array is built on first read and cached; ClearCache drops it so the next
                    // read picks up changes to the dictionary.
                    mEntryDecode=GetAtomicArrayElement<Double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
                }
                return mEntryDecode;
            }
            // The setter writes the dictionary and refreshes the cache in one step, so the two
            // stay in step.
            set => mEntryDecode=SetAtomicArrayElement<Double>(am.bkj(1513008691), AtomicTypes.Numbers, mEntryDecode, value);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        protected AtomicArrayElement<Double> mEntryDecode = null;

        /// <summary>
        /// Gets or sets the value of the Function entry.
        /// </summary>
        public ArrayElement<FunctionElement> EntryFunction
        {
            get
            {
                if (mEntryFunction==null)
                {
                    // Function entries are resolved through the autodetect factory, so each array
                    // item gets its concrete function type.
                    mEntryFunction=GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
                }
                return mEntryFunction;
            }
            set => mEntryFunction=SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        protected ArrayElement<FunctionElement> mEntryFunction = null;

        /// <summary>
        /// Gets or sets the value of the BitsPerFlag entry.
        /// </summary>
        public Nullable<Int32> EntryBitsPerFlag
        {
            get => GetNum(am.bkj(1513016901));
            set => SetNum(am.bkj(1513016901), value);
        }

#endregion

#region Helper
#endregion

#region Cache

        /// <summary>
        /// Clears any cached values.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
            // Only the cached wrappers are dropped; the underlying dictionary entries are kept.
            mEntryDecode = null;
            mEntryFunction = null;
        }

#endregion

    }
}
