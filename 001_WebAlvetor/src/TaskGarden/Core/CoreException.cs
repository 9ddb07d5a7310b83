/*
 * Exception the core code throws to wrap failures, with the standard constructors plus a
 * constructor that rebuilds it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden.Core
{
	[Serializable]
	internal sealed class CoreException : Exception
	{
		public CoreException()
		{
		}

		public CoreException(string message) :
			base(message)
		{
		}

		public CoreException(string message, Exception inner) :
			base(message, inner)
		{
		}

		[Obsolete("This API supports obsolete formatter-based serialization. It should not be called or extended by application code.")]
		internal CoreException(SerializationInfo info, StreamingContext context) :
			base(info, context)
		{
		}
	}
}
