/*
 * Keeps a stack of AttributesLevel objects, one per nested element being read, so an attribute
 * lookup can fall back from an element to its ancestors. ReadLevel pushes a level for the reader's
 * current element and ReleaseLevel pops the newest one, so the two calls must be paired in nesting
 * order. FindAttribute walks from a chosen level down to the root and returns the first value
 * found, along with the index of the level it came from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace WebAlvetor.ABCpdf14.Internal.SVG
{
	using am = WebAlvetor.ABCpdf14.am;

	/// <summary>
	/// Summary description for AttributesCollection.
	/// </summary>
	internal sealed class AttributesCollection
	{
		SVGDoc doc;
		List<AttributesLevel> levels;

		public AttributesCollection(SVGDoc doc)
		{
			this.doc=doc;
			AttributesLevel level=new AttributesLevel(doc);
			// The root level carries one preset attribute, so a lookup that reaches the bottom of
			// the stack still finds a value for that name.
			level.Attributes.Add(am.bkj(1512984303), am.bkj(1512584102));
			levels=new List<AttributesLevel>();
			levels.Add(level);
		}

		public AttributesCollection(AttributesCollection v)
		{
			this.doc=v.doc;
			levels=new List<AttributesLevel>(v.levels.Count);
			// The new list holds references to the same AttributesLevel objects; only the list
			// itself is separate, so pushing or popping on the copy leaves the original stack
			// intact.
			levels.AddRange(v.levels);
		}

		public AttributesLevel ReadLevel(XmlReader reader)
		{
			AttributesLevel level=new AttributesLevel(doc);
			level.ReadAttributes(reader);
			AddLevel(level);
			return level;
		}

		public void AddLevel(AttributesLevel newLevel)
		{
			levels.Add(newLevel);			
		}

		public void ReleaseLevel()
		{
			// Throws if the stack is already empty.
			levels.RemoveAt(levels.Count-1);
		}

		public string FindAttribute(string name)
		{
			int atLevel=-1;
			return FindAttribute(name, levels.Count - 1, ref atLevel);
		}

		/// <summary>
		/// A negative startLevel means the top of the stack; a startLevel at or beyond Count
		/// returns null without searching. atLevel is written only when a value is found.
		/// </summary>
		public string FindAttribute(string name, int startLevel, ref int atLevel)
		{
			if (startLevel < 0)
			{
				startLevel = levels.Count - 1;
			}
			if (levels.Count > startLevel)
			{
				for (int i = startLevel; i >= 0; i--)
				{
					AttributesLevel level = levels[i];
					// Null entries are skipped.
					if (level != null)
					{
						string str = level.FindAttribute(name);
						if (str != null)
						{
							atLevel = i;
							return str;
						}
					}
				}
			}
			return null;
		}
	}
}
