/*
 * Base for all SWF tags; each one reports its own tag type.
 */
using WebAlvetor.FlashEngine;

#pragma warning disable 0659
namespace WebAlvetor.FlashEngine{
  #region SwfTag
  internal abstract class SwfTag{
    public abstract SwfTagType TagType{get;}
  }
  #endregion
}
