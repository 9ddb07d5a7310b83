/*
 * Drives an out-of-process Word instance over COM automation to open documents and export them as
 * fixed-format files. The WordApplication constructor boots Word, sets it up for unattended use,
 * and finds its main window and process ID. OpenDocument then creates a WordDocument bound to that
 * instance, and Quit shuts Word down. Each Word call that can raise dialogs runs inside a
 * SmoothRide built from the window handle found at start-up. WordDocument's Export can gather
 * annotation and command URI data before exporting, and its Dispose closes the document without
 * saving.
 */
using System;
using SafePInvoke = WebAlvetor.TaskGarden.SafePInvoke;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
namespace WebAlvetor.ABCpdf14.Internal;

internal sealed partial class WordApplication : BaseApplication, IMSOfficeApplication
{
  /// <summary>
  /// COM wrapper for the Word Application object; Quit sets it to null, which turns later Quit
  /// calls into no-ops.
  /// </summary>
  private DispatcherObject appObject;
  /// <summary>
  /// Main window handle found by caption in the constructor and passed to each SmoothRide this
  /// class creates.
  /// </summary>
  private IntPtr hwnd;

  /// <summary>
  /// Order matters: alerts are turned off and macros are disabled before any document is opened.
  /// The window must be found before the process ID can be read from it. If either lookup fails,
  /// Word is quit before throwing, so the started instance is shut down.
  /// </summary>
  public WordApplication(ApplicationBootOptions bootOptions) : base(bootOptions)
  {
    appObject = new ApplicationBootstrapper("Word.Application", MSOfficeAppType.Word, MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).WordExe, bootOptions).Bootstrap();
    appObject.SetProp("DisplayAlerts", MSOfficeValues.WdAlertLevel.wdAlertsNone);
    // Word stays hidden unless diagnostic mode is on.
    appObject.SetProp("Visible", Settings.IsDiagnosticMode);
    appObject.SetProp("UserControl", true);
    DisableMacros();
    // A fresh GUID makes the window title unique, so the caption search below matches this
    // instance's window and not another Word window.
    string caption = Guid.NewGuid().ToString();
    appObject.SetProp("Caption", caption);
    hwnd = MSOfficeDetails.Helpers.FindHWndByCaptionPart(caption);
    if (hwnd == IntPtr.Zero)
    {
      Quit();
      throw PDFException.Create("An unexpected error has occurred.");
    }
    uint lpdwProcessId = 0;
    SafePInvoke.GetWindowThreadProcessId(hwnd, out lpdwProcessId);
    if (lpdwProcessId == 0U)
    {
      Quit();
      throw PDFException.Create("Failed to get Word process ID.");
    }
    Pid = (int) lpdwProcessId;
    MSOfficeDetails.Helpers.PurgeDisabledItems(MSOfficeAppType.Word);
  }

  /// <summary>
  /// Returns the application itself, so callers that lock SyncRoot serialize on this instance.
  /// </summary>
  public object SyncRoot => (object) this;

  public void EnableMacros()
  {
    // Lowers AutomationSecurity so macros may run; DisableMacros, called from the constructor,
    // sets the forced-disable level.
    this.appObject.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityLow);
  }

  public void DisableMacros()
  {
    this.appObject.SetProp("AutomationSecurity", MSOfficeValues.MsoAutomationSecurity.msoAutomationSecurityForceDisable);
  }

  public IMSOfficeDocument? OpenDocument(string filename, string? password, int timeout)
  {
    return WordApplication.WordDocument.Open(this, filename, password, timeout);
  }

  /// <summary>
  /// Passes False as the first Quit argument so Word exits without saving open documents, then
  /// releases the COM wrapper; the null check makes repeated calls harmless.
  /// </summary>
  public void Quit()
  {
    if (this.appObject == null)
      return;
    this.appObject.Call("Quit", MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing);
    this.appObject.Dispose();
    this.appObject = (DispatcherObject) null;
  }

  /// <summary>
  /// True when Word's Documents collection holds at least one document.
  /// </summary>
  public bool HasOpenDocuments() => this.appObject.GetProp("Documents").Count > 0;

  /// <summary>
  /// Binds the shared SmoothRide factory to Word and to this instance's window handle.
  /// </summary>
  private Helpers.SmoothRide NewSmoothRide() => this.NewSmoothRide(MSOfficeAppType.Word, this.hwnd);

  /// <summary>
  /// Case-insensitive match against nine extensions given without a leading dot: "DOCX" matches but
  /// ".docx" does not.
  /// </summary>
  public static bool CanHandleExtension(string? extension)
  {
    return extension.Equals("doc", StringComparison.OrdinalIgnoreCase) || extension.Equals("dot", StringComparison.OrdinalIgnoreCase) || extension.Equals("docx", StringComparison.OrdinalIgnoreCase) || extension.Equals("docm", StringComparison.OrdinalIgnoreCase) || extension.Equals("dotx", StringComparison.OrdinalIgnoreCase) || extension.Equals("dotm", StringComparison.OrdinalIgnoreCase) || extension.Equals("wtmpl", StringComparison.OrdinalIgnoreCase) || extension.Equals("docb", StringComparison.OrdinalIgnoreCase) || extension.Equals("dotb", StringComparison.OrdinalIgnoreCase);
  }

  private sealed partial class WordDocument : IMSOfficeDocument, IDisposable
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DispatcherObject document;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private WordApplication application;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool pagesOpened;

    /// <summary>
    /// Opens filePath through Word's Documents collection inside a SmoothRide and keeps the
    /// resulting document. If Open fails, or the document's Protected property comes back null or
    /// empty, the document is released and a PDFException is thrown. A constructed WordDocument
    /// therefore always holds an opened document.
    /// </summary>
    public WordDocument(
      WordApplication word,
      string filePath,
      string? password,
      int timeout,
      bool allowOpeningWithLinksOrFields)
    {
      this.application = word;
      DispatcherObject dispatcherObject1 = (DispatcherObject) null;
      Helpers.SmoothRide smoothRide;
      // Value passed as Open's third argument: True by default, and False when links or fields are
      // not allowed and Word's major version is 15 or later.
      object obj1 = MSOfficeValues.True;
      if (!allowOpeningWithLinksOrFields && MSOfficeUtils.GetOfficeInfo(MSOfficeAppType.Word).MajorVersion >= 15)
        obj1 = MSOfficeValues.False;
      // flag1 is true only between a successful Init and a finished Open; in that window the
      // SmoothRide is disposed with a delay rather than at once.
      bool flag1 = false;
      smoothRide = this.application.NewSmoothRide();
      if (new Uri(filePath).IsUnc)
        smoothRide.IgnoreOwnedPopup = true;
      object propValue;
      try
      {
        smoothRide.Init();
        flag1 = true;
        dispatcherObject1 = this.application.appObject.GetProp("Documents");
        if (dispatcherObject1 == null)
          throw PDFException.Create("An unexpected error has occurred.");
        this.document = dispatcherObject1.GetObjectCall("Open", filePath, MSOfficeValues.False, obj1, MSOfficeValues.False, password ?? "", MSOfficeValues.Missing, MSOfficeValues.True, MSOfficeValues.Missing, MSOfficeValues.Missing, MSOfficeValues.Missing, MSOfficeValues.Missing, MSOfficeValues.Missing, MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.True, MSOfficeValues.Missing);
        propValue = this.document != null ? this.document.GetPropValue("Protected") : null;
        flag1 = false;
      }
      catch (Exception ex)
      {
        // A failure that follows a Document Conversion Message popup while the third argument was
        // False is rethrown with guidance for the user; any other failure propagates unchanged.
        if (smoothRide.PopupsSeen.Contains("Document Conversion Message") && obj1 == MSOfficeValues.False)
          throw new Exception("Failed to fully initiate Word before opening. Please check 'Confirm conversion at Open' checkbox and try again.", ex);
        throw;
      }
      finally
      {
        if (flag1)
          smoothRide.DisposeWithDelay();
        else
          smoothRide.Dispose();
        // The Documents collection wrapper is needed only for the Open call and is released
        // whether or not Open succeeded.
        if (dispatcherObject1 != null)
          dispatcherObject1.Dispose();
      }
      // A non-empty Protected value is taken as proof that the document opened; a null document
      // also ends in the throw below.
      if (propValue != null && !string.IsNullOrEmpty(propValue.ToString()))
        return;
      if (this.document != null)
      {
        this.document.Dispose();
        this.document = (DispatcherObject) null;
      }
      throw PDFException.Create(string.Format("Word was prevented from opening {0}.", (object) filePath));
    }

    /// <summary>
    /// Exports the open document to path with ExportAsFixedFormat inside a SmoothRide. Only for PDF
    /// does it first adjust table borders and collect annotation and command URI data into the
    /// returned PostProcessInfo; for other formats it returns null. It throws if no file exists at
    /// path afterwards.
    /// </summary>
    public PostProcessInfo? Export(string path, ExportOptions options)
    {
      PostProcessInfo postProcessInfo = (PostProcessInfo) null;
      bool flag1 = false;
      Helpers.SmoothRide smoothRide = this.application.NewSmoothRide();
      try
      {
        smoothRide.Init();
        flag1 = true;
        if (options.Format == ExportFormat.Pdf)
        {
          try
          {
            // RelyOnCSS is attempted on Word's Options object, and any error is ignored so the
            // export goes on.
            DispatcherObject prop = this.application.appObject.GetProp("Options");
            if (prop != null)
              prop.Call("RelyOnCSS");
          }
          catch
          {
          }
          postProcessInfo = new PostProcessInfo();
          DispatcherObject dispatcherObject = (DispatcherObject) null;
          object propValue = (object) null;
          try
          {
            try
            {
              // Inside table borders are switched off for the export unless they already read as
              // false. If reading them fails, the wrapper is cleared so the finally block restores
              // nothing.
              dispatcherObject = this.document.GetProp("Tables").GetProp("Borders");
              propValue = dispatcherObject.GetPropValue("Inside");
              if (!(propValue is bool flag2) || flag2)
                dispatcherObject.SetProp("Inside", false);
            }
            catch
            {
              dispatcherObject = (DispatcherObject) null;
            }
            // Whether pages were opened steers the steps below: annotations are gathered only when
            // pages were not opened, and the flag is passed on to command URI collection.
            bool flag3 = this.TryOpenDocInPages();
            try
            {
              // Failures here and in the command URI step are swallowed, leaving that
              // PostProcessInfo member unset while the export still runs.
              if (options.AddForms && !flag3)
                postProcessInfo.Annotations = this.UpdatePostExportAnnotations();
            }
            catch (Exception ex)
            {
            }
            try
            {
              if (this.application.UseCommandUris)
                postProcessInfo.CommandUris = this.UpdatePostExportCommandUris(flag3);
            }
            catch (Exception ex)
            {
            }
          }
          finally
          {
            // Restores the saved Inside value only when it was changed above, that is, when it was
            // not the boolean false.
            if (dispatcherObject != null && (!(propValue is bool flag4) || flag4))
            {
              try
              {
                dispatcherObject.SetProp("Inside", propValue);
              }
              catch
              {
              }
            }
          }
        }
        // Each export argument is fetched through the application's GetParameter with a name and a
        // default. For example, Range defaults to wdExportAllDocument, From and To default to 0,
        // and UseISO19005_1 defaults to options.MakeIso19005_1.
        this.document.Call("ExportAsFixedFormat", path, options.WordFormat, this.application.GetParameter("OpenAfterExport", false), this.application.GetParameter("OptimizeFor", options.WordOptimizeFor), this.application.GetParameter<MSOfficeValues.WdExportRange>("Range", MSOfficeValues.WdExportRange.wdExportAllDocument), this.application.GetParameter("From", 0), this.application.GetParameter("To", 0), this.application.GetParameter<MSOfficeValues.WdExportItem>("Item", options.WordItem), this.application.GetParameter("IncludeDocProps", false), this.application.GetParameter("KeepIRM", false), this.application.GetParameter<MSOfficeValues.WdExportCreateBookmarks>("CreateBookmarks", options.WordCreateBookmarks), this.application.GetParameter("DocStructureTags", true), this.application.GetParameter("BitmapMissingFonts", false), this.application.GetParameter("UseISO19005_1", options.MakeIso19005_1), MSOfficeValues.Missing);
        flag1 = false;
      }
      finally
      {
        if (flag1)
          smoothRide.DisposeWithDelay();
        else
          smoothRide.Dispose();
      }
      if (!File.Exists(path))
        throw PDFException.Create("The file to be imported was not fully exported by Word. Please try viewing this file in Word and fixing any reported problems.");
      return postProcessInfo;
    }

    /// <summary>
    /// Closes without saving (False first argument) and clears the field, so a second Dispose does
    /// nothing.
    /// </summary>
    public void Dispose()
    {
      if (this.document == null)
        return;
      this.document.Call("Close", MSOfficeValues.False, MSOfficeValues.Missing, MSOfficeValues.Missing);
      this.document.Dispose();
      this.document = (DispatcherObject) null;
    }

    internal sealed class AvoidRangesPair
    {
      public CommandUriAdder.AvoidRangesT PrimaryRanges;
      public CommandUriAdder.AvoidRangesT SecondaryRanges;
    }

    internal partial struct StoryPosition : IComparable<StoryPosition>
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public MSOfficeValues.WdStoryType StoryType;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Index;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public StoryPosition.EntryKind Kind;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      public int Position;

      /// <summary>
      /// Orders by story type, then Index, then Position. Kind is ignored, so two entries that
      /// differ only in Kind compare as equal. Example: same type and Index with positions 5 and 9
      /// gives a negative result.
      /// </summary>
      public int CompareTo(StoryPosition other)
      {
        if (this.StoryType < other.StoryType)
          return -1;
        if (this.StoryType > other.StoryType)
          return 1;
        int result = this.Index.CompareTo(other.Index);
        if (result != 0)
          return result;
        return this.Position.CompareTo(other.Position);
      }
    }
  }
}
