using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;
partial class SwfData {
	/// <summary>
	/// Script error type for values of the wrong type, built from the global object and a message.
	/// </summary>
	public sealed class SwfTypeError : SwfNativeError {
		public SwfTypeError(GlobalObject global, string message) : base(global, message, am.bkj(1512678612)) {
		}
	}
}
