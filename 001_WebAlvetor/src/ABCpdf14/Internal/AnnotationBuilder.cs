/*
 * Creates PDF annotation objects for form fields, comments and links. Each method adds an object
 * to an MSOfficeDetails.IDoc, writes its properties through SetInfo and returns the new object's
 * id. Check boxes take their on and off appearances from a CheckBoxAppearance. It builds two
 * appearance streams once, and every check box made with it points at that same pair. A comment
 * can later be widened with MakeCommentIncludeRect, which reads its bounds back from the document
 * and only moves each bound outward. File links create a file specification object first so the
 * annotation can refer to it by id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal
{
    static partial class AnnotationBuilder
    {
        // Can't have an object for each checkbox, as Excel cannot handle stacking the appearance object beneath the widget annotation.
        // As in the examples we got from Adobe, just include one full appearance stream in the AP dict of each group.

        public sealed class CheckBoxAppearance
        {
            public CheckBoxAppearance(MSOfficeDetails.IDoc doc)
            {
                this._doc = doc;
            }

            /// <summary>
            /// Does its work only once per instance. The first read of YesId or NoId creates both
            /// streams, and later reads return the stored ids. The stream type follows the
            /// EnableAnnots preference as read at that first call. Both streams share the single
            /// font id returned by AddFont.
            /// </summary>
            void Prepare()
            {
                if (this._prepared) return;

                var type = NSettings.GetPrefInt(Setting.EnableAnnots) != 0 ? NATOM_STREAM : REGULAR_STREAM;

                var font = this._doc.AddFont(Core.StdFonts.ZapfDingbats);

                this._yesId = this._doc.AddObject(type);
                this._doc.SetInfo(this._yesId, ResDictFont, font);
                // The symbol is put into DA_ZapfDingbats with the invariant culture, so the
                // content string does not depend on the machine's locale.
                this._doc.SetInfo(this._yesId, ContentString, string.Format(CultureInfo.InvariantCulture, DA_ZapfDingbats, SYMBOL_YES));

                this._noId = this._doc.AddObject(type);
                this._doc.SetInfo(this._noId, ResDictFont, font);
                this._doc.SetInfo(this._noId, ContentString, string.Format(CultureInfo.InvariantCulture, DA_ZapfDingbats, SYMBOL_NO));

                this._prepared = true;
            }

            public int YesId { get { this.Prepare(); return this._yesId; } }
            public int NoId  { get { this.Prepare(); return this._noId; } }

            bool _prepared;
            /// <summary>
            /// -1 marks ids not yet created. Callers never see -1, because both properties run
            /// Prepare before returning.
            /// </summary>
            int _yesId = -1, _noId = -1;
            MSOfficeDetails.IDoc _doc;
        }

        /// <summary>
        /// AS and V both get "Yes" or "Off" from the same flag, so the shown state and the field
        /// value agree. The ids are read through the appearance's properties, so the first check
        /// box made with an appearance also triggers creation of its streams.
        /// </summary>
        public static int MakeCheckBox(MSOfficeDetails.IDoc doc, string rect, int pageId, string name, bool isChecked, CheckBoxAppearance appearance)
        {
            var annot = doc.AddObject(ANNOT_CHECKBOX);
            doc.SetInfo(annot, AnnotRect, rect);
            doc.SetInfo(annot, ApNPropYesId, appearance.YesId);
            doc.SetInfo(annot, ApNPropNoId, appearance.NoId);
            doc.SetInfo(annot, PageId, pageId);
            doc.SetInfo(annot, ASPropString, isChecked ? "Yes" : "Off");
            doc.SetInfo(annot, VPropString,  isChecked ? "Yes" : "Off");
            doc.SetInfo(annot, TPropString, name);

            return annot;
        }

        public static int MakeTextField(MSOfficeDetails.IDoc doc, int pageId, string rect, double fontSize, string name, string text)
        {
            var xobj = doc.AddObject(ANNOT_TEXT_FIELD);
            // The font size goes into DA_Helv_K with invariant number formatting, so a size such
            // as 10.5 is written with a dot whatever the current culture.
            doc.SetInfo(xobj, DAPropString, string.Format(NumberFormatInfo.InvariantInfo, DA_Helv_K, fontSize));
            doc.SetInfo(xobj, TPropString, name);
            doc.SetInfo(xobj, VPropText, text);
            doc.SetInfo(xobj, AnnotRect, rect);
            doc.SetInfo(xobj, PageId, pageId);

            return xobj;
        }

        public static int MakeComment(MSOfficeDetails.IDoc doc, string rect, string author, string subject, string text, DateTime when)
        {
            // http://www.adobe.com/devnet/pdf/pdf_reference.html
            // http://partners.adobe.com/public/developer/en/pdf/ASN_SpecMarkupAnno.pdf

            var evt = doc.AddObject(ANNOT_TEXT);
            doc.SetInfo(evt, AnnotRect, rect);

            // If rect does not parse into at least four numbers, no popup rectangle is set and the
            // remaining properties are still written.
            var vals = ConversionUtils.RectToDoubles(rect);
            if(vals != null && vals.Length >= 4)
            {
                var x = Math.Min(vals[0], vals[2]);
                var X = Math.Max(vals[0], vals[2]);
                var Y = Math.Max(vals[1], vals[3]);
                var y = Math.Min(vals[1], vals[3]);
                // The popup rectangle is written as left, top, right, bottom. For parsed values
                // [100, 200, 50, 300], x is 50, X is 100, Y is 300 and y is 200, giving "50 300
                // 100 200".
                var popuprect = string.Format(NumberFormatInfo.InvariantInfo, "{0} {1} {2} {3}", x, Y, X, y);
                doc.SetInfo(evt, AnnotPopupRect, popuprect);
            }
            doc.SetInfo(evt, TitlePropString, subject);
            doc.SetInfo(evt, TPropString, author);
            doc.SetInfo(evt, ContentsPropString, text);
            doc.SetInfo(evt, CreationDate, when);
            
            return evt;
        }

        /// <summary>
        /// Enlarges the comment's stored bounds so they cover rect. Returns with no change when
        /// rect yields null or fewer than four numbers.
        /// </summary>
        public static void MakeCommentIncludeRect(MSOfficeDetails.IDoc doc, int annot, string rect)
        {
            var includeRect = ConversionUtils.RectToDoubles(rect);
            if(includeRect == null || includeRect.Length < 4)
                return;
            // Normalises the rectangle so indices 0 and 1 are the lower corner and 2 and 3 the
            // upper, whatever order rect used.
            includeRect = new[] {
                Math.Min(includeRect[0], includeRect[2]), Math.Min(includeRect[1], includeRect[3]),
                Math.Max(includeRect[0], includeRect[2]), Math.Max(includeRect[1], includeRect[3]) };

            // Each bound only moves outward: X and Y drop to a smaller minimum, and W and H rise
            // to a larger right and top edge. The matching string property is emptied before the
            // number is written. Example: with X at 60 and a rect whose left edge is 50, X becomes
            // 50; with X at 40 it stays.
            if(doc.GetInfoDouble(annot, XProp) > includeRect[0])
            {
                doc.SetInfo(annot, XPropString, String.Empty);
                doc.SetInfo(annot, XProp, includeRect[0]);
            }
            if(doc.GetInfoDouble(annot, YProp) > includeRect[1])
            {
                doc.SetInfo(annot, YPropString, String.Empty);
                doc.SetInfo(annot, YProp, includeRect[1]);
            }
            if(doc.GetInfoDouble(annot, WProp) < includeRect[2])
            {
                doc.SetInfo(annot, WPropString, String.Empty);
                doc.SetInfo(annot, WProp, includeRect[2]);
            }
            if(doc.GetInfoDouble(annot, HProp) < includeRect[3])
            {
                doc.SetInfo(annot, HPropString, String.Empty);
                doc.SetInfo(annot, HProp, includeRect[3]);
            }

            // includeRect is already ordered, so these pick the left, right, top and bottom edges.
            // The eight writes below give four x, y pairs in the order top-left, top-right,
            // bottom-left, bottom-right.
            var x1 = Math.Min(includeRect[0], includeRect[2]);
            var x2 = Math.Max(includeRect[0], includeRect[2]);
            var y1 = Math.Max(includeRect[1], includeRect[3]);
            var y2 = Math.Min(includeRect[1], includeRect[3]);
            doc.SetInfo(annot, ContentsRectPoint, x1);
            doc.SetInfo(annot, ContentsRectPoint, y1);
            doc.SetInfo(annot, ContentsRectPoint, x2);
            doc.SetInfo(annot, ContentsRectPoint, y1);
            doc.SetInfo(annot, ContentsRectPoint, x1);
            doc.SetInfo(annot, ContentsRectPoint, y2);
            doc.SetInfo(annot, ContentsRectPoint, x2);
            doc.SetInfo(annot, ContentsRectPoint, y2);
        }

        public static int MakeUriLink(MSOfficeDetails.IDoc doc, string rect, string uri)
        {
            var link = doc.AddObject(ANNOT_LINK);
            doc.SetInfo(link, ALProp, uri);
            doc.SetInfo(link, AnnotRect, rect);
            return link;
        }

        /// <summary>
        /// For each pair, KEY_Opt is written to OStringProp, then the key and the value to
        /// CStringProp, in that order. An empty sequence leaves the combo box with no options.
        /// </summary>
        public static int MakeComboBox(MSOfficeDetails.IDoc doc, string rect, double fontSize, int pageId, string name, IEnumerable<KeyValuePair<string, string>> pairs)
        {
            var combo = doc.AddObject(ANNOT_COMBO_BOX);
            doc.SetInfo(combo, DAPropString, string.Format(NumberFormatInfo.InvariantInfo, DA_Helv_Combo, fontSize));
            doc.SetInfo(combo, PageId, pageId);
            doc.SetInfo(combo, TPropString, name);
            doc.SetInfo(combo, AnnotRect, rect);

            // Convert each pair into two strings, V and D.
            foreach(var pair in pairs)
            {
                doc.SetInfo(combo, OStringProp, KEY_Opt);
                doc.SetInfo(combo, CStringProp, pair.Key);
                doc.SetInfo(combo, CStringProp, pair.Value);
            }

            return combo;
        }

        public static int MakeFileLink(MSOfficeDetails.IDoc doc, string rect, string path)
        {
            // The file specification is created before the annotation because the annotation
            // refers to its id through FilePrRef.
            var fileSpec = doc.AddObject(FILE_SPEC);
            doc.SetInfo(fileSpec, FilePath, path);

            var annot = doc.AddObject(ANNOT_E_FILE);

            // We write the Rect as a string to avoid duplicate keys.
            doc.SetInfo(annot, AnnotRect, rect);

            doc.SetInfo(annot, FilePrRef, fileSpec);

            return annot;
        }
    }
}
