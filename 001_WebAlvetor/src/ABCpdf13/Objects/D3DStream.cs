using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf13.Atoms;
using System.IO;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf13.Objects
{
	/// <summary>
	/// A class representing a stream of 3D data embedded inside a PDF document.
	/// </summary>
    [Category("Component")]
    [Description("A 3D stream.")]
	public class D3DStream : StreamObject, IEquatable<D3DStream>
	{
		internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects)
			: base(inIndirectObject, objects) 
		{}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup)
			: base("3D")
		{
			// When soup is null the stream is not in any soup, and the caller must add it later.
			if (soup != null) { soup.Add(this); }
		}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
		/// <param name="path">The path to the data file.</param>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, string path)
			: base("3D")
		{
			// The file is set before the stream joins the soup, so a failed read leaves the soup
			// unchanged.
			this.SetFile(path);
			if (soup != null) { soup.Add(this); }
		}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		/// <param name="soup">An options ObjectSoup. If non-null the element will be adding to the soup. If not, don't forget to do it at a later time.</param>
		/// <param name="data">The binary data - a verbatim copy will be made.</param>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, byte[] data)
			: base("3D")
		{
			this.SetData(data);
			if (soup != null) { soup.Add(this); }
		}

		/// <summary>
		/// Test whether the two D3DStream objects are the same. 
		/// </summary>
		/// <param name="other">The D3DStream to compare against.</param>
		/// <returns>True if the 2 objects are the same.</returns>
        [Category("Settings")]
        [Description("Test whether the two D3DStream objects are the same.")]
        public bool Equals(D3DStream other)
        {
            return base.Equals(other);
        }

		/// <summary>
		/// Instead of setting a file for the stream, set the 3D data directly.
		/// </summary>
        [Category("Settings")]
        [Description("The 3D data in U3D or PRC format.")]
		internal virtual void SetData3D(byte[] value)
		{
			// The format is checked first. An unrecognised format throws before ClearData, so the
			// existing data is kept. This call also sets the Subtype.
			if (!TryInferDataType(value))
			{
				throw PDFException.Create(AtomResourceNames.kUnrecognized3DFormat);
			}
			ClearData();
			SetData(value);
		}

		/// <summary>
		/// Set the stream content from a file, embedding it in the process.
		/// </summary>
		/// <param name="path">The path to the 3D file.</param>
        [Category("Settings")]
        [Description("Set the 3D content of the stream from data embedded in a file.")]
		public void SetFile3D(string path)
		{
			// Opening the file first makes a missing or unreadable path throw here, before the
			// native property is set. The handle is only held for that check.
			using (File.OpenRead(path))
			{
				mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
			}
			// The native setter reports failure through LastError rather than by throwing, so any
			// non-empty text is turned into an exception.
			string value = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
			if ((value != null) && (value.Length != 0))
			{
				throw PDFException.Create(value);
			}
			GC.KeepAlive(this);
		}

		internal void InferDataType()
		{
			// Only the head of the stream is needed. At most 16 decompressed bytes are copied.
			byte[] data = new byte[16];
			// Fewer than 5 bytes are rejected, matching the minimum length in TryInferDataType.
			if (CopyDecompressedData(data, 0, data.Length) < 5)
			{
				throw PDFException.Create(AtomResourceNames.kUnrecognized3DFormat);
			}
			if (!TryInferDataType(data))
			{
				throw PDFException.Create(AtomResourceNames.kUnrecognized3DFormat);
			}
		}

		/// <summary>
		/// Has a side effect: on a match it writes the Subtype as U3D or PRC. Only the first three
		/// bytes are compared, but at least 5 are required.
		/// </summary>
		internal bool TryInferDataType(byte[] head)
		{
			if (head.Length < 5)
			{
				return false;
			}
			if (
				head[0] == (byte)'U' &&
				head[1] == (byte)'3' &&
				head[2] == (byte)'D'
				)
			{
				Atom.SetItem(Atom,AtomResourceNames.kSubtype,new NameAtom(AtomResourceNames.kU3D));
				return true;
			}
			if (
				head[0] == (byte)'P' &&
				head[1] == (byte)'R' &&
				head[2] == (byte)'C'
				)
			{
				Atom.SetItem(Atom,AtomResourceNames.kSubtype,new NameAtom(AtomResourceNames.kPRC));
				return true;
			}
			return false;
		}
	}
}
