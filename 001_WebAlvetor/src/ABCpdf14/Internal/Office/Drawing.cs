/*
 * Abstract base for one drawing placed on an exported Word page. A subclass constructor sets
 * mExporter and mDocument, then content goes in through AddPath, and Serialize writes it as XML
 * into a run. The Left, Top, Width and Height values feed the shape style. Disposal follows the
 * standard pattern, with subclasses overriding Dispose(bool) and chaining to the base.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Packaging;
using System.Xml;

using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Exporters;

using WebAlvetor.FlashEngine;
using static WebAlvetor.ABCpdf14.Internal.ProxyObjects;

namespace WebAlvetor.ABCpdf14.Internal.Office {
    internal abstract class Drawing<ProxyFactoryT, PathT> : HashableObject, IDisposable where ProxyFactoryT : IProxyFactory<ProxyFactoryT, PathT>, new() {
        protected const int ZOrderingBase = 25160000;
        protected const int ZOrderingInterval = 1024;

        protected WordExporter<ProxyFactoryT, PathT> mExporter;
        protected XmlDocument mDocument;

        protected Drawing() { }

        /// <summary>
        /// The finalizer passes false, so overrides must not touch other managed objects on that
        /// path.
        /// </summary>
        ~Drawing() {
            Dispose(false);
        }

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing) {
            GC.KeepAlive(this);
        }

        public virtual void DecodeInfo(string inObjectInfo) { }

        public virtual IEmbeddedImage Image { get { return null; } }

		/// <summary>
		/// This reads through mExporter, so it works only after a subclass constructor has assigned
		/// the exporter.
		/// </summary>
		public WordPage Page { get { return mExporter.WordPage; } }
        public WordExporter<ProxyFactoryT, PathT> Exporter { get { return mExporter; } }

        public abstract string AddPath(PathObject inPath, in RenderImage.EncodeParam param);
        public abstract bool Serialize(XmlElement inRun);

		public abstract uint Id { get; }
		public abstract double Left { get; }
		public abstract double Top { get; }
		public abstract double Width { get; }
		public abstract double Height { get; }

		public virtual bool UseFixedPar { get { return false; } }
    }
}
