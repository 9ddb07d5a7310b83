/*
 * Gathers the string constants that the other parts of the static partial AnnotationBuilder pass
 * to IDoc; none of this code runs. Each value is const, so it is copied into every use at compile
 * time, and a changed value reaches all those uses only at the next build.
 */
namespace WebAlvetor.ABCpdf14.Internal
{
    // The info keys, object patterns and appearance texts the builders pass to IDoc are hidden strings:
    // the text is not part of the code base, so each constant holds its own name as a placeholder.
    static partial class AnnotationBuilder
    {
        /// <summary>
        /// The annotation and stream kinds come first. Then come the rectangle, page,
        /// appearance-state and property keys, then the default-appearance and symbol texts, and
        /// last the position, size, option and file keys.
        /// </summary>
        internal const string ANNOT_CHECKBOX = "ANNOT_CHECKBOX", ANNOT_TEXT_FIELD = "ANNOT_TEXT_FIELD", ANNOT_TEXT = "ANNOT_TEXT", ANNOT_LINK = "ANNOT_LINK", ANNOT_COMBO_BOX = "ANNOT_COMBO_BOX", ANNOT_E_FILE = "ANNOT_E_FILE", FILE_SPEC = "FILE_SPEC", NATOM_STREAM = "NATOM_STREAM", REGULAR_STREAM = "REGULAR_STREAM";
        internal const string AnnotRect = "AnnotRect", AnnotPopupRect = "AnnotPopupRect", PageId = "PageId", ApNPropYesId = "ApNPropYesId", ApNPropNoId = "ApNPropNoId", ASPropString = "ASPropString", VPropString = "VPropString", VPropText = "VPropText", TPropString = "TPropString", TitlePropString = "TitlePropString", ContentsPropString = "ContentsPropString", CreationDate = "CreationDate";
        internal const string DAPropString = "DAPropString", DA_Helv_K = "DA_Helv_K", DA_Helv_Combo = "DA_Helv_Combo", DA_ZapfDingbats = "DA_ZapfDingbats", SYMBOL_YES = "SYMBOL_YES", SYMBOL_NO = "SYMBOL_NO", ResDictFont = "ResDictFont", ContentString = "ContentString";
        internal const string XProp = "XProp", YProp = "YProp", WProp = "WProp", HProp = "HProp", XPropString = "XPropString", YPropString = "YPropString", WPropString = "WPropString", HPropString = "HPropString", ContentsRectPoint = "ContentsRectPoint";
        internal const string ALProp = "ALProp", OStringProp = "OStringProp", KEY_Opt = "KEY_Opt", CStringProp = "CStringProp", FilePath = "FilePath", FilePrRef = "FilePrRef";

        /// <summary>
        /// The nesting lets callers write AnnotationBuilder.Setting.EnableAnnots, and the value
        /// spells out the same dotted path below AnnotationBuilder.
        /// </summary>
        internal static class Setting
        {
            internal const string EnableAnnots = "Setting.EnableAnnots";
        }

        /// <summary>
        /// Two levels of nesting give the path Core.StdFonts.ZapfDingbats, which the value also
        /// repeats.
        /// </summary>
        internal static class Core
        {
            internal static class StdFonts
            {
                internal const string ZapfDingbats = "Core.StdFonts.ZapfDingbats";
            }
        }
    }
}
