/*
 * Builds PDF form-field annotations from Word form fields, reached through late-bound
 * DispatcherObject property reads and calls on the Word object model. AnnotationFromFormField
 * picks a builder by field type. Each builder reads the field's name and state, then places the
 * annotation using the field's Result range. DetermineRangeRect and GetRangePageNumber turn a
 * range into a rectangle and a page number through Range.Information queries. The rectangle's
 * width is measured by scrolling the range into view and reading the position of a range taken
 * from the document's IHPane.
 */
using System;
using static WebAlvetor.ABCpdf12.Internal.MSOfficeDetails.MSOfficeValues;

namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    internal static class WordHelper
    {
        /// <summary>
        /// Records the Word check box's name and checked state; when it is checked, the box in the
        /// document is then set to unchecked, so the returned annotation keeps the only record of
        /// that state.
        /// </summary>
        private static AnnotationsWithPosition CheckboxFormField(DispatcherObject wdField)
        {
            AnnotationsWithPosition annot = new AnnotationsWithPosition();

            annot.CheckBox = new CheckBox();

            annot.CheckBox.Name = (string)wdField.GetPropValue("Name");
            annot.CheckBox.IsChecked = (bool)wdField.GetProp("CheckBox").GetPropValue("Value");
            if (annot.CheckBox.IsChecked)
                wdField.GetProp("CheckBox").SetProp("Value", false);

            DispatcherObject wdRange = wdField.GetProp("Result");
            annot.Rect = DetermineRangeRect(wdRange);
            annot.PageNumber = GetRangePageNumber(wdRange);
            return annot;
        }

        private static AnnotationsWithPosition DropdownFormField(DispatcherObject wdField)
        {
            AnnotationsWithPosition annot = new AnnotationsWithPosition();

            annot.DropDownList = new DropDownList();

            annot.DropDownList.Name = (string)wdField.GetPropValue("Name");
            
            // Each list entry's Name becomes one entry of the drop-down, in Word's list order.
            foreach (DispatcherObject listence in wdField.GetProp("DropDown").GetProp("ListEntries").GetEnumerableCall())
            {
                string itemText = (string)listence.GetPropValue("Name");
                // The entry text is used both as the display text and as the export value.
                annot.DropDownList.Entries.Add(new(itemText, itemText));
            }

            DispatcherObject wdRange = wdField.GetProp("Result");
            // The font size of the field's result text becomes the list's font size.
            annot.DropDownList.FontSize = (float)wdRange.GetProp("Font").GetPropValue("Size");
            annot.Rect = DetermineRangeRect(wdRange);
            annot.PageNumber = GetRangePageNumber(wdRange);
            return annot;
        }

        /// <summary>
        /// Returns true for an empty string as well as for one made only of whitespace.
        /// </summary>
        static bool IsAllWhiteSpace(string s)
        {
            string str = s;
            for (int n = 0; n < str.Length; n++)
                if (!char.IsWhiteSpace(str[n]))
                    return false;
            return true;
        }

        private static AnnotationsWithPosition TextFormField(DispatcherObject wdField)
        {
            AnnotationsWithPosition annot = new AnnotationsWithPosition();

            DispatcherObject wdRange = wdField.GetProp("Result");
            string svalue = (string)wdRange.GetPropValue("Text");
            // Only blank fields become annotations; a field whose result already holds visible
            // text yields null. This is why the annotation's Value is set to the empty string
            // below.
            if ((svalue != null) && (!IsAllWhiteSpace(svalue)))
                return null;

            annot.TextField = new TextField();

            annot.TextField.Name = (string)wdField.GetPropValue("Name");
            annot.TextField.FontSize = (float)wdRange.GetProp("Font").GetPropValue("Size");
            annot.TextField.Value = string.Empty;

            annot.Rect = DetermineRangeRect(wdRange);
            annot.PageNumber = GetRangePageNumber(wdRange);
            return annot;
        }

        /// <summary>
        /// Returns null for any field type other than check box, drop-down or text input, and
        /// TextFormField can also return null, so callers must handle a missing annotation.
        /// </summary>
        public static AnnotationsWithPosition AnnotationFromFormField(WdFieldType ft, DispatcherObject wdField)
        {
            if (ft == WdFieldType.wdFieldFormCheckBox)
                return CheckboxFormField(wdField);
            else if (ft == WdFieldType.wdFieldFormDropDown)
                return DropdownFormField(wdField);
            else if (ft == WdFieldType.wdFieldFormTextInput)
                return TextFormField(wdField);
            else
                return null;
        }
        
        /// <summary>
        /// Word's Information query reports this position in points, measured from the page's left
        /// edge.
        /// </summary>
        public static float GetRangeLeft(DispatcherObject range)
        {
            return (float)range.GetPropValue("Information", WdInformation.wdHorizontalPositionRelativeToPage);
        }

        static float GetRangeTop(DispatcherObject range)
        {
            return (float)range.GetPropValue("Information", WdInformation.wdVerticalPositionRelativeToPage);
        }

        /// <summary>
        /// Asks Word whether the range lies inside a table.
        /// </summary>
        static bool IsInTableRange(DispatcherObject range)
        {
            return (bool)range.GetPropValue("Information", WdInformation.wdWithInTable);
        }

        /// <summary>
        /// Uses the page of the range's active end, so a range that spans pages reports the later
        /// page when that end is active.
        /// </summary>
        public static int GetRangePageNumber(DispatcherObject range)
        {
            return (int)range.GetPropValue("Information", WdInformation.wdActiveEndPageNumber);
        }

        public static Rect DetermineRangeRect(DispatcherObject range)
        {
            float left = GetRangeLeft(range);
            float top = GetRangeTop(range);

            // The height is estimated from the font size alone: a 10 pt font gives 10 × 1.23 =
            // 12.3 pt.
            float height = (float)range.GetProp("Font").GetPropValue("Size") * 1.23f;
            DispatcherObject doc = range.GetProp("Document");
            DispatcherObject wddIHPane = doc.GetProp("IHPane");
            DispatcherObject wdActiveWindow = doc.GetProp("ActiveWindow");
            _ = (float)wdActiveWindow.GetPropValue("VerticalPercentScrolled");

            // The range is scrolled into view before the pane's range is read and measured.
            range.Call("ScrollIntoView");

            DispatcherObject wdTestRange = wddIHPane.GetProp("Range");

            // The test range's start is moved forward by one character, and its horizontal
            // position then gives the right edge of the box.
            wdTestRange.Call("MoveStart", WdUnits.wdCharacter, 1);

            float testLeft = GetRangeLeft(wdTestRange);

            // Width comes from the position just after the range start; if that lies left of the
            // range start, the column width minus the column spacing is tried, and if it is still
            // left the rectangle is null.
            if (testLeft < left)
            {
                DispatcherObject wdColumns = range.GetProp("PageSetup").GetProp("TextColumns");
                testLeft = (float)wdColumns.GetPropValue("Width") - (float)wdColumns.GetPropValue("Spacing");
                if (testLeft < left)
                    return null;
            }

            // Example: left = 100 and testLeft = 250 give a width of 150; with testLeft = 80, a
            // column width of 300 and spacing of 36, testLeft becomes 264 and the width 164.
            float rWidth = testLeft - left;

            return new Rect(left, top, rWidth, height);
        }
    }
}
