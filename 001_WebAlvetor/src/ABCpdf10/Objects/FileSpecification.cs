using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;

namespace WebAlvetor.ABCpdf10.Objects
{
	/// <summary>
	/// A file specification represents the name and location of a file and optionally may also include references to embedded data.
	/// </summary>
    [Category("Component"), Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
    public class FileSpecification : IndirectObject, IEquatable<FileSpecification>
	{
		#region Constructor

		/// <summary>
		/// Wrap an already stored indirect object to form a FileSpecification. No new objects are created.
		/// </summary>
		internal FileSpecification(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// Wrap an already stored indirect object to form a FileSpecification. No new objects are created.
		/// </summary>
		internal FileSpecification(int id, ObjectSoup soup)
			: base(soup.GetObjectPtr(id), soup)
		{
		}

        /// <summary>
        /// Create a new FileSpecification. 
        /// </summary>
		[Category("Settings"), Description("FileSpecification constructor.")]
        public FileSpecification(ObjectSoup soup)
            : base(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980365))
        {
            // A null soup is allowed here and leaves the object unregistered, unlike the path
            // constructor, which needs a soup.
            if (soup != null)
            {
                soup.Add(this);
			}
		}

		/// <summary>
		/// Create a new FileSpecification.
		/// </summary>
		[Category("Settings"), Description("FileSpecification constructor.")]
		public FileSpecification(ObjectSoup soup, string path)
			: base(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980365))
		{
			// The object is added to the soup before Uri and EmbeddedFile are set, because
			// SetEmbeddedFile creates indirect references through it.
			soup.Add(this);
			// Only the file name part of path is kept and URL-encoded; the folder is not written
			// to the specification.
			Uri = WebAlvetor.ABCpdf14.Internal.HttpUtils.UrlEncode(System.IO.Path.GetFileName(path));
			EmbeddedFile = new EmbeddedFile(soup, path);
		}
		#endregion

		#region Private data

		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private string mPlatform = WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445);

