/*
 * Represents an XMP metadata stream and exposes its common document-info entries as string
 * properties. The public constructors create a new native stream of type Metadata and can fill it
 * from a file path or a byte array. They then add it to the given soup. The internal constructor
 * only wraps an existing native object, as IndirectObjectFactory.Create does for
 * ObjectType.Metadata. Every Info property reads and writes through GetInfo and SetInfo using a
 * fixed key.
 */
using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf11.Objects
{
    [Category("Component"), Description("An XMP Metadata stream.")]
    public class Metadata : StreamObject, IEquatable<Metadata>
    {
        /// <summary>
        /// Wraps an existing native object; unlike the public constructors, it does not add the
        /// object to a soup.
        /// </summary>
        internal Metadata(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
        }

        #region methods
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(ObjectSoup soup) : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata)
        {
            // A null soup is allowed; the object is then created but belongs to no soup.
            if (soup != null)
                soup.Add(this);
        }
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(ObjectSoup soup, string path) : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata)
        {
            // The content is loaded before the object is added, so the soup only ever receives an
            // already filled stream. If SetFile throws, the object is never added.
            this.SetFile(path);
            if (soup != null)
                soup.Add(this);
        }
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(ObjectSoup soup, byte[] data) : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata)
        {
            // Same order as the path constructor: the data is stored first, and the object is
            // added to the soup afterwards.
            this.SetData(data);
            if (soup != null)
                soup.Add(this);
        }
        [Category("Settings"), Description("Test whether the two Metadata objects are the same.")]
        public bool Equals(Metadata other)
        {
            // Equality is decided entirely by the base StreamObject comparison.
            return base.Equals(other);
        }
        #endregion

        #region properties
        [Category("Settings"), Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
        public string InfoTitle
        {
            // The keys use Info dictionary names such as Title, not the XMP property names quoted
            // in the descriptions.
            get { return this.GetInfo("Title"); }
            set { this.SetInfo("Title", value); }
        }
        [Category("Settings"), Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
        public string InfoAuthor
        {
            get { return this.GetInfo("Author"); }
            set { this.SetInfo("Author", value); }
        }
        [Category("Settings"), Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
        public string InfoSubject
        {
            get { return this.GetInfo("Subject"); }
            set { this.SetInfo("Subject", value); }
        }
        [Category("Settings"), Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
        public string InfoKeywords
        {
            get { return this.GetInfo("Keywords"); }
            set { this.SetInfo("Keywords", value); }
        }
        [Category("Settings"), Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
        public string InfoCreator
        {
            get { return this.GetInfo("Creator"); }
            set { this.SetInfo("Creator", value); }
        }
        [Category("Settings"), Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
        public string InfoProducer
        {
            get { return this.GetInfo("Producer"); }
            set { this.SetInfo("Producer", value); }
        }
        [Category("Settings"), Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
        public string InfoCreationDate
        {
            // Dates pass through as plain strings. No parsing or formatting happens here, so the
            // caller supplies the exact text stored.
            get { return this.GetInfo("CreationDate"); }
            set { this.SetInfo("CreationDate", value); }
        }
        [Category("Settings"), Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
        public string InfoModDate
        {
            get { return this.GetInfo("ModDate"); }
            set { this.SetInfo("ModDate", value); }
        }
        #endregion
    }
}
