/*
 * Turns a native indirect object into the managed wrapper class that matches its type. The
 * internal Create reads the object's extended type, passes it to the private Create to pick the
 * class, and then stamps that type onto the result. Copy and Transcode first derive a new native
 * object, by cloning or by transcoding, and then go through the same Create path. Copy passes no
 * object collection, and Transcode passes the caller's. Types with no dedicated class fall back to
 * StreamObject for stream objects and to IndirectObject otherwise.
 */
using System;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects
{
    internal static class IndirectObjectFactory
    {
        internal static WebAlvetor.ABCpdf14.Objects.IndirectObject Create(NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup inObjects)
        {
            WebAlvetor.ABCpdf14.Internal.NIndirectObject indirectObj = (WebAlvetor.ABCpdf14.Internal.NIndirectObject)inIndirectObject;

            // The extended type is read once and used both to choose the class and to set
            // mCreationType, so the two always agree.
            ObjectTypeEx type = indirectObj.TypeEx;

            WebAlvetor.ABCpdf14.Objects.IndirectObject obj = WebAlvetor.ABCpdf14.Objects.IndirectObjectFactory.Create(indirectObj, inObjects, type);

            // mCreationType keeps the type that drove the choice, not the class that was built.
            // For example, a Grid object comes back as a StreamObject, but its mCreationType is
            // still Grid.
            obj.mCreationType = type.Type;
            return obj;
        }
        private static WebAlvetor.ABCpdf14.Objects.IndirectObject Create(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup inObjects, ObjectTypeEx inType)
        {
            // Each case maps one type to its wrapper, and several types share a class. Gecko and
            // Layer both give Layer, while EMF gives ViewLayer.
            switch (inType.Type)
            {
                case WebAlvetor.ABCpdf14.Internal.ObjectType.Catalog:
                    return new WebAlvetor.ABCpdf14.Objects.Catalog(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Pages:
                    return new WebAlvetor.ABCpdf14.Objects.Pages(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Page:
                    return new WebAlvetor.ABCpdf14.Objects.Page(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Annotation:
                    // Annotation.Create is asked for a specific annotation class. When it yields
                    // null, the object is wrapped as a Field instead, so the Annotation case never
                    // returns null.
                    WebAlvetor.ABCpdf14.Objects.Annotation ano = WebAlvetor.ABCpdf14.Objects.Annotation.Create(inIndirectObject, inObjects, false);
                    if (ano != null)
                        return ano;
                    return new WebAlvetor.ABCpdf14.Objects.Field(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Stream:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Outline:
                    return new WebAlvetor.ABCpdf14.Objects.Outline(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Font:
                    return new WebAlvetor.ABCpdf14.Objects.FontObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Bookmark:
                    return new WebAlvetor.ABCpdf14.Objects.Bookmark(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Image:
                    return new WebAlvetor.ABCpdf14.Objects.ImageLayer(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.PixMap:
                    return new WebAlvetor.ABCpdf14.Objects.PixMap(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Text:
                    return new WebAlvetor.ABCpdf14.Objects.TextLayer(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Graphic:
                    return new WebAlvetor.ABCpdf14.Objects.GraphicLayer(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.EMF:
                    return new WebAlvetor.ABCpdf14.Objects.ViewLayer(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Gecko:
                    return new WebAlvetor.ABCpdf14.Objects.Layer(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Layer:
                    return new WebAlvetor.ABCpdf14.Objects.Layer(inIndirectObject, inObjects);

                // Grid, EPS, XRef, ObjStm, TilingPattern, StreamShading and StreamFunction have no
                // dedicated class here, and all of them are wrapped as a plain StreamObject.
                case WebAlvetor.ABCpdf14.Internal.ObjectType.Grid:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.EPS:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.ColorSpace:
                    return new WebAlvetor.ABCpdf14.Objects.ColorSpace(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.ICCProfile:
                    return new WebAlvetor.ABCpdf14.Objects.IccProfile(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.XRef:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.GraphicsState:
                    return new WebAlvetor.ABCpdf14.Objects.GraphicsState(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.ObjStm:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.FormXObject:
                    return new WebAlvetor.ABCpdf14.Objects.FormXObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.TilingPattern:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.StreamShading:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.StreamFunction:
                    return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.FileSpecification:
                    return new WebAlvetor.ABCpdf14.Objects.FileSpecification(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.EmbeddedFile:
                    return new WebAlvetor.ABCpdf14.Objects.EmbeddedFile(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.Metadata:
                    return new WebAlvetor.ABCpdf14.Objects.Metadata(inIndirectObject, inObjects);

                case WebAlvetor.ABCpdf14.Internal.ObjectType.D3DStream:
                    return new WebAlvetor.ABCpdf14.Objects.D3DStream(inIndirectObject, inObjects);
            }

            // Reached only for types not matched above. IsStreamObj then decides between
            // StreamObject and the base IndirectObject, so an unlisted type still yields a
            // wrapper.
            if (inType.IsStreamObj == true)
                return new WebAlvetor.ABCpdf14.Objects.StreamObject(inIndirectObject, inObjects);

            return new WebAlvetor.ABCpdf14.Objects.IndirectObject(inIndirectObject, inObjects);
        }
        internal static WebAlvetor.ABCpdf14.Objects.IndirectObject Copy(NIndirectObject inIndirectObject)
        {
            // The clone, not the input, is wrapped. The same type dispatch as Create is used, but
            // null is passed in place of an object collection.
            NIndirectObject clone = inIndirectObject.Clone();

            return WebAlvetor.ABCpdf14.Objects.IndirectObjectFactory.Create(clone, null);
        }
        internal static WebAlvetor.ABCpdf14.Objects.IndirectObject Transcode(NIndirectObject inIndirectObject, WebAlvetor.ABCpdf14.Objects.ObjectSoup inObjects)
        {
            NIndirectObject transcoded = inIndirectObject.Transcode();

            // A transcoded result that reports IsNull or IsMinusOne yields null instead of a
            // wrapper, so callers must check for null. Any other result is wrapped against the
            // caller's soup.
            if (transcoded.IsNull == false && transcoded.IsMinusOne == false)
                return WebAlvetor.ABCpdf14.Objects.IndirectObjectFactory.Create(transcoded, inObjects);
            else
                return null;
        }
    }
}
