using System;
using System.Collections.Generic;

namespace WebAlvetor.TaskGarden
{
	/// <summary>Raised when a licence string does not parse, verify or validate.</summary>
	[Serializable]
	public sealed class InvalidLicenseException : Exception
	{
		public InvalidLicenseException()
			: base("The license is invalid.")
		{
		}
	}

	/// <summary>Raised when a call does not finish within the timeout.</summary>
	[Serializable]
	public sealed class OperationTimedOutException : Exception
	{
		public OperationTimedOutException()
			: base("The operation timed out.")
		{
		}
	}

	/// <summary>Raised by a retry handler to stop further attempts.</summary>
	[Serializable]
	public sealed class OperationAbortException : Exception
	{
		public OperationAbortException()
			: base("The operation was aborted.")
		{
		}
	}

	/// <summary>Collects the failures of the attempts of one pool call.</summary>
	[Serializable]
	public sealed class CollectiveException : Exception
	{
		readonly List<Exception> _exceptions = new List<Exception>();

		public CollectiveException()
			: base("Every attempt of the call failed.")
		{
		}

		public IList<Exception> Exceptions {
			get { return _exceptions; }
		}

		internal void Add(Exception e)
		{
			_exceptions.Add(e);
		}
	}

	/// <summary>
	/// Passed to CallRetry after a failed attempt. Cancel set stops the retries; Recycle 1 recycles
	/// the instance when idle, 2 at once.
	/// </summary>
	public sealed class CallRetryEventArgs : EventArgs
	{
		public bool Cancel;
		public int Recycle;
		public readonly Exception Exception;
		public readonly int Attempt;

		public CallRetryEventArgs(bool cancel, Exception exception, int attempt)
		{
			Cancel = cancel;
			Exception = exception;
			Attempt = attempt;
		}
	}

	public delegate void CallRetryEventHandler(object sender, CallRetryEventArgs e);
}
