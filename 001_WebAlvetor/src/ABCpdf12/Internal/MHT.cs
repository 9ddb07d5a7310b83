using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Cryptography;
namespace WebAlvetor.ABCpdf12.Internal {
	// builder to fact mht files
	internal sealed class MhtBuilder {
		readonly string fileBoundary;
		StringBuilder fileData = new StringBuilder();
		UrlExplorer fileExplorerData;
		// constructors
		public MhtBuilder(UrlExplorer explorer_data) {
			fileExplorerData = explorer_data;
			// The boundary is four runs of random decimal digits (3, 4, 8 and 3 long) joined by
			// "--=--", so each archive gets its own separator and body text is unlikely to contain
			// it by chance.
			fileBoundary = "--=--" + GetRandomNumbers(3) + "--=--" + GetRandomNumbers(4) + "--=--" + GetRandomNumbers(8) + "--=--" + GetRandomNumbers(3);
		}
		string GetRandomNumbers(int numbers) {
			StringBuilder builder = new StringBuilder();
			byte[] tempBuffer = new byte[numbers];
			// A new generator is created for every call, so building one boundary creates four
			// generators.
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetNonZeroBytes(tempBuffer);
			// Each random byte is reduced modulo 10 to one decimal digit; with non-zero bytes
			// 1..255 the digits 1 to 5 come up slightly more often than 0 and 6 to 9.
			for(int i = 0; i < numbers; i++) builder.Append((tempBuffer[i] % 10).ToString());
			return builder.ToString();
		}
		// create the file
		public void Create() {
			// header
			CreateMimeHeaders();
			// html page
			string start_page = fileExplorerData.StartPage;
			WebFile start_file = null;
			// The start page is written first and then removed from Visited so the loop below does
			// not write it a second time. This removal changes the explorer's Visited map, which
			// the caller still holds.
			if(start_page != null && fileExplorerData.Visited.TryGetValue(start_page, out start_file)) {
				WriteFile(start_page, start_file);
				fileExplorerData.Visited.Remove(start_page);
			}
			// the rest
			foreach(string url in fileExplorerData.Visited.Keys) WriteFile(url, fileExplorerData.Visited[url]);
			// done
			CreateBoundary();
		}
		void CreateMimeHeaders() {
			// mime and file headerrs
			WriteMimeLine(HttpUtils.HttpHeaderMimeOleDocumentProperties + Environment.UserName + HttpUtils.HttpHeaderMimeOleDocumentPropertiesSeperator + Environment.MachineName + ">");
			WriteMimeLine(HttpUtils.HttpHeaderMimeOleDocumentTitle + fileExplorerData.Title);
			WriteMimeLine(HttpUtils.HttpHeaderMimeOleDocumentLastSaveDate + DateTime.Now.ToString(HttpUtils.HttpHeaderDateFormat));
			WriteMimeLine(HttpUtils.HttpHeaderMimeOleDocumentType);
			WriteMimeLine(HttpUtils.MimeMhtVersion);
			// Lines that start with a tab (0x09) are header continuations, so the version value
			// and the boundary parameter fold into the header line above them. The parser reads
			// the same rule as a continuation.
			WriteMimeLine(Convert.ToChar(0x09).ToString() + HttpUtils.MimeMhtVersionValue);
			WriteMimeLine(Convert.ToChar(0x09) + HttpUtils.MimeMhtBoundary + fileBoundary + HttpUtils.MimeMhtBoundaryEnding );
			WriteMimeLine(HttpUtils.MimeMhtParseComponent + GetType().ToString() + HttpUtils.MimeMhtWebCookieSeperator + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
			// A blank line ends the top-level header block; the next line begins the body headers.
			CreateMimeLineSeperator();
			WriteMimeLine(HttpUtils.HttpHeaderMime);
		}
		void WriteMimeLine(string data) {
			fileData.Append(data);
			fileData.Append(Environment.NewLine);
		}
		void CreateMimeLineSeperator() {
			WriteMimeLine(string.Empty);
		}
		void CreateBoundary() {
			CreateMimeLineSeperator();
			WriteMimeLine(HttpUtils.MimeMhtBoundaryPart + fileBoundary);
		}
		void WriteFile(string url, WebFile web_file) {
			// boundary
			if(web_file.ResponseBytes == null) return;
			CreateBoundary();
			// write headers
			if(web_file.DetectedEncoding != null) {
				WriteMimeLine(HttpUtils.HttpHeaderContentType + web_file.ContentType + HttpUtils.MimeMhtContentTypeEncoding);
				char sepr = Convert.ToChar(0x09);
				WriteMimeLine(sepr.ToString() + HttpUtils.MimeMhtContentTypeEncodingDirective + "=\"" + web_file.DetectedEncoding.WebName + HttpUtils.MimeMhtContentTypeEncodingEnd);
				WriteMimeLine(HttpUtils.HttpHeaderContentEncodingQuote);
				WriteMimeLine(HttpUtils.HttpHeaderContentLocation + url);
				CreateMimeLineSeperator();
				WriteMimeLine(QuotedPrintable.Encode(web_file.DetectedEncoding.GetString(web_file.ResponseBytes), web_file.DetectedEncoding));
			} else {
				WriteMimeLine(HttpUtils.HttpHeaderContentType + web_file.ContentType);
				WriteMimeLine(HttpUtils.HttpHeaderContentEncodingBase64);
				WriteMimeLine(HttpUtils.HttpHeaderContentLocation + url);
				CreateMimeLineSeperator();
				int len = web_file.ResponseBytes.Length;
				// Base64 lines carry 57 input bytes each, which gives 76 output characters (57 / 3
				// * 4 = 76). Bodies of up to 57 bytes fit on one line.
				if(len <= 57) {
					WriteMimeLine(Convert.ToBase64String(web_file.ResponseBytes, 0, len));
				} else {
					int i = 0;
					// The loop stops while a full 57-byte block still remains, so for len = 114 it
					// writes bytes 0..56 here and 57..113 below. The last chunk is always written
					// by the remainder line, with 1 to 57 bytes.
					for(; i + 57 < len ; i += 57) WriteMimeLine(Convert.ToBase64String(web_file.ResponseBytes, i, 57));	// 57 bytes -> 76 chars
					if(i != len) WriteMimeLine(Convert.ToBase64String(web_file.ResponseBytes, i, len - i));
				}
			}
		}
		public void SaveToFile(string filename) {
			StreamWriter file = null;
			try {
				// The archive text is written as UTF-8 in one piece. Any failure is passed on to
				// the caller.
				file = new StreamWriter(filename, false, Encoding.UTF8);
				file.Write(fileData.ToString());
			} 
			catch(Exception) {throw;}
			finally {
				if(file != null) file.Close();
				// The buffer is released after any save attempt, so this builder cannot be saved
				// twice or appended to afterwards.
				fileData = null;
			}
		}
	}
	// parser
	internal sealed partial class MhtDeconstructor {
		// headers
		public string HtmPath = string.Empty;
		public string DirPath = string.Empty;
		private Queue<MhtPart> mhtPartCollection = new Queue<MhtPart>();
		private Dictionary<string, MhtPart> mhtParts = new Dictionary<string, MhtPart>();
		public SortedList<string, string> Headers = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
		private static readonly string[] HtmlFileTypes = {HttpUtils.HttpHeaderFileExtensionHtml, HttpUtils.HttpHeaderFileExtensionHtm, HttpUtils.HttpHeaderFileExtensionXhtml};
		public static Encoding MhtEncoding {
			// Code page 1252 comes from the CodePages provider. That provider only supplies such
			// code pages, so 1252 works on .NET 6 without a registered provider.
			get {return System.Text.CodePagesEncodingProvider.Instance.GetEncoding(MhtEncodingCodePage);}
		}
		private string GetContentType() {
			string content_type;
			if(!Headers.TryGetValue(HttpUtils.HttpHeaderContentType, out content_type)) return string.Empty;
			return content_type;
		}
		private string GetBoundary() {
			string boundary;
			if(!Headers.TryGetValue(HttpUtils.MimeMhtBoundary, out boundary)) return string.Empty;
			return boundary;
		}
		private string GetEncoding() {
			string encoding;
			if(!Headers.TryGetValue(HttpUtils.MimeMhtContentTypeEncodingDirective, out encoding)) return string.Empty;
			return encoding;
		}
		// CORE Method
		private void ParseMhtFile(string filename) {
			Headers.Clear();
			mhtPartCollection.Clear();
			// open and read file using stream reader to easily read text lines
			StreamReader data = new StreamReader(filename, MhtEncoding);
			// Parse headers and create root mhail part
			try {
				MhtParseHelper.ParseHeaders(data, Headers);
				MhtParseHelper.ParseContentType(Headers, GetContentType());
				// Only multipart/related archives are split at the boundary. Any other content
				// type is treated as one part that shares the top-level headers.
				if(GetContentType().IndexOf(HttpUtils.MimeMhtContentTypeMultipartRelated, StringComparison.OrdinalIgnoreCase) != -1) ParseParts(data, GetBoundary());
				else {
					// Passing false makes the part reuse this object's Headers instead of parsing
					// its own, since the headers were already read.
					MhtPart mail = new MhtPart(data.ReadToEnd() , this, false);
					// is a complete url... use it
					if(mail.ContentLocation != string.Empty)
					{
						mail.ContentLocationOrigin = mail.ContentLocation;
						mail.NormalizeContentLocation();
					}
					// add
					mhtPartCollection.Enqueue(mail);
				}
			} finally {data.Dispose();}
		}
		public void ParseParts(TextReader reader, string boundary) {
			// read file
			StringBuilder part_data = null;
			string current_line = null;
			while((current_line = reader.ReadLine()) != null) {
				// A line counts as a boundary if it merely starts with prefix+boundary, so the
				// closing boundary with its trailing suffix also ends the current part.
				if(current_line.StartsWith(HttpUtils.MimeMhtBoundaryPart + boundary, StringComparison.Ordinal)) {
					// encounterd a part block skipped initial part of no data
					if(part_data != null) {
						try {
							// A part that fails to parse is logged to the console and dropped, and
							// the rest of the archive is still processed.
							MhtPart mail = new MhtPart(part_data.ToString() , this);
							// is a complete url... use it
							if(mail.ContentLocation != string.Empty || mail.ContentID != string.Empty)
							{
								mail.ContentLocationOrigin = mail.ContentLocation;
								mail.NormalizeContentLocation();
							}
							// add part
							mhtPartCollection.Enqueue(mail);
						}
						catch (Exception ex) {System.Console.WriteLine(ex.Message);}
					}
					// create new part
					part_data = new StringBuilder();
				}
					// add to part 
				else if(part_data != null) part_data.Append(current_line).Append(HttpUtils.HttpHeaderNewLine);
			}
		}
		public void Deconstruct(string mhtFilePath, string destination, bool arrangeForAbsoluteHTTPPath, bool makeHTMLText) {
			try {
				//
				// first make sure we have valid input sources and an output directory we can write to. Its all about error detection and validation checking
				// so of course the code looks more off putting then it should.
				if(mhtFilePath == null || mhtFilePath == string.Empty) throw new ArgumentException("Invalid Input File Argument mhtFilePath!");
				if(!File.Exists(mhtFilePath)) throw new ArgumentException("Invalid Input File Argument mhtFilePath!", mhtFilePath);
				char[] invalidPathChars = Path.GetInvalidPathChars();
				if(mhtFilePath.IndexOfAny(invalidPathChars) != -1) throw new ArgumentException("Invalid Input File Argument mhtFilePath!", mhtFilePath);
				if(destination == null || destination == string.Empty) throw new ApplicationException("Invalid Argument destination, no destination provided!");
				if(destination.IndexOfAny(invalidPathChars) != -1) throw new ArgumentException("Invalid Argument destination!", destination);
				string baseDir = string.Empty;
				string path2Use = string.Empty;
				//
				//	Get base directory unsure path argument was actually a path, or if
				//  we have to make something up
				path2Use = Path.GetFileNameWithoutExtension(destination);
				ParseMhtFile(mhtFilePath);
				// check that we have data to process
				if(mhtPartCollection.Count == 0) throw new ApplicationException(string.Format("File at location '{0}' contains no files to parse", mhtFilePath));
				// build list of files, but only if a path actually exists to build
				if(Path.HasExtension(destination)) baseDir = Path.GetDirectoryName(destination);
				else baseDir = destination;
				if(!Directory.Exists(baseDir)) throw new ApplicationException(string.Format("Directory at path '{0}' does not exist!", baseDir));
				//
				//	Create local directory to write files to; I assume should the directory contain any reserved path chars
				//  Directory.Exists() would return false!
				//
				bool isHtml;
				string combinedOutputPath = path2Use + HttpUtils.FileFolderComponentExtension;
				DirPath = combinedOutputPath = Path.Combine(baseDir, combinedOutputPath);
				// Local names must be assigned to every part before any HTML is rewritten, because
				// UpdateHTMLFiles reads every part's LocalFileName.
				WriteListviewFiles();
				// write all HTML files first, so that subsordinate files (CSS/FSS ect..) can be correctly patched into the HTML
					bool isFirstHtml = true;
				foreach(MhtPart mimePart in mhtPartCollection) {
					if(mimePart != null && mimePart.LocalFileName != null) {
						// Only the first HTML part goes into the base directory under the
						// destination name. Every other part, including later HTML, goes into the
						// resource folder.
						isHtml = string.Compare(mimePart.ContentType, HttpUtils.MimeMhtContentTypeHtml, StringComparison.OrdinalIgnoreCase) == 0;
						// construct file name to use; HTML needs to be stored in a
						// base directory for which all local files will be stored
						// in the specified sub directory created automatically by MHT.
						if(!isHtml) destination = Path.Combine(combinedOutputPath, mimePart.LocalFileName);
						else {
							// Only let first HTML found be placed in base directory
							if(isFirstHtml) {
								destination = Path.Combine (baseDir, path2Use + HttpUtils.FileExtensionMhtHtm);
								HtmPath = destination;
							}
							else destination = Path.Combine (combinedOutputPath, mimePart.LocalFileName);
							// Prevent (bad MHT created) HTM or HTML Pages from overwriting eachother!
							foreach(string htmlFileType in HtmlFileTypes) {
								// An HTML part whose local name is just "html", "htm" or "xhtml"
								// is renamed after the destination so it does not clash with its
								// siblings.
								if(string.Compare(Path.GetFileNameWithoutExtension(destination), htmlFileType, StringComparison.OrdinalIgnoreCase) == 0) {
									destination = Path.Combine(Path.GetDirectoryName(destination), path2Use + HttpUtils.FileExtensionMhtHtm);
									break;
								}
							}
							// Change the HTML Pages Content Location to absolute if requested by user
							if(arrangeForAbsoluteHTTPPath && mimePart.ContentLocation.IndexOf(':') > 0 ) {
								Uri uri = new Uri(mimePart.ContentLocation);
								string replacedHtml = AddBaseToHtml(mimePart.PartEncoding.GetString(mimePart.Body), uri.GetLeftPart(UriPartial.Authority));
								mimePart.Body = mimePart.PartEncoding.GetBytes(replacedHtml);
							}
						}
						// Local HTML File Patch Processor
						if(mimePart.IsText()) {
							// isFirstHtml is passed as the absolute flag, so only the main page
							// gets references that point into the resource folder; pages inside
							// that folder keep relative ones.
							string htmlFileData = UpdateHTMLFiles(mimePart, combinedOutputPath, makeHTMLText, isFirstHtml);
							mimePart.Body = mimePart.PartEncoding.GetBytes(htmlFileData);
						}
						// Prevent out of order issue (prior to a code change that generated 1 child HTM file, and two primary HTM files?!)
						if(isHtml) isFirstHtml = false;
						// save it to disk
						SaveMhtToDisk (destination, mimePart);
					}
				}
				// done!
			} catch(Exception) {throw;}
		}
		// updates a html file's content. update performed on either:
		// 1. all non local outlook urls, only in an input file that holds a html representation in the mime message
		// 2. all local file system urls.
		private string UpdateHTMLFiles(MhtPart part, string path, bool htm, bool absolute) {
			string part_data, local_uri;
			string content_root = null;
			part_data = part.PartEncoding.GetString (part.Body);
			List<string> references = new List<string>();
			local_uri = null;
			// replace all sources with their valid local names
			foreach(MhtPart potential_match in mhtPartCollection) {
				// is not our html file;
				if(potential_match != null) {
					// Parts whose local name contains "html" are skipped as replacement targets
					// unless the htm flag is set, so links between pages stay as they are by
					// default.
					if(!Path.HasExtension (potential_match.LocalFileName) || potential_match.LocalFileName.IndexOf(HttpUtils.HttpHeaderFileExtensionHtml, StringComparison.OrdinalIgnoreCase) == -1 || htm) {
						// test for part which made no solid computation effort to build up a local file name
						// and recording it. This is a solid test case for condition when the url is invalid of
						// can't recovered successfully. If this was in a sub part, we will likely leave the html un converted
						// giving a local file directive to Outlook in the local_file directive.
						if(potential_match.LocalFileName != string.Empty) {
							// build file
							string local_file = HttpUtils.UrlPathEncode(potential_match.LocalFileName);
							// we are reconstructing html so we need to create absolute urls for each part
							if(absolute) {
								// In absolute mode each reference becomes the folder's URI plus
								// the separator plus the encoded name; the folder URI is built
								// once, lazily.
								if(local_uri == null) local_uri = new Uri(path).ToString();
								local_file = local_uri + HttpUtils.HttpHeaderMethodFolderSeperatorOutlook + local_file;
							}
							// encode asset so it matches html representation
							local_file = HttpUtils.HtmlEncode(local_file, false);
							// save
							references.Add(local_file);
							// build search reference
							if(potential_match.ContentID != string.Empty) {
								// Parts with a Content-ID are matched by their "cid:" reference,
								// with the angle brackets stripped. Content-ID takes precedence
								// over the location.
								part_data = part_data.Replace(HttpUtils.HtmlEncode("cid:" + MhtParseHelper.DecodeContentID(potential_match.ContentID), false), local_file);
							} else if(potential_match.ContentLocationOrigin != string.Empty) {
								// solid urls just get replaced with local data
								if(!absolute) part_data = part_data.Replace(HttpUtils.HtmlEncode(potential_match.ContentLocationOrigin, false), local_file);
								else {
									// obtain path of html; being the first url function basically we can assume out html source must
									// precede the rest of the parts
									// user specified to rebuild absolute urls
									if(content_root == null) {
										string file_name = Path.GetFileName (GetUrlNameFromInvalid(part.ContentLocationOrigin));
										content_root = (file_name == string.Empty) ? string.Empty : part.ContentLocationOrigin.Substring(0, part.ContentLocationOrigin.Length - file_name.Length);
									}
									// grab remnant url, such as /images/fish&chips?hello=world&from=scottland.jpg
									// we will chop /images/ from the remnant url
									string remnant_uri = potential_match.ContentLocationOrigin;
									if(content_root != string.Empty && potential_match.ContentLocationOrigin.StartsWith(content_root, StringComparison.Ordinal)) remnant_uri = potential_match.ContentLocationOrigin.Substring(content_root.Length);
									// no chopped path, used by when we detect <link href="bing/searchbox/search.css" /> which will have no leading / forward slash
									// in which case did not cut the path and thus could not have detected it as a url
									if(remnant_uri == potential_match.ContentLocationOrigin) part_data = part_data.Replace(HttpUtils.HtmlEncode(potential_match.ContentLocationOrigin, false), local_file);
									else part_data = System.Text.RegularExpressions.Regex.Replace(part_data, HttpUtils.HttpHeaderSourceImagePrefixRegularExpression + System.Text.RegularExpressions.Regex.Escape(HttpUtils.HtmlEncode(remnant_uri, false)) + HttpUtils.HttpHeaderSourceImageSufixRegularExpression + "|" + System.Text.RegularExpressions.Regex.Escape(HttpUtils.HtmlEncode(potential_match.ContentLocationOrigin, false)), HttpUtils.HttpHeaderSourceImagePrefixCaptureGroupReassignment + local_file.Replace(HttpUtils.HttpHeaderMethodFolderSeperatorOutlook, HttpUtils.HttpHeaderMethodFolderSeperatorFileSystem) + "${2}", System.Text.RegularExpressions.RegexOptions.CultureInvariant);
								}
							}
						}
					}
				}
			}
			// build base-target element
			part_data = part_data.Replace(HttpUtils.HttpHeaderBase, string.Empty);
			// if part is html then patch its tags against the collected references
			if(part.LocalFileName.IndexOf(HttpUtils.HttpHeaderFileExtensionHtml, StringComparison.OrdinalIgnoreCase) != -1) {
				ReferencePatcher patcher = new ReferencePatcher(part.ContentLocation, references);
				return HtmlRegex.Tags.Replace(part_data, new System.Text.RegularExpressions.MatchEvaluator(patcher.Patch));
			}
			// finished
			return part_data;
		}
		private string AddBaseToHtml(string html, string path) {
			// make base target build
			string comment_open = HttpUtils.HttpHeaderBodyXhtml;
			StringBuilder build_base = new StringBuilder();
			build_base.Append(Environment.NewLine).Append(comment_open).Append(Environment.NewLine).Append(HttpUtils.HttpHeaderBaseOpen).Append(path).Append(HttpUtils.HttpHeaderBaseClose).Append(Environment.NewLine).Append(comment_open).Append(Environment.NewLine);
			// add base to html
			return System.Text.RegularExpressions.Regex.Replace(html, HttpUtils.HttpHeaderMethodHead, HttpUtils.HttpHeaderMethodHeadEvaluatorReplacement + build_base.ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		}
		private void SaveMhtToDisk(string filename, MhtPart part) {
			if(filename == string.Empty) return;
			FileStream blob = null;
			BinaryWriter blobWriter = null;
			try {
				// check output directory
				string folder = Path.GetDirectoryName(filename);
				// The resource folder is created the first time any part is written into it.
				if(!Directory.Exists(folder)) Directory.CreateDirectory(folder);
				// write output to disk
				blob = new FileStream(filename, FileMode.Create, FileAccess.Write);
				blobWriter = new BinaryWriter(blob, part.PartEncoding);
				// Outlook has a habbit of inserting [0xBBBFEF) as the UTF8 byte header, which some programmes cant render (Probably intelligently).
				// We strip it out of HTML and CSS files.
				if(part.IsText()) {
					if(part.IsUTF8TextWithBOM()) {
						// A text part that starts with the three UTF-8 BOM bytes is written
						// without them. Non-text bodies are written unchanged.
						blobWriter.Write(part.Body, 3, part.Body.Length - 3);
					} else {
						blobWriter.Write(part.Body);
					}
				} else {
					blobWriter.Write(part.Body);
				}
			} finally {
				if(blobWriter != null) blobWriter.Close();
				if(blob != null) blob.Close();
			}
		}
		private string GetUrlNameFromInvalid (string input) {
			//
			// invalid characters being forward slashes are removed
			//
			// returns a file name from a url or a safely encoded path
			//
			// /nas/gallery/gallery.jpg 
			// becomes gallery.jpg
			//
			int index = input.IndexOf('?');
			// Without a query, path separators and the other listed characters are simply removed.
			// With a query, the two sides are joined by the source-extension marker, so different
			// queries give different names.
			if(index < 0) return MhtParseHelper.PathExpr.Replace(input, string.Empty);
			return MhtParseHelper.PathExpr.Replace(input.Substring(0, index), string.Empty) + HttpUtils.HttpHeaderSourceFileExtension + MhtParseHelper.FileNameExpr.Replace (input.Substring(index + 1), string.Empty);
		}
		private string GetUrlFileName(string input) {
			string key = input.Trim();
			int index = key.IndexOf('?');
			if(index > 0) {
				// A trailing "?" is dropped. Otherwise the extension before the "?" is added again
				// at the end, so "a.js?v=1" ends in ".js" once the characters are removed.
				if(index == (key.Length - 1)) key = key.Substring(0, index).TrimEnd(null);
				else {
					int end = key.LastIndexOf('.', index - 1);
					if(end >= 0) key += key.Substring(end, index - end).TrimEnd((char[])null);
				}
			}
			// Names longer than 100 characters keep their first 50 and last 50 characters, which
			// preserves the extension. For example, 130 characters become 100.
			if(key.Length > 100) key = key.Remove(50, key.Length - 100);
			return MhtParseHelper.FileNameExpr.Replace (key, string.Empty);
		}
		public void DeleteOutput()
		{
			try {if(File.Exists(HtmPath)) File.Delete(HtmPath);} catch {}
			try {if(Directory.Exists(DirPath)) Directory.Delete(DirPath, true);} catch {}
		}
		private void WriteListviewFiles () {
			string filename, temp_name;
			int unique_name;
			string domain;
			// note that body files are not parsed!
			foreach(MhtPart part in mhtPartCollection) {
				if(part != null) {
					// build name
					filename = string.Empty;
					// A Content-ID part is named from its name parameter first. An empty result
					// falls back to the location, then to the default download name.
					if(part.ContentID != string.Empty) filename = GetUrlFileName(MhtParseHelper.DecodeName(part.Name));
					// no init name extracted from anywhere
					if(filename == string.Empty) {
						// found url
						if(part.ContentLocation != string.Empty) {
							domain = Path.GetFileName(GetUrlNameFromInvalid(part.ContentLocation));
							filename = GetUrlFileName(domain);
						}
						if(filename == string.Empty) filename = HttpUtils.DownloadDefaultName;
					}
					// local names are plain file names inside the output folder
					filename = Utilities.Replace(filename, Path.GetInvalidFileNameChars(), '_');
					// Names made only of dots and spaces would not be valid files, so the default
					// name is used instead.
					if(filename.Trim('.', ' ') == string.Empty) filename = HttpUtils.DownloadDefaultName;
					// backup check for filenames with invalid extensions ending with a comma
					if(Path.GetExtension(filename).IndexOf(',', StringComparison.OrdinalIgnoreCase) != -1) filename = Path.ChangeExtension(filename, HttpUtils.FileExtensionHtm);
					temp_name = filename;
					unique_name = 1;
					// so we can do local highlight matching
					while(mhtParts.ContainsKey(temp_name)) {
						temp_name = Path.GetFileNameWithoutExtension(filename) + unique_name.ToString() + Path.GetExtension(filename);
						unique_name++;
					}
					// add
					mhtParts.Add(temp_name, part);
					part.LocalFileName = temp_name;
				}
			}
		}
		internal const int MhtEncodingCodePage = 1252;
		// patches the tags of an html part with the collected local references
		private sealed partial class ReferencePatcher {
			private Uri site;
			private List<string> references;
			public ReferencePatcher(string location, List<string> local_references) {
				try {
					site = new Uri(location);
					references = local_references;
				} catch(UriFormatException) {
					// A location that is not an absolute URI, such as an empty or relative one,
					// falls back to an empty relative Uri; the references are still assigned.
					site = new Uri(string.Empty, UriKind.Relative);
					references = local_references;
				}
			}
		}
	}
	// parser helper
	internal static class MhtParseHelper {
		public static readonly System.Text.RegularExpressions.Regex PathExpr = new System.Text.RegularExpressions.Regex("[/?\\ \\*\\^&]", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		public static readonly System.Text.RegularExpressions.Regex FileNameExpr = new System.Text.RegularExpressions.Regex("[/<>:\"/\\|\\?\\*\\^&]", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
		private static readonly string[] HttpHeaders = {HttpUtils.HttpHeaderContentEncoding, HttpUtils.MimeMhtContentTypeEncodingDirective, HttpUtils.HttpHeaderContentBase, HttpUtils.HttpHeaderContentDescription, HttpUtils.HttpHeaderContentType, HttpUtils.HttpHeaderContentDisposition, HttpUtils.HttpHeaderContentTransferEncoding, HttpUtils.HttpHeaderContentLocation, HttpUtils.MimeMhtContentTypeName, HttpUtils.HttpHeaderContentId};
		// top level headers are stored into sorted list container. Headers are parsed with support for header continuation.
		public static void ParseHeaders(TextReader reader, SortedList<string, string> headers) {
			string line = null;
			int HttpHeaderIndex;
			// parse headers
			string data;
			string key = null;
			data = string.Empty;
			bool continuation = false;
			// Headers end at the first empty line or at the end of input. A line that is not one
			// of the known headers and not a continuation is ignored.
			while(!String.IsNullOrEmpty(line = reader.ReadLine())) {
				// check if the header is one of our defined http headers
				HttpHeaderIndex = 0;
				while(HttpHeaderIndex < HttpHeaders.Length) {
					// string of defined content tokens
					if(
						line.Length > HttpHeaders[HttpHeaderIndex].Length && 
						line[HttpHeaders[HttpHeaderIndex].Length] == ':' && 
						line.StartsWith(HttpHeaders[HttpHeaderIndex], StringComparison.OrdinalIgnoreCase)
					) {
						// extract key and data
						if(key != null) headers.Add(key, Decode(data.TrimEnd()));
						// set key
						key = HttpHeaders[HttpHeaderIndex];
						data = line.Substring(key.Length + 1).TrimStart();
						continuation = true;
						break;
					}
					HttpHeaderIndex++;
				}
				// is a header continuation add to existing header
				// if continuation then parse first, else parse standard else break
				if(HttpHeaderIndex >= HttpHeaders.Length && continuation) {
					// A line that starts with whitespace extends the current header after dropping
					// its first character. Any other unknown line ends the continuation.
					if((line[0] == ' ' || line[0] == '\t')) {
						// continuation towards line end
						if(data != string.Empty)  data += line.Substring(1);
						// continuation at line start
						else data = line.TrimStart();
					} else continuation = false;
				}
			}
			// check if we overflowed
			if(key == null) throw PDFException.Create(HttpUtils.HttpHeaderParseErrorOverflow);
			headers.Add(key, Decode(data));
		}
		public static void ParseContentType(SortedList<string, string> seed, string element) {
			// Each "k=v" parameter is added once and keeps any value already present. The bare
			// value, such as "text/html", replaces the full Content-Type string.
			foreach(string part in element.Split(new char[] {';'})) {
				string[] pieces = part.Split(new char[] {'='}, 2);
				string key = pieces[0].Trim();
				if(!seed.ContainsKey(key)) {
					if(pieces.Length > 1) seed.Add(key, pieces[1].Trim().Trim(new char[] {'"'}));
					else seed[HttpUtils.HttpHeaderContentType] = key;
				}
			}
		}
		public static string DecodeName(string name) {
			return HttpUtils.UrlDecode(name.Trim().Replace(HttpUtils.MimeMhtCompareNameNewLine, string.Empty).Replace(HttpUtils.HttpHeaderNewLine, string.Empty).Replace(HttpUtils.HttpHeaderMultiLine, string.Empty));
		}
		public static string EncodeName(string name) {
			return HttpUtils.UrlEncode(name);
		}
		public static string DecodeContentID(string content_id) {
			string id = content_id.Trim();
			if(id.StartsWith("<", StringComparison.Ordinal)) id = id.Remove(0,1);
			if(id.EndsWith(">", StringComparison.Ordinal)) id = id.Remove(id.Length - 1, 1);
			return id;
		}
		public static string Decode(string header_data) {
			int begin = header_data.IndexOf(HttpUtils.MimeMhtEncodedStart, StringComparison.Ordinal);
			if(begin != -1) {
				// Only the first encoded word is decoded, and the whole header is replaced by its
				// text. For "=?utf-8?B?..?=" the pieces are the charset, B, then the text.
				string[] pieces = header_data.Substring(begin + 2).Split(new char[] {'?'});
				if(pieces.Length > 2) {
					string charset = pieces[0];
					string encoding = pieces[1];
					string text = pieces[2];
					try {
						Encoding the_encoding =  System.Text.CodePagesEncodingProvider.Instance.GetEncoding(charset) ?? Encoding.GetEncoding(charset);
						if(string.Compare(encoding, HttpUtils.MimeMhtEncodingQuotedPrintable, StringComparison.OrdinalIgnoreCase) == 0) return the_encoding.GetString(QuotedPrintable.Decode(text));
						if(string.Compare(encoding, HttpUtils.MimeMhtEncodingBase64, StringComparison.OrdinalIgnoreCase) == 0) return the_encoding.GetString(Convert.FromBase64String(text));
					} catch(Exception) {throw;}
				}
			}
			return header_data;
		}
	}
	// parser container holding data found encapsulated in a boundary
	internal sealed class MhtPart {
		public SortedList<string, string> Headers;
		public MhtPart(string data, MhtDeconstructor container) : this(data, container, true) {}
		private string _properFileName;
		public string LocalFileName {
			get {return _properFileName;}
			set {_properFileName = value;}
		}
		public byte[] Body = new byte[0];
		public string ContentLocationOrigin = string.Empty;
		public MhtPart(string data, MhtDeconstructor container, bool is_mhtml) {
			// create mail part with headers
			if(data == string.Empty) return;
			StringReader reader = new StringReader(data);
			try {
				if(is_mhtml) {
					Headers = new SortedList<string, string>(StringComparer.OrdinalIgnoreCase);
					MhtParseHelper.ParseHeaders(reader, Headers);
				}
				else Headers = container.Headers;
				MhtParseHelper.ParseContentType(Headers, ContentType);
				// parse only content type
				if(ContentType.IndexOf(HttpUtils.MimeMhtContentTypeMultipartRelated, StringComparison.OrdinalIgnoreCase) != -1) container.ParseParts(reader, Boundary);
				else SetContent(reader); // content
			} finally {
				reader.Dispose();
			}
		}
		public Encoding PartEncoding {
			get {
				string charset;
				// An unknown charset falls through to the BOM check: UTF-8 if the body has a BOM,
				// code page 1252 otherwise.
				if(Headers.TryGetValue(HttpUtils.MimeMhtContentTypeEncodingDirective, out charset)) {
					try {
						Encoding part_encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(charset);
						if(part_encoding == null) part_encoding = System.Text.CodePagesEncodingProvider.Instance.GetEncoding(MhtDeconstructor.MhtEncodingCodePage);
						return part_encoding;
					} catch {}
				}
				if(!IsUTF8TextWithBOM()) return MhtDeconstructor.MhtEncoding;
				return Encoding.UTF8;
			}
		}
		public string ContentTransferEncoding {
			get {
				string transfer_encoding;
				if(Headers.TryGetValue(HttpUtils.HttpHeaderContentTransferEncoding, out transfer_encoding)) {
					// browsing saved via chrome may of merged quoted printable with 7bit
					if(transfer_encoding.IndexOf(HttpUtils.MimeMhtEncodingQuotedPrintable, StringComparison.OrdinalIgnoreCase) != -1) return HttpUtils.MimeMhtEncodingQuotedPrintable;
					if(transfer_encoding.IndexOf(HttpUtils.MimeMhtEncodingBase64, StringComparison.OrdinalIgnoreCase) != -1) return HttpUtils.MimeMhtEncodingBase64;
					return transfer_encoding;
				}
				return string.Empty;
			}
		}
		public string ContentType {
			get {
				string content_type;
				if(!Headers.TryGetValue(HttpUtils.HttpHeaderContentType, out content_type)) return string.Empty;
				return content_type;
			}
		}
		public string Boundary {
			get {
				string boundary;
				if(!Headers.TryGetValue(HttpUtils.MimeMhtBoundary, out boundary)) return string.Empty;
				return boundary;
			}
		}
		public string ContentLocation {
			get {
				string location;
				if(!Headers.TryGetValue(HttpUtils.HttpHeaderContentLocation, out location)) return string.Empty;
				return location;
			}
			set {
				if (string.IsNullOrEmpty(value)) Headers.Remove(HttpUtils.HttpHeaderContentLocation);
				else Headers[HttpUtils.HttpHeaderContentLocation] = value;
			}
		}
		public string ContentID {
			get {
				string id;
				if(!Headers.TryGetValue(HttpUtils.HttpHeaderContentId, out id)) return string.Empty;
				return id;
			}
			set {
				if (string.IsNullOrEmpty(value)) Headers.Remove(HttpUtils.HttpHeaderContentId);
				else Headers[HttpUtils.HttpHeaderContentId] = value;
			}
		}
		public string Name {
			get {
				string name;
				if(!Headers.TryGetValue(HttpUtils.MimeMhtContentTypeName, out name)) return string.Empty;
				return name;
			}
			set {
				if (string.IsNullOrEmpty(value)) Headers.Remove(HttpUtils.MimeMhtContentTypeName);
				else Headers[HttpUtils.MimeMhtContentTypeName] = value;
			}
		}
		// test detection
		private bool IsGif() {
			return Body.Length > 2 && (Encoding.ASCII.GetString(Body, 0, 3) == HttpUtils.FileAssociationGifString);
		}
		private bool IsJpeg() {
			// For a JPEG the body must start with 0xFF 0xD8 and end with 0xFF 0xD9, so a truncated
			// file is not recognised as JPEG.
			return (Body.Length > 1 && Body[0] == 0xFF && Body[1] == 0xD8 && Body[Body.Length -2] == 0xFF && Body[Body.Length -1] == 0xD9);
		}
		private bool IsTiff() {
			return Body.Length > 1 && ((Body[0] == 0x49 && Body[1] == 0x49) || Body[0] == 0x4D && Body[1] == 0x4D);
		}
		private bool IsPng() {
			return Body.Length > 7 && Body[0] == 0x89 && Body[1] == 0x50 && Body[2] == 0x4E && Body[3] == 0x47 && Body[4] == 0x0D && Body[5] == 0x0A && Body[6] == 0x1A && Body[7] == 0x0A;
		}
		private bool IsBmp() {
			return Body.Length > 1 && (Body[0] == 0x42 && Body[1] == 0x4D);
		}
		public bool IsText() {
			string extension = Path.GetExtension(LocalFileName);
			// Because of operator precedence, any "text" content type makes the part text. A .htm,
			// .css or .js extension counts only when the type is also the XHTML type.
			if(
				ContentType.IndexOf(HttpUtils.MimeMhtContentTypeText, StringComparison.OrdinalIgnoreCase) != -1 ||
				(string.Compare(extension, HttpUtils.FileExtensionHtm, StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(extension, HttpUtils.FileExtensionCss, StringComparison.OrdinalIgnoreCase) == 0 ||
					string.Compare(extension, HttpUtils.FileExtensionJavascript, StringComparison.OrdinalIgnoreCase) == 0
				) && string.Compare(ContentType, HttpUtils.MimeMhtContentTypeXhtml, StringComparison.OrdinalIgnoreCase) == 0
			) return true;
			return false;
		}
		public bool IsUTF8TextWithBOM() {
			// Detecting utf-8 by header (Outlook/http:// versions)
			if(Body.Length >= 3 && Body[0] == 0xef && Body[1] == 0xbb && Body[2] == 0xbf) return true;
			return false;
		}
		private void SetContent(TextReader reader) {
			if(ContentTransferEncoding == HttpUtils.MimeMhtEncodingQuotedPrintable) {
				Body = QuotedPrintable.Decode(reader.ReadToEnd());
				return;
			} 
			if(ContentTransferEncoding == HttpUtils.MimeMhtEncodingBase64) {
				string base64_part = reader.ReadToEnd().Trim();
				Body = Convert.FromBase64String(base64_part);
				return;
			} 
			Body = PartEncoding.GetBytes(reader.ReadToEnd());
		}
		public void NormalizeContentLocation() {
			if(ContentLocation != string.Empty) ContentLocation = CleanUri(ContentLocation);
			// image file type normalizing
			if(ContentType.IndexOf(HttpUtils.MimeMhtContentTypeImage, StringComparison.OrdinalIgnoreCase) != -1 || ContentType.IndexOf(HttpUtils.MimeMhtContentTypeApplication, StringComparison.OrdinalIgnoreCase) != -1) {
				if(IsPng()) {
					ContentLocation = Path.ChangeExtension(ContentLocation, HttpUtils.FileExtensionPNG);
					return;
				}
				if(IsTiff()) {
					ContentLocation = Path.ChangeExtension(ContentLocation, HttpUtils.FileExtensionTif);
					return;
				}
				if(IsJpeg()) {
					string file_extension = Path.GetExtension(ContentLocation);
					if(
						(string.Compare(file_extension, HttpUtils.FileExtensionJpg, StringComparison.OrdinalIgnoreCase) != 0) &&
						(string.Compare(file_extension, HttpUtils.FileExtensionJpeg, StringComparison.OrdinalIgnoreCase) != 0)
					) {
						ContentLocation = Path.ChangeExtension(ContentLocation, HttpUtils.FileExtensionJpeg);
						return;
					}
				} else {
					if (IsGif()) {
						ContentLocation = Path.ChangeExtension(ContentLocation, HttpUtils.FileExtensionGif);
						return;
					}
					if (IsBmp()) {
						ContentLocation = Path.ChangeExtension(ContentLocation, HttpUtils.FileExtensionBmp);
						return;
					}
				}
			}
			// assume as is
		}
		// remove bad characters found in a uri string
		private static string CleanUri(string uri) {
			char[] valid_chars = Path.GetInvalidPathChars();
			int index = uri.IndexOf('?');
			// no search data
			if(index < 0) uri = Utilities.Replace(uri, valid_chars, '_');
			else {
				// trim space at end of filename
				while(index > 0 && Utilities.IsTrimmed(uri[index-1])) index--;
				// find last extension
				int indexEnd = (index <= 0) ? -1 : uri.LastIndexOf('.', index - 1);
				if(indexEnd < 0) uri = Utilities.ReplaceSubstring(uri, 0, index, valid_chars, '_') + HttpUtils.XHTMLCommentDash + Guid.NewGuid().ToString();
				else uri = Utilities.ReplaceSubstring(uri, 0, indexEnd, valid_chars, '_') + HttpUtils.XHTMLCommentDash + Guid.NewGuid().ToString() + Utilities.ReplaceSubstring(uri, indexEnd, index - indexEnd, valid_chars, '_');
			}
			return uri;
		}
	}
}
