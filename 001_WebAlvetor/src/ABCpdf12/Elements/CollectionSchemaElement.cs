/*
 * Wraps a PDF dictionary as a collection schema element whose only typed entry is Type. The
 * constructors either bind an existing atom or indirect object, or create a new object in the host
 * of a related element. Binding throws ArgumentException when Assign rejects the input. Assign
 * accepts the binding only when the base binding succeeds and the resulting atom is a dictionary.
 * Validate checks the Type entry between Start and Finish calls on the Validation object.
 */
using System;
using WebAlvetor.ABCpdf12.Objects;
using mq=WebAlvetor.ABCpdf12.Atoms;
using nm=WebAlvetor.ABCpdf12.Operations;
using om=WebAlvetor.ABCpdf12.Internal;
using my=WebAlvetor.ABCpdf12.Encryption.Core;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Encryption;
using WebAlvetor.ABCpdf12.Internal;
using WebAlvetor.ABCpdf12.Operations;
namespace WebAlvetor.ABCpdf12.Elements
{
    /// <summary>
    /// Wrapper for PDF dictionary as a ABCpdfSchemaDictionary.
    /// You are not normally expected to instantiate this class yourself.
    /// </summary>
	public class CollectionSchemaElement : Element
	{
        /// <summary>
        /// AnyEntryOK is set in the shared parameterless constructor, so every other constructor,
        /// which chains to it, has it set before Assign or Create runs.
        /// </summary>
        public CollectionSchemaElement() { AnyEntryOK = true; }
        public CollectionSchemaElement(mq.Atom atom, IndirectObject host) : this() { if (!Assign(atom, host)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSchema dictionary");
            }
        }
        public CollectionSchemaElement(IndirectObject obj) : this() { if (!Assign(obj)) {
                throw new ArgumentException("Not a valid ABCpdfCollectionSchema dictionary");
            }
        }
		public CollectionSchemaElement(Element relation,
			CreationOptions options = CreationOptions.Default)
			: this()
		{
            // Default leaves Indirect as the base class set it; only the explicit Indirect and
            // Direct options override it before Create builds the object in the relation's host.
            if (options == CreationOptions.Indirect) { Indirect = true; }
            if (options == CreationOptions.Direct) { Indirect = false; }
            Create(relation.Host);
		}
		#region Overrides
		public override bool Assign(mq.Atom atom, IndirectObject host)
		{
			return base.Assign(atom, host) && Atom is mq.DictAtom;
		}
        public override object Clone()
        {
			return Clone<CollectionSchemaElement>(this, Indirect);
        }
        public override PDFVersion GetEntryVersion(string entry)
        {
            PDFVersion version = base.GetEntryVersion(entry);
            // A version supplied by the base class wins; Type falls back to PDF 1.0, and any other
            // entry keeps the default value.
            if (version != default(PDFVersion)) { return version; }
            if (entry == "Type") { version = PDFVersion.PDF10; }
            return version;
        }
        public override void Validate(Validation validation)
        {
            try
            {
                // When Start returns false, validation ends early, but the finally block still
                // clears ValidationContext and calls Finish.
                if (!validation.Start(this)) { return; }
                base.Validate(validation);
                ValidationContext = validation;
                validation.Start("Type");
                switch (EntryType)
                {
                default: validation.ReportIncorrectEntryValue(EntryType); break;
                // A missing Type (null) is accepted, as is the exact name CollectionSchema; any
                // other name is reported as an incorrect entry value.
                case null:
                case "CollectionSchema":
                    break;
                }
            }
            catch (Exception x) { validation.ReportException(this, x); }
            finally { ValidationContext = null; validation.Finish(this); }
        }
		#endregion
		#region Utility Methods
        public string EntryType
        {
            get { return GetName("Type"); }
            set { SetName("Type", value); }
        }
        public override void ClearCache()
        {
            base.ClearCache();
        }
		#endregion
	}
}
