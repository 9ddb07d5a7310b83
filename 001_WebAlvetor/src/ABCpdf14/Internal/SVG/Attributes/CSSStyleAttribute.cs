/*
 * Parses an inline CSS declaration string into a dictionary from name to value. The text is split
 * on semicolons and each part on colons; only parts with exactly one colon are kept, with the name
 * and value trimmed. A repeated name keeps its last value.
 */
using System.Collections.Generic;
using System;

namespace WebAlvetor.ABCpdf14.Internal.SVG.Attributes
{
    internal class CSSStyleAttribute
    {
        protected Dictionary<string, string> mAttributes = new Dictionary<string, string>();

        public CSSStyleAttribute(string cssStyleString)
        {
            foreach (string tmp in cssStyleString.Split(';'))
            {
                string[] attr = tmp.Trim().Split(':');

                // Empty parts and parts with a second colon, such as "a:b:c", are dropped.
                if (attr.Length == 2)
                {
                    mAttributes[attr[0].Trim()] = attr[1].Trim();
                }
            }
        }

        public string GetAttribute(string name)
        {
            String attr;

            mAttributes.TryGetValue(name, out attr);

            // Null when the name was not present.
            return attr;
        }

        public Dictionary<string, string> Attributes
        {
            // Returns the live dictionary, so changes made through it show up in GetAttribute.
            get { return mAttributes; }
        }
    }
}
