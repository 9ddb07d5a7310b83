/*
 * Models a PDF file specification whose path and embedded files are stored under per-platform keys
 * in the object's dictionary. A mutable current platform, which starts as the first entry of a
 * fixed list of five keys, picks which keys the Uri, EmbeddedFile and EmbeddedFiles properties
 * read and write. Reads on the default platform fall back to the second list entry. Writes on the
 * default platform are mirrored to the second entry so both stay in step. Rationalize collapses
 * all platform entries into those two keys.
 */
namespace WebAlvetor.ABCpdf14.Objects {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using WebAlvetor.ABCpdf14.Atoms;
    using WebAlvetor.ABCpdf14.Internal;
    [Category("Component")]
    [Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
    public class FileSpecification : IndirectObject, IEquatable<FileSpecification> {
        #region Constructors
        /// <summary>
        /// Wraps an indirect object that already exists in the soup rather than creating a new
        /// dictionary.
        /// </summary>
        internal FileSpecification(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }
        /// <summary>
        /// Resolves the object pointer for the given id from the soup, then wraps it like the
        /// constructor above.
        /// </summary>
        internal FileSpecification(int id, ObjectSoup soup) : base(soup.GetObjectPtr(id), soup) { }
        #endregion
        #region Settings
        [Category("Settings")]
        [Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup) : base(am.bkj(1512980365)) {
            if (soup != null) { soup.Add(this); }
        }
        [Category("Settings")]
        [Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup, string path) : base(am.bkj(1512980365)) {
            // The object is added to the soup before Uri and EmbeddedFile are set, so those writes
            // land on a registered object.
            soup.Add(this);
            // Only the file name is kept, with the directory stripped, and it is URL-encoded;
            // because the platform is still the default, the value is also mirrored to the second
            // key.
            this.Uri = HttpUtils.UrlEncode(Path.GetFileName(path));
            this.EmbeddedFile = new EmbeddedFile(soup, path);
        }
        [Category("Settings")]
        [Description("Test whether the two FileSpecifications are the same.")]
        public bool Equals(FileSpecification other) { return base.Equals((IndirectObject)other); }
        [Category("Settings")]
        [Description("A description of the file for use in a user interface.")]
        public string Description {
            get { return this.GetNullableString(am.bkj(1512980346)); }
            set { this.SetNullableString(am.bkj(1512980346), value); }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string _platform = am.bkj(1512980445);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        readonly List<string> platforms = new List<string>(new string[] { am.bkj(1512980445), am.bkj(1512980394), am.bkj(1512980386), am.bkj(1512980408), am.bkj(1512980406) });
        [Category("Settings")]
        [Description("The default platform being used for the file specification.")]
        public string Platform {
            get { return this._platform; }
            // Null or unlisted values are ignored silently, so the platform always stays one of
            // the five listed keys.
            set { if (value != null && this.platforms.Contains(value)) { this._platform = value; } }
        }
        [Category("Settings")]
        [Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
        public string Uri {
            get {
                string uri = this.GetPath(this._platform);
                // When the default key is missing, the second key is read, so files that set only
                // that key still give a path.
                if (uri == null && this._platform == am.bkj(1512980445)) { uri = this.GetPath(am.bkj(1512980394)); }
                return uri;
            }
            set {
                // For the first two platforms the value is parsed by System.Uri only as a check,
                // and the result is discarded; a malformed string throws UriFormatException before
                // anything is stored.
                if (value != null && (this._platform == am.bkj(1512980445) || this._platform == am.bkj(1512980394)))
                    new System.Uri(value, UriKind.RelativeOrAbsolute);
                this.SetPath(this._platform, value);
                if (this._platform == am.bkj(1512980445)) { this.SetPath(am.bkj(1512980394), value); }
            }
        }
        [Category("Settings")]
        [Description("The embedded file if one has been embedded in the PDF.")]
        public EmbeddedFile EmbeddedFile {
            get {
                EmbeddedFile f = this.GetEmbeddedFile(this._platform);
                if (f == null && this._platform == am.bkj(1512980445)) { f = this.GetEmbeddedFile(am.bkj(1512980394)); }
                return f;
            }
            set {
                // Must run first: setting EmbeddedFiles to null also clears the single-file entry,
                // so doing it afterwards would erase the file just set.
                this.EmbeddedFiles = null;
                this.SetEmbeddedFile(this._platform, value);
                if (this._platform == am.bkj(1512980445)) { this.SetEmbeddedFile(am.bkj(1512980394), value); }
            }
        }
        [Category("Settings")]
        [Description("The embedded file if one has been embedded in the PDF.")]
        public Tuple<string, EmbeddedFile>[] EmbeddedFiles {
            get {
                Tuple<string, EmbeddedFile>[] files = this.GetEmbeddedFiles(this._platform);
                if (files == null && this._platform == am.bkj(1512980445)) { files = this.GetEmbeddedFiles(am.bkj(1512980394)); }
                return files;
            }
            set {
                this.SetEmbeddedFiles(this._platform, value);
                if (this._platform == am.bkj(1512980445)) { this.SetEmbeddedFiles(am.bkj(1512980394), value); }
                // The single-file entry follows the first tuple's file; a null or empty array
                // clears it.
                EmbeddedFile file = value != null && value.Length > 0 ? value[0].Item2 : null;
                this.SetEmbeddedFile(this._platform, file);
                if (this._platform == am.bkj(1512980445)) { this.SetEmbeddedFile(am.bkj(1512980394), file); }
            }
        }
        [Category("Settings")]
        [Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
        public bool Volatile {
            // A missing or non-boolean entry reads as false.
            get { bool? vol = this.GetNullableBool(am.bkj(1512980342)); return vol.HasValue ? vol.Value : false; }
            set { this.SetNullableBool(am.bkj(1512980342), value); }
        }
        [Category("Settings")]
        [Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
        public void Rationalize() {
            // Picks, independently for path, file and file list, the first non-null value in list
            // order. For example, with no path on platforms 1 and 2 but one on platform 3, the
            // path from platform 3 is used.
            string path = null;
            EmbeddedFile file = null;
            Tuple<string, EmbeddedFile>[] files = null;
            foreach (string platform in this.platforms) {
                if (path == null) { path = this.GetPath(platform); }
                if (file == null) { file = this.GetEmbeddedFile(platform); }
                if (files == null) { files = this.GetEmbeddedFiles(platform); }
            }
            foreach (string platform in this.platforms) {
                // The first two platforms are skipped here because the loop below overwrites them
                // with the gathered values.
                if (platform == am.bkj(1512980445) || platform == am.bkj(1512980394)) continue;
                this.SetPath(platform, null);
                this.SetEmbeddedFile(platform, null);
                this.SetEmbeddedFiles(platform, null);
            }
            this.SetPath(am.bkj(1512980445), path);
            this.SetEmbeddedFile(am.bkj(1512980445), file);
            this.SetEmbeddedFiles(am.bkj(1512980445), files);
            this.SetPath(am.bkj(1512980394), path);
            this.SetEmbeddedFile(am.bkj(1512980394), file);
            this.SetEmbeddedFiles(am.bkj(1512980394), files);
        }
        #endregion
        #region Implementation
        [Category("Settings")]
        [Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
        public string GetPath(string platform) {
            // Returns null when the key is missing or does not resolve to a string.
            StringAtom path = this.Resolve(Atom.GetItem(this.Atom, platform)) as StringAtom;
            return path == null ? null : path.Text;
        }
        [Category("Settings")]
        [Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
        public string SetPath(string platform, string path) {
            if (path != null) {
                // For this platform the path is round-tripped through UTF-8, so non-ASCII
                // characters are kept.
                if (platform == am.bkj(1512980394)) path = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(path));
                // The info key is the prefix, the platform name and a suffix joined together.
                this.SetInfo(am.bkj(1512968648) + platform + am.bkj(1512980303), path);
            } else
                this.SetInfo(am.bkj(1512968648) + platform + am.bkj(1512967593), string.Empty);
            // Returns the stored value, which for the UTF-8 platform may differ: invalid UTF-16,
            // such as unpaired surrogates, becomes U+FFFD.
            return path;
        }
        internal EmbeddedFile GetEmbeddedFile(string platform) {
            DictAtom eff = this.Resolve(Atom.GetItem(this.Atom, am.bkj(1512980315))) as DictAtom;
            // The StreamObject is disposed on return, so the result is a new EmbeddedFile built
            // only from its ID and soup.
            using (StreamObject so = this.ResolveObj(Atom.GetItem(eff, platform)) as StreamObject) { return so == null ? null : new EmbeddedFile(so.ID, so.Doc.ObjectSoup); }
        }
        internal void SetEmbeddedFile(string platform, EmbeddedFile file) {
            DictAtom eff = this.Resolve(Atom.GetItem(this.Atom, am.bkj(1512980315))) as DictAtom;
            if (file != null) {
                // The container dictionary is created only when a file is added; removing from a
                // missing dictionary does nothing.
                if (eff == null) eff = Atom.SetItem(this.Atom, am.bkj(1512980315), new DictAtom()) as DictAtom;
                // The file is stored as a reference to an indirect object, not inline.
                eff[platform] = new RefAtom(this.AddIndirectObject(file));
            } else if (eff != null)
                eff.Remove(platform);
        }
        internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform) {
            List<Tuple<string, EmbeddedFile>> files = null;
            DictAtom ef = this.Resolve(Atom.GetItem(this.Atom, am.bkj(1512980304))) as DictAtom;
            if (ef != null) {
                ArrayAtom n = this.Resolve(Atom.GetItem(ef, platform)) as ArrayAtom;
                if (n != null) files = new List<Tuple<string, EmbeddedFile>>();
                // The array alternates description and stream, so odd counts drop the trailing
                // item; for example, 5 entries give 2 pairs.
                int fileCount = n == null ? 0 : n.Count / 2;
                for (int i = 0; i < fileCount; i++) {
                    StringAtom sa = this.Resolve(n[i * 2]) as StringAtom;
                    using (StreamObject so = this.ResolveObj(n[i * 2 + 1]) as StreamObject) {
                        // A missing or non-string description becomes empty, and a non-stream
                        // entry gives a null file, but the pair is still kept.
                        string desc = sa != null ? sa.Text : string.Empty;
                        EmbeddedFile file = so != null ? new EmbeddedFile(so.ID, so.Doc.ObjectSoup) : null;
                        files.Add(new Tuple<string, EmbeddedFile>(desc, file));
                    }
                }
            }
            // Null means there is no array for the platform; an existing array with no pairs gives
            // an empty array.
            return files == null ? null : files.ToArray();
        }
        internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files) {
            DictAtom ef = this.Resolve(Atom.GetItem(this.Atom, am.bkj(1512980304))) as DictAtom;
            if (files != null) {
                if (ef == null) ef = Atom.SetItem(this.Atom, am.bkj(1512980304), new DictAtom()) as DictAtom;
                // A fresh array replaces any existing one for the platform, so earlier pairs are
                // never merged in.
                ArrayAtom n = Atom.SetItem(ef, platform, new ArrayAtom()) as ArrayAtom;
                foreach (Tuple<string, EmbeddedFile> file in files) {
                    n.Add(new StringAtom(file.Item1));
                    // Each file is added as an indirect reference immediately after its
                    // description string.
                    n.Add(new RefAtom(this.AddIndirectObject(file.Item2)));
                }
            } else if (ef != null)
                ef.Remove(platform);
        }
        #endregion
    }
}
