using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.Docling;
using WebAlvetor.ABCpdf14.Python;

namespace WebAlvetor.ABCpdf14.Operations
{
    /// <summary>
    /// Provides access to the document conversion and AI text detection capabilities used for automatic tagging.
    /// </summary>
    public sealed class AccessibilityOperationAI
    {
        string conversionOptions;
        bool keepTags;
        PdfTagData tagData;
        IList<int> taggedPageNumbers;

        /// <summary>
        /// Initializes a new instance of the AccessibilityOperationAI class.
        /// </summary>
        public AccessibilityOperationAI()
        {
        }

        /// <summary>
        /// Options to control how documents are converted for automatic tagging.
        /// </summary>
        /// <remarks>
        /// Pass a semi-colon delimited list of name value pairs. Valid names are:
        /// <list type="table">
        /// <listheader>
        /// <term>Name</term>
        /// <description>Results</description>
        /// </listheader>
        /// <item>
        /// <term>mode</term>
        /// <description>
        /// Controls how document structure is determined. Either <c>standard</c> or <c>accurate</c>. <c>standard</c> limits processing to supported filetypes, whilst <c>accurate</c> sends the file to a server that uses artifical intelligence to provide a more detailed analysis.<br/>
        /// This example only uses standard docling processing: <c>Mode=standard</c>.
        /// </description>
        /// </item>
        /// <item>
        /// <term>reading</term>
        /// <description>
        /// Controls how headers and footers are removed from the text. Either <c>fast</c>, <c>correct</c>, or <c>strict</c>. <c>fast</c> uses geometry to determine if text is a header or footer. <c>correct</c> uses geometry but then determines if, within a set of companion pages, text occurs at the same location in a header or footer in multiple pages. <c>strict</c> sorts text by location and header/footer occurrences before comparision across companion pages.<br/>
        /// This example compares header and footer locations across companion pages: <c>Reading=correct</c>.
        /// </description>
        /// </item>
        /// </list>
        /// </remarks>
        public string ConversionOptions { get => conversionOptions; set => conversionOptions = value; }

        /// <summary>
        /// Controls whether the original document tagging is to be preserved.
        /// </summary>
        public bool KeepTags { get => keepTags; set => keepTags = value; }

        /// <summary>
        /// Gets the list of the tagged page numbers.
        /// </summary>
        public IList<int> TaggedPageNumbers
        {
            // Built lazily from the tag data of the last Tag call, and cached as a read-only view
            // until the next Tag call clears the cache.
            get
            {
                if (taggedPageNumbers == null)
                {
                    // Null tag data and an empty page list both give null, never an empty list,
                    // and nothing is cached, so a later call checks again.
                    if (tagData != null && tagData.PageNums != null && tagData.PageNums.Count > 0)
                    {
                        return taggedPageNumbers = tagData.PageNums.AsReadOnly();
                    }

                    return null;
                }

                return taggedPageNumbers;
            }
        }

        /// <summary>
        /// Adds tags to the specified file.
        /// </summary>
        /// <param name="scope">A <see cref="PythonScope"/> instance.</param>
        /// <param name="path">A PDF file path.</param>
        /// <param name="options">Document reading options.</param>
        /// <returns>The tagged doc.</returns>
        public Doc Tag(PythonScope scope, string path, XReadOptions options = null)
        {
            if (scope == null)
            {
                throw new ArgumentNullException(ResourceStrings.GetString(1512673419));
            }

            if (string.IsNullOrEmpty(path))
            {
                if (path == null)
                {
                    throw new ArgumentNullException(ResourceStrings.GetString(1512673387));
                }

                throw new ArgumentException(ResourceStrings.GetString(1512673414), ResourceStrings.GetString(1512805894));
            }

            if (!XUtils.IsPdf(path))
            {
                throw new ArgumentException(ResourceStrings.GetString(1512673382), ResourceStrings.GetString(1512673344));
            }

            // The Doc is created outside the using block so it can be returned, and the catch
            // below disposes it if any step fails.
            Doc doc = new Doc();
            using (PdfTagging tagging = new PdfTagging())
            {
                try
                {
                    // The document is read before conversion, so an unreadable file fails before
                    // any external conversion work starts.
                    doc.Read(path, options);
                    // The password from the read options, if any, is passed on so the converter
                    // can open encrypted files too.
                    tagging.ConvertDocument(ResourceStrings.GetString(1512673375), scope.Module, path, options?.Password, conversionOptions);
                    // When tags are not kept, existing structure is stripped at once. A true
                    // result from the removal selects removal of leaf content on save, and a false
                    // result selects full tag removal.
                    var detagOption = keepTags ? AutoTagOperation.DetagOption.KeepTags : (AutoTagOperation.RemoveStructTreeRootChildren(doc) ? AutoTagOperation.DetagOption.AutoRemoveTags : AutoTagOperation.DetagOption.RemoveTags);
                    tagData = tagging.ToData();
                    // Clears the cached page list so that TaggedPageNumbers is rebuilt from the
                    // new tag data.
                    taggedPageNumbers = null;
                    // Save-time tagging is set up when there is new tag data, or when full tag
                    // removal must still run on save even though no tag data came back.
                    if (tagData != null || detagOption == AutoTagOperation.DetagOption.RemoveTags)
                    {
                        doc.Tag.TagData = tagData;
                        doc.SaveOptions.AutoTag = true;
                        doc.SaveOptions.Detag = detagOption;
                    }
                }
                catch
                {
                    doc.Dispose();
                    throw;
                }
            }

            return doc;
        }
    }
}
