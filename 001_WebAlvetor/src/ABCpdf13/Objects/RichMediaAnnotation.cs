/*
 * Builds the rich media annotation structure for one media asset and exposes setters that edit it
 * afterward. The public constructor checks the media type, creates the typed dictionary wrapper,
 * and describes the asset either as a URL reference or as an embedded file. It then links one
 * configuration holding one instance to both the content's configuration list and the settings'
 * activation entry. Two private helpers derive the asset name: GetCompliantName for local files
 * and RemoveUrlQuery for URLs. The condition and FlashVars setters reach their targets through
 * RichMediaElement, so they need the settings, activation, configuration and instance chain that
 * the public constructor builds.
 */
using System;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf13.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// Represents a rich media annotation.
    /// </summary>
    /// <remarks>Rich media in PDF is difficult to use, and many vendors operate sufficiently
    /// different profiles and systems that it is easy to hit problems. Rich media capabilities in
    /// Adobe Reader and other PDF viewing tools are regularly updated for security reasons, meaning
    /// that you may have to update client software after you have successfully tested it.</remarks>
    public class RichMediaAnnotation : Annotation
    {
        /// <summary>
        /// Typed wrapper over the annotation dictionary. Each constructor assigns it once through
        /// XSetRichMediaAnnotationElement, and RichMediaElement returns it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private RichMediaAnnotationElement _richMediaAnnotationElement;

        /// <summary>
        /// Initialises the object as a new rich media annotation.
		/// </summary>
		/// <param name="doc">A <see cref="Doc"/> object.</param>
		/// <param name="rect">The annotation rectangle.</param>
		/// <param name="filePathOrUrl">The path to a media file, or its URL.</param>
		/// <param name="mediaType">The media type, which may be one of:
		/// <list type="bullet">
        /// <item><see cref="MediaType.Flash"/> (Flash)</item>
        /// <item><see cref="MediaType.Video"/> (H.264 video)</item>
        /// </list></param>
        public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, AnnotationSubtype.RichMedia)
        {
            // Only the four MediaType constants are accepted. Any other string, null included,
            // throws before anything is added to the document.
            if (mediaType != WebAlvetor.ABCpdf13.Multimedia.MediaType.Flash && mediaType != WebAlvetor.ABCpdf13.Multimedia.MediaType.Video && mediaType != WebAlvetor.ABCpdf13.Multimedia.MediaType.Mp3 && mediaType != WebAlvetor.ABCpdf13.Multimedia.MediaType.M3U) {
                throw new ArgumentException("mediaType", "mediaType");
            }

            // This must run before any RichMediaElement access below, because that property
            // returns the field, which is unset until this call.
            XSetRichMediaAnnotationElement(new RichMediaAnnotationElement(AnnotationElement.Object));

            RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);

            FullFileSpecificationElement entryAssetFileSpecificationElement = new FullFileSpecificationElement(RichMediaElement);
            entryAssetFileSpecificationElement.EntryType = "Filespec";

            string entryFileName;
            // The prefix test ignores case, so "HTTPS:" also counts as a URL. Every other string,
            // relative paths included, is treated as a local file path.
            if (filePathOrUrl.StartsWith("http:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("https:", StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith("rtmp:", StringComparison.OrdinalIgnoreCase))
            {
                entryAssetFileSpecificationElement.EntryFS = "URL";
                entryFileName = RemoveUrlQuery(filePathOrUrl);
            }
            else
            {
                // A local file is embedded through XAddFile, and only its file name, not its
                // directory, becomes the asset name.
                FileInfo assetFileInfo = new FileInfo(filePathOrUrl);
                entryAssetFileSpecificationElement.EntryEF = new EmbeddedFileSetElement(RichMediaElement);
                entryAssetFileSpecificationElement.EntryEF.EntryF = XAddFile(assetFileInfo);

                entryFileName = GetCompliantName(assetFileInfo.Name);
            }

            // F and UF get the same name, which is also used as the asset name tree key below. The
            // tree key and the file specification name therefore always match.
            entryAssetFileSpecificationElement.EntryF = entryFileName;
            entryAssetFileSpecificationElement.EntryUF = entryFileName;

            RichMediaElement.Object.AdbeExtLevel = new int[] { 17, 3 };

            RichMediaContentElement entryRichMediaContentElement = new RichMediaContentElement(RichMediaElement, CreationOptions.Indirect);
            entryRichMediaContentElement.EntryType = "RichMediaContent";
            entryRichMediaContentElement.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(RichMediaElement, CreationOptions.Indirect);
            entryRichMediaContentElement.EntryAssets.EntryNames = new ArrayElement<Element>(RichMediaElement);
            // The Names array alternates keys and values: the name string first, then the file
            // specification it maps to.
            entryRichMediaContentElement.EntryAssets.EntryNames.Add(new Element(new StringAtom(entryFileName), RichMediaElement.Host));
            entryRichMediaContentElement.EntryAssets.EntryNames.Add(entryAssetFileSpecificationElement);

            RichMediaConfigElement entryRichMediaConfigElement = new RichMediaConfigElement(RichMediaElement, CreationOptions.Indirect);
            entryRichMediaConfigElement.EntryType = "RichMediaConfiguration";
            entryRichMediaConfigElement.EntrySubtype = mediaType;

            RichMediaInstanceElement entryRichMediaInstanceElement = new RichMediaInstanceElement(RichMediaElement, CreationOptions.Indirect);
            entryRichMediaInstanceElement.EntryType = "RichMediaInstance";
            entryRichMediaInstanceElement.EntrySubtype = mediaType;
            entryRichMediaInstanceElement.EntryParams = new RichMediaParamsElement(RichMediaElement);
            entryRichMediaInstanceElement.EntryParams.EntryType = "RichMediaParams";
            entryRichMediaInstanceElement.EntryParams.EntryBinding = "Foreground";
            // The instance points to the same file specification object that is stored in the
            // asset tree, not a second copy.
            entryRichMediaInstanceElement.EntryAsset = entryAssetFileSpecificationElement;

            entryRichMediaConfigElement.EntryInstances = new ArrayElement<RichMediaInstanceElement>(RichMediaElement);
            entryRichMediaConfigElement.EntryInstances.Add(entryRichMediaInstanceElement);

            entryRichMediaContentElement.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(RichMediaElement);
            entryRichMediaContentElement.EntryConfigurations.Add(entryRichMediaConfigElement);

            RichMediaElement.EntryRichMediaContent = entryRichMediaContentElement;

            RichMediaSettingsElement entryRichMediaSettingsElement = new RichMediaSettingsElement(RichMediaElement, CreationOptions.Indirect);
            entryRichMediaSettingsElement.EntryType = "RichMediaSettings";
            entryRichMediaSettingsElement.EntryActivation = new RichMediaActivationElement(RichMediaElement);
            entryRichMediaSettingsElement.EntryActivation.EntryType = "RichMediaActivation";
            // Activation refers to the same configuration object that was added to
            // EntryConfigurations.
            entryRichMediaSettingsElement.EntryActivation.EntryConfiguration = entryRichMediaConfigElement;

            RichMediaElement.EntryRichMediaSettings = entryRichMediaSettingsElement;
        }

        internal RichMediaAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
        {
            // A loaded annotation only wraps its existing object and builds nothing else, so the
            // setters below work only if the file already holds the entries they walk through.
            XSetRichMediaAnnotationElement(new RichMediaAnnotationElement(this));
        }

        /// <summary>Represents the annotation dictionary.</summary>
        public RichMediaAnnotationElement RichMediaElement
        {
            get { return _richMediaAnnotationElement; }
        }

        private void XSetRichMediaAnnotationElement(RichMediaAnnotationElement inObject)
        {
            _richMediaAnnotationElement = inObject;
        }

        /// <summary>
        /// Percent-encodes the name, caps it at 255 characters, drops trailing dots, and avoids
        /// ending on a partial percent escape. For example, if the 255-character cut leaves "%2" at
        /// the end of "...%20...", both characters are removed, leaving 253.
        /// </summary>
        private static string GetCompliantName(string inPath)
        {
            inPath = WebAlvetor.ABCpdf14.Internal.HttpUtils.UrlPathEncode(inPath);

            const int MAX_NAME_LENGTH = 255;

            int nameLen = inPath.Length;
            if (nameLen > MAX_NAME_LENGTH)
            {
                nameLen = MAX_NAME_LENGTH;
            }

            // Trailing dots are trimmed one at a time. A name made entirely of dots, such as
            // "...", falls back to "file".
            while (inPath[nameLen - 1] == '.')
            {
                nameLen--;
                if (nameLen <= 0)
                {
                    return "file";
                }
            }

            // A '%' as the last kept character, or as the one before it, marks an escape cut
            // short, so the cut moves back before the '%'.
            if (inPath[nameLen - 1] == '%')
            {
                nameLen--;
            }
            else if (nameLen >= 2 && inPath[nameLen - 2] == '%')
            {
                nameLen -= 2;
            }

            if (nameLen < inPath.Length)
            {
                inPath = inPath.Substring(0, nameLen);
            }

            return inPath;
        }
    
        private static bool IsHexDigit(char inCh)
        {
            return ('0' <= inCh && inCh <= '9' || 'A' <= inCh && inCh <= 'F' || 'a' <= inCh && inCh <= 'f');
        }

        /// <summary>
        /// Despite its name, this keeps the query and re-encodes it. The part up to and including
        /// '?' is path-encoded, and the query is escaped with '=' and '&amp;' left as they are.
        /// Escapes that were already valid, such as %41, are restored rather than double-encoded,
        /// while a stray '%' remains escaped as %25.
        /// </summary>
        private static string RemoveUrlQuery(string url)
        {
            //safe cut out the host and path, while allowing for orphan percent encoding
            int endOfPath = url.IndexOf('?');
            if (endOfPath < 0)
            {
                return HttpUtils.UrlPathEncode(url);
            }
            // Moving one past '?' keeps the '?' in the prefix that is path-encoded below.
            ++endOfPath;

            //rebuild the query, allowing for orphan percent encoding
            string query = url.Substring(endOfPath);

            string encodedQuery = Uri.EscapeDataString(query).Replace("%3D", "=").Replace("%26", "&");
            // EscapeDataString never shortens a string, so equal length means the query had
            // nothing to escape and the whole URL can be path-encoded directly.
            if (encodedQuery.Length <= query.Length)
            {
                return HttpUtils.UrlPathEncode(url);
            }

            string result = HttpUtils.UrlPathEncode(url.Substring(0, endOfPath));
            StringBuilder reencoded = null;
            int oldPart = 0;
            for (int i = 0; ;)
            {
                // Each "%25" found is a '%' from the input that EscapeDataString escaped.
                int n = encodedQuery.IndexOf("%25", i, StringComparison.Ordinal);
                i = n;
                if (i < 0 || i + 4 >= encodedQuery.Length)
                {
                    break;
                }

                // Worked example: the query "a=%41 b" escapes to "a=%2541%20b". The "%25" found at
                // index 2 is followed by the hex digits '4' and '1', so "a=%" is appended and
                // copying resumes at index 5. The result is "a=%41%20b".
                if (IsHexDigit(encodedQuery[i + 3]) && IsHexDigit(encodedQuery[i + 4]))
                {
                    if (reencoded == null)
                    {
                        reencoded = new StringBuilder(result);
                    }

                    // Copies up to and including the '%'. Setting oldPart to i + 3 skips the "25",
                    // and the search then resumes five characters on, after the two hex digits.
                    reencoded.Append(encodedQuery, oldPart, i + 1 - oldPart);
                    oldPart = i + 3;
                    i += 2;
                }
                
                i += 3;
            }

            // No restored escapes means the escaped query is used exactly as produced.
            if (reencoded == null)
            {
                return result + encodedQuery;
            }

            reencoded.Append(encodedQuery, oldPart, encodedQuery.Length - oldPart);
            return reencoded.ToString();
        }

        /// <summary>Sets a JavaScript method that evaluates to <c>true</c> when the action
        /// should be invoked.</summary>
        public string ActivationCondition
        {
            set { RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value; }
        }

        /// <summary>Sets a JavaScript method that evaluates to <c>true</c> when the action
        /// should be revoked.</summary>
        public string DeactivationCondition
        {
            set
            {
                if (RichMediaElement.EntryRichMediaSettings.EntryDeactivation == null)
                {
                    // The deactivation entry is optional, so it is created on the first set. Later
                    // sets only replace its condition.
                    RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(AnnotationElement);
                }
                RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value;
            }
        }

        /// <summary>Sets environmental parameters for a flash player component.</summary>
        public string FlashVars
        {
            set
            {
                // Only the first instance of the activation's configuration is edited, and that is
                // the single instance the public constructor creates.
                RichMediaParamsElement entryParams = RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
                if (string.IsNullOrEmpty(value))
                {
                    // A null or empty value removes the entry rather than storing an empty string.
                    entryParams.EntryFlashVars = null;
                }
                else if (value.Length <= 128)
                {
                    // A value of up to 128 characters is stored inline as a string.
                    entryParams.EntryFlashVars = new Element(new StringAtom(value), AnnotationElement.Object);
                }
                else
                {
                    // A longer value, for example 200 characters, goes into a flate-compressed
                    // stream object that the entry references indirectly.
                    StreamObject flashVarsStream = new StreamObject(Soup);
                    flashVarsStream.SetText(value);
                    flashVarsStream.CompressFlate();
                    entryParams.EntryFlashVars = new Element(new RefAtom(flashVarsStream), AnnotationElement.Object);
                }
            }
        }

    }
}
