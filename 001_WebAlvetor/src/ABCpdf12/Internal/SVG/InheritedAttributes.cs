/*
 * Wraps an attribute stack together with a set of InheritableAttributes flags that records which
 * attributes were looked up through inheritance. Later reparsing recomputes only those attributes.
 */
using System;

using WebAlvetor.ABCpdf12.Atoms;

namespace WebAlvetor.ABCpdf12.Internal.SVG
{
	internal class InheritedAttributes
	{
		AttributesCollection attributes;
		InheritableAttributes inherited;

		public InheritedAttributes(AttributesCollection attributes, InheritableAttributes inherited)
		{
			this.attributes = attributes;
			this.inherited = inherited;
		}

		public AttributesCollection Attributes { get { return this.attributes; } }
		public InheritableAttributes Inherited { get { return this.inherited; } }

		public void AddLevel(AttributesLevel attributeLevel)
		{
			this.attributes.AddLevel(attributeLevel);
		}
		public void ReleaseLevel()
		{
			this.attributes.ReleaseLevel();
		}

		public String FindAttribute(String name, InheritableAttributes attribute)
		{
			// The flag is set before the lookup, so the attribute counts as inherited even when it
			// is not found.
			this.inherited |= attribute;
			return this.attributes.FindAttribute(name);
		}
		public Boolean RefindAttribute(String name, InheritableAttributes attribute, out String result)
		{
			// Returns false when the attribute was never looked up, and callers then copy the
			// factory's value instead; true can still come with a null result.
			if ((this.inherited & attribute) == 0) { result = null; return false; }
			result = this.attributes.FindAttribute(name);
			return true;
		}
		public String FindAttribute(String name, Int32 level, ref Int32 foundLevel)
		{
			return this.attributes.FindAttribute(name, level, ref foundLevel);
		}
	}
}
