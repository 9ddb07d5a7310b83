/*
 * Wraps an attribute collection together with a set of InheritableAttributes flags that record
 * which inherited attributes have been looked up, so a later reparse can repeat only those
 * lookups. Level pushes and pops pass straight through to the collection.
 */
namespace WebAlvetor.ABCpdf14.Internal.SVG
{
    internal class InheritedAttributes
    {
        private AttributesCollection mAttributes;

        private InheritableAttributes mInherited;

        public AttributesCollection Attributes
        {
            get
            {
                return mAttributes;
            }
        }

        public InheritableAttributes Inherited
        {
            get
            {
                return mInherited;
            }
        }

        public InheritedAttributes(AttributesCollection attributes, InheritableAttributes inherited)
        {
            mAttributes = attributes;
            mInherited = inherited;
        }

        public void AddLevel(AttributesLevel newLevel)
        {
            mAttributes.AddLevel(newLevel);
        }

        public void ReleaseLevel()
        {
            mAttributes.ReleaseLevel();
        }

        /// <summary>
        /// The flag is recorded before the lookup, so the bit is set even when no value is found.
        /// </summary>
        public string FindAttribute(string name, InheritableAttributes attribute)
        {
            mInherited |= attribute;
            return mAttributes.FindAttribute(name);
        }

        /// <summary>
        /// Returns false with a null value when the flag was never recorded. Otherwise it repeats
        /// the lookup and returns true, even if that lookup yields null. After FindAttribute(name,
        /// A), RefindAttribute(name, A) is true while RefindAttribute(name, B) is false.
        /// </summary>
        public bool RefindAttribute(string name, InheritableAttributes attribute, out string outV)
        {
            if ((mInherited & attribute) == 0)
            {
                outV = null;
                return false;
            }
            outV = mAttributes.FindAttribute(name);
            return true;
        }

        /// <summary>
        /// Delegates the search starting at startLevel, passing atLevel by reference; the recorded
        /// flags are left unchanged.
        /// </summary>
        public string FindAttribute(string name, int startLevel, ref int atLevel)
        {
            return mAttributes.FindAttribute(name, startLevel, ref atLevel);
        }
    }
}
