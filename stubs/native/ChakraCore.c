/*
 * Stand-in for the JavaScript engine (ChakraCore64.dll), which is outside code that can't be had here.
 * The built code calls one entry point of it directly: JsHasException, which ChakraCore.TryLoad uses only
 * to check that the library can be loaded and bound before a script is handed to the PDF engine. No
 * script is parsed or run here: there is no runtime and no context, so no exception is ever pending and the
 * call answers that there is no current context.
 */
#include <stdint.h>

#define EXPORT __attribute__((visibility("default")))

/* There is never a current context: JsErrorNoCurrentContext (0x10003), as the engine answers then. */
EXPORT int32_t JsHasException(uint8_t *hasException) {
	if (hasException) *hasException = 0;
	return 0x10003;
}
