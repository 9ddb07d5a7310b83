using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using ndirect = WebAlvetor.ABCpdf14.Internal.NIndirectObject;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;

namespace WebAlvetor.ABCpdf13.Objects {
	/// <summary>
	/// A file specification represents the name and location of a file and optionally may also include references to embedded data.
	/// </summary>
	[Category("Component"),
	Description("A file specification represents the name and location of a file and optionally may also include references to embedded data."),
	]
	public class FileSpecification : IndirectObject, IEquatable<FileSpecification> {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string _platform = AmFixes.bkj(1512980445);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<string> _platforms = new List<string>(new string[] { AmFixes.bkj(1512980445), AmFixes.bkj(1512980394), AmFixes.bkj(1512980386), AmFixes.bkj(1512980408), AmFixes.bkj(1512980406) });
		internal FileSpecification(ndirect inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
		internal FileSpecification(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }
		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		[Category("Settings"),
		Description("FileSpecification constructor."),
		]
		public FileSpecification(ObjectSoup soup) : base(AmFixes.bkj(1512980365)) {
			// A null soup leaves the specification unregistered.
			if (soup != null) { 		
				soup.Add(this);
			}
		}
		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		[Category("Settings"),
		Description("FileSpecification constructor."),
		]
		public FileSpecification(ObjectSoup soup, string path) : base(AmFixes.bkj(1512980365)) {
			soup.Add(this);
			// Only the file name is kept, URL-encoded, so Uri never carries the local directory.
			Uri = HttpUtils.UrlEncode(Path.GetFileName(path));
			EmbeddedFile = new EmbeddedFile(soup, path);
		}
		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category("Settings"),
		Description("Test whether the two FileSpecifications are the same."),
		]
		public bool Equals(FileSpecification other) {
			return base.Equals(other);
		}
		/// <summary>
		/// A description of the file for use in a user interface.
		/// </summary>
		[Category("Settings"),
		Description("A description of the file for use in a user interface."),
		]
		public string Description {
			get {
				return GetNullableString(AmFixes.bkj(1512980346));
			}
			set {
				SetNullableString(AmFixes.bkj(1512980346), value);
			}
		}
		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[Category("Settings"),
		Description("The default platform being used for the file specification."),
		]
		public string Platform {
			get {
				return _platform;
			}
			set {
				// Unknown or null platforms are ignored silently and the previous platform stays
				// in effect.
				if (value != null && _platforms.Contains(value)) {
					_platform = value;
				}
			}
		}
		/// <summary>
		/// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. 
		/// </summary>
		[Category("Settings"),
		Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. "),
		]
		public string Uri {
			get {
				string value = GetPath(_platform);
				if (value == null && _platform == AmFixes.bkj(1512980445)) {
					value = GetPath(AmFixes.bkj(1512980394));
				}
				return value;
			}
			set {
				if (value != null) {
					// Constructing a Uri throws on malformed syntax, so bad values are rejected
					// before anything is written; the result itself is discarded.
					if (_platform == AmFixes.bkj(1512980445) || _platform == AmFixes.bkj(1512980394)) {
						// Relative Uris are fine but we do want to check the syntax is valid. We don't want to generate uri's with spaces etc.
						new System.Uri(value, UriKind.RelativeOrAbsolute);
					}
				}
				SetPath(_platform, value);
				// Writing under the default platform also writes the second platform, keeping the
				// two in step.
				if (_platform == AmFixes.bkj(1512980445)) {
					SetPath(AmFixes.bkj(1512980394), value);
				}
			}
		}
		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings"),
		Description("The embedded file if one has been embedded in the PDF."),
		]
		public EmbeddedFile EmbeddedFile {
			get {
				EmbeddedFile value = GetEmbeddedFile(_platform);
				if (value == null && _platform == AmFixes.bkj(1512980445)) {
					value = GetEmbeddedFile(AmFixes.bkj(1512980394));
				}
				return value;
			}
			set {
				// Setting a single file clears the multi-file list first so the two do not
				// disagree.
				EmbeddedFiles = null;
				SetEmbeddedFile(_platform, value);
				if (_platform == AmFixes.bkj(1512980445)) {
					SetEmbeddedFile(AmFixes.bkj(1512980394), value);
				}
			}
		}
		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings"),
		Description("The embedded file if one has been embedded in the PDF."),
		]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles {
			get {
				Tuple<string, EmbeddedFile>[] value = GetEmbeddedFiles(_platform);
				if (value == null && _platform == AmFixes.bkj(1512980445)) {
					value = GetEmbeddedFiles(AmFixes.bkj(1512980394));
				}
				return value;
			}
			set {
				SetEmbeddedFiles(_platform, value);
				if (_platform == AmFixes.bkj(1512980445)) {
					SetEmbeddedFiles(AmFixes.bkj(1512980394), value);
				}
				// The single embedded file is kept as the first entry of the list, or cleared when
				// the list is null or empty.
				EmbeddedFile current = (value != null && value.Length > 0) ? value[0].Item2 : null;
				SetEmbeddedFile(_platform, current);
				if (_platform == AmFixes.bkj(1512980445)) {
					SetEmbeddedFile(AmFixes.bkj(1512980394), current);					
				}
			}
		}
		/// <summary>
		/// Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.
		/// </summary>
		[Category("Settings"),
		Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached."),
		]
		public bool Volatile {
			get {
				bool? result = GetNullableBool(AmFixes.bkj(1512980342));
				// An absent entry reads as false.
				if (result == null) result = false;
				return (bool)result;
			}
			set {
				SetNullableBool(AmFixes.bkj(1512980342), value);
			}
		}
		/// <summary>
		/// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
		/// </summary>
		[Category("Settings"),
		Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard."),
		]
		public void Rationalize() {
			string path = null;
			EmbeddedFile file = null;
			Tuple<string, EmbeddedFile>[] files = null;
			// For each of path, file and file list, takes the first platform in list order that
			// has one.
			foreach (string current in _platforms) {
				if (path == null) path = GetPath(current);
				if (file == null) file = GetEmbeddedFile(current);
				if (files == null) files = GetEmbeddedFiles(current);
			}
			// Every other platform's entries are removed, and the values found are then written to
			// the two kept platforms alike.
			foreach (string current in _platforms) {
				if (current != AmFixes.bkj(1512980445) && current != AmFixes.bkj(1512980394)) {
					SetPath(current, null);
					SetEmbeddedFile(current, null);
					SetEmbeddedFiles(current, null);
				}
			}
			SetPath(AmFixes.bkj(1512980445), path);
			SetEmbeddedFile(AmFixes.bkj(1512980445), file);
			SetEmbeddedFiles(AmFixes.bkj(1512980445), files);
			SetPath(AmFixes.bkj(1512980394), path);
			SetEmbeddedFile(AmFixes.bkj(1512980394), file);
			SetEmbeddedFiles(AmFixes.bkj(1512980394), files);
		}
		/// <summary>
		/// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
		/// </summary>
		[Category("Settings"),
		Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned."),
		]
		public string GetPath(string platform) {
			return Resolve(Atom.GetItem(Atom, platform)) is StringAtom path ? path.Text : null;
		}
		/// <summary>
		/// Set the path to the file for the specified platform. Setting to null will remove the path.
		/// </summary>
		[Category("Settings"),
		Description("Set the path to the file for the specified platform. Setting to null will remove the path."),
		]
		public string SetPath(string platform, string path) {
			if (path != null) {
				if (platform == AmFixes.bkj(1512980394)) {
					// Round-tripping through UTF-8 keeps characters outside ASCII for this platform.
					path = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(path));
				}
				SetInfo(AmFixes.bkj(1512968648) + platform + AmFixes.bkj(1512980303), path);
			} else {
				SetInfo(AmFixes.bkj(1512968648) + platform + AmFixes.bkj(1512967593), string.Empty);
			}
			return path;
		}
		internal EmbeddedFile GetEmbeddedFile(string platform) {
			DictAtom embeddedFiles = Resolve(Atom.GetItem(Atom, AmFixes.bkj(1512980315))) as DictAtom;
			using(StreamObject obj = ResolveObj(Atom.GetItem(embeddedFiles, platform)) as StreamObject) {
				return obj != null ? new EmbeddedFile(obj.ID, obj.Doc.ObjectSoup) : null;
			}
		}
		internal void SetEmbeddedFile(string platform, EmbeddedFile file) {
			DictAtom embeddedFiles = Resolve(Atom.GetItem(Atom, AmFixes.bkj(1512980315))) as DictAtom;
			if (file != null) {
				if (embeddedFiles == null) {
					embeddedFiles = Atom.SetItem(Atom, AmFixes.bkj(1512980315), new DictAtom()) as DictAtom;
				}
				embeddedFiles[platform] = new RefAtom(AddIndirectObject(file));
			} else {
				if (embeddedFiles != null) {
					embeddedFiles.Remove(platform);
				}
			}
		}
		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform) {
			List<Tuple<string, EmbeddedFile>> result = null;
			DictAtom embeddedFile = Resolve(Atom.GetItem(Atom, AmFixes.bkj(1512980304))) as DictAtom;
			if (embeddedFile != null) {
				ArrayAtom parts = Resolve(Atom.GetItem(embeddedFile, platform)) as ArrayAtom;
				if (parts != null)
					result = new List<Tuple<string, EmbeddedFile>>();
				// The array holds name and stream pairs, so an odd trailing element is ignored;
				// for example five elements yield two pairs.
				int count = parts != null ? parts.Count / 2 : 0;
				for (int i = 0; i < count; i++) {
					StringAtom sa = Resolve(parts[i * 2]) as StringAtom;
					using(StreamObject so = ResolveObj(parts[i * 2 + 1]) as StreamObject) {
						// A missing name becomes an empty string and an unresolvable stream
						// becomes null, so every pair still yields an entry.
						string fileName = (sa != null) ? sa.Text : string.Empty;
						EmbeddedFile file = (so != null) ? new EmbeddedFile(so.ID, so.Doc.ObjectSoup) : null;
						result.Add(new Tuple<string, EmbeddedFile>(fileName, file));
					}
				}
			}
			// Null means there is no array for this platform; an empty array means it exists but
			// holds no pairs.
			return result != null ? result.ToArray() : null;
		}
		internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files) {
			DictAtom embeddedFile = Resolve(Atom.GetItem(Atom, AmFixes.bkj(1512980304))) as DictAtom;
			if (files != null) {
				if (embeddedFile == null) {
					embeddedFile = Atom.SetItem(Atom, AmFixes.bkj(1512980304), new DictAtom()) as DictAtom;
				}
				// Any existing array for the platform is replaced, not appended to.
				ArrayAtom parts = Atom.SetItem(embeddedFile, platform, new ArrayAtom()) as ArrayAtom;
				foreach (Tuple<string, EmbeddedFile> current in files) {
					parts.Add(new StringAtom(current.Item1));
					parts.Add(new RefAtom(AddIndirectObject(current.Item2)));
				}
			} else {
				if (embeddedFile != null) {
					embeddedFile.Remove(platform);
				}
			}
		}
	}
}
