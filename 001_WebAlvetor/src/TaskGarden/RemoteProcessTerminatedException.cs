/*
 * Reports that a remote process ended, always with the same resource message, optionally followed
 * by ": " and extra text, and with an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace WebAlvetor.TaskGarden
{
	[Serializable]
	internal class RemoteProcessTerminatedException : Exception
	{
		public RemoteProcessTerminatedException()
			: this(null)
		{
		}
		
		public RemoteProcessTerminatedException(Exception inner)
			: base(SR.ERR_RemoteProcessTerminated, inner)
		{
		}
				
		/// <summary>
		/// With message "pipe closed", the text becomes the resource message, then ": pipe closed".
		/// </summary>
		internal RemoteProcessTerminatedException(string message, Exception inner)
			: base(SR.ERR_RemoteProcessTerminated + ": " + message, inner)
		{
		}

		[Obsolete(SR.SERIALIZABLE_WARNING, false)]
		protected RemoteProcessTerminatedException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		
		[System.Security.SecurityCritical]
		[Obsolete(SR.SERIALIZABLE_WARNING, false)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
