/*
 * Sealed SwfNativeError subtype passing the global object, the message and a fixed am.bkj string
 * to its base.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public sealed class SwfRangeError : SwfNativeError {
		public SwfRangeError(GlobalObject global, string message) : base(global, message, am.bkj(1512679277)) {
		}
	}
}
