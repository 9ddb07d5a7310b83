/*
 * Runs method calls in a separate worker process, exchanging serialized messages over the worker's
 * read and write streams. Start sends the handshake and reads one ready response, moving _started
 * from 0 to 1 to 2, and calls are refused until it reaches 2. Before a call, ValidateMethod checks
 * the method's shape and ValidateCall builds the request, swapping instance references, bound
 * callbacks and the progress stream for placeholders. Call then sends a BeginCall request to get a
 * ticket and polls with EndCall requests on that ticket until the call finishes, fails or times
 * out, passing any streamed progress bytes to the local progress stream.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.CodeDom;
using System.Reflection.Emit;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Threading;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14;

namespace WebAlvetor.TaskGarden.Core {
  internal sealed class RpcCaller : ICaller, IDisposable {

    private readonly BasicFormatterCache _cache;
    private readonly Func<object> _factory;
    private readonly RpcWorker _worker;
    /// <summary>
    /// Milliseconds a call may run, measured from the start of EndCall's polling; -1 means no limit
    /// and reads back as null from Timeout.
    /// </summary>
    private int _timeout;
    /// <summary>
    /// 0 before Start, 1 while Start runs or after it failed, 2 once the worker reported ready;
    /// BeginCall requires 2.
    /// </summary>
    private int _started;
    /// <summary>
    /// Shared by every request and response; SendRequest's lock keeps one exchange on it at a time.
    /// </summary>
    private BasicFormatter _formatter;

    public RpcCaller(InstanceDef def) {
      _cache = def.Cache;
      _factory = def.Factory;
      // Nothing is sent to the worker here; Start begins it with the formatter and then performs
      // the handshake.
      _worker = new RpcWorker(RpcServer.ServerMain, def.StartInfo, def.Template);
      _timeout = -1;
    }

    /// <summary>
    /// The lock object is the instance itself, so any outside lock on this object also blocks
    /// SendRequest.
    /// </summary>
    private object SyncRoot {
      get { return this; }
    }

    /// <summary>
    /// Assigning null throws, because the setter accepts only an int value; a negative int is
    /// stored and then reads back as null.
    /// </summary>
    public int? Timeout {
      get {
        if (_timeout < 0) return null;
        return _timeout;
      }
      set {
        if (value is not int t) {
          throw new ArgumentException(SR.TG_CallTimeoutIsAlwaysInt);
        }
        _timeout = t;
      }
    }

    public void Start() {
      // The atomic 0-to-1 exchange makes a second Start throw, even when it races on another
      // thread; a failed Start leaves the value at 1, so Start cannot be tried again.
      if (Interlocked.CompareExchange(ref _started, 1, 0) > 0) {
        throw new InvalidOperationException(SR.TG_StartAlreadyCalled);
      }

      // The formatter is created first because _worker.Start needs it.
      _formatter = RpcWorker.NewFormatter(_cache);

      RpcResponse resp;

      try {
        var info = _worker.Start(_formatter);
        var stream = _worker.WriteStream;

        var w = _formatter.SetSerializationStream(stream);
        // The handshake is written in a fixed order: loading strategy as an int, then the assembly
        // code base, then the factory and the start info.
        w.Write((int)_worker.LoadingStrategy);

        // Falls back to the executing assembly when there is no entry assembly, and an empty
        // string is written if neither is available.
        var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        w.Write(assembly == null ? "" : assembly.EscapedCodeBase);

        _formatter.Serialize(stream, _factory);
        _formatter.Serialize(stream, info);
        // Closes the outgoing handshake message before the ready response is read from the other
        // stream.
        _formatter.EndSerializedMessage();

        // Read the server Ready message. Call EndDeserializedMessage as we actually
        // check the status.
        resp = (RpcResponse)_formatter.Deserialize(_worker.ReadStream);
      } catch (EndOfStreamException exc) {
        // An end of stream during the handshake is reported as worker termination, using the
        // worker's error output as the message when there is any.
        var errmsg = _worker.GetErrorSafe();
        throw string.IsNullOrEmpty(errmsg)
          ? new RemoteProcessTerminatedException(exc)
          : new RemoteProcessTerminatedException(errmsg, exc);
      } catch (SerializationException exc) {
        var errmsg = _worker.GetErrorSafe();
        throw string.IsNullOrEmpty(errmsg)
          ? new RemoteProcessTerminatedException(exc)
          : new RemoteProcessTerminatedException(errmsg, exc);
      } catch (IOException exc) {
        // An IOException counts as termination only if the worker has already exited; otherwise it
        // is rethrown unchanged.
        if (_worker.HasExited) {
          var errmsg = _worker.GetErrorSafe();
          throw string.IsNullOrEmpty(errmsg)
            ? new RemoteProcessTerminatedException(exc)
            : new RemoteProcessTerminatedException(errmsg, exc);
        }

        throw;
      }

      // Reached only after the ready response was read, so the formatter is told that
      // deserialization succeeded before the message is closed.
      _formatter.DeserializationHasSucceeded();
      _formatter.EndDeserializedMessage();

      // The error stream is closed once the handshake is done, so failures in later requests carry
      // no worker error text.
      _worker.CloseErrorStream();

      // A failed ready status throws here and leaves _started at 1, so every later call is
      // refused.
      if (HasReturnException(resp)) {
        throw ReturnException(resp);
      }

      Interlocked.Exchange(ref _started, 2);
    }

    private static bool HasReturnException(RpcResponse resp) {
      return resp.Status == RpcStatus.Failed;
    }

    /// <summary>
    /// A TargetInvocationException from the remote side is rethrown as it is; any other exception,
    /// or none, is wrapped in a CoreException.
    /// </summary>
    private static Exception ReturnException(RpcResponse resp) {
      return resp.Exception is TargetInvocationException
        ? resp.Exception
        : new CoreException(SR.TG_CallFailed, resp.Exception);
    }

    /// <summary>
    /// Writes one request and reads its response under the lock, so concurrent calls cannot
    /// interleave messages on the shared streams. Every exception sets error, including the
    /// catch-all, so the finally reports a failed read instead of ending the message.
    /// </summary>
    private void SendRequest(RpcRequest req, out RpcResponse outResp) {
      bool error = false;

      try {
        lock (SyncRoot) {
          _formatter.Serialize(_worker.WriteStream, req);
          _formatter.EndSerializedMessage();
          outResp = (RpcResponse)_formatter.Deserialize(_worker.ReadStream);
        }
      } catch (EndOfStreamException exc) {
        error = true;
        throw new RemoteProcessTerminatedException(exc);
      } catch (SerializationException exc) {
        error = true;
        throw new RemoteProcessTerminatedException(exc);
      } catch (IOException exc) {
        error = true;
        if (_worker.HasExited) {
          throw new RemoteProcessTerminatedException(exc);
        }

        throw;
      } catch {
        error = true;
        throw;
      } finally {
        if (error) {
          _formatter.DeserializationHasFailed();
        }
        else {
          _formatter.DeserializationHasSucceeded();
          _formatter.EndDeserializedMessage();
        }
      }
    }

    /// <summary>
    /// Result of checking one method: its parameters, the target to send in requests, and the index
    /// of its single progress-stream parameter, or -1 if it has none.
    /// </summary>
    private sealed class MethodValidity : IMethodValidity {
      public readonly ParameterInfo[] Parameters;
      public readonly object RequestTarget;
      public readonly int StreamIndex;
      public MethodValidity(ParameterInfo[] parameters, object requestTarget, int iStream) {
        Parameters = parameters;
        RequestTarget = requestTarget;
        StreamIndex = iStream;
      }
    }

    /// <summary>
    /// A MethodValidity that already exists is reused. With doParameters false, only the target is
    /// checked and the result is null. Methods that return a progress stream, take one by out or
    /// ref, or take more than one are rejected. The instance itself is replaced by a ParamInstance
    /// placeholder, and any other target must be serializable.
    /// </summary>
    public static IMethodValidity ValidateMethod(IMethodValidity oldValidity, object instTarget, object target, MethodBase method, bool doParameters) {
      if (oldValidity is MethodValidity) {
        return doParameters ? oldValidity : null;
      }

      var parameters = method.GetParameters();
      var iStream = -1;

      if (doParameters) {
        var mi = method as MethodInfo;
        if (mi != null
          && (mi.ReturnType == typeof(IProgressStream) || mi.ReturnType == typeof(IProgressStreamEx))
        ) {
          throw new NotSupportedException(SR.TG_ReturningProgressStreamNotSupported);
        }

        // For example, M(string a, IProgressStream s) gives iStream 1, and adding a second
        // IProgressStream parameter throws.
        for (var i = 0; i < parameters.Length; i++) {
          var paramType = parameters[i].ParameterType;
          if (paramType == typeof(IProgressStream) || paramType == typeof(IProgressStreamEx)) {
            if (parameters[i].IsOut || paramType.IsByRef) {
              throw new NotSupportedException(SR.TG_OutOrRefProgressStreamNotSupported);
            }
            if (iStream >= 0) {
              throw new NotSupportedException(SR.TG_OnlyOneProgressStreamSupported);
            }
            iStream = i;
          }
        }
      }

      if (target != null) {
        if (target == instTarget) {
          if (doParameters) {
            target = new ParamInstance();
          }
        }
        else {
          if (!target.GetType().IsSerializable) {
            throw new ArgumentException(SR.TG_InstanceMustBeMarkedAsSerializable);
          }
        }
      }

      if (!doParameters) {
        return null;
      }

      return new MethodValidity(parameters, target, iStream);
    }

    /// <summary>
    /// Per-call state: the prepared request, the progress stream passed in, and its
    /// IProgressStreamEx form when the parameter was declared with that type.
    /// </summary>
    private sealed class CallValidity : ICallValidity {
      public readonly ParameterInfo[] Parameters;
      public readonly RpcRequest Request;
      public readonly IProgressStream Stream;
      public readonly IProgressStreamEx StreamEx;

      public CallValidity(MethodValidity validity, RpcRequest request, IProgressStream stream, IProgressStreamEx streamEx) {
        Parameters = validity.Parameters;
        Request = request;
        Stream = stream;
        StreamEx = streamEx;
      }

      /// <summary>
      /// The extended stream's flag takes precedence; a plain stream reports cancellation only
      /// through IProgressCancel, and with no stream the result is false.
      /// </summary>
      public bool Cancelled {
        get {
          if (StreamEx != null) {
            return StreamEx.CancellationIsRequested;
          }

          var cancel = Stream as IProgressCancel;
          return cancel != null && cancel.CancellationIsRequested;
        }
      }

      /// <summary>
      /// Before a retry, the progress stream is reset if it implements IProgressReset; other
      /// streams are left as they are.
      /// </summary>
      public void OnRetry(MethodBase method, object[] args) {
        var reset = Stream as IProgressReset;
        if (reset != null) {
          reset.Reset();
        }
      }
    }

    /// <summary>
    /// Builds the BeginCall request. Arguments are copied only when one must be replaced: the
    /// instance becomes the shared ParamInstance, a delegate bound to the instance becomes an
    /// RpcDelegate, and the progress stream becomes a ParamProgressStream. All other arguments are
    /// sent as they are.
    /// </summary>
    public static ICallValidity ValidateCall(IMethodValidity validity, object instTarget, MethodBase method, object[] args) {
      var methodValidity = (MethodValidity)validity;

      IProgressStream progressStream = null;
      IProgressStreamEx progressStreamEx = null;
      var outArgs = args;
      if (args != null) {
        // Passing the instance itself in the stream slot does not count as a progress stream.
        if (methodValidity.StreamIndex >= 0 && methodValidity.StreamIndex < args.Length && args[methodValidity.StreamIndex] != instTarget) {
          progressStream = args[methodValidity.StreamIndex] as IProgressStream;
          if (progressStream != null) {
            // The extended interface is used only when the parameter is declared as
            // IProgressStreamEx, even if the passed object implements it.
            if (methodValidity.Parameters[methodValidity.StreamIndex].ParameterType == typeof(IProgressStreamEx)) {
              progressStreamEx = progressStream as IProgressStreamEx;
            }
          }
        }

        ParameterInfo[] parameters = null;
        ParamInstance paramTarget = methodValidity.RequestTarget as ParamInstance;
        for (int i = 0; i < args.Length; i++) {
          Delegate callback = null;
          // Arguments that are neither the instance nor the detected stream are skipped unless
          // they are delegates bound to the instance; a delegate bound to the progress stream
          // throws.
          if (args[i] != instTarget && (i != methodValidity.StreamIndex || progressStream == null)) {
            callback = args[i] as Delegate;
            if (callback == null || callback.Target != instTarget) {
              if (progressStream != null && callback != null && callback.Target == progressStream) {
                throw new NotSupportedException(SR.TG_MethodCannotBeCalledOnProgress);
              }
              continue;
            }
          }

          if (callback != null) {
            ValidateMethod(null, instTarget, callback.Target, callback.Method, false);
          }

          // The first replacement copies args, so the array passed in is never modified.
          if (outArgs == args) {
            outArgs = new object[args.Length];
            Array.Copy(args, outArgs, args.Length);
          }

          if (callback != null) {
            if (paramTarget == null) {
              paramTarget = new ParamInstance();
            }
            var d = new RpcDelegate();

            if (parameters == null) {
              parameters = method.GetParameters();
            }
            // Type is left null when the delegate's type equals the declared parameter type;
            // otherwise it is recorded, including for arguments beyond the parameter list.
            if (i >= parameters.Length || callback.GetType() != parameters[i].ParameterType) {
              d.Type = callback.GetType();
            }
            // All callbacks and instance references share one ParamInstance, reusing the method's
            // RequestTarget when that already is one.
            d.Target = paramTarget;
            d.Method = callback.Method;

            outArgs[i] = d;
          }
          else if (args[i] == instTarget) {
            if (paramTarget == null) {
              paramTarget = new ParamInstance();
            }
            outArgs[i] = paramTarget;
          }
          else {
            outArgs[i] = new ParamProgressStream();
          }
        }
      }

      var req = new RpcRequest();
      req.Protocol = RequestProtocol.BeginCall;
      req.Target = methodValidity.RequestTarget;
      req.Args = outArgs;
      req.Method = method;

      return new CallValidity(methodValidity, req, progressStream, progressStreamEx);
    }

    /// <summary>
    /// Sends the prepared request with the current cancellation flag and returns the ticket data
    /// from the response. Win32 and argument errors count as termination only when the worker has
    /// exited.
    /// </summary>
    private RpcServer.TicketData BeginCall(CallValidity validity, MethodBase method, object[] args) {
      if (_started < 2) {
        throw new InvalidOperationException(SR.TG_MethodCalledWithoutStarting);
      }

      validity.Request.Cancelled = validity.Cancelled;

      RpcResponse resp;
      try {
        SendRequest(validity.Request, out resp);
      } catch (Win32Exception exc) {
        if (_worker.HasExited) {
          throw new RemoteProcessTerminatedException(exc);
        }
        else {
          throw;
        }
      } catch (ArgumentException exc) {
        if (_worker.HasExited) {
          throw new RemoteProcessTerminatedException(exc);
        }
        else {
          throw;
        }
      }

      if (HasReturnException(resp)) {
        throw ReturnException(resp);
      }

      var data = (RpcServer.TicketData)resp.ReturnValue;
      return data;
    }

    /// <summary>
    /// With no validity this sends FinalEndCall, which EndCall's cleanup uses to end an aborted
    /// call; otherwise it sends an EndCall poll that carries the current cancellation flag.
    /// </summary>
    private void MakeEndCallRequest(int ticket, CallValidity validity, out RpcResponse outResp) {
      var req = new RpcRequest();
      if (validity == null) {
        req.Protocol = RequestProtocol.FinalEndCall;
      }
      else {
        req.Protocol = RequestProtocol.EndCall;
        req.Cancelled = validity.Cancelled;
      }
      req.TicketNumber = ticket;
      SendRequest(req, out outResp);
    }

    /// <summary>
    /// Polls the ticket every 300 ms and checks whether the worker has exited every 6000 ms. For
    /// example, with a timeout of 1000 the wait ends with OperationTimedOutException after about
    /// four polls.
    /// </summary>
    private object EndCall(RpcServer.TicketData result, CallValidity validity,
      object instTarget, MethodBase method, object[] outArgs, out int outArgCount
    ) {
      RpcResponse resp = null;
      bool aborted = false;
      bool progressFlushed = false;
      try {
        var sw = Stopwatch.StartNew();
        var lastLookupClock = sw.ElapsedMilliseconds;
        while (true) {
          MakeEndCallRequest(result.Ticket, validity, out resp);

          if (HasReturnException(resp)) {
            aborted = true;
            break;
          }

          // Progress is handled only when a local progress stream was passed in.
          var progressResp = validity.Stream == null ? null : resp as RpcProgressResponse;
          if (progressResp != null && progressResp.ProgressLen > 0) {
            var totalLen = progressResp.ProgressLen;
            var iArr = 0;

            // Writes ProgressLen bytes across the chunks: 10000 bytes in 8160-byte chunks writes
            // 8160 from the first chunk and 1840 from the second.
            while (true) {
              var eos = false;
              var arr = progressResp.ProgressData[iArr];
              if (arr.Length >= totalLen) {
                if (validity.StreamEx == null) {
                  validity.Stream.Write(arr, 0, totalLen);
                }
                else {
                  validity.StreamEx.Write(arr, 0, totalLen, ref eos);
                }
                break;
              }
              else {
                if (validity.StreamEx == null) {
                  validity.Stream.Write(arr, 0, arr.Length);
                }
                else {
                  validity.StreamEx.Write(arr, 0, arr.Length, ref eos);
                }
                totalLen -= arr.Length;
                iArr++;
              }
            }

            // A flush mark of -1 means none; any other value asks for a flush of the local stream.
            if (progressResp.ProgressFlushLen >= 0) {
              progressFlushed = true;
            }

            // A response still in progress whose chunk table has at least 1020 slots is polled
            // again immediately without sleeping. The continue skips the flush below, so a pending
            // flush carries over to a later pass or to the end.
            if (progressResp.Status == RpcStatus.InProgress && progressResp.ProgressData.Length >= 1020) {
              if (_timeout < 0) continue;
              if (sw.ElapsedMilliseconds <= _timeout) continue;
              throw new OperationTimedOutException();
            }
          }

          if (progressFlushed) {
            progressFlushed = false;
            validity.Stream.Flush();
          }

          if (resp.Status != RpcStatus.InProgress) {
            break;
          }

          var clock = sw.ElapsedMilliseconds;
          if (_timeout >= 0 && clock > _timeout) {
            throw new OperationTimedOutException();
          }

          // Checking for worker exit only every 6 seconds keeps the frequent polls cheap.
          if (clock >= lastLookupClock + 6000) {
            if (_worker.HasExited) {
              throw new RemoteProcessTerminatedException();
            }
            lastLookupClock = sw.ElapsedMilliseconds;
          }
          Thread.Sleep(300);
        }
      }
      catch (RemoteProcessTerminatedException) {
        throw;
      }
      catch (OperationTimedOutException) {
        aborted = true;
        throw;
      }
      catch (Exception) {
        aborted = true;
        throw;
      }
      finally {
        // FinalEndCall is sent only when the call was abandoned while the server may still be
        // running it; a failed status response sets aborted but is not InProgress, so nothing is
        // sent then. Errors here are ignored so the original exception propagates.
        if (aborted && (resp == null || resp.Status == RpcStatus.InProgress)) {
          try {
            RpcResponse _;
            MakeEndCallRequest(result.Ticket, null, out _);
          } catch (Exception) {
          }
        }
      }

      // Applies a flush still pending from the last pass.
      if (progressFlushed) {
        validity.Stream.Flush();
      }

      if (HasReturnException(resp)) {
        throw ReturnException(resp);
      }

      outArgCount = 0;
      // Walks the parameters and counts out and ref ones, copying back server values for those not
      // marked [In]. A ParamInstance maps back to the instance, and an RpcDelegate becomes a
      // delegate bound to the instance. For (int a, out int b, ref string c), b takes OutArgs[0],
      // c takes OutArgs[1], and outArgCount is 2.
      if (resp.OutArgs != null && resp.OutArgs.Length != 0) {
        int o = 0;
        for (int i = 0; i < validity.Parameters.Length; i++) {
          var arg = validity.Parameters[i];
          if (arg.IsOut || arg.ParameterType.IsByRef) {
            outArgCount++;
            if (arg.IsOut || !arg.IsIn) {
              if (resp.OutArgs[o] is ParamInstance) {
                outArgs[i] = instTarget;
              }
              else {
                var progDelegate = resp.OutArgs[o] as RpcDelegate;
                outArgs[i] = progDelegate != null
                  ? Delegate.CreateDelegate(progDelegate.Type, progDelegate.Target is ParamInstance ? instTarget : progDelegate.Target, progDelegate.Method)
                  : resp.OutArgs[o];
              }
              o++;
              if (o >= resp.OutArgs.Length) {
                break;
              }
            }
          }
        }
      }

      return resp.ReturnValue;
    }

    /// <summary>
    /// What is sent is the request ValidateCall already built; args and target are not read again
    /// here.
    /// </summary>
    public object Call(ICallValidity validity, object instTarget,
      object target, MethodBase method, object[] args, object[] outArgs, out int outArgCount
    ) {
      var vld = (CallValidity)validity;

      var result = BeginCall(vld, method, args);
      return EndCall(result, vld, instTarget, method, outArgs, out outArgCount);
    }

    /// <summary>
    /// Only the worker is disposed; no request is sent to it.
    /// </summary>
    public void Dispose() {
      if (_worker != null) {
        _worker.Dispose();
      }
    }
  }
}
