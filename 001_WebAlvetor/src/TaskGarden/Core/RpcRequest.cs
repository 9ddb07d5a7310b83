/*
 * Serializable request to the worker: begins a call with target and arguments, or polls or ends
 * one by ticket.
 */
using System;
using System.Reflection;

namespace WebAlvetor.TaskGarden.Core {
  [Serializable]
  internal sealed class RpcRequest {
    public object Target;
    public MethodBase Method;
    public object[] Args;
    public RequestProtocol Protocol;
    public bool Cancelled;
    public int TicketNumber;
  }
}
