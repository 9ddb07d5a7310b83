/*
 * Wraps a collection split dictionary with a Type name, a direction name D and a real position P,
 * each read and written straight through the dictionary with no caching. Validate checks Type and
 * D against fixed names and reads P as a real under its own key, so a bad value is reported there,
 * while any exception is reported against the element.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Objects;
namespace WebAlvetor.ABCpdf14.Elements
{

    public class CollectionSplitElement : Element
    {
        public CollectionSplitElement() : base()
        {
        }

        public CollectionSplitElement(Atom atom, IndirectObject host) : this()
        {
            if (! this.Assign(atom, host))
                throw new ArgumentException(@"Invalid atom.");
        }

        public CollectionSplitElement(IndirectObject obj) : this()
        {
            if (! this.Assign(obj))
                throw new ArgumentException(@"Invalid object.");
        }

        /// <summary>
        /// Default keeps Indirect at the base default; only the explicit options change it before
        /// the object is created in the relation's host.
        /// </summary>
        public CollectionSplitElement(Element relation, CreationOptions options = CreationOptions.Default) : this()
        {
            if ((options == CreationOptions.Indirect))
                this.Indirect = true;
            if ((options == CreationOptions.Direct))
                this.Indirect = false;
            this.Create(relation.Host);
        }

        public override bool Assign(Atom atom, IndirectObject host)
        {
            // Binding succeeds only for a dictionary atom; the constructors turn a false result
            // into an ArgumentException.
            return base.Assign(atom, host) && this.Atom is DictAtom;
        }

        public override object Clone()
        {
            return Element.Clone(this, this.Indirect);
        }

        public override PDFVersion GetEntryVersion(string entry)
        {
            // Base versions win; otherwise Type maps to PDF20, D and P map to PDF17Extension3, and
            // any other entry maps to None.
            PDFVersion v = base.GetEntryVersion(entry);
            if ((v != PDFVersion.None))
                return v;
            if ((entry == "Type"))
                v = PDFVersion.PDF20;
            else if ((entry == "D"))
                v = PDFVersion.PDF17Extension3;
            else if ((entry == "P"))
                v = PDFVersion.PDF17Extension3;
            return v;
        }

        public override void Validate(Validation validation)
        {
            try
            {
                if (! validation.Start(this))
                    return;
                base.Validate(validation);
                this.ValidationContext = validation;
                validation.Start("Type");
                string s = this.EntryType;
                // The expected Type here is CollectionSplit; only a present, different value is
                // reported.
                if ((s != "CollectionSplit") && (s != null))
                    validation.ReportIncorrectEntryValue(s);
                validation.Start(@"D");
                string s1 = this.EntryDirection;
                // D must be one of H, V or N when present; a missing D is allowed.
                if ((s1 != "H") && (s1 != "V") && (s1 != "N") && (s1 != null))
                    validation.ReportIncorrectEntryValue(s1);
                validation.Start(@"P");
                // P is read only so that a value that is not numeric is reported under P.
                _ = this.EntryPosition;
                return;
            }
            catch (Exception ex)
            {
                validation.ReportException(this, ex);
            }
            finally
            {
                // Runs on every exit, including the early return when Start declines the element.
                this.ValidationContext = null;
                validation.Finish(this);
            }
        }
        public string EntryType
        {
            get
            {
                return this.GetName(@"Type");
            }
            set
            {
                this.SetName(@"Type", value);
            }
        }
        public string EntryDirection
        {
            get
            {
                // D holds a name, and Validate accepts only H, V or N for it.
                return this.GetName(@"D");
            }
            set
            {
                this.SetName(@"D", value);
            }
        }
        public double? EntryPosition
        {
            get
            {
                return this.GetReal(@"P");
            }
            set
            {
                this.SetReal(@"P", value);
            }
        }
        public override void ClearCache()
        {
            base.ClearCache();
        }
    }

}
