/*
 * Bundles save settings for one NDoc. Some flags live on the document itself, read and written at
 * index 0 under a string key through GetInfoBool/SetInfoBool or the int equivalents. Others live
 * only in a managed Ownables object, created once in the constructor for a non-null document. That
 * object is shared by every copy of the struct, so a setting made through one copy is seen by all.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Exporters;

namespace WebAlvetor.ABCpdf13.Internal
{
    [StructLayout(LayoutKind.Auto)]
    internal struct NSaveOptions : INPtr
    {
        /// <summary>
        /// Identity of the struct: equality, hashing and IsNull all defer to this document.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private NDoc _d;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Ownables _o;

        internal NSaveOptions(NDoc doc)
        {
            _d = doc;
            // For a null document _o stays null, and the Ownables-backed properties such as Folder
            // or ExportArgs then throw NullReferenceException.
            _o=_d.IsNull?null:new Ownables();
        }

        public IExportArgs ExportArgs
        {
            get { return _o.ExportArgs; }
            set { _o.ExportArgs = value; }
        }


        public bool IsNull
        {
            get { return _d.IsNull; }
        }


        public override bool Equals(object obj)
        {
            return obj is NSaveOptions && this == (NSaveOptions)obj;
        }

        public override int GetHashCode()
        {
            return _d.GetHashCode();
        }


        /// <summary>
        /// Compares only the documents. Two instances built separately from the same NDoc are
        /// therefore equal even though each has its own Ownables and may hold different Folder or
        /// AutoTag values.
        /// </summary>
        public static bool operator ==(NSaveOptions v0, NSaveOptions v1)
        {
            return v0._d == v1._d;
        }


        public static bool operator !=(NSaveOptions v0, NSaveOptions v1)
        {
            return v0._d != v1._d;
        }


        public bool Remap
        {
            get { return _d.GetInfoBool(0, "Remap"); }
            set { _d.SetInfoBool(0, "Remap", value); }
        }
        public bool Linearize
        {
            get { return _d.GetInfoBool(0, "Linearize"); }
            set { _d.SetInfoBool(0, "Linearize", value); }
        }
        /// <summary>
        /// Stored under the info key "Incremented" rather than under the property's own name.
        /// </summary>
        public bool Incremental
        {
            get { return _d.GetInfoBool(0, "Incremented"); }
            set { _d.SetInfoBool(0, "Incremented", value); }
        }
        public bool CompressObjects
        {
            get { return _d.GetInfoBool(0, "CompressObjects"); }
            set { _d.SetInfoBool(0, "CompressObjects", value); }
        }
        public bool IDUpdate
        {
            get { return _d.GetInfoBool(0, "IDUpdate"); }
            set { _d.SetInfoBool(0, "IDUpdate", value); }
        }
        public bool IDConstant
        {
            get { return _d.GetInfoBool(0, "IDConstant"); }
            set { _d.SetInfoBool(0, "IDConstant", value); }
        }
        public bool IDHexadecimal
        {
            get { return _d.GetInfoBool(0, "IDHexadecimal"); }
            set { _d.SetInfoBool(0, "IDHexadecimal", value); }
        }
        public string FileExtension
        {
            get { return _o.FileExtension; }
            set { _o.FileExtension = value; }
        }
        public string Folder
        {
            get { return _o.Folder; }
            set { _o.Folder = value; }
        }
        public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics
        {
            get { return _o.EmbeddedGraphics; }
            set { _o.EmbeddedGraphics = value; }
        }
        public XSaveOptions.FontSubstitutionType FontSubstitution
        {
            get { return _o.FontSubstitution; }
            set { _o.FontSubstitution = value; }
        }
        public int SaveQuality
        {
            get { return _d.GetInfoInt(0, "SaveQuality", null); }
            set { _d.SetInfoInt(0, "SaveQuality", value); }
        }
        public bool AutoTag
        {
            get { return _o.AutoTag; }
            set { _o.AutoTag = value; }
        }
        public bool Compact
        {
            get { return _o.Compact; }
            set { _o.Compact = value; }
        }


        #region Ownables class

        /// <summary>
        /// Lets a save drive an export: SetExporter hands over the IExporter, and
        /// WritePageSeparator takes a page number as an unsigned 32-bit value.
        /// </summary>
        public interface IExportArgs
        {
            void SetExporter(IExporter exporter);
            void WritePageSeparator(UInt32 pageNum);
        }

        /// <summary>
        /// Plain field bag with no logic. Its values stay in managed memory; this struct never
        /// writes them to the document through SetInfo calls.
        /// </summary>
        private sealed class Ownables
        {
            public string FileExtension;
            public string Folder;
            public XSaveOptions.EmbeddedGraphicsType EmbeddedGraphics;
            public XSaveOptions.FontSubstitutionType FontSubstitution;
            public IExportArgs ExportArgs;
            public bool AutoTag;
            public bool Compact;
        }

        #endregion
    }
}
