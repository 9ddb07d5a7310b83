/*
 * Base for actions that name their type and run against a context, yielding data.
 */
using WebAlvetor.FlashEngine.Execution;

namespace WebAlvetor.FlashEngine;

internal abstract class SwfAction
{
  public abstract SwfActionType ActionType { get; }

  public abstract SwfData Execute(SwfContext context);
}
