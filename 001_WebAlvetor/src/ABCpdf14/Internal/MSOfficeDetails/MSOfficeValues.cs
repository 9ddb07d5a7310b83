/*
 * Holds the fixed values for Office automation: numeric constants that are passed to or compared
 * with the applications, and member names for calls made by name. None of it has behaviour of its
 * own. ExportOptions uses the enums here to give each application its own code for PDF or XPS.
 */
using System;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	/// <summary>
	/// The Office automation values the importer passes and reads: the Word, PowerPoint, Publisher and Office
	/// constants (values of their type libraries), the late-bound property and method names, and the COM
	/// optional-argument and boolean values.
	/// </summary>
	internal static class MSOfficeValues
	{
		/// <summary>
		/// Type.Missing passed for an optional COM argument makes the application use that
		/// parameter's default.
		/// </summary>
		public static readonly object Missing = Type.Missing;
		/// <summary>
		/// The boxed booleans are made once, when the class is first used, and the same objects are
		/// shared by every call that passes them.
		/// </summary>
		public static readonly object True = true;
		public static readonly object False = false;

		/// <summary>
		/// The fixed formats an Office document is exported to (the WdExportFormat values).
		/// </summary>
		public enum FileFormat { Pdf = 17, Xps = 18 }

		/// <summary>
		/// msoTrue is -1, not 1, because Office tri-state values follow the COM VARIANT_BOOL
		/// convention, where true has all bits set.
		/// </summary>
		public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
		public enum MsoAutomationSecurity { msoAutomationSecurityLow = 1, msoAutomationSecurityForceDisable = 3 }
		public enum WdAlertLevel { wdAlertsNone = 0 }
		/// <summary>
		/// PowerPoint's no-alerts level is 1 while Word's is 0, so the two enums cannot stand in
		/// for each other.
		/// </summary>
		public enum PpAlertLevel { ppAlertsNone = 1 }
		public enum WdUnits { wdCharacter = 1 }
		public enum WdMovementType { wdMove = 0 }
		public enum WdInformation { wdActiveEndPageNumber = 3, wdHorizontalPositionRelativeToPage = 5, wdVerticalPositionRelativeToPage = 6, wdWithInTable = 12 }
		public enum WdFieldType { wdFieldFormTextInput = 70, wdFieldFormCheckBox = 71, wdFieldFormDropDown = 83 }
		public enum WdExportRange { wdExportAllDocument = 0 }
		public enum WdExportItem { wdExportDocumentContent = 0 }
		public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0 }
		public enum WdStoryType { wdMainTextStory = 1 }
		public enum WdViewType { wdPrintView = 3 }
		/// <summary>
		/// The codes for the same format differ by application. PDF is 0 here, 2 for Publisher, 32
		/// for PowerPoint and 17 for Word.
		/// </summary>
		public enum XlFixedFormatType { xlTypePDF = 0, xlTypeXPS = 1 }
		public enum XlFixedFormatQuality { xlQualityStandard = 0 }
		public enum PbSaveOption { pbDoNotSaveChanges = 2 }
		public enum PbPrintStyle { pbPrintStyleDefault = 0 }
		public enum PbFixedFormatIntent { pbIntentPrinting = 3 }
		public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0 }
		public enum PpSaveAsFileType { ppSaveAsPDF = 32, ppSaveAsXPS = 33 }
		public enum PbFixedFormatType { pbFixedFormatTypeXPS = 1, pbFixedFormatTypePDF = 2 }

		/// <summary>
		/// Each Wrap class groups the member names of one Office object; Information and Select are
		/// methods, the rest are properties.
		/// </summary>
		public static class RangeWrap
		{
			public const string Prop_Font = "Font";
			public const string Prop_Text = "Text";
			public const string Prop_PageSetup = "PageSetup";
			public const string Method_Information = "Information";
			public const string Method_Select = "Select";
		}

		public static class FontWrap { public const string Prop_Size = "Size"; }

		public static class FormFieldWrap
		{
			public const string Prop_Range = "Range";
			public const string Prop_Name = "Name";
			public const string Prop_CheckBox = "CheckBox";
			public const string Prop_DropDown = "DropDown";
		}

		public static class CheckBoxWrap { public const string Prop_Default = "Default"; }
		public static class DropDownWrap { public const string Prop_ListEntries = "ListEntries"; }
		public static class DropDownListEntryWrap { public const string Prop_Name = "Name"; }
		public static class PageSetupWrap
		{
			public const string Prop_TextColumns = "TextColumns";
			public const string Prop_ActiveWindow = "ActiveWindow";
		}

		public static class ActiveWindowWrap { public const string Prop_ActivePane = "ActivePane"; }
		public static class PaneWrap { public const string Method_SmallScroll = "SmallScroll"; }
		/// <summary>
		/// Count, Width and Spacing are read from a page setup's text columns.
		/// </summary>
		public static class ColumnsWrap
		{
			public const string Prop_Count = "Count";
			public const string Prop_Width = "Width";
			public const string Prop_Spacing = "Spacing";
		}
	}
}
