using System;
using System.Collections;
using System.Text.RegularExpressions;
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine
{
    internal sealed partial class SwfEditText
    {
        private sealed partial class LineEnumerator
        {
            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            /// <summary>
            /// The index of the next character from the current position that the font has a glyph
            /// for, with that glyph's index; the text length when there is none.
            /// </summary>
            private int NextGlyph(out int glyphIndex)
            {
                char[] codeTable = this.mFont.CodeTable;
                for (int charIndex = this.mPosition; charIndex < this.mText.Length; charIndex++)
                {
                    glyphIndex = Array.IndexOf(codeTable, this.mText[charIndex]);
                    if (glyphIndex >= 0)
                    {
                        return charIndex;
                    }
                }
                glyphIndex = -1;
                return this.mText.Length;
            }
        }

        /// <summary>
        /// Turns the HTML tags into the text's line breaks: each paragraph after the first and
        /// each br starts a new line; every other tag is dropped.
        /// </summary>
        private sealed partial class TagReplacer
        {
            public string Replace(Match match)
            {
                Group name = match.Groups["Name"];
                string tag = name.Success ? name.Captures[0].Value.ToLowerInvariant() : string.Empty;
                bool closing = match.Value.Substring(1).TrimStart().StartsWith("/", StringComparison.Ordinal);
                if (tag == "br")
                {
                    return "\r";
                }
                if (tag != "p" && tag != "li")
                {
                    return string.Empty;
                }
                if (closing)
                {
                    Open = false;
                    return string.Empty;
                }
                string result = Count > 0 ? "\r" : string.Empty;
                Count++;
                Open = true;
                return result;
            }
        }

        /// <summary>
        /// Reads the bound variable into the field: its text, or its HTML when the field shows
        /// HTML; an undefined variable leaves the field empty.
        /// </summary>
        private sealed partial class GetStringClosure
        {
            public SwfData Load()
            {
                SwfData error = Context.GetVariable(Owner.mVariableName, out SwfData value, out SwfData.Object withScope);
                if (error != null)
                {
                    return error;
                }
                string text = string.Empty;
                if (value != SwfData.Undefined.Instance && (error = value._ToString(Context, out text)) != null)
                {
                    return error;
                }
                if (Owner.mEditTextFlags.Html)
                {
                    Owner.mHtml = text;
                }
                else
                {
                    Owner.mText = text;
                }
                return null;
            }
        }

        /// <summary>
        /// Writes the field's text into the bound variable.
        /// </summary>
        private sealed partial class SetStringClosure
        {
            public SwfData Store()
            {
                return Context.SetVariable(Owner.mVariableName, new SwfData.String(Owner.Text ?? string.Empty));
            }
        }
    }
}
