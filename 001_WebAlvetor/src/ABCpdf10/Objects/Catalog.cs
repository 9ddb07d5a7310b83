/*
 * Gives access to a PDF document catalog: its root Pages and Outline objects, its form fields, its
 * fonts and its embedded files. Most members read a property of mIndirectObject and turn any
 * returned ID into an object through the soup mObjects, holding this instance alive across the
 * read with GC.KeepAlive or XUtils.KeepAlive. GetEmbeddedFiles instead walks atoms directly,
 * handing a tree of dictionaries to the recursive BuildEmbeddedFileList, which fills a dictionary
 * keyed by file name.
 */
namespace WebAlvetor.ABCpdf10.Objects
{
    using WebAlvetor.ABCpdf10.Atoms;
    using WebAlvetor.ABCpdf14.Internal;
    using System.Collections.Generic;

    /*
     * Catalog Object
    \**************/
    
	/// <summary>
	/// A <strong>Catalog</strong>, defining a document.
	/// </summary>
    [System.ComponentModel.Category("Component")]
    [System.ComponentModel.Description("The Catalog for the document.")]
    public class Catalog : IndirectObject, System.IEquatable<Catalog>
    {
        /// <summary>
        /// Wraps an existing underlying object already held in the given soup.
        /// </summary>
        internal Catalog
        (
            NIndirectObject inIndirectObject,
            ObjectSoup inObjects
        ) : base(inIndirectObject, inObjects)
        {
        }

        /// <summary>
        /// Test whether the two <strong>Catalogs</strong> are the same.
        /// </summary>
        /// <param name="other">The other instance.</param>
        /// <returns></returns>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Test whether the two Catalogs are the same.")]
        public bool Equals(Catalog other)
        {
            // Equality is whatever IndirectObject defines; no catalog-specific state is compared.
            return base.Equals((IndirectObject)other);
        }

