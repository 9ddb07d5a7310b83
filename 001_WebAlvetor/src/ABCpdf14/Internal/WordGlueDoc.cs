/*
 * Wraps a WordGlue document object reached by reflection. The constructor creates the WordGlueDoc
 * type from the located WordGlue assembly for a file path, Render invokes that type's
 * Render(object) on a target document, and Dispose releases the glue object.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Text;
namespace WebAlvetor.ABCpdf14.Internal;

internal sealed class WordGlueDoc : IDisposable
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly IDisposable glueDoc;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private readonly MethodInfo renderMethod;

  public WordGlueDoc(string path)
  {
    Type wordGlueType = WordGlueUtils.GetWordGlueType("WordGlueDoc");
    // Registers code page encodings before the glue object is created.
    Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
    this.glueDoc = (IDisposable) Activator.CreateInstance(wordGlueType, (object) path);
    this.renderMethod = wordGlueType.GetMethod("Render", new Type[1]
    {
      typeof (object)
    });
  }

  public IDisposable Render(object doc) => (IDisposable) this.renderMethod.Invoke((object) this.glueDoc, new object[1]
  {
    doc
  });

  public void Dispose()
  {
    if (this.glueDoc == null)
      return;
    this.glueDoc.Dispose();
  }
}
