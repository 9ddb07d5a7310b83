/*
 * Wraps a native indirect object in a managed wrapper class chosen by the object's reported type.
 * Create reads the type information once and hands it to MakeObject, whose switch picks the
 * wrapper class. Create then stores that type on the new wrapper. Copy and Transcode first derive
 * a new native object from the input, then go through Create.
 */
using WebAlvetor.ABCpdf12;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf12.Objects;

namespace WebAlvetor.ABCpdf12.Objects;

static class IndirectObjectFactory
{
    /// <summary>
    /// The TypeEx value is read once and passed to MakeObject, so the class chosen by the switch
    /// and the type recorded below come from the same value.
    /// </summary>
    internal static IndirectObject Create(NIndirectObject inIndirectObject, ObjectSoup inObjects)
    {
        ObjectTypeEx lTypeEx = inIndirectObject.TypeEx;
        IndirectObject lObject = MakeObject(
            inIndirectObject,
            inObjects,
            lTypeEx);
        // The recorded type can be more specific than the wrapper class. For example, a Grid
        // object is built as a plain StreamObject, but mCreationType still holds ObjectType.Grid.
        lObject.mCreationType = lTypeEx.Type;
        return lObject;
    }
    static IndirectObject MakeObject(
        NIndirectObject inIndirectObject,
        ObjectSoup inObjects,
        ObjectTypeEx inTypeEx)
    {
        IndirectObject lObject;
        // Several types share a wrapper class. Gecko and Layer both become Layer. Grid, EPS, XRef,
        // ObjStm, TilingPattern, StreamShading and StreamFunction all become StreamObject. EMF
        // becomes ViewLayer.
        switch (inTypeEx.Type)
        {
            case ObjectType.Catalog:
                lObject = new Catalog(inIndirectObject, inObjects);
                break;
            case ObjectType.Pages:
                lObject = new Pages(inIndirectObject, inObjects);
                break;
            case ObjectType.Page:
                lObject = new Page(inIndirectObject, inObjects);
                break;
            case ObjectType.Annotation:
                // Annotations go through the static Annotation.Create instead of a constructor, so
                // that method decides which concrete class to return.
                lObject = Annotation.Create(inIndirectObject, inObjects);
                break;
            case ObjectType.Stream:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.Outline:
                lObject = new Outline(inIndirectObject, inObjects);
                break;
            case ObjectType.Font:
                lObject = new FontObject(inIndirectObject, inObjects);
                break;
            case ObjectType.Bookmark:
                lObject = new Bookmark(inIndirectObject, inObjects);
                break;
            case ObjectType.Image:
                lObject = new ImageLayer(inIndirectObject, inObjects);
                break;
            case ObjectType.PixMap:
                lObject = new PixMap(inIndirectObject, inObjects);
                break;
            case ObjectType.Text:
                lObject = new TextLayer(inIndirectObject, inObjects);
                break;
            case ObjectType.Graphic:
                lObject = new GraphicLayer(inIndirectObject, inObjects);
                break;
            case ObjectType.EMF:
                lObject = new ViewLayer(inIndirectObject, inObjects);
                break;
            case ObjectType.Gecko:
                lObject = new Layer(inIndirectObject, inObjects);
                break;
            case ObjectType.Layer:
                lObject = new Layer(inIndirectObject, inObjects);
                break;
            case ObjectType.Grid:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.EPS:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.ColorSpace:
                lObject = new ColorSpace(inIndirectObject, inObjects);
                break;
            case ObjectType.ICCProfile:
                lObject = new IccProfile(inIndirectObject, inObjects);
                break;
            case ObjectType.XRef:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.GraphicsState:
                lObject = new GraphicsState(inIndirectObject, inObjects);
                break;
            case ObjectType.ObjStm:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.FormXObject:
                lObject = new FormXObject(inIndirectObject, inObjects);
                break;
            case ObjectType.TilingPattern:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.StreamShading:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.StreamFunction:
                lObject = new StreamObject(inIndirectObject, inObjects);
                break;
            case ObjectType.FileSpecification:
                lObject = new FileSpecification(inIndirectObject, inObjects);
                break;
            case ObjectType.EmbeddedFile:
                lObject = new EmbeddedFile(inIndirectObject, inObjects);
                break;
            case ObjectType.Metadata:
                lObject = new Metadata(inIndirectObject, inObjects);
                break;
            case ObjectType.D3DStream:
                lObject = new D3DStream(inIndirectObject, inObjects);
                break;
            default:
                // Any type without its own case becomes a plain IndirectObject. If IsStreamObj is
                // set, it becomes a StreamObject instead, so stream objects of unlisted types
                // still get stream behaviour.
                if (!inTypeEx.IsStreamObj)
                    lObject = new IndirectObject(inIndirectObject, inObjects);
                else
                    lObject = new StreamObject(inIndirectObject, inObjects);
                break;
        }
        return lObject;
    }
    internal static IndirectObject Copy(NIndirectObject inIndirectObject)
    {
        // Wraps a clone of the input rather than the input itself. The soup passed to Create is
        // null, so the result is not attached to any ObjectSoup.
        return Create(inIndirectObject.Clone(), null);
    }
    internal static IndirectObject Transcode(NIndirectObject inIndirectObject, ObjectSoup inObjects)
    {
        // Transcode may produce a null or minus-one object. In either case the method returns null
        // instead of a wrapper, so callers must check the result before using it.
        NIndirectObject lIndirectObject = inIndirectObject.Transcode();
        return
            !lIndirectObject.IsNull && !lIndirectObject.IsMinusOne ?
            IndirectObjectFactory.Create(lIndirectObject, inObjects) : (IndirectObject)null;
    }
}
