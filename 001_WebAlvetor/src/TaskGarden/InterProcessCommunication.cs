namespace WebAlvetor.TaskGarden {
	/// <summary>
	/// How a worker process talks to its pool: over its standard input and output, or over a
	/// named pipe.
	/// </summary>
	public enum InterProcessCommunication {
		StandardStreams,
		NamedPipe,
	}
}
