using System.Diagnostics;
using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Paired.
    /// </summary>
    public class DestinationActionElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        public DestinationActionElement() : base()
        {
            // Entries that are not known here are accepted without being reported.
            AnyEntryOK = true;
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public DestinationActionElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="obj"></param>
        public DestinationActionElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public DestinationActionElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Configures atomic and host properties.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        /// <returns></returns>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Only dictionary atoms can be assigned; anything else makes the assignment report
            // failure.
            return base.Assign(atom, host) && Atom is DictAtom;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] protected DestinationElement mEntryD;

        /// <summary>
        /// Determines the minimum PDF Version required for the named entry.
        /// </summary>
        /// <param name="entry">The entry being checked.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.None)
                return version;

            // Unlike the other elements this returns directly, so unknown keys give None without
            // any tier lookup.
            if (entry == am.bkj(1512994389))
                return PDFVersion.PDF11;
            return PDFVersion.None;
        }

        /// <summary>
        /// Checks a document to ensure you've met any requirements.
        /// </summary>
        /// <param name="validation"></param>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this))
                    return;

                base.Validate(validation);
                ValidationContext = validation;

                validation.Start(am.bkj(1512994389));
                {
                    DestinationElement value;
                    value = EntryD;
                    // The destination is required; when it is missing it is reported and nothing
                    // further is validated for this key.
                    if (value == null)
                        validation.ReportMissingRequiredEntry();

                    if (value != null)
                        value.Validate(validation);
                }
            }
            catch (System.Exception x)
            {validation.ReportException(this, x);}
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry /D
        /// </summary>
        public DestinationElement EntryD
        {
            get
            {
                if (mEntryD == null)
                    mEntryD = GetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory);
                return mEntryD;
            }
            set
            {
                mEntryD = SetElement<DestinationElement>(am.bkj(1512994389), false, ElementFactories.AutodetectFactory, value);
            }
        }
    }
}
