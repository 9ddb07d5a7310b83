/*
 * Builds the managed wrapper for a native indirect object by switching on its extended type and
 * picking the most specific class, then stores the type that made the choice. Copy and Transcode
 * both go through Create. Copy clones the native object and passes no soup, so the result stays
 * detached from any document. Transcode returns null when the transcoded object is null or minus
 * one, and otherwise wraps it in the given soup.
 */
namespace WebAlvetor.ABCpdf13.Objects
{
	using System;

	using WebAlvetor.ABCpdf14.Internal;

	internal static class IndirectObjectFactory
	{
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			ObjectTypeEx typeEx = inIndirectObject.TypeEx;
			IndirectObject o = CreateInternal(inIndirectObject, inObjects, typeEx);
			// Stores, on the new object, the type that picked its wrapper class.
			o.mCreationType = typeEx.Type;
			return o;
		}
		private static IndirectObject CreateInternal(NIndirectObject inIndirectObject, ObjectSoup inObjects, ObjectTypeEx typeEx)
		{
			switch (typeEx.Type)
			{
				case ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page: return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation:
					// When Annotation.Create returns null, the object is wrapped as a Field
					// instead.
					Annotation a = Annotation.Create(inIndirectObject, inObjects, false);
					return a == null ? new Field(inIndirectObject, inObjects) : a;

				case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
				// EMF objects are wrapped as ViewLayer, not as a generic Layer.
				case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
				// Gecko and Layer types both get a plain Layer wrapper.
				case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
				// Grid, EPS, XRef, ObjStm, tiling pattern, stream shading and stream function
				// types have no class of their own and are wrapped as a generic StreamObject.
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
				case ObjectType.Metadata: return new Metadata(inIndirectObject, inObjects);
				case ObjectType.D3DStream: return new D3DStream(inIndirectObject, inObjects);
				default:
					// Any other type falls back on whether the object is a stream: an unlisted
					// type with IsStreamObj true becomes a StreamObject, and otherwise a plain
					// IndirectObject.
					return typeEx.IsStreamObj ? new StreamObject(inIndirectObject, inObjects) : (IndirectObject)new IndirectObject(inIndirectObject, inObjects);
			}
		}

		internal static IndirectObject Copy(NIndirectObject inIndirectObject)
		{
			return Create(inIndirectObject.Clone(), null); // break properties away from the document until it's added to a soup
		}

		internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
		{
			NIndirectObject transcode = inIndirectObject.Transcode();
			// Either sentinel means there is nothing to wrap, so null is returned and Create is
			// not called.
			return transcode.IsNull || transcode.IsMinusOne ? null : Create(transcode, inObjects);
		}
	}
}
