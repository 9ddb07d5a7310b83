using System;
using System.Collections.Generic;
using System.Xml;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
    /// <summary>
    /// AttributesCollection structure.
    /// </summary>
    internal sealed class AttributesCollection
    {
        #region Fields

        /// <summary>
        /// Stack of attribute levels with index 0 at the bottom. Lookups walk from the top down, so
        /// the nearest level that defines an attribute wins.
        /// </summary>
        SVGDoc mDoc;
        List<AttributesLevel> mAttributes;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="doc">SVG structure</param>
        public AttributesCollection(SVGDoc doc)
        {
            mDoc = doc;
            // The bottom level supplies font-family "sans-serif", so a font lookup finds a value
            // even when no element sets one.
            AttributesLevel level = new AttributesLevel(mDoc);
            level.Attributes.Add("font-family", "sans-serif");
            mAttributes = new List<AttributesLevel>();
            mAttributes.Add(level);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inAttr">AttributesCollection structure</param>
        public AttributesCollection(AttributesCollection inAttr)
        {
            mDoc = inAttr.mDoc;
            mAttributes = new List<AttributesLevel>(inAttr.mAttributes.Count);
            // Copies the list but shares the level objects. Pushing or popping on the copy leaves
            // the source stack intact, while edits to a level's dictionary show in both.
            mAttributes.AddRange(inAttr.mAttributes);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the attributes of a node and adds them to the new level.
        /// </summary>
        /// <param name="reader">XML reader</param>
        /// <returns>New attribute level.</returns>
        public AttributesLevel ReadLevel(XmlReader reader)
        {
            AttributesLevel level = new AttributesLevel(mDoc);
            level.ReadAttributes(reader);
            AddLevel(level);
            return level;
        }

        /// <summary>
        /// Add new attributes level to the stack.
        /// </summary>
        /// <param name="level">Attribute level</param>
        public void AddLevel(AttributesLevel level)
        {
            mAttributes.Add(level);
        }

        /// <summary>
        /// Return topmost attribute level from the stack.
        /// </summary>
        public void ReleaseLevel()
        {
            // Must be paired with an earlier AddLevel or ReadLevel. On an empty stack RemoveAt
            // throws ArgumentOutOfRangeException, and nothing stops the default bottom level from
            // being removed.
            mAttributes.RemoveAt(mAttributes.Count - 1);
        }

        /// <summary>
        /// Find the attribute value through the attribute levels stack.
        /// Searching from the end to the beginning.
        /// </summary>
        /// <param name="attr">Attribute name</param>
        /// <returns>Value string if attribute was found or null</returns>
        public string FindAttribute(string attr)
        {
            int iLevel = -1;
            return FindAttribute(attr, mAttributes.Count - 1, ref iLevel);
        }

        /// <summary>
        /// Find the attribute value through the attribute levels stack.
        /// Searching from the end to the beginning.
        /// </summary>
        /// <param name="attr">Attribute name</param>
        /// <param name="levelIdx">Starting attribute level</param>
        /// <param name="finalIdx">Attribute level returned</param>
        /// <returns>Value string if attribute was found or null</returns>
        public string FindAttribute(string attr, int levelIdx, ref int finalIdx)
        {
            // A negative start index means the top of the stack. A start index at or past Count
            // finds nothing. finalIdx is left unchanged whenever null is returned.
            if (levelIdx < 0)
                levelIdx = mAttributes.Count - 1;
            if (mAttributes.Count > levelIdx)
                for (int i = levelIdx; i >= 0; i--)
                {
                    AttributesLevel level = mAttributes[i];
                    // Null levels are skipped.
                    if (level != null)
                    {
                        string s = level.FindAttribute(attr);
                        if (s != null)
                        {
                            finalIdx = i;
                            return s;
                        }
                    }
                }
            return null;
        }
        #endregion
    }
}
