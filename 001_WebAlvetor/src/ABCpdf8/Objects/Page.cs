using System;
using System.Collections.Generic;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Operations;

using WebAlvetor.ABCpdf14.Internal;
using Internal = WebAlvetor.ABCpdf14;

namespace WebAlvetor.ABCpdf8.Objects {
   /**
 <summary>Represents a visible page within the document.</summary>
 */
   [Category("Component"), Description("A visible page within the document.")]
   public class Page : IndirectObject {
      // construct page
      internal Page(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
      }
      /**
      <summary>Gets the node up the page tree.</summary>
      */
      [Category("Settings"), Description("The parent of this page.")]
      public Pages Parent {
         // The parent ID is read and then looked up in the soup. The result is null when there is
         // no soup or when the object found is not a Pages node.
         get { return (mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null); }
      }
      /**
      <summary>Gets or sets the number of degrees the page is to be rotated clockwise for display or printing. The value is normally an integer multiple of 90, but may have any integer value. Inherited if not present in the page.</summary>
      */
      [Category("Settings"), Description("The number of degrees to rotate the page before display. Should be a multiple of 90.")]
      public int Rotation {
         // Reads only this page's own entry, with 0 when it is absent. An inherited rotation is
         // not resolved here.
         get { int a = mIndirectObject.get_PropInt32(ObjectMethod.Rotate, 0); GC.KeepAlive(this); return a; }
         set { mIndirectObject.set_PropInt32(ObjectMethod.Rotate, 0, value); GC.KeepAlive(this); }
      }
      /**
      <summary>Gets the page number within the document. The first page is number 1.</summary>
      */
      [Category("Settings"), Description("The page number (one is the first page).")]
      public int PageNumber {
         // Returns 0 when the page is not attached to a document. Valid numbers start at 1.
         get { Doc doc = Doc; if (doc == null) return 0; return XUtils.KeepAlive(doc, doc.mDoc.GetPageNumberByID(ID)); }
      }

