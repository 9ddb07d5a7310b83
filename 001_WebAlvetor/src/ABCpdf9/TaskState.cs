using System.Drawing.Imaging;
using System.ComponentModel;

namespace WebAlvetor.ABCpdf9
{
	/// <summary>
	/// The condition of the state of a worker thread or process.
	/// </summary>
	[Category("Settings"), 
	Description("The condition of the state of thread or process.")]
	public enum TaskState
	{
		/// <summary>
		/// There is no worker thread or process to be applied
		/// </summary>
		[Category("Settings"), 
		Description("No thread or process.")]
		None = 0,

		/// <summary>
		/// There is an idle thread or process
		/// </summary>
		[Category("Settings"), 
		Description("Idle threads or processes.")]
		Idle = 1,

		/// <summary>
		/// A thread or process is idle or becomes idle
		/// </summary>
		[Category("Settings"), 
		Description("Threads or processes that are idle or when they become idle.")]
		AllWhenBecomeIdle = 2,

		/// <summary>
		/// All threads or process
		/// </summary>
		[Category("Settings"), 
		Description("All threads or processes.")]
		All = 3
	}

}
