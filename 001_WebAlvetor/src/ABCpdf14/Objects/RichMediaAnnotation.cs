/*
 * Builds a rich media annotation for one asset, which is either a URL or a local file embedded in
 * the document. The constructor checks the media type and builds a file specification. It then
 * links that specification into a content dictionary (an asset name tree plus one configuration
 * holding one instance) and a settings dictionary whose activation points at that same
 * configuration. The setters walk this chain, so they depend on the structure the public
 * constructor creates; the internal constructor only wraps an object already in the soup.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Elements;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects {
    public class RichMediaAnnotation: Annotation {
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private RichMediaAnnotationElement richMediaElement;

        public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, am.bkj(1513025335)) {
            // Only four media type values pass; anything else throws ArgumentException before any
            // object is built.
            if (mediaType != am.bkj(1513021202) && mediaType != am.bkj(1513020654) && mediaType != am.bkj(1512993207) && mediaType != am.bkj(1512998092)) {
                throw new ArgumentException(am.bkj(1513025309), am.bkj(1512674144));
            }

            this.SetRichMediaElement(new RichMediaAnnotationElement(AnnotationElement.Object));
            RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
            FullFileSpecificationElement fileSpec = new FullFileSpecificationElement(RichMediaElement, CreationOptions.Default);
            fileSpec.EntryType = am.bkj(1513012280);
            string text;
            // Three case-insensitive prefixes mark the input as a URL; anything else is read as a
            // file path through FileInfo and embedded.
            if (filePathOrUrl.StartsWith(am.bkj(1513024758), StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith(am.bkj(1513024704), StringComparison.OrdinalIgnoreCase) || filePathOrUrl.StartsWith(am.bkj(1513024723), StringComparison.OrdinalIgnoreCase)) {
                fileSpec.EntryFS = am.bkj(1512992625);
                text = EncodeUrl(filePathOrUrl);
            } else {
                FileInfo fileInfo = new FileInfo(filePathOrUrl);
                fileSpec.EntryEF = new EmbeddedFileSetElement(RichMediaElement, CreationOptions.Default);
                fileSpec.EntryEF.EntryF = this.CreateEmbeddedFile(fileInfo);
                text = EncodeFileName(fileInfo.Name);
            }

            // F and UF get the same encoded text, which is also the asset's key in the name tree
            // below.
            fileSpec.EntryF = text;
            fileSpec.EntryUF = text;
            RichMediaElement.Object.AdbeExtLevel = new[] {17, 3};
            RichMediaContentElement richMediaContentElement = new RichMediaContentElement(RichMediaElement, CreationOptions.Indirect);
            richMediaContentElement.EntryType = am.bkj(1513009905);
            richMediaContentElement.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(RichMediaElement, CreationOptions.Indirect);
            richMediaContentElement.EntryAssets.EntryNames = new ArrayElement<Element>(RichMediaElement, CreationOptions.Default);
            // A PDF name tree's Names array alternates key and value, so the encoded name must be
            // added before the file specification it maps to.
            richMediaContentElement.EntryAssets.EntryNames.Add(new Element(new StringAtom(text), RichMediaElement.Host));
            richMediaContentElement.EntryAssets.EntryNames.Add(fileSpec);
            RichMediaConfigElement richMediaConfigElement = new RichMediaConfigElement(RichMediaElement, CreationOptions.Indirect);
            richMediaConfigElement.EntryType = am.bkj(1513013002);
            richMediaConfigElement.EntrySubtype = mediaType;
            RichMediaInstanceElement richMediaInstanceElement = new RichMediaInstanceElement(RichMediaElement, CreationOptions.Indirect);
            richMediaInstanceElement.EntryType = am.bkj(1513012599);
            richMediaInstanceElement.EntrySubtype = mediaType;
            richMediaInstanceElement.EntryParams = new RichMediaParamsElement(RichMediaElement, CreationOptions.Default);
            richMediaInstanceElement.EntryParams.EntryType = am.bkj(1513009820);
            richMediaInstanceElement.EntryParams.EntryBinding = am.bkj(1513020481);
            // The instance reuses the fileSpec object that was also placed in the name tree.
            richMediaInstanceElement.EntryAsset = fileSpec;
            richMediaConfigElement.EntryInstances = new ArrayElement<RichMediaInstanceElement>(RichMediaElement, CreationOptions.Default);
            richMediaConfigElement.EntryInstances.Add(richMediaInstanceElement);
            richMediaContentElement.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(RichMediaElement, CreationOptions.Default);
            richMediaContentElement.EntryConfigurations.Add(richMediaConfigElement);
            RichMediaElement.EntryRichMediaContent = richMediaContentElement;
            RichMediaSettingsElement richMediaSettingsElement = new RichMediaSettingsElement(RichMediaElement, CreationOptions.Indirect);
            richMediaSettingsElement.EntryType = am.bkj(1513012615);
            richMediaSettingsElement.EntryActivation = new RichMediaActivationElement(RichMediaElement, CreationOptions.Default);
            richMediaSettingsElement.EntryActivation.EntryType = am.bkj(1513012519);
            // Activation points at the configuration already listed in Configurations, and
            // FlashVars later reaches the instance through this link.
            richMediaSettingsElement.EntryActivation.EntryConfiguration = richMediaConfigElement;
            RichMediaElement.EntryRichMediaSettings = richMediaSettingsElement;
        }

        internal RichMediaAnnotation(Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
            this.SetRichMediaElement(new RichMediaAnnotationElement(this));
        }

        public RichMediaAnnotationElement RichMediaElement {
            get { return this.richMediaElement; }
        }

        private void SetRichMediaElement(RichMediaAnnotationElement element) {
            this.richMediaElement = element;
        }

        /// <summary>
        /// Path-encodes a file name and cuts it to at most 255 characters. It then drops trailing
        /// dots and any escape left incomplete by the cut. For example, if characters 254 and 255
        /// are '%' and '2', num falls from 255 to 253, so no dangling "%2" remains. A name made
        /// only of dots returns a fixed fallback string.
        /// </summary>
        private static string EncodeFileName(string a) {
            a = HttpUtils.UrlPathEncode(a);
            int num = a.Length;
            if (num > 255) {
                num = 255;
            }

            while (a[num - 1] == '.') {
                if (--num <= 0) {
                    return am.bkj(1513024685);
                }
            }

            if (a[num - 1] == '%') {
                num--;
            } else if (num > 1 && a[num - 2] == '%') {
                num -= 2;
            }

            if (num < a.Length) {
                a = a.Substring(0, num);
            }

            return a;
        }

        /// <summary>
        /// Accepts 0-9 and both cases of A-F.
        /// </summary>
        private static bool IsHexDigit(char a) {
            if (a >= '0' && a <= '9' || a >= 'A' && a <= 'F') {
                return true;
            }

            return a >= 'a' && a <= 'f';
        }

        /// <summary>
        /// Path-encodes a URL and treats the part after the first '?' as a query. The query is
        /// escaped with Uri.EscapeDataString, but '=' and '&amp;' are restored as separators. If
        /// escaping added nothing, the whole URL is simply path-encoded; otherwise the encoded
        /// prefix up to and including '?' is joined to the escaped query.
        /// </summary>
        private static string EncodeUrl(string a) {
            int num1 = a.IndexOf('?');
            if (num1 < 0) {
                return HttpUtils.UrlPathEncode(a);
            }

            num1++;
            string text1 = a.Substring(num1);
            string text2 = Uri.EscapeDataString(text1).Replace("%3D", "=").Replace("%26", "&");
            // Escaping never shortens text, so equal length means nothing in the query needed
            // escaping.
            if (text2.Length <= text1.Length) {
                return HttpUtils.UrlPathEncode(a);
            }

            string str = HttpUtils.UrlPathEncode(a.Substring(0, num1));
            StringBuilder stringBuilder = null;
            int index1 = 0;
            int startIndex = 0;
            int num2;
            // The num2 + 4 bound keeps both hex-digit reads inside text2.
            while ((num2 = text2.IndexOf(am.bkj(1513024677), startIndex, StringComparison.Ordinal)) >= 0 && num2 + 4 < text2.Length) {
                startIndex = num2 + 3;
                // When the match is followed at offsets 3 and 4 by two hex digits, the text
                // through num2 is copied and the characters at num2 + 1 and num2 + 2 are skipped.
                // For example, a match at 5 with hex digits at 8 and 9 copies through index 5,
                // resumes copying at 8 and searches again from 10.
                if (IsHexDigit(text2[num2 + 3]) && IsHexDigit(text2[num2 + 4])) {
                    if (stringBuilder == null) {
                        stringBuilder = new StringBuilder(str);
                    }

                    stringBuilder.Append(text2, index1, num2 + 1 - index1);
                    index1 = num2 + 3;
                    startIndex += 2;
                }
            }

            // The builder is created lazily, so if no match was rewritten the prefix and escaped
            // query are just concatenated.
            if (stringBuilder == null) {
                return str + text2;
            }

            stringBuilder.Append(text2, index1, text2.Length - index1);
            return stringBuilder.ToString();
        }

        public string ActivationCondition {
            // Writes into the activation element that the public constructor creates.
            set { this.RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value; }
        }

        public string DeactivationCondition {
            set {
                // Deactivation is optional, so it is created on the first set and reused
                // afterwards.
                if (this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation == null) {
                    this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(this.AnnotationElement, CreationOptions.Default);
                }

                this.RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value;
            }
        }

        public string FlashVars {
            set{
                // Index 0 is the single instance the public constructor adds to the configuration.
                RichMediaParamsElement entryParams = this.RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
                // Null or empty removes the entry. Values up to 128 characters are stored inline
                // as a string, and longer ones go into a Flate-compressed stream referenced from
                // the entry.
                if (string.IsNullOrEmpty(value)) {
                    entryParams.EntryFlashVars = null;
                } else if (value.Length <= 128) {
                    entryParams.EntryFlashVars = new Element(new StringAtom(value), this.AnnotationElement.Object);
                } else {
                    StreamObject streamObject = new StreamObject(this.Soup);
                    streamObject.SetText(value);
                    streamObject.CompressFlate();
                    entryParams.EntryFlashVars = new Element(new RefAtom(streamObject), this.AnnotationElement.Object);
                }
            }
        }
    }
}