        /// <summary>
        /// The root <strong>Pages</strong> object.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The root Pages Object.")]
        public Pages Pages  
        { 
            get
            {
                // Null when this catalog belongs to no soup; the cast also gives null when the ID
                // names an object that is not a Pages.
                return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Pages, 0))] as Pages;
            } 
        }
        /// <summary>
        /// The root <strong>Outline</strong> object.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The root Outline Object.")]
        public Outline Outline 
        { 
            get
            {
                // Same lookup as Pages, through the Outline property, with null for a missing soup
                // or an object of another type.
                return mObjects == null ? null : mObjects[XUtils.KeepAlive(this, mIndirectObject.get_PropInt32(ObjectMethod.Outline, 0))] as Outline;
            } 
        }

        /// <summary>
        /// The names of all the eForm fields in the document.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("The names of all the eForm fields in the document.")]
        public string[] GetFieldNames()
        {
            string valueString = mIndirectObject.get_PropString(ObjectMethod.FieldNames, 0); System.GC.KeepAlive(this);
            // The property string is unescaped and split on a separator from am.bkj, then
            // duplicates are removed, so a name that occurs more than once appears once.
            return Utilities.RemoveDuplicates(Utilities.UnescapeStringToStringArray(valueString, am.bkj(1512964991)));
        }

        /// <summary>
        /// Get all the eForm fields in the document.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Get all the eForm fields in the document.")]
        public IndirectObject[] GetFields()
        {
            string valueString = mIndirectObject.get_PropString(ObjectMethod.FieldIDs, 0); System.GC.KeepAlive(this);
            // The field IDs arrive as one string of integers and are turned into objects through
            // the soup.
            return IndirectObject.MakeArray(WebAlvetor.ABCpdf14.Internal.Utilities.StringToIntArray(valueString), mObjects);
        }

        /// <summary>
        /// Perform whole document analysis of page contents.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Perform whole document analysis of page contents.")]
        public void AnalyzeContent()
        {
            // Reading the property is the method's only action; the returned value is discarded.
            mIndirectObject.get_PropInt32(ObjectMethod.Analyze, 0);  System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Gets all the fonts in this document.
        /// </summary>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Gets all the fonts in this document.")]
        public FontObject[] GetFonts()
        {
            // Visits every index of the soup and keeps only results of GetObjectOfType that are
            // FontObject instances, in soup order.
            System.Collections.Generic.List<FontObject> fonts = new System.Collections.Generic.List<FontObject>();
            ObjectType[] types = new ObjectType[] { ObjectType.Font, ObjectType.FontDesc };
            for (int i = 0; i < mObjects.Count; i++)
            {
                if (mObjects.GetObjectOfType(i, types) is FontObject fontObject) fonts.Add(fontObject);
            }
            return fonts.ToArray();
        }

        /// <summary>
        /// Gets all the embedded files in this document.
        /// </summary>
        /// <remarks>
        /// Returned as a <see cref="System.Collections.Generic.IDictionary{TKey, TValue}"/>
        /// </remarks>
        [System.ComponentModel.Category("Settings")]
        [System.ComponentModel.Description("Gets all the embedded files in this document.")]
        public System.Collections.Generic.IDictionary<string, FileSpecification> GetEmbeddedFiles()
        {
            // The lookups may find nothing; BuildEmbeddedFileList returns at once for a null or
            // non-dictionary node, so the result is then an empty dictionary. The starting depth
            // of 100 bounds the recursion.
            Atom names = Resolve(Atom.GetItem(Atom, am.bkj(1512965828)));
            Atom embeddedFiles = Resolve(Atom.GetItem(names, am.bkj(1512965840)));
            Dictionary<string, FileSpecification> spec = new Dictionary<string, FileSpecification>();
            BuildEmbeddedFileList(Doc.ObjectSoup, embeddedFiles, spec, 100);
            return spec;
        }

        /// <summary>
        /// Adds each file name and specification found under node to spec, recursing into child
        /// nodes before reading the node's own pairs.
        /// </summary>
        void BuildEmbeddedFileList(ObjectSoup soup, Atom node, Dictionary<string, FileSpecification> spec, int depth)
        {
            node = Resolve(node);
            // depth is checked and then lowered, so the top node gets 100 and a node k levels down
            // gets 100 - k; nodes 101 levels down are ignored, which also stops a chain of kids
            // that loops back on itself.
            if (depth-- < 0 || node == null || node is DictAtom == false) return;

            if (Resolve(Atom.GetItem(node, am.bkj(1512965796))) is ArrayAtom kids)
            {
                foreach (Atom kidsNode in kids)
                {
                    BuildEmbeddedFileList(soup, kidsNode, spec, depth);
                }
            }

            if (Resolve(Atom.GetItem(node, am.bkj(1512965828))) is ArrayAtom names)
            {
                // The array holds alternating key and value entries, so Count / 2 pairs are read
                // and a trailing odd element is skipped; five elements give pairs (0,1) and (2,3)
                // and leave element 4 unread.
                int end = names.Count / 2;
                for (int i = 0; i < end; i++)
                {
                    StringAtom fileName = Resolve(names[i * 2]) as StringAtom;
                    // The resolved object is disposed after use; each FileSpecification is built
                    // from its ID and soup rather than holding this instance.
                    using (IndirectObject specObject = ResolveObj(names[i * 2 + 1]))
                    {
                        // Pairs with a non-string key or an unresolvable value are skipped, and a
                        // repeated name overwrites the earlier entry, so the last one visited
                        // wins.
                        if (fileName != null && specObject != null)
                            spec[fileName.Text] = new FileSpecification(specObject.ID, specObject.Doc.ObjectSoup);
                    }
                }
            }
        }

        internal string GetFieldString(int id)
        {
            // Reads the Fields property with the given id as its index argument.
            return XUtils.KeepAlive(this, mIndirectObject.get_PropString(ObjectMethod.Fields, id));
        }
    }
}
