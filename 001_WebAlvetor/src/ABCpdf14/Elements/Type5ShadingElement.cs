namespace WebAlvetor.ABCpdf14.Elements
{
using System;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;

    public class Type5ShadingElement : ShadingElement
    {
        /// <summary>
        /// Creates a new Type5ShadingElement.
        /// </summary>
        public Type5ShadingElement() : base()
        { 
            Indirect = true;
        }

        /// <summary>
        /// Creates an Element from existing data.
        /// </summary>
        /// <param name="atom">An existing Atom.</param>
        /// <param name="host">An IndirectObject to act as host.</param>
        public Type5ShadingElement(Atom atom, IndirectObject host): this()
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
        public Type5ShadingElement(IndirectObject obj): this()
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
        public Type5ShadingElement(Element relation, CreationOptions options = CreationOptions.Default): this()
        { 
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
            Clone<Type5ShadingElement>(this, Indirect);
        

#region Entry

        internal override void GetRequiredEntries(List<string> entries)
        {
            base.GetRequiredEntries(entries);
            entries.AddRange(new string[]{am.bkj(1513009554),am.bkj(1513016957),am.bkj(1512974987),am.bkj(1513008691),am.bkj(1513016882)});
        }

        /// <summary>
        /// Returns the version in which a specific entry was introduced.
        /// </summary>
        /// <param name="entry">The entry to test.</param>
        /// <returns>A PDFVersion indicating when the tested entry was introduced.</returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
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
            else if (entry == am.bkj(1513016882))
            {
                vers = PDFVersion.PDF10;
            }
            return vers;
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

                validation.Start(am.bkj(1513009554));
                Nullable<Int32> shadType=EntryShadingType;
                if (shadType==default)
                {
                    validation.ReportMissingRequiredEntry();
                }
                if (shadType!=default && shadType!=5)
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
                        mEntryDecode.ValidationContext = ValidationContext;
                        for (Int32 i0=0; i0<decodeCount; ++i0)
                        {
                            Double el=decode[i0];
                        }
                    }
                    finally
                    {
                        mEntryDecode.ValidationContext = null;
                    }
                }
                validation.Start(am.bkj(1513017025));
                ArrayElement<FunctionElement> func=EntryFunction;
                if (func!=null)
                { 
                    Int32 funcCount=func.Count;
                    try
                    {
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
                validation.Start(am.bkj(1513016882));
                if (!EntryVerticesPerRow.HasValue)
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
                    mEntryDecode=GetAtomicArrayElement<Double>(am.bkj(1513008691), false, AtomicTypes.Numbers);
                }
                return mEntryDecode;
            }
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
                    mEntryFunction=GetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory);
                }
                return mEntryFunction;
            }
            set => mEntryFunction=SetArrayElement<FunctionElement>(am.bkj(1513017025), false, true, false, ElementFactories.AutodetectFactory, value);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
        protected ArrayElement<FunctionElement> mEntryFunction = null;

        /// <summary>
        /// Gets or sets the value of the VerticesPerRow entry.
        /// </summary>
        public Nullable<Int32> EntryVerticesPerRow
        {
            get => GetNum(am.bkj(1513016882));
            set => SetNum(am.bkj(1513016882), value);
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
            mEntryDecode = null;
            mEntryFunction = null;
        }

#endregion

    }
}
