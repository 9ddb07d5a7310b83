/*
 * Exposes four boolean attributes of one Python object, each read through GetAttr<bool> on every
 * access. Nothing is cached here and there are no child wrappers, so the base Dispose is the only
 * release.
 */
using WebAlvetor.PythonNet.Runtime;

namespace WebAlvetor.ABCpdf14.Internal.Docling {
  internal sealed class Formatting : CachingDependentRef {
    public Formatting(DocumentCache cache, in NewReference reference) : base(cache, reference) {
    }
    public Formatting(DocumentCache cache, BorrowedReference reference) : base(cache, reference) {
    }

    public bool Bold { get => GetAttr<bool>(am.bkj(1512866238) /* "bold" */); }

    public bool Italic { get => GetAttr<bool>(am.bkj(1512866229) /* "italic" */); }

    public bool Underline { get => GetAttr<bool>(am.bkj(1512866182) /* "underline" */); }

    public bool Strikethrough { get => GetAttr<bool>(am.bkj(1512866198) /* "strikethrough" */); }
  }
}
