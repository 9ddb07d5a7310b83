using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using WebAlvetor.ABCpdf11.Atoms;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// A file specification represents the name and location of a file
	/// and optionally may also include references to embedded data.
	/// </summary>
	[Category("Component")]
	[Description("A file specification represents the name and location of a file and optionally may also include references to embedded data.")]
	public class FileSpecification :
		IndirectObject,
		IEquatable<FileSpecification>
	{
		#region Construction

		internal FileSpecification(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects)
		{
		}

		internal FileSpecification(int id, ObjectSoup soup)
			: base(soup.GetObjectPtr(id), soup)
		{
		}

		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification(ObjectSoup soup)
			: base("FileSpec")
		{
			// A null soup leaves the specification detached from any document.
			if (soup != null) soup.Add(this);
		}

		/// <summary>
		/// FileSpecification constructor.
		/// </summary>
		[Category("Settings")]
		[Description("FileSpecification constructor.")]
		public FileSpecification(ObjectSoup soup, string path)
		    : base("FileSpec")
        {
			// Here soup must be non-null; it is also used to create the embedded file from the
			// path.
			soup.Add(this);
			// Only the file name is kept, URL-encoded. Directory parts of the path are dropped.
			Uri = HttpUtils.UrlEncode(System.IO.Path.GetFileName(path));
			EmbeddedFile = new EmbeddedFile(soup, path);
		}

		#endregion
		#region IEquatable<FileSpecification>

		/// <summary>
		/// Test whether the two FileSpecifications are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two FileSpecifications are the same.")]
		public bool Equals(FileSpecification other)
		{
			return base.Equals(other);
		}

		#endregion
		#region FileSpecification

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string mPlatform = "F";
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		readonly List<string> mPlatforms = new List<string> { "F", "UF", "Mac", "DOS", "Unix" };

		/// <summary>
		/// A description of the file for use in a user interface.
		/// </summary>
		[Category("Settings")]
		[Description("A description of the file for use in a user interface.")]
		public string Description
		{
			get
			{
				return GetNullableString("Desc");
			}
			set
			{
				SetNullableString("Desc", value);
			}
		}

		/// <summary>
		/// The default platform being used for the file specification.
		/// </summary>
		[Category("Settings")]
		[Description("The default platform being used for the file specification.")]
		public string Platform
		{
			get { return mPlatform; }
			set
			{
				// Null values and keys not in mPlatforms are ignored silently, leaving the current
				// platform unchanged.
				if (value != null && mPlatforms.Contains(value))
					mPlatform = value;
			}
		}

		/// <summary>
		/// The URL path to the file.
		/// To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri.
		/// </summary>
		[Category("Settings")]
		[Description("The URL path to the file. To convert a standard Windows path to a URL use (new System.Uri(path)).AbsoluteUri. ")]
		public string Uri
		{
			get
			{
				string uri = GetPath(mPlatform);
				// For "F", a missing entry falls back to "UF", so files that store only the
				// Unicode name still report a path.
				if (uri == null && mPlatform == "F")
					uri = GetPath("UF");
				return uri;
			}
			set
			{
				if (value != null)
				{
					if (mPlatform == "F" || mPlatform == "UF")
					{
						// The object is constructed only to validate the value: an unparseable URI
						// throws here before anything is written.
						new System.Uri(value, UriKind.RelativeOrAbsolute);
                    }
				}
				SetPath(mPlatform, value);
				if (mPlatform == "F")
					SetPath("UF", value);
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded file if one has been embedded in the PDF.")]
		public EmbeddedFile EmbeddedFile
		{
			get
			{
				EmbeddedFile file = GetEmbeddedFile(mPlatform);
				if (file == null && mPlatform == "F")
					file = GetEmbeddedFile("UF");
				return file;
			}
			set
			{
				// Setting a single embedded file clears the per-platform embedded-file list first,
				// so the two cannot disagree.
				EmbeddedFiles = null;
				SetEmbeddedFile(mPlatform, value);
				if (mPlatform == "F")
					SetEmbeddedFile("UF", value);
			}
		}

		/// <summary>
		/// The embedded file if one has been embedded in the PDF.
		/// </summary>
		[Category("Settings")]
		[Description("The embedded file if one has been embedded in the PDF.")]
		public Tuple<string, EmbeddedFile>[] EmbeddedFiles
		{
			get
			{
				Tuple<string, EmbeddedFile>[] files = GetEmbeddedFiles(mPlatform);
				if (files == null && mPlatform == "F")
					files = GetEmbeddedFiles("UF");
				return files;
			}
			set
			{
				SetEmbeddedFiles(mPlatform, value);
				if (mPlatform == "F")
					SetEmbeddedFiles("UF", value);
				// The first file in the list also becomes the single embedded file. A null or
				// empty list removes it.
				EmbeddedFile file = (value != null && value.Length > 0) ? value[0].Item2 : null;
				SetEmbeddedFile(mPlatform, file);
				if (mPlatform == "F")
					SetEmbeddedFile("UF", file);
			}
		}

		/// <summary>
		/// Whether the file changes frequently and needs to be reloaded each
		/// time it is used, or if it is not and may be cached.
		/// </summary>
		[Category("Settings")]
		[Description("Whether the file changes frequently and needs to be reloaded each time it is used, or if it is not and may be cached.")]
		public bool Volatile
		{
			get
			{
				bool? oo = GetNullableBool("V");
				if (!oo.HasValue)
				{
					// A missing "V" entry counts as not volatile.
					return false;
				}
				return oo.Value;
			}
			set
			{
				SetNullableBool("V", value);
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.
		/// </summary>
		[Category("Settings")]
		[Description("Removes any obsolescent and redundant entries and converts this object to the PDF 1.7 standard.")]
		public void Rationalize()
		{
			string path = null;
			EmbeddedFile file = null;
			Tuple<string, EmbeddedFile>[] files = null;
			// The first platform in mPlatforms order that has each value wins, so "F" takes
			// priority, then "UF", then the others.
			foreach (string platform in mPlatforms)
			{
				if (path == null) path = GetPath(platform);
				if (file == null) file = GetEmbeddedFile(platform);
				if (files == null) files = GetEmbeddedFiles(platform);
			}
			foreach (string platform in mPlatforms)
			{
				// Only "F" and "UF" are kept. Every other platform's path and embedded entries are
				// removed, then "F" and "UF" are set to the gathered values. A null value removes
				// that entry.
				if (platform == "F" || platform == "UF")
					continue;
				SetPath(platform, null);
				SetEmbeddedFile(platform, null);
				SetEmbeddedFiles(platform, null);
			}
			SetPath("F", path);
			SetEmbeddedFile("F", file);
			SetEmbeddedFiles("F", files);
			SetPath("UF", path);
			SetEmbeddedFile("UF", file);
			SetEmbeddedFiles("UF", files);
		}

		/// <summary>
		/// Get the path to the file for the specified platform.
		/// If there is no matching path then null will be returned.
		/// </summary>
		[Category("Settings")]
		[Description("Get the path to the file for the specified platform. If there is no matching path then null will be returned.")]
		public string GetPath(string platform)
		{
			StringAtom atom = Resolve(Atom.GetItem(Atom, platform)) as StringAtom;
			if (atom == null) return null;
			return atom.Text;
		}

		/// <summary>
		/// Set the path to the file for the specified platform.
		/// Setting to null will remove the path.
		/// </summary>
		[Category("Settings")]
		[Description("Set the path to the file for the specified platform. Setting to null will remove the path.")]
		public string SetPath(string platform, string path)
		{
			if (path != null)
			{
				if (platform == "UF")
				{
					// A round trip through UTF-8 keeps non-ASCII characters before the
					// "UF" path is stored.
					path = Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(path));
				}
				SetInfo("Type /" + platform + ":Text", path);
			}
			else
			{
				SetInfo("Type /" + platform + ":Del", "");
			}
			return path;
		}

		internal EmbeddedFile GetEmbeddedFile(string platform)
		{
			DictAtom ef = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
			// When there is no "EF" dictionary, ef is null and the lookup is expected to yield
			// nothing, giving a null result.
			using (StreamObject file = ResolveObj(Atom.GetItem(ef, platform)) as StreamObject)
			{
				return file != null ? new EmbeddedFile(file.ID, file.Doc.ObjectSoup) : null;
			}
		}

		internal void SetEmbeddedFile(string platform, EmbeddedFile file)
		{
			DictAtom fs = Resolve(Atom.GetItem(Atom, "EF")) as DictAtom;
			if (file != null)
			{
				if (fs == null) fs = Atom.SetItem(Atom, "EF", new DictAtom()) as DictAtom;
				// The file is added as an indirect object so that the entry can hold a reference
				// to it.
				fs[platform] = new RefAtom(AddIndirectObject(file));
			}
			else
			{
				if (fs != null) fs.Remove(platform);
			}
		}

		internal Tuple<string, EmbeddedFile>[] GetEmbeddedFiles(string platform)
		{
			List<Tuple<string, EmbeddedFile>> result = null;
			// "EFF" maps each platform to a flat array of alternating name and file-stream
			// entries. It returns null when "EFF" or its array for this platform is absent.
			DictAtom ef = Resolve(Atom.GetItem(Atom, "EFF")) as DictAtom;
			if (ef != null)
			{
				ArrayAtom pairs = Resolve(Atom.GetItem(ef, platform)) as ArrayAtom;
				if (pairs != null)
					result = new List<Tuple<string, EmbeddedFile>>();
				// An odd trailing element is ignored. For example, 5 entries give 2 pairs.
				int count = pairs != null ? pairs.Count / 2 : 0;
				for (int n = 0; n < count; n++)
				{
					StringAtom name = Resolve(pairs[n * 2]) as StringAtom;
					using (StreamObject file = ResolveObj(pairs[n * 2 + 1]) as StreamObject)
					{
						// A name that does not resolve to a string becomes empty, and a file that
						// does not resolve becomes null, so each pair is always kept.
						string equation = name != null ? name.Text : string.Empty;
						EmbeddedFile embeddedFile = file != null ? new EmbeddedFile(file.ID, file.Doc.ObjectSoup) : null;
						result.Add(new Tuple<string, EmbeddedFile>(equation, embeddedFile));
					}
				}
			}
			if (result == null)
				return null;
			return result.ToArray();
		}

		internal void SetEmbeddedFiles(string platform, Tuple<string, EmbeddedFile>[] files)
		{
			DictAtom ef = Resolve(Atom.GetItem(Atom, "EFF")) as DictAtom;
			if (files != null)
			{
				if (ef == null) ef = Atom.SetItem(Atom, "EFF", new DictAtom()) as DictAtom;
				// The platform's array is replaced rather than appended to, so the list fully
				// overwrites any earlier pairs.
				ArrayAtom pairs = Atom.SetItem(ef, platform, new ArrayAtom()) as ArrayAtom;
				foreach (Tuple<string, EmbeddedFile> tuple in files)
				{
					pairs.Add(new StringAtom(tuple.Item1));
					pairs.Add(new RefAtom(AddIndirectObject(tuple.Item2)));
				}
			}
			else
			{
				if (ef != null) ef.Remove(platform);
			}
		}

		#endregion
	}
}