		/// <summary>
		/// The supported list of platforms.
		/// </summary>
		[DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
		private readonly List<string> mPlatforms = new List<string>(new string[] { WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445), WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980386), WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980408), WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980406) });

		#endregion

		#region Properties and Methods

		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category("Settings"), Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals(FileSpecification other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// A description of the file for use in a user interface.
		/// </summary>
		[Category("Settings"), Description("A description of the file for use in a user interface.")]
		public string Description
		{
			get
			{
				return GetNullableString(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980346));
			}
			set
			{
				SetNullableString(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980346), value);
			}
		}

		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[Category("Settings"), Description("The default platform being used for the file specification.")]
		public string Platform
		{
			get
			{
				return mPlatform;
			}
			set
			{
				// Values outside mPlatforms, and null, are ignored silently, so Platform always
				// stays one of the supported keys.
				if (value != null && mPlatforms.Contains(value))
				{
					mPlatform = value;
				}
			}
		}

		/// <summary>
		/// The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. 
		/// </summary>
		[Category("Settings"), Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
		public string Uri
		{
            get
            {
                string result = GetPath(mPlatform);
                // For the default platform, a missing entry falls back to the second key in
                // mPlatforms, the same pairing the setters write to.
                if (result == null && mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    result = GetPath(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394));
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    if (mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445) || mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394))
                    {
                        // Used only for its exception: a string that is not a valid relative or
                        // absolute URI throws before anything is stored.
                        new System.Uri(value, System.UriKind.RelativeOrAbsolute);
                    }
                }
                SetPath(mPlatform, value);
                // Setting under the default platform also writes the paired key, so the two stay
                // in step for readers of either one.
                if (mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    SetPath(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), value);
                }
            }
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
		public EmbeddedFile EmbeddedFile
		{
            get
            {
                EmbeddedFile result = GetEmbeddedFile(mPlatform);
                if (result == null && mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    result = GetEmbeddedFile(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394));
                }
                return result;
            }
            set
            {
                // Any list of embedded files is cleared first, so after this set the single file
                // is the only one recorded.
                EmbeddedFiles = null;
                SetEmbeddedFile(mPlatform, value);
                if (mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    SetEmbeddedFile(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), value);
                }
            }
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings"), Description("The embedded file if one has been embedded in the PDF.")]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles
		{
            get
            {
                Tuple<string, EmbeddedFile>[] result = GetEmbeddedFiles(mPlatform);
                if (result == null && mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    result = GetEmbeddedFiles(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394));
                }
                return result;
            }
            set
            {
                SetEmbeddedFiles(mPlatform, value);
                if (mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    SetEmbeddedFiles(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), value);
                }
                // The first entry of the list also becomes the single embedded file; an empty or
                // null list clears it.
                EmbeddedFile embeddedFile = value != null && value.Length != 0 ? value[0].Item2 : null;
                SetEmbeddedFile(mPlatform, embeddedFile);
                if (mPlatform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445))
                {
                    SetEmbeddedFile(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), embeddedFile);
                }
            }
		}

        /// <summary>
        /// Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.
        /// </summary>
        [Category("Settings"), Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
        public bool Volatile
        {
            get
            {
                bool? nullableBool = GetNullableBool(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980342));
                if (!nullableBool.HasValue)
                {
                    // A missing entry reads as false, but the setter always writes an explicit
                    // value.
                    return false;
                }
                return nullableBool.Value;
            }
            set
            {
                SetNullableBool(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980342), new bool?(value));
            }
		}
		#endregion

		/// <summary>
		/// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
		/// </summary>
		[Category("Settings"), Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
        internal void Rationalize()
        {
            string path = null;
            EmbeddedFile embeddedFile = null;
            Tuple<string, EmbeddedFile>[] array = null;
            // For each kind of entry, the first non-null value found in mPlatforms order wins, so
            // the default platform's entries take precedence.
            foreach (string platform in mPlatforms)
            {
                if (path == null)
                {
                    path = GetPath(platform);	
                }
                if (embeddedFile == null)
                {
                    embeddedFile = GetEmbeddedFile(platform);
                }
                if (array == null)
                {
                    array = GetEmbeddedFiles(platform);
                }
            }
            foreach (string platform2 in mPlatforms)
            {
                // Every other platform entry is removed, and the two kept keys then receive
                // identical values.
                if (!(platform2 == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445)) && !(platform2 == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394)))
                {
                    SetPath(platform2, null);
                    SetEmbeddedFile(platform2, null);
                    SetEmbeddedFiles(platform2, null);
                }
            }
            // If nothing was found, these calls write null, which removes the entries.
            SetPath(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445), path);
            SetEmbeddedFile(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445), embeddedFile);
            SetEmbeddedFiles(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980445), array);
            SetPath(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), path);
            SetEmbeddedFile(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), embeddedFile);
            SetEmbeddedFiles(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394), array);
		}


		/// <summary>
		/// Get the path to the file for the specified platform. If there is no matching path then null will be returned.
		/// </summary>
		[Category("Settings"), Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
		public string GetPath(string platform)
		{
            // A value that resolves to something other than a string is treated as absent.
            if (Resolve(Atom.GetItem(Atom, platform)) is StringAtom value)
            {
                return value.Text;
			}
			return null;
		}

		/// <summary>
		/// Set the path to the file for the specified platform. Setting to null will remove the path.
		/// </summary>
		[Category("Settings"), Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
		public string SetPath(string platform, string path)
		{
            if (path != null)
            {
                if (platform == WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980394))
                {
                    // A round trip through UTF-8 keeps every non-ASCII character for this platform.
                    path = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.UTF8.GetBytes(path));
                }
                SetInfo(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512968648) + platform + WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980303), path);
            }
            else
            {
                // A null path goes to SetInfo under a different key suffix with an empty string,
                // which this class's documentation describes as removing the path.
                SetInfo(WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512968648) + platform + WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512967593), string.Empty);
            }
            // The return value is the stored form, which may differ from the input after the ASCII
            // round trip.
            return path;
        }

		/// <summary>
		/// Get the embedded file to the file for the specified platform.
		/// </summary>
		internal EmbeddedFile GetEmbeddedFile(string platform)
        {
            DictAtom dictAtom = Resolve(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980315))) as DictAtom;
            // The wrapper is disposed on leaving the block, so the returned EmbeddedFile is built
            // from the ID and soup rather than holding on to the stream object.
            using (var streamObject = ResolveObj(Atom.GetItem(dictAtom, platform)) as StreamObject)
            {
                return streamObject != null ? new EmbeddedFile(streamObject.ID, streamObject.Doc.ObjectSoup) : null;
            }
		}


		/// <summary>
		/// Set the embedded file to the file for the specified platform. Setting to null will remove the embedded file.
		/// </summary>
		internal void SetEmbeddedFile(string platform, EmbeddedFile file)
		{
			// pull out the dict
			DictAtom embFilesDict = Resolve(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980315))) as DictAtom;
			if (file != null)
			{
				// set it
				if (embFilesDict == null)
					embFilesDict = Atom.SetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980315), new DictAtom()) as DictAtom;
				// Any earlier entry for this platform is overwritten with a reference to file as
				// an indirect object.
				embFilesDict[platform] = new RefAtom(AddIndirectObject(file));
			}
			else
			{
				// remove it
				if (embFilesDict != null)
					embFilesDict.Remove(platform);
			}
		}


		/// <summary>
		/// Get the embedded files to the file for the specified platform.
		/// </summary>
		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
        {
            List<Tuple<string, EmbeddedFile>> list = null;
			// Returns null when the dictionary or its array for this platform is missing.
			if (Resolve(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980304))) is DictAtom dictAtom)
			{
				if (Resolve(Atom.GetItem(dictAtom, platform)) is ArrayAtom arrayAtom)
				{
					list = new List<Tuple<string, EmbeddedFile>>();
                    // Entries come in name and file pairs; an odd last item is ignored, so 5 items
                    // give 2 pairs.
                    int num = arrayAtom != null ? arrayAtom.Count / 2 : 0;
                    for (int i = 0; i < num; i++)
					{
						var stringAtom = (Resolve(arrayAtom[i * 2]) as StringAtom);
                        using (StreamObject streamObject = (ResolveObj(arrayAtom[i * 2 + 1]) as StreamObject))
						{
							// A missing name becomes an empty string, and a missing stream gives a
							// null file, so every pair still yields a tuple.
							string first = stringAtom != null ? stringAtom.Text : string.Empty;
							EmbeddedFile second = streamObject != null ? (new EmbeddedFile(streamObject.ID, streamObject.Doc.ObjectSoup)) : null;
							list.Add(new Tuple<string, EmbeddedFile>(first, second));
						}
					}
				}
			}
			if (list == null)
			{
				return null;
			}
			return list.ToArray();
		}


		/// <summary>
		/// Set the embedded files to the file for the specified platform. Setting to null will remove the file.
		/// </summary>
		internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
		{
			// pull out the dict
			DictAtom embFilesDict = Resolve(Atom.GetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980304))) as DictAtom;
			if (files != null)
			{
				// set it
				if (embFilesDict == null)
					embFilesDict = Atom.SetItem(Atom, WebAlvetor.ABCpdf14.Internal.NBundleName.Characters(1512980304), new DictAtom()) as DictAtom;
                // just replace it
                ArrayAtom array = Atom.SetItem(embFilesDict, platform, new ArrayAtom()) as ArrayAtom;
				// Each tuple is written as a name followed by a file reference, the layout
				// GetEmbeddedFiles reads back.
				foreach (Tuple<string, EmbeddedFile> t in files)
				{
					array.Add(new StringAtom(t.Item1));
					array.Add(new RefAtom(AddIndirectObject(t.Item2)));
				}
			}
			else
			{
				// remove it
				if (embFilesDict != null)
					embFilesDict.Remove(platform);
			}
		}
	}
}
