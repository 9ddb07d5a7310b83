using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;
namespace WebAlvetor.ABCpdf14.Internal;

internal sealed partial class WordApplication
{
  /// <summary>
  /// Whether links are carried over through command URIs (Settings.UseCommandUris).
  /// </summary>
  public bool UseCommandUris => MSOfficeDetails.Settings.UseCommandUris;

  private sealed partial class WordDocument
  {
    public static WordDocument Open(WordApplication word, string filePath, string? password, int timeout)
    {
      return new WordDocument(word, filePath, password, timeout, false);
    }

    /// <summary>
    /// Shows the document in print layout (its pages); true when that was done.
    /// </summary>
    private bool TryOpenDocInPages()
    {
      try
      {
        using (DispatcherObject window = this.document.GetProp("ActiveWindow"))
        using (DispatcherObject view = window.GetProp("View"))
          view.SetProp("Type", MSOfficeValues.WdViewType.wdPrintView);
        this.pagesOpened = true;
      }
      catch
      {
        this.pagesOpened = false;
      }
      return this.pagesOpened;
    }

    /// <summary>
    /// The check box, drop-down and text form fields of the document with their page positions.
    /// </summary>
    private List<AnnotationsWithPosition> UpdatePostExportAnnotations()
    {
      List<AnnotationsWithPosition> annotations = new List<AnnotationsWithPosition>();
      using (DispatcherObject fields = this.document.GetProp("FormFields"))
      {
        foreach (DispatcherObject field in fields.GetEnumerableCall())
        {
          AnnotationsWithPosition annotation = WordHelper.AnnotationFromFormField((MSOfficeValues.WdFieldType)Convert.ToInt32(field.GetPropValue("Type")), field);
          if (annotation != null)
            annotations.Add(annotation);
        }
      }
      return annotations;
    }

    private CommandUriCollection UpdatePostExportCommandUris(bool pagesOpened)
    {
      return CommandUriAdder.AddToHyperlinks(this.document);
    }

    internal partial struct StoryPosition
    {
      /// <summary>
      /// Whether a position starts or ends a range.
      /// </summary>
      public enum EntryKind { Start, End }
    }
  }
}
