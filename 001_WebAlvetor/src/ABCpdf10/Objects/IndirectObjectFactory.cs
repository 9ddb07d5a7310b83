/*
 * Wraps a native indirect object handle in the managed class that matches its reported object
 * type. Create is the one mapping point: ObjectSoup uses it for its indexer, typed lookups, the
 * trailer and reference resolution. Copy and Transcode first build a new native object and then
 * send it through Create.
 */
using System;
using WebAlvetor.ABCpdf14;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf10.Atoms;
using WebAlvetor.ABCpdf14.Internal.ManagedResource;

namespace WebAlvetor.ABCpdf10.Objects
{
	#pragma warning disable 1591

	internal static class IndirectObjectFactory
	{
		/// <summary>
		/// The soup argument is passed to the chosen constructor unchanged and may be null, as it
		/// is when Copy calls this.
		/// </summary>
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx ot = inIndirectObject.TypeEx;
			switch (ot.Type)
			{
				case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page: return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation: return new Annotation(inIndirectObject, inObjects);
				case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
				// EMF content is wrapped as a ViewLayer, while Gecko and Layer both map to the
				// generic Layer.
				case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
				case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
				// Grid, EPS, XRef, ObjStm, tiling pattern, stream shading and stream function
				// objects have no dedicated wrapper and get a plain StreamObject.
				case ObjectType.Grid: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace: return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile: return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState: return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject: return new FormXObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FileSpecification: return new FileSpecification(inIndirectObject, inObjects);
                case ObjectType.EmbeddedFile: return new EmbeddedFile(inIndirectObject, inObjects);
				// Unlisted types fall back on the stream flag: a stream object still becomes a
				// StreamObject, and anything else becomes the base IndirectObject.
				default: return ot.IsStreamObj ? new StreamObject(inIndirectObject, inObjects) : new IndirectObject(inIndirectObject, inObjects);
			}
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			// The clone is wrapped with a null soup rather than the source's, so the copy starts
			// out attached to no collection.
			return Create(inIndirectObject.Clone(), null);
		}

		internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			NIndirectObject no = inIndirectObject.Transcode();
			// A null or minus-one handle from the native transcode gives null instead of a
			// wrapper. ObjectSoup.GetObjectPtr treats a minus-one handle the same way.
			return (no.IsNull || no.IsMinusOne) ? null : Create(no, inObjects);
		}

	}
}
