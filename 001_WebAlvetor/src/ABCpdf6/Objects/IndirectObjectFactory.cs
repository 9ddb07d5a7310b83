/*
 * Turns a native indirect object into the matching managed wrapper class by switching on its
 * reported object type. The wrappers this file names all take the native object and the owning
 * ObjectSoup. Copy reuses the same dispatch on a cloned native object with no owner.
 */
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf6.Objects {
	/// <summary>
	/// A factory to manufacture IndirectObjects.
	/// </summary>
	internal static class IndirectObjectFactory {
		/// <summary>
		/// Several stream-based kinds (Grid, EPS, XRef, ObjStm, FormXObject, patterns, shadings,
		/// functions, embedded files) get only the generic StreamObject wrapper, so no
		/// type-specific members are exposed for them.
		/// </summary>
		internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects) {
			ObjectTypeEx type = inIndirectObject.TypeEx;
			switch (type.Type) {
				case ObjectType.Catalog:
					return new Catalog(inIndirectObject, inObjects);
				case ObjectType.Pages:
					return new Pages(inIndirectObject, inObjects);
				case ObjectType.Page:
					return new Page(inIndirectObject, inObjects);
				case ObjectType.Annotation:
					return new Annotation(inIndirectObject, inObjects);
				case ObjectType.Stream:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.Outline:
					return new Outline(inIndirectObject, inObjects);
				case ObjectType.Font:
					return new FontObject(inIndirectObject, inObjects);
				case ObjectType.Bookmark:
					return new Bookmark(inIndirectObject, inObjects);
				case ObjectType.Image:
					return new ImageLayer(inIndirectObject, inObjects);
				case ObjectType.PixMap:
					return new PixMap(inIndirectObject, inObjects);
				case ObjectType.Text:
					return new TextLayer(inIndirectObject, inObjects);
				case ObjectType.Graphic:
					return new GraphicLayer(inIndirectObject, inObjects);
				case ObjectType.EMF:
					return new ViewLayer(inIndirectObject, inObjects);
				// Gecko content is exposed through the same Layer wrapper as ordinary layers.
				case ObjectType.Gecko:
					return new Layer(inIndirectObject, inObjects);
				case ObjectType.Layer:
					return new Layer(inIndirectObject, inObjects);
				case ObjectType.Grid:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EPS:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.ColorSpace:
					return new ColorSpace(inIndirectObject, inObjects);
				case ObjectType.ICCProfile:
					return new IccProfile(inIndirectObject, inObjects);
				case ObjectType.XRef:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.GraphicsState:
					return new GraphicsState(inIndirectObject, inObjects);
				case ObjectType.ObjStm:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.FormXObject:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.TilingPattern:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamShading:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.StreamFunction:
					return new StreamObject(inIndirectObject, inObjects);
				case ObjectType.EmbeddedFile:
					return new StreamObject(inIndirectObject, inObjects);
			}
			// Types with no case still become a StreamObject if the native object reports a
			// stream; otherwise they fall back to the base IndirectObject.
			if (type.IsStreamObj)
				return new StreamObject(inIndirectObject, inObjects);
			return new IndirectObject(inIndirectObject, inObjects);
		}

		/// <summary>
		/// The clone is created with a null soup. ObjectSoup.Add and the indexer setter only clone
		/// values whose mObjects is set, so they attach this copy as it is.
		/// </summary>
		internal static IndirectObject Copy(NIndirectObject inIndirectObject) {
			return Create(inIndirectObject.Clone(), null);
		}
	}
}
