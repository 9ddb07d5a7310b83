/*
 * Runs Microsoft Excel through automation to convert spreadsheet files. The constructor starts
 * Excel, makes it silent and non-interactive, turns macros off and finds Excel's process ID from
 * its window handle. OpenDocument opens a workbook read-only as an MSDocument. That document's
 * Export writes either the whole workbook or one sheet with ExportAsFixedFormat, and its Dispose
 * closes the workbook unsaved. Each document-level automation call is wrapped in a SmoothRide
 * obtained from the owning application. Quit shuts Excel down and must come after all document
 * work.
 */
using System;
using System.Diagnostics;
using System.IO;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal
{
    sealed class ExcelApplication : BaseApplication, IMSOfficeApplication
    {
        private MSOfficeDetails.DispatcherObject _application;
        private IntPtr _hwnd;

        static ExcelApplication()
        {
            PrinterRegistry.MakeSureRegistryHasPrinters();  //early in case anything from this class causes a registry in HKLM, in which case we still want to do it ourselves to cater for non admin users
        }

        public ExcelApplication(ApplicationBootOptions aBootOptions)
            : base(aBootOptions)
        {
            _application = new ApplicationBootstrapper("Excel.Application", MSOfficeAppType.Excel, MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Excel).ExcelExe, aBootOptions).Bootstrap();

            // Screen updates, alerts and interactive input are switched off so that Excel runs
            // without prompts. Visible is turned on only in diagnostic mode.
            _application.SetProp("ScreenUpdating", false);

            _application.SetProp("Visible", Settings.IsDiagnosticMode);

            // Visible follows the diagnostic setting at the end as well.
            _application.SetProp("Visible", Settings.IsDiagnosticMode);

            _application.SetProp("DisplayAlerts", false);

            _application.SetProp("Interactive", false);

            // Macros are force-disabled before any workbook is opened. EnableMacros lowers
            // AutomationSecurity again if a caller needs them.
            DisableMacros();

            //~ Bit of hackery to find the hwnd
            Object obj = _application.GetPropValue("Hwnd");
            // Hwnd may arrive boxed as either a long or an int, and unboxing needs the exact boxed
            // type, so the check picks the matching cast.
            _hwnd = obj is long ? new IntPtr((long)obj) : new IntPtr((int)obj);
            UInt32 pid = 0;
            // A zero process ID means the handle didn't resolve to a window, so construction fails
            // instead of leaving Pid unset.
            SafePInvoke.GetWindowThreadProcessId(_hwnd, out pid);
            if (pid == 0)
            {
                throw PDFException.Create("Unable to find the Excel process.");
            }
            Pid = (int)pid;
            MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.Excel);
        }

        /// <summary>
        /// Returns the application object itself, so locking on SyncRoot and locking on the
        /// instance are the same lock.
        /// </summary>
        public Object SyncRoot
        {
            get { return this; }
        }

        public void EnableMacros()
        {
            _application.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
        }


        public void DisableMacros()
        {
            _application.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
        }


        public IMSOfficeDocument OpenDocument(String aFilePathName, String aPassword, Int32 aSheetId)
        {
            return new MSDocument(this, aFilePathName, aPassword, aSheetId);
        }

        /// <summary>
        /// The null check turns a second Quit into a no-op. HasOpenDocuments and OpenDocument use
        /// _application without a check, so they must be called before Quit.
        /// </summary>
        public void Quit()
        {
            if (_application != null)
            {
                _application.Call("Quit");
                _application.Dispose();
                _application = null;
            }
        }

        public bool HasOpenDocuments()
        {
            return _application.GetProp("Workbooks").Count > 0;
        }

        private Helpers.SmoothRide GetSRInfo()
        {
            return NewSmoothRide(MSOfficeAppType.Excel, _hwnd);
        }

        /// <summary>
        /// Expects the extension with its leading dot and compares case-insensitively, so ".XLSX"
        /// matches but "xlsx" does not.
        /// </summary>
        public static Boolean CanHandleExtension(String aExt)
        {
            return aExt.Equals(".xlsx", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xlsm", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xls", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".csv", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xltx", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xltm", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xlt", StringComparison.OrdinalIgnoreCase) || aExt.Equals(".xlw", StringComparison.OrdinalIgnoreCase);
        }

        sealed class MSDocument : IMSOfficeDocument
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.DispatcherObject _workBook;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private ExcelApplication _owner;

            public MSDocument(ExcelApplication anOwner, String aFilePathName, String aPassword, Int32 aSheetId)
            {
                _owner = anOwner;

                MSOfficeDetails.DispatcherObject workBooks = null;
                Boolean disposeSR = false;
                Helpers.SmoothRide sr = _owner.GetSRInfo();
                // new Uri needs an absolute path or URI, so a relative aFilePathName throws here
                // before Excel is touched.
                Uri uri = new Uri(aFilePathName); // This is to have the SmoothRide functionality delay dispose for network paths (MS bug!)
                if (uri.IsUnc)
                {
                    sr.IgnoreOwnedPopup = true;
                }
                // disposeSR is true only between a successful Init and a successful Open. A
                // failure in that window ends the SmoothRide with DisposeWithDelay, while success,
                // or a failing Init, uses plain Dispose.
                try
                {
                    sr.Init();
                    disposeSR = true;

                    workBooks = _owner._application.GetProp("Workbooks");
                    if (workBooks == null)
                    {
                        throw PDFException.Create("Couldn't get access to Workbooks");
                    }
                    // Arguments follow the positional order of Workbooks.Open. A null password is
                    // passed as an empty string, and the opened workbook is kept in _workBook
                    // until Dispose.
                    _workBook = workBooks.GetObjectCall("Open", new Object[]
                    {
                        aFilePathName,
                        MSOfficeValues.True,
                        MSOfficeValues.True,  // ReadOnly open: if we don't do this then Excel will insist on cacheing & locking a temp file preventing us from ever deleting the work dir!
                        MSOfficeValues.Missing,
                        ((aPassword == null) ? "" : aPassword),
                        MSOfficeValues.Missing,
                        MSOfficeValues.True,
                        MSOfficeValues.Missing,
                        MSOfficeValues.Missing,
                        MSOfficeValues.False,  // Forcing this to false means that csv files (for example) will be parsed with headings etc correctly.
                        MSOfficeValues.False,
                        MSOfficeValues.Missing,
                        MSOfficeValues.False,
                        MSOfficeValues.False,
                        MSOfficeValues.Missing
                    });
                    disposeSR = false;
                }
                finally
                {
                    if (disposeSR)
                    {
                        sr.DisposeWithDelay();
                    }
                    else
                    {
                        sr.Dispose();
                    }
                    // Only the Workbooks collection is released here. The opened workbook itself
                    // is kept.
                    if (workBooks != null)
                    {
                        workBooks.Dispose();
                    }
                }
            }



            public PostProcessInfo Export(String aDestFile, ExportOptions anOptions)
            {
                WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.DispatcherObject sheet = _workBook;
                WebAlvetor.ABCpdf14.Internal.MSOfficeDetails.DispatcherObject sheets = null;
                Boolean disposeSR = false;
                Helpers.SmoothRide sr = _owner.GetSRInfo();
                try
                {
                    sr.Init();
                    disposeSR = true;

                    // SheetNumber is 1-based, and zero or less exports the whole workbook. With
                    // three sheets, 3 picks the last sheet and 4 throws.
                    if (anOptions.SheetNumber > 0)
                    {
                        sheets = _workBook.GetProp("Sheets");;
                        if (anOptions.SheetNumber > sheets.Count)
                        {
                            throw PDFException.Create("Invalid SheetNumber");
                        }
                        sheet = sheets.GetItemProp(anOptions.SheetNumber);
                        if (sheet == null)
                        {
                            throw PDFException.Create("Couldn't get access to selected Sheets");
                        }
                    }

                    // Arguments follow the positional order of ExportAsFixedFormat. Quality,
                    // document properties, print areas and open-after-publish come from the
                    // owner's GetParameter lookups.
                    sheet.Call("ExportAsFixedFormat", new Object[]
                        {
                            anOptions.ExcelFormat,
                            aDestFile,
                            _owner.GetParameter<MSOfficeValues.XlFixedFormatQuality>("Quality", MSOfficeValues.XlFixedFormatQuality.xlQualityStandard),
                            _owner.GetParameter("IncludeDocProps", false),
                            _owner.GetParameter("IgnorePrintAreas", false),
                            MSOfficeValues.Missing,
                            MSOfficeValues.Missing,
                            _owner.GetParameter("OpenAfterPublish", false),
                            MSOfficeValues.Missing
                        });
                    disposeSR = false;
                }
                finally
                {
                    // Same rule as in the constructor: DisposeWithDelay is used only when a
                    // failure follows a successful Init.
                    if (disposeSR)
                    {
                        sr.DisposeWithDelay();
                    }
                    else
                    {
                        sr.Dispose();
                    }
                    if (sheets != null)
                    {
                        sheets.Dispose();
                    }
                    // The workbook is not disposed here because the document still owns it. Only a
                    // separately fetched sheet is released.
                    if (sheet != null && sheet != _workBook)
                    {
                        sheet.Dispose();
                    }
                }

                // Returns null on every path that doesn't throw.
                return null;
            }

            public void Dispose()
            {
                if (_workBook != null)
                {
                    // Close with SaveChanges false discards any edits. Clearing the field makes a
                    // repeated Dispose a no-op.
                    _workBook.Call("Close", new Object[] { false, MSOfficeValues.Missing, MSOfficeValues.Missing });
                    _workBook.Dispose();
                    _workBook = null;
                }
            }
        }
    }

     /// <summary>
     /// Static wrappers that report the installed Excel version and its file version details
     /// through MSOfficeUtils.
     /// </summary>
     [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
      public static class ExcelUtils
     {
         public static Version GetVersion()
         {
             return MSOfficeUtils.GetAppVersion(MSOfficeAppType.Excel);
         }
         public static FileVersionInfo GetFileVersionInfo()
         {
             return MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Excel).FileVersion;
         }
     }
}
