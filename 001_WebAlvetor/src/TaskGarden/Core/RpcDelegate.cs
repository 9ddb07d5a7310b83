/*
 * Serializable callback description, rebuilt into a delegate after the call returns.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core {
  [Serializable]
  internal sealed class RpcDelegate {
    public Type Type;
    public object Target;
    public MethodInfo Method;
  }
}
