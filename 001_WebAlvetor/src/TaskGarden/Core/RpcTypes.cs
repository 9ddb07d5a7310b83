using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
	/// <summary>What a validated method keeps for its calls; each caller has its own kind.</summary>
	internal interface IMethodValidity
	{
	}

	/// <summary>What one call keeps between its attempts.</summary>
	internal interface ICallValidity
	{
		void OnRetry(MethodBase method, object[] args);
	}

	/// <summary>Runs the calls of one instance, in this process or in a helper process.</summary>
	internal interface ICaller : IDisposable
	{
		int? Timeout { get; set; }
		void Start();
		object Call(ICallValidity validity, object instTarget, object target, MethodBase method, object[] args, object[] outArgs, out int outArgCount);
	}

	internal enum RpcStatus
	{
		Success,
		Failed,
		InProgress,
		Timeout,
	}

	internal enum RequestProtocol
	{
		BeginCall,
		EndCall,
		FinalEndCall,
		Quit,
	}

	/// <summary>The answer of the helper process to one request.</summary>
	[Serializable]
	internal class RpcResponse : ISerializable
	{
		public RpcStatus Status;
		public object ReturnValue;
		public object[] OutArgs;
		public Exception Exception;

		public RpcResponse(RpcStatus status)
		{
			Status = status;
		}

		protected RpcResponse(SerializationInfo info, StreamingContext context)
		{
			Status = (RpcStatus)info.GetInt32("S");
			ReturnValue = info.GetValue("R", typeof(object));
			OutArgs = (object[])info.GetValue("O", typeof(object[]));
			Exception = (Exception)info.GetValue("E", typeof(Exception));
		}

		public static RpcResponse FromException(Exception exception)
		{
			return new RpcResponse(RpcStatus.Failed) { Exception = exception };
		}

		public static RpcResponse FromObject(object value)
		{
			return new RpcResponse(RpcStatus.Success) { ReturnValue = value };
		}

		/// <summary>Drops the progress data already sent; a plain response has none.</summary>
		public virtual void ClearSerializedProgress()
		{
		}

		[System.Security.SecurityCritical]
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("S", (int)Status);
			info.AddValue("R", ReturnValue);
			info.AddValue("O", OutArgs);
			info.AddValue("E", Exception);
		}
	}

	/// <summary>What the helper process needs to know about its own end.</summary>
	[Serializable]
	internal sealed class InstanceServerInfo
	{
		public string FileToDelete;
		public string FolderToDelete;
		public TerminationDeleteMethod DeleteMethod;
		public bool DebugMode;
	}

	internal sealed class SetUpResult
	{
		public readonly Func<object> Factory;
		public readonly InstanceServerInfo ServerInfo;

		public SetUpResult(Func<object> factory, InstanceServerInfo serverInfo)
		{
			Factory = factory;
			ServerInfo = serverInfo;
		}
	}

	/// <summary>Numbered store of the pending calls of a helper process.</summary>
	internal sealed class TicketMachine<T>
	{
		readonly Dictionary<int, T> _items = new Dictionary<int, T>();
		int _last;

		public int NewTicket()
		{
			lock (_items) {
				return ++_last;
			}
		}

		public void Set(int ticket, T value)
		{
			lock (_items) {
				_items[ticket] = value;
			}
		}

		public T Get(int ticket)
		{
			lock (_items) {
				return _items[ticket];
			}
		}

		public bool Contains(int ticket)
		{
			lock (_items) {
				return _items.ContainsKey(ticket);
			}
		}

		public void Remove(int ticket)
		{
			lock (_items) {
				_items.Remove(ticket);
			}
		}

		public void ForEach(Action<KeyValuePair<int, T>> action)
		{
			KeyValuePair<int, T>[] items;
			lock (_items) {
				items = new KeyValuePair<int, T>[_items.Count];
				((ICollection<KeyValuePair<int, T>>)_items).CopyTo(items, 0);
			}
			foreach (KeyValuePair<int, T> item in items) {
				action(item);
			}
		}
	}

	/// <summary>
	/// The helper-process side of the handshake: reads the loading strategy, the caller's code base,
	/// the factory and the server info, then answers Ready.
	/// </summary>
	internal abstract class RpcServerBase
	{
		protected readonly AssemblyLoader _asmLoader;
		protected readonly BasicFormatter _formatter;

		protected RpcServerBase(AssemblyLoader asmLoader, BasicFormatter formatter)
		{
			_asmLoader = asmLoader;
			_formatter = formatter;
		}

		protected SetUpResult SetUpAndCreateObjectInstance(Stream inputStream, Stream outputStream)
		{
			SetUpResult result;
			try {
				BinaryReader reader = _formatter.SetDeserializationStream(inputStream);
				_asmLoader.LoadingStrategy = (LoadingStrategy)reader.ReadInt32();
				string codeBase = reader.ReadString();
				if (codeBase.Length > 0) {
					_asmLoader.Folders.Add(Path.GetDirectoryName(new Uri(codeBase).LocalPath));
				}
				Func<object> factory = (Func<object>)_formatter.Deserialize(inputStream);
				InstanceServerInfo info = (InstanceServerInfo)_formatter.Deserialize(inputStream);
				_formatter.EndDeserializedMessage();
				result = new SetUpResult(factory, info);
			}
			catch (EndOfStreamException) {
				return null;
			}
			catch (Exception ex) {
				SendResponse(outputStream, RpcResponse.FromException(Utils.SerializeException(ex)));
				return null;
			}
			SendResponse(outputStream, new RpcResponse(RpcStatus.Success));
			return result;
		}

		protected void SendResponse(Stream stream, RpcResponse response)
		{
			_formatter.Serialize(stream, response);
			_formatter.EndSerializedMessage();
		}
	}

	/// <summary>Message texts of the helper process; the texts are not part of this code base, so each key stands for itself.</summary>
	internal static class lib
	{
		public static string GetString(string key)
		{
			return key;
		}
	}
}
