using System;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// A rich media dimensions dictionary.
    /// </summary>
    public class RichMediaDimensionsElement : Element
    {
        /// <summary>
        /// Construct a RichMediaDimensionsElement.
        /// </summary>
        public RichMediaDimensionsElement()
        {
            //no-op
        }
        /// <summary>
        /// Construct a RichMediaDimensionsElement with an atom.
        /// </summary>
        public RichMediaDimensionsElement(Atom atom, IndirectObject host) : this()
        {
            if (!Assign(atom, host))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaDimensionsElement with an indirect object.
        /// </summary>
        public RichMediaDimensionsElement(IndirectObject obj) : this()
        {
            if (!Assign(obj))
            {
                throw new System.ArgumentException("Element not valid");
            }
        }
        /// <summary>
        /// Construct a RichMediaDimensionsElement.
        /// </summary>
        public RichMediaDimensionsElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
        }
        /// <summary>
        /// Assign an atom and host indirect object to this element.
        /// </summary>
        public override bool Assign(Atom atom, IndirectObject host)
        {
            // A dimensions entry is accepted only when its atom is a dictionary.
            return base.Assign(atom, host) && Atom is DictAtom;
        }
        /// <summary>
        /// Clone this element.
        /// </summary>
        public override object Clone() { return Element.Clone<RichMediaDimensionsElement>(this, Indirect); }
        /// <summary>
        /// Returns the earliest PDF version that supports this entry in this element. 
        /// </summary>
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            if (version != PDFVersion.Any) { return version; }
            switch (entry)
            {
                case "Default": return PDFVersion.PDF17Extension3;
                case "Max": return PDFVersion.PDF17Extension3;
                case "Min": return PDFVersion.PDF17Extension3;
            }
            return version;
        }

        /// <summary>
        /// Validates this element and the elements it references.
        /// </summary>
        public override void Validate(Validation validation)
        {
            try
            {
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                //Default 12.6.4.8 (see RichMediaDimensionsElement.xml line 103)
                validation.Start("Default");
                // The three numbers are read so that an unreadable value raises an exception that
                // is reported below. Their ranges are not checked, and Min is not compared with
                // Max.
                Double? val0 = EntryDefault;

                //Max 12.6.4.8 (see RichMediaDimensionsElement.xml line 73)
                validation.Start("Max");
                Double? val1 = EntryMax;

                //Min 12.6.4.8 (see RichMediaDimensionsElement.xml line 88)
                validation.Start("Min");
                Double? val2 = EntryMin;
            }
            catch (System.Exception exception)
            {
                validation.ReportException(this, exception);
            }
            finally
            {
                ValidationContext = null;
                validation.Finish(this);
            }
        }

        /// <summary>
        /// (optional) A number indicating the default (initial) dimension in the specified units. If this parameter is
        /// absent, the initial dimension is equal to Canvas Width or Canvas Height, whichever is greater. (PDF 1.7)
        /// </summary>
        public Double? EntryDefault { get { return GetReal("Default"); } set { SetReal("Default", value); } }

        /// <summary>
        /// (optional) A number indicating the greatest dimension allowed in the specified units (for example,
        /// Canvas Width or Canvas Height) for scaling the Flash asset. If the viewing application does not support
        /// scaling, this parameter is ignored. If this parameter is absent, the maximum dimension can be no greater
        /// than twice the default dimensions canvas width or height, whichever is greater. (PDF 1.7)
        /// </summary>
        public Double? EntryMax { get { return GetReal("Max"); } set { SetReal("Max", value); } }

        /// <summary>
        /// (optional) A number indicating the smallest dimension allowed in the specified units (for example,
        /// Canvas Width or Canvas Height) for scaling the Flash asset. If the viewing application does not support
        /// scaling, this parameter is ignored. If this parameter is absent, the minimum acceptable dimension will be 1.
        /// </summary>
        public Double? EntryMin { get { return GetReal("Min"); } set { SetReal("Min", value); } }

        /// <summary>
        /// Clear any internal element caches.
        /// </summary>
        public override void ClearCache()
        {
            // All entries are read directly from the dictionary, so only the base cache needs
            // clearing.
            base.ClearCache();
        }
    }
}
