/*
 * Wraps a PDF stream whose type is "3D" and holds U3D or PRC model data. Each public constructor
 * sets any content first and then adds the stream to the given ObjectSoup, or leaves it detached
 * if the soup is null. SetFile3D passes a file path to the native object and turns any error it
 * reports into a PDFException. InferDataType and TryInferDataType inspect the first bytes of the
 * data and write the matching Subtype name into the stream dictionary.
 */
using System;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Objects;
using System.ComponentModel;
using IO = System.IO;

#nullable enable

namespace WebAlvetor.ABCpdf14.Objects
{
    /// <summary>
    /// A 3D stream.
    /// </summary>
    [Category("Component")]
    [Description("A 3D stream.")]
    public class D3DStream : StreamObject, IEquatable<D3DStream>
    {
        internal D3DStream(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// D3DStream constructor.
        /// </summary>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup) :  base("3D")
        {
            // A null soup is allowed; the stream then belongs to no document until it is added
            // elsewhere.
            if (soup != null) 
                soup.Add(this);
        }

        /// <summary>
        /// D3DStream constructor.
        /// </summary>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup, string path) : base("3D")
        {
            SetFile(path);
            if (soup != null)
                soup.Add(this);
        }

        /// <summary>
        /// D3DStream constructor.
        /// </summary>
        [Category("Settings")]
        [Description("D3DStream constructor.")]
        public D3DStream(ObjectSoup soup, byte[] data) : base("3D")
        {
            SetData(data);
            if (soup != null) 
                soup.Add(this);
        }

        /// <summary>
        /// Test whether the two D3DStream objects are the same.
        /// </summary>
        [Category("Settings")]
        [Description("Test whether the two D3DStream objects are the same.")]
        public bool Equals(D3DStream other) => base.Equals(other);

        /// <summary>
        /// The 3D data in U3D or PRC format.
        /// </summary>
        [Category("Settings")]
        [Description("The 3D data in U3D or PRC format.")]
        internal virtual void SetData3D(byte[] value)
        {
            // The format check runs before ClearData, so unrecognized bytes throw and leave the
            // existing stream content unchanged.
            if (!TryInferDataType(value)) throw PDFException.Create("Unrecognized 3D format");
            ClearData();
            SetData(value);
        }

        /// <summary>
        /// Set the 3D content of the stream from data embedded in a file - PRC and U3D formats are supported.
        /// </summary>
        [Category("Settings")]
        [Description("Set the 3D content of the stream from data embedded in a file.")]
        public void SetFile3D(string path)
        {
            // Opening the file first makes a missing or unreadable path raise the normal IO
            // exception before the native object sees it. The handle stays open while the path is
            // set.
            using (IO.File.OpenRead(path))
            {
                mIndirectObject.set_PropString(ObjectMethod.D3DPath, 0, path);
            }
            // The native call reports failure through the LastError property rather than an
            // exception, so any non-empty message is rethrown here.
            string last_error = mIndirectObject.get_PropString(ObjectMethod.LastError, 0);
            if (last_error != null && last_error.Length > 0) throw PDFException.Create(last_error);
            // Keeps this object alive until the native calls through mIndirectObject have
            // returned.
            GC.KeepAlive(this);
        }

        internal void InferDataType() 
        {
            byte[] head = new byte[16];
            // Reads at most 16 decompressed bytes and needs at least 5, so a stream of 4 bytes or
            // fewer fails with "Insufficient data".
            if (CopyDecompressedData(head, 0, head.Length) < 5) throw PDFException.Create("Insufficient data");
            if (!TryInferDataType(head)) throw PDFException.Create("Unrecognized 3D format");
        }

        internal bool TryInferDataType(byte[] head)
        {
            // Although 5 bytes are required, only the first three are compared. For example, a
            // head starting "PRC" sets Subtype to PRC, and one starting "XYZ" returns false.
            if (head.Length < 5) return false;
            if (head[0] == (byte)'U' && head[1] == (byte)'3' && head[2] == (byte)'D') 
            {
                // The Subtype goes into this stream's own dictionary atom.
                Atom.SetItem(Atom, "Subtype", new NameAtom("U3D"));
                return true;
            }
            else if (head[0] == (byte)'P' && head[1] == (byte)'R' && head[2] == (byte)'C') 
            {
                Atom.SetItem(Atom, "Subtype", new NameAtom("PRC"));
                return true;
            }
            return false;
        }
    }
}
