using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf13.Atoms;
using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf13.Objects
{
    /// <summary>
    /// A Form XObject is a self contained stream of graphics operations which can be referenced as a group.
    /// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("A Form XObject is a self contained stream of graphics operations which can be referenced as a group.")]
    public class FormXObject : StreamObject, IEquatable<FormXObject>
    {
        #region --- region: construction ------------------------------------------------------

        /// <summary>
        /// Wraps an existing native object that the given soup already tracks, so it is not added
        /// to the soup again here.
        /// </summary>
        internal FormXObject(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

        /// <summary>
        /// StreamObject constructor.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("StreamObject constructor.")]
        public FormXObject(ObjectSoup soup)
            : base(KeyGenerator.OpenCS_Quickcrypt(1512977184))
        {
            // A null soup is allowed and leaves the new object unregistered, so it will not be
            // found by ID through any soup.
            if (soup != null) soup.Add(this);
        }

        /// <summary>
        /// Test whether the two FormXObjects are the same.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two FormXObjects are the same.")]
        public bool Equals(FormXObject other) { return (base.Equals(other)); }

        #endregion

        #region --- region: properties --------------------------------------------------------

        /// <summary>
        /// The rect defining the bounding box of the graphic. Content will be clipped to this area.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The rect defining the bounding box of the graphic. Content will be clipped to this area.")]
        public XRect BBox
        {
            get {
                // If the entry is missing or resolves to something other than an array, the getter
                // falls back to an empty rect string and does not throw.
                ArrayAtom aa = Resolve(Atom.GetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512977165))) as ArrayAtom;
                return new XRect(aa != null ? aa.ToString() : string.Empty);
            }
            // Writes the rect as a fresh array atom, replacing any indirect or shared array that
            // was stored under this key before.
            set { Atom.SetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512977165), ArrayAtom.FromXRect(value)); }
        }

        /// <summary>
        /// The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The transformation matrix used for mapping the Form XObject space into user space. This entry may be null which signifies the identity matrix.")]
        public XTransform Matrix
        {
            get {
                // The entry is resolved first, so an indirect reference to an array is read the
                // same as an inline array.
                ArrayAtom aa = Resolve(Atom.GetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512977176))) as ArrayAtom;
                // A missing or non-array entry comes back as null, which callers should read as
                // the identity matrix.
                if (aa == null)
                    return null;
                return new XTransform(aa.ToString()); }
            set {
                // Setting null deletes the key rather than storing an identity array, so the
                // getter returns null again afterwards.
                if (value == null) {
                    Atom.RemoveItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512977176));
                    return;
                }
                Atom.SetItem(Atom, KeyGenerator.OpenCS_Quickcrypt(1512977176), ArrayAtom.FromXTransform(value));
            }
        }

        #endregion

        #region --- region: methods -----------------------------------------------------------

        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atoms.Atom> GetResourceMap(string type)
        {
            return (GetResourceMap(type, false, false, null, null));
        }

        /// <summary>
        /// Get a dictionary mapping the names of a particular type of resource to Atoms.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Get a dictionary mapping the names of a particular type of resource to Atoms.")]
        public IDictionary<string, Atoms.Atom> GetResourceMap(string type, bool includeXObj, bool includePatterns, ISet<int> skip, ISet<Atoms.Atom> set)
        {
            // Callers may pass a null skip set; an empty one is made so the walk below always has
            // a set to record visited IDs in.
            if (skip == null)
                skip = new SortedSet<int>();

            IDictionary<string, Atoms.Atom> map = new Dictionary<string, Atoms.Atom>();
            // Results from the walk are gathered into map, and the set argument is passed through
            // unchanged, so it may be null.
            GetResourcesByType(ID, type, false, includeXObj, includePatterns, false, skip, set, map);
            return (map);
        }


        /// <summary>
        /// Add a particular type of resource.
        /// </summary>
        [System.ComponentModel.Category("Operation")]
        [System.ComponentModel.Description("Add a particular type of resource.")]
        public string AddResource(IndirectObject resource, string type, string name)
        {
            // The key passed here picks the dictionary inside this object where the resource entry
            // is written; the returned string is the name actually used.
            return (AddResourceInternal(this, resource, KeyGenerator.OpenCS_Quickcrypt(1512977173), type, name));
        }

        /// <summary>
        /// Get the next MCID.
        /// </summary>
        public int GetNextMcid()
        {
            // KeepAlive stops this wrapper from being collected while the native property call is
            // still running.
            int response = mIndirectObject.get_PropInt32(WebAlvetor.ABCpdf14.Internal.ObjectMethod.NextMcid, 0); GC.KeepAlive(this); return response;
        }

        #endregion
    }
}
