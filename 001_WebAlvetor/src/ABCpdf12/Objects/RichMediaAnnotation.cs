/*
 * Builds a PDF RichMedia annotation that plays a video or Flash asset, either embedded from a
 * local file or referenced by URL. The public constructor checks the MIME type and creates a file
 * specification for the asset. It then links that file into a content dictionary, which holds an
 * asset name tree and one configuration with one instance, and into a settings dictionary whose
 * activation points at that configuration. The activation, deactivation and FlashVars setters edit
 * that settings tree, so they depend on the structure the public constructor builds. The two
 * escape helpers produce the asset name used for F, UF and the name-tree key.
 */
using System;
using System.IO;
using System.Text;
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf12.Atoms;
using WebAlvetor.ABCpdf12.Elements;
using WebAlvetor.ABCpdf12.Objects;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf12.Objects {
	/// <summary>
	/// Represents an annotation containing multimedia media, such as video or Flash.
	/// </summary>
	public class RichMediaAnnotation : Annotation {
		/// <summary>
		/// Name returned when escaping a file name leaves only dots.
		/// </summary>
		const string GeneratedFileName = "file";

		/// <summary>
		/// Initializes a new instance of the <see cref="RichMediaAnnotation"/> class for a given Doc, rectangle, content and subtype.
		/// </summary>
		/// <param name="doc">Doc to own the new RichMediaAnnotation</param>
		/// <param name="rect">The extent of the annotation</param>
		/// <param name="filePathOrUrl">The content (local path or URL)</param>
		/// <param name="mediaType">The content MIME type</param>
		public RichMediaAnnotation(Doc doc, XRect rect, string filePathOrUrl, string mediaType) : base(doc, "RichMedia") {
			// Only these four MIME types are accepted; anything else throws before any element is
			// created.
			if (mediaType != "application/futuresplash" && mediaType != "video/mp4" && mediaType != "video/mpeg" && mediaType != "video/x-m4v") {
				throw new ArgumentException("Unknown flash type.", "flashType");
			}

			// create element
			RichMediaElement = new RichMediaAnnotationElement(AnnotationElement.Object);

			// setup widget components
			RichMediaElement.EntryRect = new RectangleElement(ArrayAtom.FromXRect(rect), this);
			// The same file specification is shared by the name tree and the instance below.
			FullFileSpecificationElement asset = new FullFileSpecificationElement(RichMediaElement, CreationOptions.Default);
			asset.EntryType = "Filespec";
			string name;
			{
				// prepare name

				if (filePathOrUrl.StartsWith("http", System.StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("ftp", System.StringComparison.OrdinalIgnoreCase)
					|| filePathOrUrl.StartsWith("File", System.StringComparison.OrdinalIgnoreCase)) {
					// URL

					asset.EntryFS = "URL";
					// URL assets are referenced, not embedded; the check above is a
					// case-insensitive prefix match only.
					name = EscapeUrlForPdf(filePathOrUrl);
				} else {
					// local

					FileInfo fileFlash = new FileInfo(filePathOrUrl);
					asset.EntryEF = new EmbeddedFileSetElement(RichMediaElement, CreationOptions.Default);
					// Only the file's name, not its directory, becomes the asset name.
					asset.EntryEF.EntryF = GetOrEmbedFile(fileFlash);
					name = EscapeFileNameForPdf(fileFlash.Name);
				}
			}


			// F, UF and the name-tree key all use this one escaped name, so they stay consistent.
			asset.EntryF = name;
			asset.EntryUF = name;
			RichMediaElement.Object.AdbeExtLevel = new int[] { 17, 3 };

			// Content, configuration, instance and settings are indirect objects; params,
			// activation and the arrays are direct.
			RichMediaContentElement richMediaContent = new RichMediaContentElement(RichMediaElement, CreationOptions.Indirect);
			richMediaContent.EntryType = "RichMediaContent";
			richMediaContent.EntryAssets = new NameTreeNodeElement<FileSpecificationElement>(RichMediaElement, CreationOptions.Indirect);
			richMediaContent.EntryAssets.EntryNames = new ArrayElement<Element>(RichMediaElement, CreationOptions.Default);
			// The Names array holds key/value pairs: the string key first, then the file
			// specification.
			richMediaContent.EntryAssets.EntryNames.Add(new Element(new StringAtom(name), RichMediaElement.Host));
			richMediaContent.EntryAssets.EntryNames.Add(asset);

			RichMediaConfigElement emConfig = new RichMediaConfigElement(RichMediaElement, CreationOptions.Indirect);
			emConfig.EntryType = "RichMediaConfiguration";
			emConfig.EntrySubtype = mediaType;

			RichMediaInstanceElement emInstance = new RichMediaInstanceElement(RichMediaElement, CreationOptions.Indirect);
			emInstance.EntryType = "RichMediaInstance";
			emInstance.EntrySubtype = mediaType;
			emInstance.EntryParams = new RichMediaParamsElement(RichMediaElement, CreationOptions.Default);
			emInstance.EntryParams.EntryType = "RichMediaParams";
			emInstance.EntryParams.EntryBinding = "Foreground";
			emInstance.EntryAsset = asset;

			emConfig.EntryInstances = new ArrayElement<RichMediaInstanceElement>(RichMediaElement, CreationOptions.Default);
			emConfig.EntryInstances.Add(emInstance);

			richMediaContent.EntryConfigurations = new ArrayElement<RichMediaConfigElement>(RichMediaElement, CreationOptions.Default);
			richMediaContent.EntryConfigurations.Add(emConfig);

			RichMediaElement.EntryRichMediaContent = richMediaContent;

			RichMediaSettingsElement settings = new RichMediaSettingsElement(RichMediaElement, CreationOptions.Indirect);
			settings.EntryType = "RichMediaSettings";
			settings.EntryActivation = new RichMediaActivationElement(RichMediaElement, CreationOptions.Default);
			settings.EntryActivation.EntryType = "RichMediaActivation";
			// This link to the same configuration is the path FlashVars later follows to reach the
			// instance.
			settings.EntryActivation.EntryConfiguration = emConfig;

			RichMediaElement.EntryRichMediaSettings = settings;
		}

		internal RichMediaAnnotation(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// The ActivationCondition.
		/// </summary>
		public string ActivationCondition { set { RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryCondition = value; } }
		/// <summary>
		/// The DeactivationCondition.
		/// </summary>
		public string DeactivationCondition { set {
			// The deactivation dictionary is created on first use and reused by later sets.
			if (RichMediaElement.EntryRichMediaSettings.EntryDeactivation == null) {
				RichMediaElement.EntryRichMediaSettings.EntryDeactivation = new RichMediaDeactivationElement(AnnotationElement, CreationOptions.Default);
			}
			RichMediaElement.EntryRichMediaSettings.EntryDeactivation.EntryCondition = value;
         } }
		/// <summary>
		/// The FlashVars.
		/// Set the value to null to remove.
		/// </summary>
		public string FlashVars {
			set {
				// Reads the params of the first instance in the configuration that the activation
				// dictionary references.
				RichMediaParamsElement flashvars = RichMediaElement.EntryRichMediaSettings.EntryActivation.EntryConfiguration.EntryInstances[0].EntryParams;
				if (string.IsNullOrEmpty(value)) {
					flashvars.EntryFlashVars = null;
				} else if (value.Length <= 128) {
					flashvars.EntryFlashVars = new Element(new StringAtom(value), AnnotationElement.Object);
				} else {
					StreamObject emFlashVarsStream = new StreamObject(Soup);
					emFlashVarsStream.SetText(value);
					emFlashVarsStream.CompressFlate();
					flashvars.EntryFlashVars = new Element(new RefAtom(emFlashVarsStream), AnnotationElement.Object);
				}
			}
		}

		/// <summary>
		/// The fully-typed element.
		/// </summary>
		public RichMediaAnnotationElement RichMediaElement { get; private set; }

		/// <summary>
		/// Encodes the name, caps it at 255 characters, drops trailing dots and trims a %XX escape
		/// that the cut left incomplete. For example, a cut ending in "%2" loses two characters.
		/// </summary>
		static string EscapeFileNameForPdf(string str) {
			str = HttpUtils.UrlPathEncode(str);
			int cnt = str.Length;
			if (cnt > 255) {
				cnt = 255;
			}
			// A name made only of dots falls back to GeneratedFileName.
			while (str[cnt - 1] == '.') {
				cnt--;
				if (cnt <= 0) {
					return GeneratedFileName;
				}
			}
			if (str[cnt - 1] == '%') {
				cnt -= 1;
			} else if (cnt > 1 && str[cnt - 2] == '%') {
				cnt -= 2;
			}
			if (cnt < str.Length) {
				str = str.Substring(0, cnt);
			}
			return str;
		}

		/// <summary>
		/// ASCII hex digit check, accepting either case.
		/// </summary>
		static bool UrlIsHexDigit(char c) {
			return c >= '0' && c <= '9' || c >= 'A' && c <= 'F' || c >= 'a' && c <= 'f';
		}

		/// <summary>
		/// Encodes the part up to and including '?' with UrlPathEncode and escapes the query while
		/// keeping '=' and '&amp;'. It then restores escapes that were already present. For
		/// example, "a=%41 b" becomes "a%3D%2541%20b", then "a=%2541%20b", and the loop turns
		/// "%2541" back into "%41", giving "a=%41%20b".
		/// </summary>
		static string EscapeUrlForPdf(string str) {
			int i = str.IndexOf('?');
			if (i < 0) {
				// nothing to do - no query string
				return HttpUtils.UrlPathEncode(str);
			}
			++i;

			string query = str.Substring(i);
			string escapedQuery = System.Uri.EscapeDataString(query).Replace("%3D", "=").Replace("%26", "&");
			// If the escaped query is no longer than the original, nothing needed escaping.
			if (escapedQuery.Length <= query.Length) {
				// nothing in the query needs escaping
				return HttpUtils.UrlPathEncode(str);
			}

			// we have to put the escaped characters back
			StringBuilder builder = null;
			int lastFrom = 0;

			string prefix = HttpUtils.UrlPathEncode(str.Substring(0, i));

			// Each match appends the text up to and including '%' and skips the "25". The check j
			// + 4 < Length requires at least one character after the two hex digits.
			for (int j = 0; (j = escapedQuery.IndexOf('%', j)) >= 0 && j + 4 < escapedQuery.Length;) {
				if (escapedQuery[j + 1] == '2' && escapedQuery[j + 2] == '5' && UrlIsHexDigit(escapedQuery[j + 3]) && UrlIsHexDigit(escapedQuery[j + 4])) {
					// actual value
					if (builder == null) {
						builder = new StringBuilder(prefix);
					}
					builder.Append(escapedQuery, lastFrom, j + 1 - lastFrom);
					lastFrom = j + 3;
					j += 2;
				}
				j += 3;
			}

			// No "%25" followed by two hex digits was found, so the escaped query is used as it
			// is.
			if (builder == null) {
				// it wasn't shorter after all - give up
				return prefix + escapedQuery;
			}

			builder.Append(escapedQuery, lastFrom, escapedQuery.Length - lastFrom);

			return builder.ToString();
		}
	}
}