      /**
      <summary>Removes the specified Layer object from the page's Content array.</summary>
      <param name="layer">Specifies the Layer object to remove from the page's content.</param>
      */
      [Category("Settings"), Description("Detaches a content stream from the page.")]
      public void Detach(StreamObject layer) {
         // A null layer is ignored rather than raising an error.
         if (layer != null)
            Doc.SetInfo(ID, "Contents[]", layer.ID);
      }
      /**
      <summary>Gets all the named Separation objects used on the page.</summary>
      */
      [Category("Settings"), Description("Gets all the named separations referenced by the page.")]
      public String[] GetNamedSeparations() {
         // The native layer returns the names as one escaped string, which is split back into an
         // array here.
         string t = mIndirectObject.get_PropString(ObjectMethod.Separations, 0); GC.KeepAlive(this);
         return Utilities.UnescapeStringToStringArray(t, "Separation");
      }
      /**
      <summary>Gets the content StreamObjects for the page.</summary>
      */
      [Category("Settings"), Description("Gets all the content Layers for the page.")]
      public StreamObject[] GetLayers() {
         string t = mIndirectObject.get_PropString(ObjectMethod.Layers, 0); GC.KeepAlive(this);
         // The layer IDs arrive as a string of integers and are resolved against this page's soup.
         return StreamObject.MakeArray(Utilities.StringToIntArray(t), mObjects);
      }
      /**
      <summary>Gets all the Annotations on the page.</summary>
      */
      [Category("Settings"), Description("Gets all the Annotations on the page.")]
      public Annotation[] GetAnnotations() {
         string t = mIndirectObject.get_PropString(ObjectMethod.Annotations, 0); GC.KeepAlive(this);
         return Annotation.MakeArray(Utilities.StringToIntArray(t), mObjects);
      }
      /**
      <summary>Converts the objects in the page from one color space to another.</summary>
      <param name="newSpace">Specifies the color space to convert the page to.</param>
      <param name="convertAnnotations">Specifies whether the annotations should be converted too.</param>
      */
      [Category("Operation"), Description("Converts the page from one color space to another.")]
      public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
         int[] dummyRecolouredIDs;
         // The recoloured IDs are not needed here, so the worker is told not to collect them.
         this.Recolor(newSpace, convertAnnotations, false, out dummyRecolouredIDs);
      }
      /**
      <summary>Converts the objects in the page from one color space to another.</summary>
      <param name="newSpace">Specifies the color space to convert the page to.</param>
      <param name="convertAnnotations">Specifies whether the annotations should be converted too.</param>
      <param name="recoloredPixMaps">Returns any PixMap objects that were recoloured.</param>
      */
      [Category("Operation"), Description("Converts the page from one color space to another.")]
      public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
         int[] recoloredIDs;
         this.Recolor(newSpace, convertAnnotations, true, out recoloredIDs);
         recoloredPixMaps = PixMap.MakeArray(recoloredIDs, mObjects);
      }
      /// <summary>
      /// Shared worker for both public overloads. The recoloured PixMap IDs are collected and
      /// parsed only when getRecoloredPixMapIDs is true. Otherwise recoloredPixMapIDs is always
      /// null, even if the native call returned a list.
      /// </summary>
      internal void Recolor(ColorSpace newSpace, bool convertAnnotations, bool getRecoloredPixMapIDs, out int[] recoloredPixMapIDs) {
         // Recolouring needs a soup to add the target space to, so a detached page throws.
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet2);

         int space;
         // The native recolour works with an object ID, so a colour space that is not yet in this
         // document's soup is added first and the new ID is used. One that is already present is
         // reused by its existing ID, so it is not added twice.
         if (!mObjects.Contains(newSpace))
            space = mObjects.Add(newSpace);
         else
            space = newSpace.ID;

         int flags = RecolorOperation.GetFlags(getRecoloredPixMapIDs);
         // Only the annotation switch is set here. The other parameters are left empty or zero, so
         // the operation is driven by the target space and the flags alone.
         string initiator = RecolorOperation.EncodeParameters(null, null, null, null, 0, 0, null, 0, 0, convertAnnotations, false); //withAnnotations

         string recoloredAsString = mIndirectObject.InvokeMethod(ObjectMethod.Recolor, space, flags, initiator);
         // Keeps this wrapper reachable until the native call has returned, so it cannot be
         // collected, and its native object released, while the call is still running.
         GC.KeepAlive(this); //hack
         // A null result, or a call that did not ask for IDs, gives a null array rather than an
         // empty one. Callers must allow for null.
         if (recoloredAsString != null && getRecoloredPixMapIDs)
            recoloredPixMapIDs = Utilities.StringToIntArray(recoloredAsString);
         else
            recoloredPixMapIDs = null;
      }
      /**
      <summary>Replaces the content stream of a page containing text with a stream containing graphic objects.</summary>
      */
      [Category("Operation"), Description("Replaces the content stream of a page containing text to one containing glyph outlines.")]
      public void VectorizeText() {
         // Vectorizing rewrites content within the document, so a detached page throws.
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet2);
         mIndirectObject.InvokeMethod(ObjectMethod.VectorizeText, 0, 1, null);
         GC.KeepAlive(this); /* hack */
      }
      internal static Page[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
         return IndirectObject.MakeArray<Page>(inIDs, inObjects);
      }
   }

   /**
 <summary>Represents a Pages node within the document.</summary>
 */
   [Category("Component"), Description("A Pages node within the document.")]
   public class Pages : IndirectObject {
      // construct pages
      internal Pages(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
      }
      /**
      <summary>Gets the parent of this node.</summary>
      */
      [Category("Settings"), Description("The parent of this node.")]
      public Pages Parent {
         // The result is null when there is no soup or when the parent is not a Pages node, as it
         // would be for the root.
         get { return (mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Parent, 0))] as Pages : null); }
      }
      /**
      <summary>Gets the number of visible pages under this Pages object.</summary>
      */
      [Category("Settings"), Description("The number of visible pages under this node.")]
      public int Count {
         // The node's stored count is returned as is. It is not recomputed from the kids.
         get { int a = mIndirectObject.get_PropInt32(ObjectMethod.Count, 0); GC.KeepAlive(this); return a; }
      }
      /**
      <summary>Gets an array containing all the visible child Page objects.</summary>
      */
      [Category("Settings"), Description("Gets all the visible Page objects under this node.")]
      public Page[] GetPageArray() {
         // Only the direct kids that are Page objects are resolved here. For all pages in the
         // subtree, use the descendant list.
         return Page.MakeArray(GetKidIDArray(), mObjects);
      }
      internal List<Page> GetDescendantPageList() {
         List<Page> pageList = new List<Page>();
         List<int> pagesList = new List<int>();
         DescendantPageObjs(pageList, pagesList);
         return pageList;
      }
      /// <summary>
      /// Walks the page tree depth first and appends Page leaves to the list in tree order.
      /// beenheres records every Pages node already entered, so a tree that loops back on itself
      /// ends instead of recursing forever.
      /// </summary>
      private void DescendantPageObjs(List<Page> pages, List<int> beenheres) {
         // With no object soup there is nothing to resolve IDs against, so the list is left
         // unchanged.
         if (mObjects == null) return;
         int iS = ID;
         int iI = beenheres.LastIndexOf(iS);
         // This node has already been visited, so it is skipped. A node reached twice adds its
         // pages only once.
         if (iI >= 0) return;
         beenheres.Add(iS);
         int[] kids = GetKidIDArray();
         if (kids == null) return;
         for (int i2 = 0; i2 < kids.Length; i2++)
            if (kids[i2] != iS) {
               IndirectObject page = mObjects[kids[i2]];
               Page pg = page as Page;
               if (pg != null)
                  pages.Add(pg);
               else {
                  // Kids that are neither Page nor Pages, including IDs missing from the soup, are
                  // silently skipped.
                  Pages pg2 = page as Pages;
                  if (pg2 != null)
                     pg2.DescendantPageObjs(pages, beenheres);
               }
            }
      }
      internal int[] GetKidIDArray() {
         string t = mIndirectObject.get_PropString(ObjectMethod.Pages, 0); GC.KeepAlive(this);
         return Utilities.StringToIntArray(t);
      }
      internal static Pages[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
         return IndirectObject.MakeArray<Pages>(inIDs, inObjects);
      }

      /**
      <summary>Converts the objects in each of the contained pages and any descendant usages from one color space to another.</summary>
      <param name="newSpace">Specifies the color space to convert the page to.</param>
      <param name="convertAnnotations">Specifies whether the annotations should be converted too.</param>
      */
      [Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
      public void Recolor(ColorSpace newSpace, bool convertAnnotations) {
         // Each descendant page is recoloured on its own. Pages reachable by more than one path
         // are visited once, because the descendant list excludes revisited nodes.
         foreach (Page pg in GetDescendantPageList()) {
            int[] dummyRecolouredIDs;
            pg.Recolor(newSpace, convertAnnotations, false, out dummyRecolouredIDs);
         }
      }
      /**
      <summary>Converts the objects in each of the contained pages and any descendant usages from one color space to another.</summary>
      <param name="newSpace">Specifies the color space to convert the page to.</param>
      <param name="convertAnnotations">Specifies whether the annotations should be converted too.</param>
      <param name="recoloredPixMaps">Returns a list of any PixMap objects that were recoloured.</param>
      */
      [Category("Settings"), Description("Converts all the visible Page objects from one color space to another.")]
      public void Recolor(ColorSpace newSpace, bool convertAnnotations, out PixMap[] recoloredPixMaps) {
         int[] recoloredIDs;
         List<int> allRecoloredIDs = new List<int>();
         foreach (Page pg in GetDescendantPageList()) {
            int[] pageRecoloredIDs;
            pg.Recolor(newSpace, convertAnnotations, true, out pageRecoloredIDs);
            if (pageRecoloredIDs != null)
               allRecoloredIDs.AddRange(pageRecoloredIDs);
         }
         recoloredIDs = allRecoloredIDs.ToArray();
         //remove dupes
         allRecoloredIDs.Clear();
         // Several pages can share one image, so the combined list is sorted and then reduced to
         // unique IDs. For example, [7,3,7,5] becomes [3,5,7]. Lists of zero or one entry are
         // already unique and are passed through unsorted.
         if (recoloredIDs.Length > 1) {
            Array.Sort(recoloredIDs);
            int iD = recoloredIDs[0];
            allRecoloredIDs.Add(iD);
            for (int i1 = 1; i1 < recoloredIDs.Length; i1++)
               if (recoloredIDs[i1] != iD) {
                  iD = recoloredIDs[i1];
                  allRecoloredIDs.Add(iD);
               }
            recoloredIDs = allRecoloredIDs.ToArray();
            allRecoloredIDs.Clear();
         }
         recoloredPixMaps = PixMap.MakeArray(recoloredIDs, mObjects);
      }
   }

   /**
<summary>Represents a PixMap, i.e. a <b>b</b>itmap <b>i</b>mage based <b>x</b>object.</summary>
*/
   [Category("Component"), Description("A bitmap based image.")]
   public class PixMap : StreamObject {
      // construct pixmap
      internal PixMap(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
      }
      /// <summary>
      /// A fresh native wrapper is made on each call over the same stream, so no state is held
      /// between calls.
      /// </summary>
      private NPixMap GetNative() {
         return new NPixMap(mStreamObj);
      }
      /**
      <summary>Gets the width of the image in pixels.</summary>
      */
      [Category("Settings"), Description("The width of the image in pixels.")]
      public int Width {
         get { return XUtils.KeepAlive(this, GetNative().Width); }
      }
      /**
      <summary>Gets the height of the image in pixels.</summary>
      */
      [Category("Settings"), Description("The height of the image in pixels.")]
      public int Height {
         get { return XUtils.KeepAlive(this, GetNative().Height); }
      }
      /**
      <summary>Gets the number of color components for each pixel. It may include a color alpha channel.</summary>
      */
      [Category("Settings"), Description("The number of color components for each pixel.")]
      public int Components {
         get { return XUtils.KeepAlive(this, GetNative().Components); }
      }
      /**
      <summary>Gets the number of bits per color component.</summary>
      */
      [Category("Settings"), Description("The number of bits per color component.")]
      public int BitsPerComponent {
         get { return XUtils.KeepAlive(this, GetNative().BitsPerComponent); }
      }
      /**
      <summary>Gets the type of color space for this image.</summary>
      */
      [Category("Settings"), Description("The type of color space for this image.")]
      public ColorSpaceType ColorSpaceType {
         get { return (ColorSpaceType)XUtils.KeepAlive(this, GetNative().ColorSpaceType); }
      }
      /**
      <summary>Gets or sets the ColorSpace for this image.</summary>
      */
      [Category("Settings"), Description("The ColorSpace for this image.")]
      public ColorSpace ColorSpace {
         get { return mObjects != null ? mObjects[XUtils.KeepAlive(this, GetNative().ColorSpaceID)] as ColorSpace : null; }
         set {
            // Assigning the current space again is a no-op. This also avoids adding it to the soup
            // or checking it.
            if (object.Equals(value, ColorSpace)) return;
            if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
            int value2;
            if (!mObjects.Contains(value))
               value2 = mObjects.Add(value);
            else
               value2 = value.ID;
            // The new space must have the same number of components as the pixel data, or the
            // samples could not be read in that space.
            if (value.Components != Components) throw Internal.PDFException.Create(Internal.XStrings.CSpaceDifComponents);
            // The image only records the space's ID. The pixel data itself is not converted.
            GetNative().SetColorSpaceID(value2);
            GC.KeepAlive(this); // hack
         }
      }
      /**
      <summary>Gets or sets whether corrupt data should automatically be fixed.</summary>
      */
      [Category("Settings"), Description("Whether corrupt data should automatically be fixed.")]
      public bool AutoFix {
         get { return XUtils.KeepAlive(this, GetNative().AutoFix); }
         set { GetNative().SetAutoFix(value); GC.KeepAlive(this); }
      }
      /**
      <summary>Gets whether this image is a one bit image mask. If true, pixels are either completely opaque or completely transparent. </summary>
      */
      [Category("Settings"), Description("Whether this image is a one bit image mask.")]
      public bool ImageMask {
         get { return XUtils.KeepAlive(this, GetNative().ImageMask); }
      }
      /**
      <summary>Sets an alpha channel for the image. If a float between 0-1 it is interpreted as a percentage, otherwise it is a value between 0-255, 0 is transparent, 255 is opaque.</summary>
      */
      [Category("Settings"), Description("Sets a constant alpha value (0-255) for this image.")]
      public void SetAlpha(double alpha) {
         GetNative().SetAlpha(alpha);
         GC.KeepAlive(this);
      }
      /**
      <summary>Sets a chromakey transparent color for this image.</summary>
      */
      [Category("Settings"), Description("Sets a chromakey transparent color for this image.")]
      public void SetChromakey(String chromakey) {
         GetNative().SetChromakey(chromakey);
         GC.KeepAlive(this);
      }
      /**
      <summary>Converts the image to grayscale.</summary>
      */
      [Category("Settings"), Description("Converts the image to grayscale.")]
      public void ToGrayscale() {
         GetNative().ToGrayscale();
         GC.KeepAlive(this);
      }
      /**
      <summary>Decompress the image data using on-the-fly resizing. This type of scaling is fast but may change the depth of the image.</summary>
      */
      [Category("Settings"), Description("Decompress the data in the stream using on-the-fly resizing. This type of scaling is fast but may change the depth of the image. Only some compression types support on-the-fly resizing.")]
      internal bool Decompress(int width, int height) {
         // Returns whether the on-the-fly resize was applied. Only some compression types support
         // it.
         return XUtils.KeepAlive(this, GetNative().Decompress(Doc.mDoc, width, height));
      }
      /**
      <summary>Converts the image from indexed color to component color, e.g. indexed RGB to RGB.</summary>
      */
      [Category("Settings"), Description("Converts the image from indexed color to component color.")]
      public void Realize() {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         // Indexed to component conversion needs the document, so the soup check comes first.
         GetNative().Realize(Doc.mDoc);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>Converts the image from one color space to another.</summary>
      */
      [Category("Settings"), Description("Converts the image from one color space to another.")]
      public void Recolor(ColorSpace newSpace) {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         // Passing -1 for the intent leaves the rendering intent unspecified, which is what the
         // overload without an intent does.
         ObjectUtils.Recolor(GetNative(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, -1, false);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>Converts the image from one color space to another.</summary>
      */
      [Category("Settings"), Description("Converts the image from one color space to another.")]
      public void Recolor(ColorSpace newSpace, RenderingIntent intent) {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         ObjectUtils.Recolor(GetNative(), mObjects.mSoup, mObjects.Doc.mDoc, newSpace.mIndirectObject, (int)intent, false);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>Gets the content of the object as a <b>System.Drawing.Bitmap</b>.</summary>
      */
      [Category("Settings"), Description("Gets the content of the object as a Bitmap.")]
      public System.Drawing.Bitmap GetBitmap() {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         // The result is held in a local so that KeepAlive runs after the native read has
         // finished.
         System.Drawing.Bitmap result = ObjectUtils.GetBitmap(GetNative(), mObjects.mSoup, mObjects.Doc.mDoc);
         GC.KeepAlive(this); // hack
         return result;
      }
      [Category("Settings")]
      private void Vectorize(bool vectorize) {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         GetNative().Vectorize(Doc.mDoc, vectorize);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>Changes the number of bits per color component.</summary>
      */
      [Category("Settings"), Description("Changes the number of bits per color component.")]
      public void Resample(int value) {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         // The value is the new number of bits per component, and it is passed straight to the
         // native layer.
         GetNative().Resample(Doc.mDoc, value);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>Resizes the image.</summary>
      */
      [Category("Settings"), Description("Resizes the image.")]
      public void Resize(int width, int height) {
         // Uses automatic interpolation.
         Resize(width, height, Interpolation.Auto);
      }
      /**
      <summary>Resizes the image.</summary>
      */
      [Category("Settings"), Description("Resizes the image.")]
      public void Resize(int width, int height, Interpolation interpolation) {
         if (mObjects == null) throw Internal.PDFException.Create(Internal.XStrings.TextSet6);
         // A detached image throws before the native resize, because resizing needs the owning
         // document.
         GetNative().Resize(Doc.mDoc, width, height, (int)interpolation, false);
         GC.KeepAlive(this); // hack
      }
      /**
      <summary>JPEG compresses the image.</summary>
      */
      [Category("Settings"), Description("JPEG compresses the image.")]
      public void CompressJpeg(int quality) {
         // No soup check is made before compressing, unlike the resize and recolour methods.
         GetNative().CompressJpeg(quality);
         GC.KeepAlive(this);
      }
      /**
      <summary>CCITT compresses the image.</summary>
      */
      [Category("Settings"), Description("CCITT compresses the image.")]
      public void CompressCcitt() {
         GetNative().CompressCcitt();
         GC.KeepAlive(this);
      }
      /**
      <summary>JPEG 2000 compresses the image.</summary>
      */
      [Category("Settings"), Description("JPEG 2000 compresses the image.")]
      public void CompressJpx(int quality) {
         GetNative().CompressJpx(quality);
         GC.KeepAlive(this);
      }
      /**
      <summary>JBIG2 compresses the image.</summary>
      */
      [Category("Settings"), Description("JBIG2 compresses the image.")]
      public void CompressJbig2() {
         GetNative().CompressJbig2();
         GC.KeepAlive(this);
      }
      // make from pixMaps
      internal static PixMap[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
         // IDs are resolved against the given soup to build typed wrappers.
         return IndirectObject.MakeArray<PixMap>(inIDs, inObjects);
      }
   }
}
