/*
 * Wraps one Python object and exposes three of its attributes through GetAttr, read again on every
 * property access. Dispose releases the AnyUrl child before the base releases the object itself.
 */
using System.Diagnostics;
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class DocumentOrigin: CachingDependentRef {
    /// <summary>
    /// The NewReference overload hands the base a reference this wrapper now owns, while the
    /// BorrowedReference overload passes one owned elsewhere.
    /// </summary>
    public DocumentOrigin(DocumentCache cache, in NewReference reference): base(cache, reference) {
    }
    public DocumentOrigin(DocumentCache cache, BorrowedReference reference): base(cache, reference) {
    }

    public string MimeType { get => GetAttr<string>(am.bkj(1512865848) /* "mimetype" */); }

    public ulong BinaryHash { get => GetAttr<ulong>(am.bkj(1512865803) /* "binary_hash" */); }

    public string FileName { get => GetAttr<string>(am.bkj(1512865817) /* "filename" */); }


    [DebuggerBrowsable(DebuggerBrowsableState.Never)] CachingDependentRef.RefAccessor _r;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] BaseUrl AnyUrl;
    /// <summary>
    /// AnyUrl is released only when _r reports flags, and base.Dispose runs last so the child goes
    /// before its parent reference.
    /// </summary>
    public override void Dispose() {
      if (_r.HasRefFlags != 0) {
        AnyUrl?.Dispose();
      }
      base.Dispose();
    }
  }
}
