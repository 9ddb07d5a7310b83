using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// The options class for running JavaScript code.
    /// </summary>
    [Category("Settings"), Description("The options class for running JavaScript code.")]
    public sealed class JSOptions : IJSOptions<JSCallInfo, JSValue>
    {
        /// <summary>
        /// Creates a new options object for running JavaScript code.
        /// </summary>
        [Category("Settings"), Description("Creates a new options object for running JavaScript code.")]
        public JSOptions()
        {
            // Globals load by default; set it to false for a bare engine without the predefined
            // variables or document scripts.
            LoadGlobals = true;
        }

        /// <summary>
        /// Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.
        /// </summary>
        [Category("Settings"), Description("Gets or sets whether to create certain predefined global variables and execute some JavaScript code defined in the document.")]
        public bool LoadGlobals { set; get; }

        /// <summary>
        /// Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.
        /// </summary>
		[Category("Settings"), Description("Occurs after the JavaScript engine is initialized and before the specified JavaScript code is executed.")]
        public event Func<JSCallInfo, object> SetUp;

        /// <summary>
        /// Exposes the event's combined delegate, or null when no handler is attached, so the
        /// engine can run it once after setup.
        /// </summary>
        Func<JSCallInfo, object> IJSOptions<JSCallInfo, JSValue>.SetUp
        {
            get { return SetUp; }
        }

        /// <summary>
        /// The argument must be a Doc, or the cast throws; each call makes a fresh context tied to
        /// that document and these options.
        /// </summary>
        JSUtils.JSInvoke<JSCallInfo, JSValue> IJSOptions<JSCallInfo, JSValue>.NewInvoke(object a)
        {
            JSContext context = new JSContext((Doc) a, this);
            // The invoker is stored on the context before it is returned, so context members that
            // use _invoke work from the start.
            context._invoke = new JSUtils.JSInvoke<JSCallInfo, JSValue>(context, this);
            return context._invoke;
        }

        /// <summary>
        /// Wraps raw handles from the engine; the argument count d becomes the count that ArgCount
        /// reports when no managed list is set.
        /// </summary>
        JSCallInfo IJSOptions<JSCallInfo, JSValue>.NewCall(JSUtils.JSInvoke<JSCallInfo, JSValue> a, nint b, nint c, ushort d, nint e)
        {
            return new JSCallInfo((JSContext) a._context, b, c, d, e);
        }
    }
}
