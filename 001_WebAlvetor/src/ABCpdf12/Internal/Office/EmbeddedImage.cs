/*
 * Writes one bitmap into the Word package as a media part and links it from the main document. One
 * constructor builds and owns a TransformedImage from a bitmap, style and transforms; the other
 * wraps an existing TransformedImage without taking ownership. On its first call, Embed takes a
 * relationship counter from the exporter, creates a PNG or JPEG part and relationship, and streams
 * the image into it; later calls return at once. RelationshipId and EmbeddedId stay null and 0
 * until Embed has run.
 */
using ProxyObjects = WebAlvetor.ABCpdf12.Exporters.Internal.ProxyObjects;
using Kernel = WebAlvetor.ABCpdf12.Kernel;
using WebAlvetor.ABCpdf12.Atoms;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Packaging;
using System.Reflection.Emit;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Converters;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Media.Media3D;
using System.Xml.Schema;
using WebAlvetor.ABCpdf12.Internal.System.Windows.Media.Imaging;

#nullable enable

namespace WebAlvetor.ABCpdf12.Internal.Office
{
	internal sealed class EmbeddedImage : IEmbeddedImage, IDisposable
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PackagePart? mImagePart;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static int sNextDummyId;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int mEmbeddedId;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string? mRelationshipId;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Drawing mDrawing;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TransformedImage? mTransformedImage;
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool mDisposeTransformedImage;

		public EmbeddedImage(Drawing drawing, XTransform xform, Style style, BitmapSource bitmap, bool isSharedCMYK) {
			mDrawing = drawing;
			// Combines the given transform with the page transform of the owning drawing.
			mTransformedImage = new TransformedImage(style, bitmap, xform, drawing.Page.Transform, isSharedCMYK, true);
			mDisposeTransformedImage = true;
		}
		
		public EmbeddedImage(Drawing drawing, TransformedImage transformedImage) {
			mDrawing = drawing;
			mTransformedImage = transformedImage;
			mDisposeTransformedImage = false;
		}
		
		public void Embed() {
			if (mRelationshipId != null) {
				return;
			}
			// One counter value gives both ids: counter 7 yields relationship rId7 and part
			// /word/media/image7.png, or image7.jpeg when the PNG encoder is not used.
			mEmbeddedId = mDrawing.Exporter.NextRelIdCounter();
			mRelationshipId = string.Format("rId{0}", mEmbeddedId);
			string embedName = string.Format("/word/media/image{0}.{1}", mEmbeddedId, (mTransformedImage!.UsePngEncoder ? "png" : "jpeg"));
			string contentType = mTransformedImage.UsePngEncoder ? "image/png" : "image/jpeg";
			mImagePart = mDrawing.Exporter.XmlPackage.CreatePart(new Uri(embedName, UriKind.Relative), contentType);
			string relationShipType = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/image";
			// Substring(6) drops the leading /word/, so the target is relative to the main
			// document part, e.g. media/image7.png.
			mDrawing.Exporter.MainDocumentPart.CreateRelationship(new Uri(embedName.Substring(6), UriKind.Relative), TargetMode.Internal, relationShipType, mRelationshipId);
			// The part stream is closed after Write; calling Embed after Dispose throws
			// NullReferenceException here or above.
			using (Stream outputStream = mImagePart.GetStream(FileMode.Create, FileAccess.ReadWrite)) {
				mTransformedImage.Write(this, outputStream);
			}
		}

		public double Width {
			get {
				return mTransformedImage!.Width;
			}
		}
		
		public double Height {
			get {
				return mTransformedImage!.Height;
			}
		}
		
		bool IEmbeddedImage.UsesTransformedResolution {
			get {
				return false;
			}
		}

		/// <summary>
		/// Does nothing; UsesTransformedResolution above reports false.
		/// </summary>
		void IEmbeddedImage.SetView(double x, double y, double zoom, double resolution) {
		}

		public void Dispose() {
			// Clears the reference in both cases, so a second Dispose does nothing; Width and
			// Height throw afterwards.
			if (mTransformedImage != null) {
				if (mDisposeTransformedImage) {
					mTransformedImage.Dispose();
				}
				mTransformedImage = null;
			}
		}

		public string? RelationshipId {
			get {
				return mRelationshipId;
			}
		}

		public int EmbeddedId {
			get {
				return mEmbeddedId;
			}
		}
	}
}
