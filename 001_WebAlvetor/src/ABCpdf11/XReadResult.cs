/*
 * Carries an image together with the read module and file extension recorded alongside it, and
 * owns that image: Dispose releases it and clears the reference, while DisposeImage does the same
 * only when delayed loading is off.
 */
namespace WebAlvetor.ABCpdf11
{
  using System;

  internal sealed class XReadResult : IDisposable
  {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private XImage mImage;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ReadModuleType mActualReadModule;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string mActualFileExtension;

    public XReadResult()
    {
    }

    public XImage Image
    {
      get
      {
        return mImage;
      }
      set
      {
        mImage = value;
      }
    }

    public ReadModuleType ActualReadModule
    {
      get
      {
        return mActualReadModule;
      }
      set
      {
        mActualReadModule = value;
      }
    }

    public string ActualFileExtension
    {
      get
      {
        return mActualFileExtension;
      }
      set
      {
        mActualFileExtension = value;
      }
    }

    public void Dispose()
    {
      if (Image != null)
      {
        Image.Dispose();
        // Clearing the reference makes a repeated Dispose or DisposeImage call a no-op.
        Image = null;
      }
    }

    /// <summary>
    /// When delayLoad is true the image is left undisposed and still reachable through Image.
    /// </summary>
    internal void DisposeImage(bool delayLoad)
    {
      if (Image != null && !delayLoad)
      {
        Image.Dispose();
        Image = null;
      }
    }
  }
}
