using System.ComponentModel;

namespace WebAlvetor.ABCpdf10
{
    /// <summary>
    /// The module for obtaining URI/HTML data.
    /// </summary>
	[Category("Settings"), Description("The module for obtaining URI/HTML data.")]
	public enum TransferModuleType
	{
        /// <summary>
        /// Uses the default module.
        /// </summary>
		[Category("Settings"), Description("Uses the default module.")]
		Default = 0,
        /// <summary>
        /// Uses the engine's module.
        /// </summary>
		[Category("Settings"), Description("Uses the engine's module.")]
		EngineTransfer = 1,
        /// <summary>
        /// Uses System.Net.WebRequest.
        /// </summary>
		[Category("Settings"), Description("Uses System.Net.WebRequest.")]
		NetWebRequest = 2,
		/// <summary>
		/// Uses System.Net.WebRequest when access by the engine's module has been denied.
		/// </summary>
		[Category("Settings"), Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")]
		RetryNetWebRequestOnEngineAccessDenied = 32 + 1
	}
}
