/*
 * Sealed SwfNativeError subtype with no message parameter; both strings it passes to its base come
 * from am.bkj.
 */
using am = WebAlvetor.ABCpdf14.am;
namespace WebAlvetor.FlashEngine;
partial class SwfData {
	public sealed class SwfSilentError : SwfNativeError {
		public SwfSilentError(GlobalObject global) : base(global, am.bkj(1512679210), am.bkj(1512679204)) {
		}
	}
}
