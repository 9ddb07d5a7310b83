/*
 * Turns Word form fields, reached through late-bound DispatcherObject calls, into
 * AnnotationsWithPosition entries that carry a page number and a page-relative rectangle.
 * AnnotationFromFormField picks a builder by field type: check box, drop-down or text input. Each
 * builder copies the field's name and value, then calls DetermineRangeRect and GetRangePageNumber
 * on the field's range. DetermineRangeRect selects the range and scrolls the active pane, so it
 * changes the live document's selection and view. The check-box builder also writes back to the
 * document.
 */
using System;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	internal static class WordHelper
	{
		#region Word Helper Methods

		/// <summary>
		/// Builds a check-box annotation from the field's default state; a checked box is reset to
		/// unchecked in the document after its state has been copied into the annotation.
		/// </summary>
		private static AnnotationsWithPosition CheckBoxFormFieldsRange(
			DispatcherObject fld)
		{
			AnnotationsWithPosition pos = new AnnotationsWithPosition();

			pos.CheckBox = new CheckBox();
			pos.CheckBox.Name = (string)fld.GetPropValue(
				MSOfficeValues.FormFieldWrap.Prop_Name);
			pos.CheckBox.IsChecked = (bool)fld.GetProp(
				MSOfficeValues.FormFieldWrap.Prop_CheckBox).GetPropValue(
					MSOfficeValues.CheckBoxWrap.Prop_Default);

			if (pos.CheckBox.IsChecked)
			{
				// Writes to the document itself, so after this call the field no longer reports
				// itself as checked.
				fld.GetProp(MSOfficeValues.FormFieldWrap.Prop_CheckBox).SetProp(
					MSOfficeValues.CheckBoxWrap.Prop_Default, false);
			}

			DispatcherObject rng = fld.GetProp(
				MSOfficeValues.FormFieldWrap.Prop_Range);
			pos.Rect = DetermineRangeRect(rng);
			pos.PageNumber = GetRangePageNumber(rng);

			return pos;
		}

		/// <summary>
		/// Builds a drop-down annotation listing every entry of the field, in the field's order,
		/// with the range's font size.
		/// </summary>
		private static AnnotationsWithPosition DropDownFormFieldRange(
			DispatcherObject fld)
		{
			AnnotationsWithPosition pos = new AnnotationsWithPosition();

			pos.DropDownList = new DropDownList();

			pos.DropDownList.Name = (string)fld.GetPropValue(
				MSOfficeValues.FormFieldWrap.Prop_Name);

			foreach (DispatcherObject item in fld.GetProp(
				MSOfficeValues.FormFieldWrap.Prop_DropDown).GetProp(
					MSOfficeValues.DropDownWrap.Prop_ListEntries).
					GetEnumerableCall())
			{
				string entry = (string)item.GetPropValue(
					MSOfficeValues.DropDownListEntryWrap.Prop_Name);

				// Each entry name serves as both key and value, so duplicate names give duplicate
				// pairs.
				pos.DropDownList.Entries.Add(new KeyValuePair<string, string>(entry, entry));
			}

			DispatcherObject rng = fld.GetProp(
				MSOfficeValues.FormFieldWrap.Prop_Range);

			pos.DropDownList.FontSize = (float)rng.GetProp(
				MSOfficeValues.RangeWrap.Prop_Font).GetPropValue(
					MSOfficeValues.FontWrap.Prop_Size);

			pos.Rect = DetermineRangeRect(rng);
			pos.PageNumber = GetRangePageNumber(rng);

			return pos;
		}

		/// <summary>
		/// Returns true for an empty string, because the loop never runs.
		/// </summary>
		private static bool IsWhiteSpaceString(string s)
		{
			foreach (Char c in s)
			{
				if (!Char.IsWhiteSpace(c))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Only blank text inputs become annotations: null text, empty text or whitespace-only text
		/// passes, and any other text makes the method return null.
		/// </summary>
		private static AnnotationsWithPosition TextFieldFormFieldRange(
			DispatcherObject fld)
		{
			AnnotationsWithPosition pos = new AnnotationsWithPosition();

			DispatcherObject rng = fld.GetProp(
				MSOfficeValues.FormFieldWrap.Prop_Range);

			// only made exception for blank TextField
			string text = (string)rng.GetPropValue(
				MSOfficeValues.RangeWrap.Prop_Text);

			if (text != null && !IsWhiteSpaceString(text))
			{
				return null;
			}

			pos.TextField = new TextField();

			pos.TextField.Name = (string)fld.GetPropValue(
				MSOfficeValues.FormFieldWrap.Prop_Name);

			pos.TextField.FontSize = (float)rng.GetProp(
				MSOfficeValues.RangeWrap.Prop_Font).GetPropValue(
					MSOfficeValues.FontWrap.Prop_Size);

			pos.TextField.Value = string.Empty;

			pos.Rect = DetermineRangeRect(rng);
			pos.PageNumber = GetRangePageNumber(rng);

			return pos;
		}

		/// <summary>
		/// Returns null for any other field type, and may also return null from the text-input
		/// builder, so callers must handle a null result.
		/// </summary>
		public static AnnotationsWithPosition AnnotationFromFormField(
			MSOfficeValues.WdFieldType type, DispatcherObject field)
		{
			if (type == MSOfficeValues.WdFieldType.wdFieldFormCheckBox)
			{
				return CheckBoxFormFieldsRange(field);
			}
			else if (type == MSOfficeValues.WdFieldType.wdFieldFormDropDown)
			{
				return DropDownFormFieldRange(field);
			}
			else if (type == MSOfficeValues.WdFieldType.wdFieldFormTextInput)
			{
				return TextFieldFormFieldRange(field);
			}

			return null;
		}

		/// <summary>
		/// Asks the range for its horizontal position relative to the page; DetermineRangeRect also
		/// calls this on the active pane.
		/// </summary>
		public static float GetRangeLeft(DispatcherObject range)
		{
			return (float)range.GetPropValue(
				MSOfficeValues.RangeWrap.Method_Information,
					MSOfficeValues.WdInformation.wdHorizontalPositionRelativeToPage);
		}

		private static float GetRangeTop(DispatcherObject range)
		{
			return (float)range.GetPropValue(
				MSOfficeValues.RangeWrap.Method_Information,
					MSOfficeValues.WdInformation.wdVerticalPositionRelativeToPage);
		}

		private static bool GetRangeInTable(DispatcherObject range)
		{
			return (bool)range.GetPropValue(
				MSOfficeValues.RangeWrap.Method_Information,
					MSOfficeValues.WdInformation.wdWithInTable);
		}

		/// <summary>
		/// Uses the page number of the range's active end, so a range that crosses pages reports
		/// its last page.
		/// </summary>
		public static int GetRangePageNumber(DispatcherObject range)
		{
			return (int)range.GetPropValue(
				MSOfficeValues.RangeWrap.Method_Information,
					MSOfficeValues.WdInformation.wdActiveEndPageNumber);
		}

		/// <summary>
		/// Derives a rectangle from the range's page position; it returns null when no right edge
		/// beyond the left edge can be found.
		/// </summary>
		public static Rect DetermineRangeRect(DispatcherObject range)
		{
			float left = GetRangeLeft(range);

			// now the vertical stuff
			float top = GetRangeTop(range);

			// Height is estimated from the font size, not measured: a 10 pt font gives 10 × 1.23 =
			// 12.3.
			float height =
				(float)range.GetProp(MSOfficeValues.RangeWrap.Prop_Font).GetPropValue(
					MSOfficeValues.FontWrap.Prop_Size) * 1.23f;

			DispatcherObject ps = range.GetProp(MSOfficeValues.RangeWrap.Prop_PageSetup);
			DispatcherObject win = ps.GetProp(MSOfficeValues.PageSetupWrap.Prop_ActiveWindow);
			DispatcherObject rng = ps.GetProp(MSOfficeValues.PageSetupWrap.Prop_TextColumns);

			_ = (float)rng.GetPropValue(MSOfficeValues.ColumnsWrap.Prop_Count);

			// Selecting the range and then scrolling the pane is what gives a pane position to
			// compare with the range's left edge.
			range.Call(MSOfficeValues.RangeWrap.Method_Select);

			DispatcherObject pane = win.GetProp(MSOfficeValues.ActiveWindowWrap.Prop_ActivePane);

			pane.Call(MSOfficeValues.PaneWrap.Method_SmallScroll, MSOfficeValues.WdUnits.wdCharacter,
				MSOfficeValues.WdMovementType.wdMove);

			float testLeft = GetRangeLeft(pane);

			// When the pane position is left of the range, column width minus spacing is used as
			// the right edge instead. For example, width 468 minus spacing 36 gives 432.
			if (testLeft < left)
			{
				// Now it gets dicey, no surefire way here, so we make a good guess
				testLeft = (float)rng.GetPropValue(MSOfficeValues.ColumnsWrap.Prop_Width) -
							(float)rng.GetPropValue(MSOfficeValues.ColumnsWrap.Prop_Spacing);

				// If even the estimate lies left of the range, no usable width exists and the
				// field gets no rectangle.
				if (testLeft < left)
				{
					return null;
				}
			}

			// For example, a left of 72 and a right edge of 432 give a width of 360.
			float width = testLeft - left;

			return new Rect(left, top, width, height);
		}

		#endregion
	}
}
