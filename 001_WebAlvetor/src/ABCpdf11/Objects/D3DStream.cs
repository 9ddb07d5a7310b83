/*
 * Represents a PDF stream that holds 3D content. Each constructor creates the stream with the same
 * fixed type name, optionally loads bytes or a file, and registers the stream with the soup if one
 * is given. SetData3D and InferDataType classify the content by its leading bytes through
 * TryInferDataType, which records the detected kind as a name entry in the stream's dictionary.
 * SetFile3D instead hands a path to the native object and reports native failures through its
 * LastError property.
 */
using System;
using System.ComponentModel;
using System.IO;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf11.Atoms;
namespace WebAlvetor.ABCpdf11.Objects
{
	/// <summary>
	/// A 3D stream.
	/// </summary>
	[Category("Component")]
	[Description("A 3D stream.")]
	public class D3DStream : StreamObject, IEquatable<D3DStream>
	{
		internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects)
		{
		}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		[Category("Settings")]
		[Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup) : base(am.bkj(1513013450))
		{
			// A null soup leaves the stream unregistered.
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		[Category("Settings")]
		[Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, string path) : base(am.bkj(1513013450))
		{
			SetFile(path);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// D3DStream constructor.
		/// </summary>
		[Category("Settings")]
		[Description("D3DStream constructor.")]
		public D3DStream(ObjectSoup soup, byte[] data) : base(am.bkj(1513013450))
		{
			SetData(data);
			if (soup != null)
			{
				soup.Add(this);
			}
		}

		/// <summary>
		/// Test whether the two D3DStream objects are the same.
		/// </summary>
		[Category("Settings")]
		[Description("Test whether the two D3DStream objects are the same.")]
		public bool Equals(D3DStream other)
		{
			return base.Equals(other);
		}

		/// <summary>
		/// The 3D data in U3D or PRC format.
		/// </summary>
		[Category("Settings")]
		[Description("The 3D data in U3D or PRC format.")]
		internal virtual void SetData3D(byte[] value)
		{
			// Validation runs before ClearData, so a rejected buffer leaves the existing contents
			// and dictionary untouched.
			if (!TryInferDataType(value))
			{
				throw PDFException.Create(am.bkj(1513013469));
			}
			ClearData();
			SetData(value);
		}

		/// <summary>
		/// Set the 3D content of the stream from data embedded in a file.
		/// </summary>
		[Category("Settings")]
		[Description("Set the 3D content of the stream from data embedded in a file.")]
		public void SetFile3D(string path)
		{
			// Opening the file first makes a missing or unreadable path throw before the native
			// object receives it.
			using (File.OpenRead(path))
			{
				mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
			}
			// The native setter does not throw, so a non-empty LastError string is turned into a
			// PDFException here.
			string text = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
			if (text != null && text.Length > 0)
			{
				throw PDFException.Create(text);
			}
			// Keeps this object reachable until the native calls above have finished.
			GC.KeepAlive(this);
		}

		internal void InferDataType()
		{
			// Only up to 16 decompressed bytes are read, and fewer than 5 cannot be classified.
			byte[] array = new byte[16];
			if (CopyDecompressedData(array, 0, array.Length) < 5)
			{
				throw PDFException.Create(am.bkj(1513013426));
			}
			if (!TryInferDataType(array))
			{
				throw PDFException.Create(am.bkj(1513013469));
			}
		}

		internal bool TryInferDataType(byte[] head)
		{
			// At least 5 bytes are required even though only 3 are compared, so a 4-byte buffer
			// returns false.
			if (head.Length < 5)
			{
				return false;
			}
			if (head[0] == 85 && head[1] == 51 && head[2] == 68)
			{
				// A match writes into the dictionary, so a true result has already modified the
				// atom.
				Atom.SetItem(Atom, am.bkj(1512964490), new NameAtom(am.bkj(1512998206)));
				return true;
			}
			if (head[0] == 80 && head[1] == 82 && head[2] == 67)
			{
				Atom.SetItem(Atom, am.bkj(1512964490), new NameAtom(am.bkj(1512998196)));
				return true;
			}
			return false;
		}
	}
}
