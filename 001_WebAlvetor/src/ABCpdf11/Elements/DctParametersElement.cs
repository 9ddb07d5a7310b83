using WebAlvetor.ABCpdf11.Atoms;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Elements
{
    /// <summary>
    /// Paired.
    /// </summary>
    public class DctParametersElement : ParameterElement
    {
        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        public DctParametersElement() : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="atom"></param>
        /// <param name="host"></param>
        public DctParametersElement(Atom atom, IndirectObject host) : this()
        {
            // Assign fails when the atom does not suit this element, and the constructor then
            // throws.
            if (!Assign(atom, host))
                throw new System.ArgumentException(am.bkj(1512992882));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="obj"></param>
        public DctParametersElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
                throw new System.ArgumentException(am.bkj(1512992830));
        }

        /// <summary>
        /// Initializes a new instance of the type.
        /// </summary>
        /// <param name="relation"></param>
        /// <param name="options"></param>
        public DctParametersElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            // Default leaves the indirect setting of the base class alone; only Indirect or Direct
            // override it.
            if (options == CreationOptions.Indirect)
                Indirect = true;

            if (options == CreationOptions.Direct)
                Indirect = false;

            Create(relation.Host);
        }

        /// <summary>
        /// Duplicates.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return Clone<DctParametersElement>(this, Indirect);
        }

        /// <summary>
        /// Determines the minimum PDF Version required for the named entry.
        /// </summary>
        /// <param name="entry">The entry being checked.</param>
        /// <returns></returns>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // Keys known to the base parameter element take their version from there.
            if (version != PDFVersion.None)
                return version;

            // Only this one key is known here, needing PDF 1.0; anything else stays None.
            if (entry == am.bkj(1513011771))
                version = PDFVersion.PDF10;
            return version;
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

                // The value is read but no range rule is applied to it.
                validation.Start(am.bkj(1513011771));
                {
                    int? value;
                    value = EntryColorTransform;
                }
            }
            catch (System.Exception x)
            {validation.ReportException(this, x);}
            finally
            {
                // The context is always cleared and Finish always called, even after an early
                // return or an exception.
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// Entry /ColorTransform
        /// </summary>
        public int? EntryColorTransform
        {
            get
            {
                return GetNum(am.bkj(1513011771));
            }
            set
            {
                SetNum(am.bkj(1513011771), value);
            }
        }

        /// <summary>
        /// Release cached entries.
        /// </summary>
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }
}
