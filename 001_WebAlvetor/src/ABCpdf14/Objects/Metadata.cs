using System;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// Represents metadata associated with a document or page.
    /// </summary>
    [Category("Component"), Description("An XMP Metadata stream.")]
    public class Metadata : WebAlvetor.ABCpdf14.Objects.StreamObject, IEquatable<Metadata>
    {
        /// <summary>
        /// Wraps an existing metadata stream. The public constructors below create a new one.
        /// </summary>
        internal Metadata(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// Construct a metadata object.
        /// 
        /// <para><i>The object is added to the object soup collection if one is supplied.</i></para>
        /// </summary>
        /// <param name="soup">The object soup collection.</param>
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(WebAlvetor.ABCpdf14.Objects.ObjectSoup soup)
          : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata.ToString())
        {
            // Without a soup the object is not part of any document until it is added explicitly.
            if (soup != null)
                soup.Add(this);
        }
        /// <summary>
        /// Construct a metadata object from a file.
        /// 
        /// <para><i>The object is added to the object soup collection if one is supplied.</i></para>
        /// </summary>
        /// <param name="soup">The object soup collection.</param>
        /// <param name="path">The path to the source file.</param>
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(WebAlvetor.ABCpdf14.Objects.ObjectSoup soup, string path)
          : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata.ToString())
        {
            // The content is loaded before the object joins the soup, so the soup never holds it
            // empty.
            this.SetFile(path);

            if (soup != null)
                soup.Add(this);
        }
        /// <summary>
        /// Construct a metadata object from a memory image.
        /// 
        /// <para><i>The object is added to the object soup collection if one is supplied.</i></para>
        /// </summary>
        /// <param name="soup">The object soup collection.</param>
        /// <param name="data">The source image.</param>
        [Category("Settings"), Description("Metadata constructor.")]
        public Metadata(WebAlvetor.ABCpdf14.Objects.ObjectSoup soup, byte[] data)
          : base(WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata.ToString())
        {
            // As with the file constructor, the data goes in before the object is added.
            this.SetData(data);

            if (soup != null)
                soup.Add(this);
        }

        /// <summary>
        /// Test whether the two Metadata objects are the same.
        /// </summary>
        [Category("Settings"), Description("Test whether the two Metadata objects are the same.")]
        public bool Equals(Metadata other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// The Title entry within the Metadata. This corresponds to the dc:title entry.
        /// </summary>
        [Category("Settings"), Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
        public string InfoTitle
        {
            // Each Info property reads and writes one named entry through SetInfo and GetInfo. The
            // key string must match exactly, and the XMP mapping given in each summary is done by
            // those calls, not here.
            set { this.SetInfo("Title", value); }
            get { return this.GetInfo("Title"); }
        }
        /// <summary>
        /// The Author entry within the Metadata. This corresponds to the dc:creator entry. 
        /// </summary>
        [Category("Settings"), Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
        public string InfoAuthor
        {
            set { this.SetInfo("Author", value); }
            get { return this.GetInfo("Author"); }
        }
        /// <summary>
        /// The Subject entry within the Metadata. This corresponds to the dc:description entry.
        /// </summary>
        [Category("Settings"), Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
        public string InfoSubject
        {
            set { this.SetInfo("Subject", value); }
            get { return this.GetInfo("Subject"); }
        }
        /// <summary>
        /// The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.
        /// </summary>
        [Category("Settings"), Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
        public string InfoKeywords
        {
            set { this.SetInfo("Keywords", value); }
            get { return this.GetInfo("Keywords"); }
        }
        /// <summary>
        /// The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.
        /// </summary>
        [Category("Settings"), Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
        public string InfoCreator
        {
            set { this.SetInfo("Creator", value); }
            get { return this.GetInfo("Creator"); }
        }
        /// <summary>
        /// The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.
        /// </summary>
        [Category("Settings"), Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
        public string InfoProducer
        {
            set { this.SetInfo("Producer", value); }
            get { return this.GetInfo("Producer"); }
        }
        /// <summary>
        /// The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.
        /// </summary>
        [Category("Settings"), Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
        public string InfoCreationDate
        {
            // Dates are passed through as strings with no parsing or formatting here, so the
            // caller supplies the stored form.
            set { this.SetInfo("CreationDate", value); }
            get { return this.GetInfo("CreationDate"); }
        }
        /// <summary>
        /// The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.
        /// </summary>
        [Category("Settings"), Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
        public string InfoModDate
        {
            set { this.SetInfo("ModDate", value); }
            get { return this.GetInfo("ModDate"); }
        }
    }
}
