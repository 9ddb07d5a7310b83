/*
 * Wraps a native NIndirectObject in the managed class that matches its reported object type.
 * Create is the single dispatch point. Copy and Transcode each first produce a new native object
 * and then pass it through Create, so every wrapper is built by the same switch. The ObjectSoup
 * argument is handed unchanged to the wrapper constructor. Copy passes null in its place, so its
 * result is not linked to any soup.
 */
using System;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf11.Objects
{
    internal static class IndirectObjectFactory
    {
        /// <summary>
        /// Chooses the wrapper from TypeEx.Type. Grid, EPS, XRef, ObjStm, TilingPattern,
        /// StreamShading and StreamFunction get a plain StreamObject. Gecko and Layer both get
        /// Layer, and EMF gets ViewLayer. Annotations go through Annotation.Create rather than a
        /// constructor, so the annotation code picks the exact subclass.
        /// </summary>
        internal static Objects.IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
        {
            ObjectTypeEx type = inIndirectObject.TypeEx;
            switch (type.Type)
            {
                case WebAlvetor.ABCpdf14.Internal.ObjectType.Catalog: return new Catalog(inIndirectObject, inObjects);
                case ObjectType.Pages: return new Pages(inIndirectObject, inObjects);
                case ObjectType.Page: return new Page(inIndirectObject, inObjects);
                case ObjectType.Annotation: return Annotation.Create(inIndirectObject, inObjects);
                case ObjectType.Stream: return new StreamObject(inIndirectObject, inObjects);
                case ObjectType.Outline: return new Outline(inIndirectObject, inObjects);
                case ObjectType.Font: return new FontObject(inIndirectObject, inObjects);
                case ObjectType.Bookmark: return new Bookmark(inIndirectObject, inObjects);
                case ObjectType.Image: return new ImageLayer(inIndirectObject, inObjects);
                case ObjectType.PixMap: return new PixMap(inIndirectObject, inObjects);
                case ObjectType.Text: return new TextLayer(inIndirectObject, inObjects);
                case ObjectType.Graphic: return new GraphicLayer(inIndirectObject, inObjects);
                case ObjectType.EMF: return new ViewLayer(inIndirectObject, inObjects);
                case ObjectType.Gecko: return new Layer(inIndirectObject, inObjects);
                case ObjectType.Layer: return new Layer(inIndirectObject, inObjects);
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
                case ObjectType.Metadata: return new Objects.Metadata(inIndirectObject, inObjects);
                case ObjectType.D3DStream: return new D3DStream(inIndirectObject, inObjects);
                // Any type not listed falls back on IsStreamObj: stream objects become
                // StreamObject, and all others become the base IndirectObject.
                default: return type.IsStreamObj ? new StreamObject(inIndirectObject, inObjects) : new IndirectObject(inIndirectObject, inObjects);
            }
        }
        /// <summary>
        /// Clones the native object and wraps the clone with a null soup. The copy is independent
        /// of the source and belongs to no collection until it is added to one.
        /// </summary>
        internal static Objects.IndirectObject Copy(NIndirectObject inIndirectObject)
        {
            NIndirectObject tmp = inIndirectObject.Clone();
            return Create(tmp, null);
        }
        internal static Objects.IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
        {
            NIndirectObject obj2 = inIndirectObject.Transcode();
            // Returns null instead of a wrapper when transcoding yields a null or minus-one
            // object, so callers must check the result before using it.
            return obj2.IsNull || obj2.IsMinusOne ? null : Create(obj2, inObjects);
        }
    }
}
