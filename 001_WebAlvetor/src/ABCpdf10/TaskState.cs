using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
	/// <summary>
	/// The condition of the state of thread or process.
	/// </summary>
	[Category("Settings"), Description("The condition of the state of thread or process.")]
	public enum TaskState
	{
		/// <summary>
		/// No thread or process.
		/// </summary>
		[Category("Settings"), Description("No thread or process.")]
		None = 0,
		/// <summary>
		/// Idle threads or processes.
		/// </summary>
		[Category("Settings"), Description("Idle threads or processes.")]
		Idle = 1,
		/// <summary>
		/// Threads or processes that are idle or when they become idle.
		/// </summary>
		[Category("Settings"), Description("Threads or processes that are idle or when they become idle.")]
		AllWhenBecomeIdle   = 2,
		/// <summary>
		/// All threads or processes.
		/// </summary>
		[Category("Settings"), Description("All threads or processes.")]
		All						 = 3
	}
}
