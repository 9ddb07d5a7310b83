/*
 * Sealed SwfNativeError subtype that forwards the global object, the message and a fixed am.bkj
 * string to its base.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public sealed class SwfNotImplementedError : SwfNativeError {
		public SwfNotImplementedError(GlobalObject global, string message) : base(global, message, am.bkj(1512679303)) {
		}
	}
}
