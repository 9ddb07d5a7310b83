namespace WebAlvetor.ABCpdf9
{
	using System.ComponentModel;

	/// <summary>
	/// The module for obtaining URI/HTML data.
	/// </summary>
	[Category("Settings"), 
	Description("The module for obtaining URI/HTML data.")]
	public enum TransferModuleType
	{
		/// <summary>
		/// Uses the default method. So, it is initially ENGINE_TRANFER, and changed to NET_WEB_REQUEST when it meets ACCESS_DENIED error.
		/// </summary>
		[Category("Settings"), 
		Description("Uses the default module.")]
		Default=0,

		/// <summary>
		/// The transfer module of the HTML engine. It is imperfect in Windows XP SP2, W2K3, Vista or above. In that case, you may get 'Access Denied' error (1: IE_ERROR_ACCESS_DENIED), so use the net web request transfer module instead. But this transfer module is perfect in Windows 2000 or XP SP1.
		/// </summary>
		[Category("Settings"), 
		Description("Uses the engine's module.")]
		EngineTransfer=1,

		/// <summary>
		/// Uses the net web transfer module. This transfer module is perfect in Windows XP SP2, W2K3, Vista or above. But it is imperfect in Windows 2000 and XP SP1. In that case, you will get 'Bad Gateway'(pageSafe.Transfer.NetWebRequest.HttpStatusCode=502) . In addition, this module can not detect 'DataError' error(3: IE_ERROR_RESOURCE_DATA_ERROR) correctly. Certain URLs can be compile errors and be shown as HTTP status 200. So, you have to check the onload script value if it is valid.
		/// </summary>
		[Category("Settings"), 
		Description("Uses System.Net.WebRequest.")]
		NetWebRequest=2,

		/// <summary>
		/// Uses native transfer module first, then net web method transfer module when native transfer module meet 'Access Denied' error on WinSP2, WS2K3 or Vista.
		/// </summary>
		[Category("Settings"), 
		Description("Uses System.Net.WebRequest when access by the engine's module has been denied.")]
		RetryNetWebRequestOnEngineAccessDenied=1+0x20,

	}
}
