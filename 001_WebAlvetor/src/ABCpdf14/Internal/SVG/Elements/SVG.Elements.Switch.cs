/*
 * Renders at most one child of an SVG conditional group. While reading, the children are parsed
 * into mElements with this element's attribute level on the document's collection. At render time,
 * the first child whose feature, extension and language tests pass is drawn and the rest are
 * skipped. The attribute level and the reparsed styles are pushed before drawing and popped in
 * reverse order afterwards. The graphics state is saved around the group transform so that it does
 * not reach siblings.
 */
using System.Globalization;
using WebAlvetor.ABCpdf14.Internal.SVG.Elements;
namespace WebAlvetor.ABCpdf14.Internal.SVG.Elements
{
    internal sealed class Switch : Container
    {
        private AttributesLevel mLevel;

        /// <summary>
        /// Feature strings a child may list in its required features. Matching goes through
        /// Array.IndexOf, so it is exact and case-sensitive: each comma-separated entry must equal
        /// one of these strings character for character.
        /// </summary>
        private static readonly string[] SupportedFeatures = new string[]
        {
            am.bkj(1512581753),
            am.bkj(1512581667),
            am.bkj(1512582124),
            am.bkj(1512582060),
            am.bkj(1512581992),
            am.bkj(1512581920),
            am.bkj(1512581361),
            am.bkj(1512581305),
            am.bkj(1512581217),
            am.bkj(1512581160),
            am.bkj(1512581609),
            am.bkj(1512581548),
            am.bkj(1512581472),
            am.bkj(1512581423),
            am.bkj(1512582888),
            am.bkj(1512582825),
            am.bkj(1512582770),
            am.bkj(1512582693),
            am.bkj(1512583140)
        };

        /// <summary>
        /// Because this is empty, ConditionsMet fails any child whose RequiredExtensions is
        /// non-null. Even an empty string splits into one empty entry, which is not found here.
        /// </summary>
        private static readonly string[] SupportedExtensions = new string[0];

        public Switch(SVGElement parent) : base(parent, new ReparsedStyles())
        {
            Read();
        }

        public override void Read()
        {
            // The level is read before base.Read and released only after ParseContent, so it stays
            // on the shared collection while the children are parsed.
            mLevel = mDoc.Attributes.ReadLevel(mReader);
            base.Read();
            mDoc.ParseContent(am.bkj(1512583076), this, mElements);
            mDoc.Attributes.ReleaseLevel();
        }

        protected override void ReparseStyleInternal(InheritedAttributes inherited, SVGElement.ReparsedStyles oldStyles)
        {
            // This element's level is pushed around the three-argument overload so that attribute
            // lookups made during reparsing see it. It is popped only if it was pushed.
            if (mLevel != null)
            {
                inherited.AddLevel(mLevel);
            }
            ReparseStyleInternal(inherited, oldStyles, false);
            if (mLevel != null)
            {
                inherited.ReleaseLevel();
            }
        }

        public override void UndoReparseStyle(SVGElement.ReparsedStyles oldStyles)
        {
            UndoReparseStyle(oldStyles, false);
        }

        /// <summary>
        /// Returns true only when every listed test passes, and a null attribute means that test is
        /// skipped. Entries are split on commas without trimming, so "a, b" yields " b", which must
        /// then match exactly. For languages, the current culture's two-letter code is compared
        /// with each entry: under en-US the code is "en", so an entry "en" passes but "en-GB" does
        /// not.
        /// </summary>
        private bool ConditionsMet(SVGElement element)
        {
            int i;
            if (element.RequiredFeatures != null)
            {
                string[] features = element.RequiredFeatures.Split(',');
                for (i = 0; i < features.Length; i++)
                {
                    if (System.Array.IndexOf<string>(SupportedFeatures, features[i]) == -1)
                    {
                        return false;
                    }
                }
            }
            if (element.RequiredExtensions != null)
            {
                string[] extensions = element.RequiredExtensions.Split(',');
                for (int j = 0; j < extensions.Length; j++)
                {
                    if (extensions.Length != 0 && System.Array.IndexOf<string>(SupportedExtensions, extensions[j]) == -1)
                    {
                        return false;
                    }
                }
            }
            if (element.SystemLanguage != null)
            {
                string[] languages = element.SystemLanguage.Split(',');
                bool found = false;
                string language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                for (int k = 0; k < languages.Length; k++)
                {
                    if (System.Array.IndexOf<string>(languages, language) >= 0)
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
            }
            return true;
        }

        public override sealed void ToPDF(PDFContent content, SVGParams p, AttributesCollection attributes)
        {
            // The level is pushed before ReparseStyle so the reparsed styles include this
            // element's attributes. Both are undone after RestoreState, in reverse order.
            if (attributes != null && mLevel != null)
            {
                attributes.AddLevel(mLevel);
            }
            SVGElement.ReparsedStyles oldStyles = ((attributes == null) ? null : ReparseStyle(attributes));
            // The saved state keeps mMatrix scoped to this group's children.
            content.SaveState();
            if (mMatrix != null)
            {
                content.Transform(mMatrix);
            }
            // Only the first child that passes ConditionsMet is drawn. If none pass, the group
            // draws nothing but still balances its state and level calls.
            for (int i = 0; i < mElements.Count; i++)
            {
                SVGElement element = mElements[i];
                if (ConditionsMet(element))
                {
                    element.ToPDF(content, p, attributes);
                    break;
                }
            }
            content.RestoreState();
            if (oldStyles != null)
            {
                UndoReparseStyle(oldStyles);
            }
            if (attributes != null && mLevel != null)
            {
                attributes.ReleaseLevel();
            }
        }
    }
}
