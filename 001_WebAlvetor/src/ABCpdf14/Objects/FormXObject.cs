using System;
using System.Collections;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Atoms;
using WebAlvetor.ABCpdf14.Operations;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Objects {
  #region FormXObject

  ///<summary>
  /// A Form XObject is a self contained stream of graphics operations which can be referenced
  /// as a group.
  ///</summary>
  [System.ComponentModel.Category("Component"),
   System.ComponentModel.Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
  public class FormXObject : StreamObject, IEquatable<FormXObject> {

    #region Internal Constructors

    ///<summary>
    /// Internal constructor used by ABCpdf.
    ///</summary>
    internal FormXObject(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

    #endregion

    #region Constructors

    ///<summary>
    /// StreamObject constructor.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("StreamObject constructor.")]
    public FormXObject(ObjectSoup soup) : base(am.bkj(1512977184)) {
      // A null soup leaves the new object detached; otherwise it is added to the soup straight
      // away.
      if (soup != null) {
        soup.Add(this);
      }
    }

    #endregion

    #region Equality/Casting

    ///<summary>
    /// Test whether the two FormXObjects are the same.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Test whether the two FormXObjects are the same.")]
    public bool Equals(FormXObject other) {
      return base.Equals(other);
    }

    #endregion

    #region Properties

    ///<summary>
    /// The rect defining the bounding box of the graphic.  Content will be clipped to this area.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
    public XRect BBox {
      get {
        ArrayAtom lArray = Resolve(Atom.GetItem(this.Atom, am.bkj(1512977165))) as ArrayAtom;
        // When the entry is missing or is not an array, the rectangle is built from an empty
        // string.
        return new XRect(lArray != null ? lArray.ToString() : string.Empty);
    }
      set { Atom.SetItem(this.Atom, am.bkj(1512977165), ArrayAtom.FromXRect(value)); }
    }

    ///<summary>
    /// The transformation matrix used for mapping the Form XObject space into user space.
    /// This entry may be null which signifies the identity matrix.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
    public XTransform Matrix {
      get {
        ArrayAtom matrix = Resolve(Atom.GetItem(this.Atom, am.bkj(1512977176))) as ArrayAtom;
        // An absent entry is reported as null, meaning the identity matrix, rather than as an
        // explicit identity transform.
        if (matrix == null) return null;
        return new XTransform(matrix.ToString()); ;
      }
      set {
        // Assigning null removes the entry, so the identity is written by leaving the key out
        // rather than by storing an explicit matrix.
        if (value == null) {
          Atom.RemoveItem(this.Atom, am.bkj(1512977176));
          return;
        }

        Atom.SetItem(this.Atom, am.bkj(1512977176), ArrayAtom.FromXTransform(value));
      }
    }
    #endregion

    #region IDictionary
    ///<summary>
    /// Get a dictionary mapping the names of a particular type of resource to Atoms.
    ///</summary>
    [System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
    public IDictionary<string, Atom> GetResourceMap(string type) {
      // Fetches only the named resource type, with XObjects and patterns left out and no skip or
      // result sets passed.
      return GetResourceMap(type, false, false, null, null);
    }

    ///<summary>
    /// Get a dictionary mapping the names of a particular type of resource to Atoms.
    ///</summary>
    [System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
    public IDictionary<string, Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atom> set) {
      // Creates an empty skip set when none is given, so the resource walk below always receives a
      // non-null set.
      if (skip == null) {
        skip = new SortedSet<int>();
      }

      IDictionary<string, Atom> map = new Dictionary<string, Atom>();
      GetResourcesByType(this.ID, type, false, includeXObj, includePatterns, false, skip, set, map);
      return map;
    }
    #endregion

    #region Resources
    ///<summary>
    /// Add a particular type of resource.
    ///</summary>
    [System.ComponentModel.Category("Operation"), System.ComponentModel.Description("Add a particular type of resource.")]
    public string AddResource(WebAlvetor.ABCpdf14.Objects.IndirectObject resource, string type, string name) {
      return AddResourceInternal(this, resource, am.bkj(1512977173), type, name);
    }
    #endregion

    #region DataAccess

    ///<summary>
    /// Gets the next available MCID available for use in the Form XObject.
    ///</summary>
    [System.ComponentModel.Category("Settings"), System.ComponentModel.Description("Gets the next available MCID available for use in the Form XObject.")]
    public int GetNextMcid() {
      // The value comes from the native object, and keeping this wrapper alive until the call
      // returns stops it from being finalised part way through the call.
      int nextMcid = mIndirectObject.get_PropInt32(ObjectMethod.NextMcid, 0); 
      GC.KeepAlive(this);
      return nextMcid;
    }
    #endregion

    #region RezMakeIndependent

    /// <summary>
    /// Resolves missing names from the page's resources so this object can be used on its own. Only
    /// colour spaces, graphics states and shadings are looked up; every other category returns null
    /// and stays unresolved.
    /// </summary>
    internal void MakeIndependent(Page page, DictAtom pageRez) {
      MakeIndependent(delegate(ResourceType rezType, string name) {
        Atom atom = null;

        // With no page resources every lookup returns null, so nothing is copied.
        if (pageRez != null) {
          switch (rezType) {
            case ResourceType.ColorSpace: atom = pageRez.Lookup(am.bkj(1512966147), name); break;
            case ResourceType.ExtGState: atom = pageRez.Lookup(am.bkj(1512966168), name); break;
            case ResourceType.Shading: atom = pageRez.Lookup(am.bkj(1512966594), name); break;
          }
        }

        return atom;
      });
    }

    internal void MakeIndependent(Func<ResourceType, string, Atom> lookup) {
      Atom item;
      Atom[] args;

      // Runs against the raw content stream, so the decompressed bytes are read and parsed into
      // operators before any resource names can be examined.
      DictAtom resRezAll = (DictAtom)Resolve(Atom.GetItem(this.Atom, am.bkj(1512976504)));
      // A first call with a null buffer only measures the decompressed length, so the array can be
      // sized exactly before the second call fills it.
      int count = CopyDecompressedData(null, 0, Int32.MaxValue);
      byte[] data = new byte[count];
      CopyDecompressedData(data, 0, Int32.MaxValue);
      ArrayAtom ops = ArrayAtom.FromContentStream(data);

      // Maps each operator of interest to the resource category its name operand belongs to.
      // Matching ignores case, and two different operators both map to Properties.
      Dictionary<string, ResourceType> resMap = new Dictionary<string, ResourceType>(StringComparer.OrdinalIgnoreCase) {
        { am.bkj(1512966168), ResourceType.ExtGState },
      { am.bkj(1512966147), ResourceType.ColorSpace },
      { am.bkj(1512967911), ResourceType.Pattern },
      { am.bkj(1512966594), ResourceType.Shading },
      { am.bkj(1512966638), ResourceType.XObject },
      { am.bkj(1512966547), ResourceType.Font },
      { am.bkj(1512966419), ResourceType.Properties },
      { am.bkj(1512966652), ResourceType.Properties },
  };

      // Collects every occurrence of the operators whose operands name a resource. Each result
      // pairs the operator with its position in the parsed stream.
      IList<Tuple<String, Int32>> set = OpAtom.Find(ops, am.bkj(1512966168), am.bkj(1512966154), am.bkj(1512966147), am.bkj(1512967913), am.bkj(1512967911), am.bkj(1512966594), am.bkj(1512966638), am.bkj(1512966547), am.bkj(1512966419), am.bkj(1512966652));
      HashSet<string> done = new HashSet<string>();
      foreach (Tuple<string, int> found in set) {
        args = OpAtom.GetParameters(ops, found.Item2);
        if (args == null || args.Length == 0) continue;

        string name = null;

        // These two operators may take colour components before the name, so for them the pattern
        // name is read from the last operand rather than the first.
        bool isScN = found.Item1 == am.bkj(1512967913) || found.Item1 == am.bkj(1512967911);
        // For these two operators the resource name is the second operand; an occurrence with
        // fewer than two operands, or a non-name second operand, is skipped.
        if (found.Item1 == am.bkj(1512966419) || found.Item1 == am.bkj(1512966652)) {
          if (args.Length <= 1) continue;
          if (!(args[1] is NameAtom nam)) continue;
          name = nam.Text;
        } else if (!isScN) { 
          if (args[0] is NameAtom nam) name = nam.Text;
        }

        if (isScN) {
          if (args[args.Length - 1] is NameAtom nam) name = nam.Text;
        }

        ResourceType rezType;
        // Occurrences whose operand is not a name, such as one with plain numeric colour
        // components, have nothing to copy and are passed over.
        if (name == null || !resMap.TryGetValue(found.Item1, out rezType)) continue;
        string strRezType = rezType.ToString();

        // Keys on both category and name so the same resource used many times in the stream is
        // resolved only once. The same name under a different category is still handled
        // separately.
        if (!done.Add(strRezType + am.bkj(1512986946) + name)) continue;

        DictAtom rezBelow = (DictAtom)Resolve(Atom.GetItem(resRezAll, strRezType));
        // A resource already defined in this object's own dictionary takes precedence and is never
        // overwritten from outside.
        if (rezBelow?.Contains(name) == true) continue;

        var atom = lookup(rezType, name);
        // Names the lookup cannot resolve are left unresolved rather than creating an empty entry.
        if (atom == null) continue;
        // The resources dictionary and the per-category dictionary are created only when there is
        // something to put in them, so an object needing nothing gains no empty entries.
        if (resRezAll == null) {
          resRezAll = new DictAtom();
          Atom.SetItem(this.Atom, am.bkj(1512976504), resRezAll);
        }

        if (rezBelow == null) {
          rezBelow = new DictAtom();
          resRezAll[strRezType] = rezBelow;
        }

        // Cloned so this object holds its own copy instead of sharing the atom taken from the
        // source.
        rezBelow[name] = atom.Clone();
      }
    }
    
    #endregion
  }

  #endregion

  #region FreeTextAnnotation

  ///<summary>
  ///Represents a free text annotation, this is a text string that appears directly on the page.
  ///</summary>
  public class FreeTextAnnotation : Annotation {

    #region Constructors

    ///<summary>
    ///Creates a new Free Text annotation.
    ///</summary>
    /// <param name="doc">The document to add the annotation to.</param>
    /// <param name="rect">The dimensions of the rectangle that holds the annotation.</param>
    public FreeTextAnnotation(Doc doc, XRect rect) : base(doc, am.bkj(1513025121)) {
      // The element wraps the annotation's underlying object, so it must be set up before the
      // rectangle can be assigned through it.
      SetFreeText(new WebAlvetor.ABCpdf14.Elements.FreeTextAnnotationElement(base.AnnotationElement.Object));
      FreeTextElement.EntryRect  = new WebAlvetor.ABCpdf14.Elements.RectangleElement(ArrayAtom.FromXRect(rect), this); //set the default dimensions of the annotation rectangle
    }

    internal FreeTextAnnotation(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {
      // Loaded annotations wrap themselves, whereas new ones wrap the base element's object.
      SetFreeText(new WebAlvetor.ABCpdf14.Elements.FreeTextAnnotationElement(this));
    }
    #endregion

    #region Properties

    ///<summary>
    ///The free text annotation element.
    ///</summary>
    public WebAlvetor.ABCpdf14.Elements.FreeTextAnnotationElement FreeTextElement {
      get { return this.freeTextElement; }
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    WebAlvetor.ABCpdf14.Elements.FreeTextAnnotationElement freeTextElement;

    private void SetFreeText(WebAlvetor.ABCpdf14.Elements.FreeTextAnnotationElement element) {
      freeTextElement = element;
    }
    #endregion

  }
  #endregion

  #region GraphicLayer

  ///<summary>
  /// A specific GraphicLayer as used in the document.
  ///</summary>
  [System.ComponentModel.Category("Component"),
   System.ComponentModel.Description("A specific GraphicLayer as used in the document.")]
  public class GraphicLayer : Layer, IEquatable<GraphicLayer> {

    #region Internal Constructors

    ///<summary>
    /// Internal constructor used by ABCpdf.
    ///</summary>
    internal GraphicLayer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

    #endregion

    #region Equality

    ///<summary>
    /// Test whether the two GraphicLayers are the same.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Test whether the two GraphicLayers are the same.")]
    public bool Equals(GraphicLayer other) {
      return base.Equals(other);
    }
    #endregion

    #region Implementation

    // Used internally when creating pseudo-indirect objects for a range of object ids.
    internal static GraphicLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      return (GraphicLayer[])WebAlvetor.ABCpdf14.Objects.IndirectObject.MakeArray<GraphicLayer>(inIDs, inObjects);
    }
    #endregion
  }
  #endregion

  #region GraphicsState

  ///<summary>
  /// A pre-specified graphics state.
  ///</summary>
  [System.ComponentModel.Category("Component"),
   System.ComponentModel.Description("A pre-specified graphics state.")]
  public class GraphicsState : IndirectObject, IEquatable<GraphicsState> {

    #region Internal Constructors

    ///<summary>
    /// Internal constructor used by ABCpdf.
    ///</summary>
    internal GraphicsState(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

    #endregion

    #region Equality

    ///<summary>
    /// Test whether the two GraphicsStates are the same.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Test whether the two GraphicsStates are the same.")]
    public bool Equals(GraphicsState other) {
      return base.Equals(other);
    }
    #endregion

    #region Implementation

    // Used internally when creating pseudo-indirect objects for a range of object ids.
    internal static GraphicsState[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      return (GraphicsState[])WebAlvetor.ABCpdf14.Objects.IndirectObject.MakeArray<GraphicsState>(inIDs, inObjects);
    }
    #endregion
  }
  #endregion

  #region IccProfile

  ///<summary>
  /// An ICC Color Profile.
  ///</summary>
  [System.ComponentModel.Category("Component"),
   System.ComponentModel.Description("An ICC Color Profile.")]
  public class IccProfile : StreamObject, IEquatable<IccProfile> {

    #region Internal Constructors

    ///<summary>
    /// Internal constructor used by ABCpdf.
    ///</summary>
    internal IccProfile(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

    #endregion

    #region Constructors


    ///<summary>
    /// IccProfile constructor.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("IccProfile constructor.")]
    public IccProfile(ObjectSoup soup, string path) : base(path, am.bkj(1512976634)) {
      if (soup != null) {
        soup.Add(this);
      }
    }

    ///<summary>
    /// IccProfile constructor.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("IccProfile constructor.")]
    public IccProfile(ObjectSoup soup, byte[] data) : base(data, am.bkj(1512976634)) {
      if (soup != null) {
        soup.Add(this);
      }
    }
    #endregion
    
    #region Equality/Casting

    ///<summary>
    /// Test whether the two IccProfiles are the same.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Test whether the two IccProfiles are the same.")]
    public bool Equals(IccProfile other) {
      return base.Equals(other);
    }
    #endregion

    #region Operations

    ///<summary>
    /// Set the raw binary content of the stream.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Set the raw binary content of the stream.")]
    public override void SetData(byte[] value) {
      // Compressed data cannot be checked, so it is refused before the header checks.
      if (this.Compressed) {
        throw PDFException.Create(am.bkj(1512976587));
      }
      // An ICC header is 128 bytes, so anything shorter cannot hold a valid profile.
      if (value.Length < 128) {
        throw PDFException.Create(am.bkj(1512976544));
      }
      // Bytes 36 to 39 of an ICC header hold the profile file signature "acsp"; data without it is
      // rejected before it is stored.
      if (value[36] != 'a' || value[37] != 'c' || value[38] != 's' || value[39] != 'p') {
        throw PDFException.Create(am.bkj(1512976525));
      }
      base.SetData(value);
      GC.KeepAlive(this);
    }

    ///<summary>
    /// Updates this object to reflect the values contained within the embedded ICC color profile data.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Updates this object to reflect the values contained within the embedded ICC color profile data.")]
    public bool UpdateProfile() {
      // Returns the native result while keeping this wrapper alive until the call has finished.
      return XUtils.KeepAlive(this, mIndirectObject.get_PropBool(ObjectMethod.SetProfile, 0));
    }
    #endregion

    #region Properties

    ///<summary>
    /// The alternate color space for this ICC color profile.  This represents the base non-ICC color space.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The alternate color space for this ICC color profile. This represents the base non-ICC color space.")]
    public ColorSpaceType AlternateColorSpaceType {
      get {
        // When the alternate entry is missing, the profile data is read again to fill it in, and
        // the lookup is then repeated. The result may still be null if the profile gives none.
        Atom temp = Atom.GetItem(this.Atom, am.bkj(1512976488));
        if (temp == null) {
          UpdateProfile();
          temp = Atom.GetItem(this.Atom, am.bkj(1512976488));
        }
        return ColorSpace.GetColorSpaceType(this, temp);
      }
    }

    internal string ColorSpaceSignature {
      get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ColorSpace, 0)); }
    }
    #endregion

    #region Implementation

    // Used internally when creating pseudo-indirect objects for a range of object ids.
    internal static IccProfile[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      return (IccProfile[])WebAlvetor.ABCpdf14.Objects.IndirectObject.MakeArray<IccProfile>(inIDs, inObjects);
    }
    #endregion
  }
  #endregion

  #region ImageLayer

  ///<summary>
  /// A rendition of a image on a page.
  ///</summary>
  [System.ComponentModel.Category("Component"),
   System.ComponentModel.Description("A rendition of a image on a page.")]
  public class ImageLayer : Layer, IEquatable<ImageLayer> {

    #region Internal Constructors

    ///<summary>
    /// Internal constructor used by ABCpdf.
    ///</summary>
    internal ImageLayer(WebAlvetor.ABCpdf14.Internal.NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) {}

    #endregion

    #region Equality

    ///<summary>
    /// Test whether the two ImageLayers are the same.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("Test whether the two ImageLayers are the same.")]
    public bool Equals(ImageLayer other) {
      return base.Equals(other);
    }
    #endregion

    #region Properties

    ///<summary>
    /// The PixMap containing the image data.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The PixMap containing the image data.")]
    public virtual PixMap PixMap {
      get {
        // Maps the native XObject id to an object in the soup. The result is null when there is no
        // soup or when that id is not a PixMap.
        return mObjects != null ? mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.XObject, 0))] as PixMap : null;//XObject
    }
    }

    ///<summary>
    /// The name used to identify the PixMap in the Page resources.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The name used to identify the PixMap in the Page resources.")]
    public string ImageName {
      get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ImageName, 0)); }
    }

    ///<summary>
    /// The clipping path to be applied to the image.
    ///</summary>
    [System.ComponentModel.Category("Settings"),
     System.ComponentModel.Description("The clipping path to be applied to the image.")]
    internal string ClippingPath {
      get { return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.ClippingPath, 0)); }
      // The native setter must not outlive the wrapper while it runs, so the wrapper is kept alive
      // after the call.
      set { mIndirectObject.set_PropString(ObjectMethod.ClippingPath, 0, value); GC.KeepAlive(this); }
    }
    #endregion

    #region Implementation

    // Used internally when creating pseudo-indirect objects for a range of object ids.
    internal static ImageLayer[] MakeArray(int[] inIDs, ObjectSoup inObjects) {
      return (ImageLayer[])WebAlvetor.ABCpdf14.Objects.IndirectObject.MakeArray<ImageLayer>(inIDs, inObjects);
    }
    #endregion
  }
  #endregion

}
