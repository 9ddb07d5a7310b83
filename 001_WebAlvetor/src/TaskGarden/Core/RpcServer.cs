/*
 * Runs a request loop that reads RpcRequest messages from an input stream, runs the requested
 * methods on a lazily created object on background tasks, and writes responses to an output
 * stream. A BeginCall starts the method through InvokeStart on a task and replies at once with a
 * ticket number kept in a TicketMachine. Later EndCall or FinalEndCall requests use that ticket to
 * poll the shared TicketResponse, which the task fills in. Calls that take a progress stream also
 * get an RpcProgressResponse and a cancellation source, so status can be read while they run and
 * they can be cancelled. When serving ends, outstanding progress calls are marked failed and
 * cancelled, the instance is disposed, and any configured file or folder is scheduled for
 * deletion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Reflection;
using System.Runtime.Serialization;
using WebAlvetor.TaskGarden.Windows;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>
	/// Dispose releases only the progress sync; ticket cleanup happens in the finally block of
	/// Serve.
	/// </summary>
	internal sealed class RpcServer: RpcServerBase, IDisposable
	{
		/// <summary>
		/// Reply payload for BeginCall; the client sends this ticket number back in its EndCall
		/// requests.
		/// </summary>
		[Serializable]
		public sealed class TicketData
		{
			public readonly int Ticket;

			public TicketData(int ticket)
			{
				this.Ticket = ticket;
			}
		}

		/// <summary>
		/// Shared between the request loop and the worker task. Response is set up front only for
		/// progress calls; for other calls InvokeStart assigns it when the work finishes.
		/// </summary>
		private sealed class TicketResponse: IDisposable
		{
			public Task Task;
			public RpcResponse Response;
			public CancellationTokenSource CancelSource;

			public TicketResponse(RpcResponse resp)
			{
				this.Response = resp;
			}

			/// <summary>
			/// Cancels before disposing so a method watching the token sees the cancellation.
			/// Exceptions from Cancel, such as those thrown by registered callbacks, are swallowed
			/// so the source is still disposed.
			/// </summary>
			public void Dispose()
			{
				if (this.CancelSource != null)
				{
					if (!this.CancelSource.IsCancellationRequested)
					{
						try
						{
							this.CancelSource.Cancel();
						}
						catch
						{
						}
					}

					this.CancelSource.Dispose();
				}
			}
		}

		private RpcProgressResponseSync _progressSync;
		/// <summary>
		/// Maps ticket numbers to in-flight calls; ServeEndCall removes an entry once a final
		/// status is sent or a FinalEndCall arrives.
		/// </summary>
		private TicketMachine<TicketResponse> _responseStore;
		/// <summary>
		/// Delay passed to FileDeleter.DeleteWithDelay when deletion is not tied to process exit.
		/// </summary>
		private const int kSelfDestructDelay = 5;

		public RpcServer(AssemblyLoader asmLoader, BasicFormatter formatter)
			: base(asmLoader, formatter)
		{
			this._progressSync = new RpcProgressResponseSync();
			this._responseStore = new TicketMachine<TicketResponse>();
		}

		public void Dispose()
		{
			if (this._progressSync != null)
			{
				this._progressSync.Dispose();
			}
		}

		/// <summary>
		/// The using block disposes the progress sync after Serve returns, including when it
		/// throws.
		/// </summary>
		public static void ServerMain(AssemblyLoader asmLoader, BasicFormatter formatter, Stream inputStream, Stream outputStream)
		{
			using (RpcServer server = new RpcServer(asmLoader, formatter))
			{
				server.Serve(inputStream, outputStream);
			}
		}

		public void Serve(Stream inputStream, Stream outputStream)
		{
			SetUpResult res = null;
			object inst = null;
			RpcFolderGuard folderGuard = new RpcFolderGuard();

			try
			{
				// A null result returns before the loop; the finally block still runs with res
				// null, so SelfDestruct deletes nothing.
				res = this.SetUpAndCreateObjectInstance(inputStream, outputStream);
				if (res == null)
				{
					return;
				}

				if (res.ServerInfo.FolderToDelete != null)
				{
					folderGuard.Start(res.ServerInfo.FolderToDelete);
				}

				// Exceptions other than end of stream, serialization errors and one specific
				// HRESULT are sent to the client as failed responses, and reading resumes. Only
				// Quit or those cases leave the loop.
				while (true)
				{
					try
					{
						for (;;)
						{
							RpcRequest request = (RpcRequest)this._formatter.Deserialize(inputStream);
							this._formatter.DeserializationHasSucceeded();
							this._formatter.EndDeserializedMessage();

							if (request.Protocol == RequestProtocol.Quit)
							{
								return;
							}

							switch (request.Protocol)
							{
								case RequestProtocol.BeginCall:
									// The instance is created on the first BeginCall and reused
									// for later calls. A null result throws, the handler below
									// reports it, and the next BeginCall calls the factory again.
									if (inst == null)
									{
										inst = res.Factory();
										if (inst == null)
										{
											throw new CoreException(lib.GetString("ERR_CANNOT_CREATE_OBJECT_INSTANCE"));
										}
									}

									this.ServeBeginCall(inst, outputStream, request);
									break;

								// Both kinds poll the ticket; FinalEndCall also forces the ticket
								// to be released while the call is still in progress.
								case RequestProtocol.EndCall:
								case RequestProtocol.FinalEndCall:
									this.ServeEndCall(outputStream, request);
									break;

								default:
									this.SendResponse(outputStream, RpcResponse.FromException(new SerializationException(lib.GetString("ERR_UNCRECOGNISED_REQUEST"))));
									break;
							}
						}
					}
					catch (EndOfStreamException)
					{
						// Client was closed down unexpectedly but that's ok because we still want to allow garbage collection to take place inside the client.
						return;
					}
					catch (SerializationException)
					{
						// Also just ignore serialisation exceptions because it probably means that the connection has been restarted and that the data will start once again from the beginning in an unadulterated form.
						return;
					}
					catch (Exception ex)
					{
						// This HRESULT ends serving quietly instead of being reported.
						if (Utils.GetHRForException(ex) == -2147023446)
						{
							return;
						}

						this._formatter.DeserializationHasFailed();

						// If sending the error response throws as well, serving stops instead of
						// looping.
						try
						{
							this.SendResponse(outputStream, RpcResponse.FromException(Utils.SerializeException(ex)));
						}
						catch
						{
							return;
						}
					}
				}
			}
			finally
			{
				// Progress responses are set to Failed under their lock so pollers see a final
				// status, and running progress calls are cancelled. Tasks are not awaited.
				this._responseStore.ForEach(delegate(KeyValuePair<int, TicketResponse> pair)
				{
					TicketResponse ticket = pair.Value;

					RpcProgressResponse serializedResponse = ticket.Response as RpcProgressResponse;
					if (serializedResponse != null)
					{
						lock (serializedResponse)
						{
							serializedResponse.Status = RpcStatus.Failed;
						}
					}

					if ((ticket.CancelSource != null) && !ticket.CancelSource.IsCancellationRequested)
					{
						try
						{
							ticket.CancelSource.Cancel();
						}
						catch
						{
						}
					}
				});

				this._progressSync.SetSerialized();

				IDisposable idisp = inst as IDisposable;
				if (idisp != null)
				{
					idisp.Dispose();
				}

				// When End returns false the folder is dropped from the delete request, so
				// SelfDestruct may fall back to FileToDelete.
				if (!folderGuard.End() && res != null && res.ServerInfo != null)
				{
					res.ServerInfo.FolderToDelete = null;
				}

				this.SelfDestruct(res == null ? null : res.ServerInfo);
			}
		}

		/// <summary>
		/// Handles at most one target, and the folder wins over the file. ProcessExit registers a
		/// handler that deletes at process exit; any other method deletes after kSelfDestructDelay.
		/// Failures are ignored.
		/// </summary>
		private void SelfDestruct(InstanceServerInfo info)
		{
			if (info != null)
			{
				if ((info.FolderToDelete != null) || (info.FileToDelete != null))
				{
					try
					{
						if (info.DeleteMethod == TerminationDeleteMethod.ProcessExit)
						{
							if (info.FolderToDelete != null)
							{
								AppDomain.CurrentDomain.ProcessExit += new FileDeleter(info.FolderToDelete).HandleDeleteDirectory;
							}
							else if (info.FileToDelete != null)
							{
								AppDomain.CurrentDomain.ProcessExit += new FileDeleter(info.FileToDelete).HandleDeleteFile;
							}
						}
						else
						{
							if (info.FolderToDelete != null)
							{
								FileDeleter.DeleteWithDelay(info.FolderToDelete, kSelfDestructDelay);
							}
							else if (info.FileToDelete != null)
							{
								FileDeleter.DeleteWithDelay(info.FileToDelete, kSelfDestructDelay);
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
		}

		private void InvokeStart(object state)
		{
			// State layout set by ServeBeginCall: [0] ticket, [1] served instance, [2] call
			// target, [3] method, [4] arguments.
			object[] param = (object[])state;

			TicketResponse ticket = (TicketResponse)param[0];
			RpcResponse response = null;

			try
			{
				// A call without a progress response gets a local response, published only in
				// finally; progress responses are shared with the loop thread, so they are written
				// under a lock.
				response = ticket.Response ?? new RpcResponse(RpcStatus.Failed);
				param[0] = null;

				// A call cancelled before it starts, for example a BeginCall already flagged
				// Cancelled, is never invoked, and its progress response is marked Failed.
				if ((ticket.CancelSource != null) && ticket.CancelSource.Token.IsCancellationRequested)
				{
					if (ticket.Response != null)
					{
						lock (response)
						{
							response.Status = RpcStatus.Failed;
						}
					}
					
					return;
				}

				MethodBase mb = (MethodBase)param[3];

				ParameterInfo[] pis = mb.GetParameters();
				// A method with no parameters gets null arguments, and a static method ignores the
				// target.
				object[] origArgs = (pis.Length == 0) ? null : (object[])param[4];

				object ret = mb.Invoke(mb.IsStatic ? null : param[2], origArgs);

				// Counts out parameters and by-ref parameters not marked in. For M(int a, ref int
				// b, out string c) count is 2, and OutArgs then holds b and c in that order.
				int count = 0;
				for (int i = 0; i < pis.Length; i++)
				{
					if (pis[i].IsOut || (pis[i].ParameterType.IsByRef && !pis[i].IsIn))
					{
						count++;
					}
				}

				object[] retoutArgs = null;
				if (count > 0)
				{
					object objInst = param[1];
					ParamInstance paramInst = null;
					retoutArgs = new object[count];
					count = 0;
					for (int i = 0; i < pis.Length; i++)
					{
						if (pis[i].IsOut || (pis[i].ParameterType.IsByRef && !pis[i].IsIn))
						{
							// An out value that is the served instance itself is returned as one
							// shared ParamInstance marker, which the client maps back instead of
							// getting the object.
							if (origArgs[i] == objInst)
							{
								if (paramInst == null)
								{
									paramInst = new ParamInstance();
								}
								retoutArgs[count] = paramInst;
							}
							else
							{
								Delegate del = origArgs[i] as Delegate;
								// A delegate bound to the served instance is checked with
								// ValidateMethod, then sent back as an RpcDelegate whose target is
								// the same marker.
								if ((del != null) && (del.Target == objInst))
								{
									RpcCaller.ValidateMethod(null, objInst, del.Target, del.Method, false);
									if (paramInst == null)
									{
										paramInst = new ParamInstance();
									}

									RpcDelegate rpcDel = new RpcDelegate();
									rpcDel.Type = del.GetType();
									rpcDel.Target = paramInst;
									rpcDel.Method = del.Method;
									retoutArgs[count] = rpcDel;
								}
								else
								{
									retoutArgs[count] = origArgs[i];
								}
							}

							count++;
						}
					}
				}

				// The local response is seen by no other thread until it is published in finally,
				// so no lock is needed.
				if (ticket.Response == null)
				{
					response.Status = RpcStatus.Success;
					response.ReturnValue = ret;
					response.OutArgs = retoutArgs;
				}
				else
				{
					lock (response)
					{
						response.Status = RpcStatus.Success;
						response.ReturnValue = ret;
						response.OutArgs = retoutArgs;
					}
				}
			}
			catch (Exception exc)
			{
				// Covers a throw from the first line of the try, before response was assigned.
				if (response == null)
				{
					response = ticket.Response ?? new RpcResponse(RpcStatus.Failed);
				}

				if (ticket.Response == null)
				{
					response.Status = RpcStatus.Failed;
					response.Exception = exc;
				}
				else
				{
					lock (response)
					{
						response.Status = RpcStatus.Failed;
						response.Exception = exc;
					}
				}
			}
			finally
			{
				// Publishing after the barrier pairs with ServeEndCall, which reads IsCompleted,
				// then a barrier, then Response, so a completed task is seen together with its
				// fully written response.
				ticket.Dispose();
				if (ticket.Response == null)
				{
					Thread.MemoryBarrier();
					ticket.Response = response;
				}
			}
		}

		/// <summary>
		/// Swaps ParamInstance markers in the target and arguments for the real instance,
		/// ParamProgressStream for a proxy bound to a new progress response, and RpcDelegate for a
		/// real delegate. Its type comes from the descriptor or from the declared parameter type.
		/// </summary>
		private void ServeBeginCall(object inst, Stream stream, RpcRequest req)
		{
			if (req.Target is ParamInstance)
			{
				req.Target = inst;
			}

			MethodBase mb = req.Method;

			ParameterInfo[] pis = null;
			ProgressStreamProxy progStream = null;

			RpcProgressResponse progResponse = null;
			if (req.Args != null)
			{
				for (int i = 0; i < req.Args.Length; i++)
				{
					if (req.Args[i] is ParamInstance)
					{
						req.Args[i] = inst;
					}
					else if (req.Args[i] is ParamProgressStream)
					{
						progResponse = new RpcProgressResponse(RpcStatus.InProgress, this._progressSync);
						if (pis == null)
						{
							pis = mb.GetParameters();
						}
						// A parameter declared as IProgressStreamEx gets the extended proxy; any
						// other gets the plain one.
						progStream = (pis[i].ParameterType == typeof(IProgressStreamEx)) ? new ProgressStreamProxyEx(progResponse) : new ProgressStreamProxy(progResponse);
						req.Args[i] = progStream;
					}
					else if (req.Args[i] is RpcDelegate)
					{
						RpcDelegate rpcDel = (RpcDelegate)req.Args[i];
						Type type = rpcDel.Type;
						if (type == null)
						{
							if (pis == null)
							{
								pis = mb.GetParameters();
							}
							type = pis[i].ParameterType;
						}
						req.Args[i] = Delegate.CreateDelegate(type, rpcDel.Target is ParamInstance ? inst : rpcDel.Target, rpcDel.Method);
					}
				}
			}

			TicketResponse ticket = new TicketResponse(progResponse);
			if (progStream != null)
			{
				// Only progress calls can be cancelled. A request already flagged Cancelled
				// cancels here, before the task starts, so InvokeStart skips the invocation.
				ticket.CancelSource = new CancellationTokenSource();
				progStream.CancelToken = ticket.CancelSource.Token;
				if (req.Cancelled)
				{
					ticket.CancelSource.Cancel();
				}
			}

			ticket.Task = Task.Factory.StartNew(this.InvokeStart, new object[] { ticket, inst, req.Target, mb, req.Args });

			// The ticket is stored before the reply is sent, so an EndCall for this number always
			// finds it.
			int tkt = this._responseStore.NewTicket();
			this._responseStore.Set(tkt, ticket);

			this.SendResponse(stream, RpcResponse.FromObject(new TicketData(tkt)));
		}

		private void ServeEndCall(Stream stream, RpcRequest req)
		{
			if (this._responseStore.Contains(req.TicketNumber))
			{
				TicketResponse ticket = null;
				RpcResponse response = null;
				RpcStatus status = RpcStatus.Failed;

				try
				{
					ticket = this._responseStore.Get(req.TicketNumber);

					// A task still running with no response reports InProgress; a completed task
					// with a null response reports Failed.
					bool taskCompleted = ticket.Task.IsCompleted;
					Thread.MemoryBarrier();

					response = ticket.Response;
					if (response == null)
					{
						response = new RpcResponse(taskCompleted ? RpcStatus.Failed : RpcStatus.InProgress);
					}

					RpcProgressResponse progressResponse = response as RpcProgressResponse;
					if (progressResponse != null)
					{
						lock (progressResponse)
						{
							// A finished progress call whose status is still InProgress is
							// reported as Failed.
							if (taskCompleted && (progressResponse.Status == RpcStatus.InProgress))
							{
								progressResponse.Status = RpcStatus.Failed;
							}

							this.SendResponse(stream, progressResponse);
							status = progressResponse.Status;

							if (status == RpcStatus.InProgress)
							{
								progressResponse.ClearSerializedProgress();
							}

							// CancelSource is never null here, because ServeBeginCall gives every
							// progress call a cancellation source.
							if (req.Cancelled && !ticket.CancelSource.IsCancellationRequested)
							{
								try
								{
									ticket.CancelSource.Cancel();
								}
								catch
								{
								}
							}
						}
					}
					else
					{
						this.SendResponse(stream, response);
						status = response.Status;
					}
				}
				finally
				{
					// After the entry is released, the shared progress response is set to Failed.
					// A finished task has its ticket disposed and a running one is cancelled.
					// Later EndCalls for this ticket get the not-found error.
					if ((status != RpcStatus.InProgress) || (req.Protocol == RequestProtocol.FinalEndCall))
					{
						RpcProgressResponse serializedResponse = response as RpcProgressResponse;
						if (serializedResponse != null)
						{
							lock (serializedResponse)
							{
								serializedResponse.Status = RpcStatus.Failed;

								if (ticket.Task.IsCompleted)
								{
									ticket.Dispose();
								}
								else if (!ticket.CancelSource.IsCancellationRequested)
								{
									try
									{
										ticket.CancelSource.Cancel();
									}
									catch
									{
									}
								}
							}
						}

						this._responseStore.Remove(req.TicketNumber);
					}
				}
			}
			else
			{
				// An unknown ticket number is appended to the error text using the invariant
				// culture.
				this.SendResponse(stream, RpcResponse.FromException(new SerializationException(lib.GetString("ERR_TICKET_NOT_FOUND") + req.TicketNumber.ToString(CultureInfo.InvariantCulture))));
			}
		}
	}
}
