namespace WebAlvetor.FlashEngine;
internal abstract partial class SwfData : SwfFreeData {
}
