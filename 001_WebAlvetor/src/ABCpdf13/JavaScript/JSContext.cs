using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal.JSUtils;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// JavaScript context class.
    /// </summary>
    [Category("Settings"), Description("JavaScript context class.")]
    public sealed class JSContext : IJSContext<JSValue>
    {
        /// <summary>
        /// Only JSOptions.NewInvoke creates contexts, and it sets _invoke straight after; every
        /// member that uses _invoke depends on that order.
        /// </summary>
        internal JSContext(Doc doc, JSOptions options)
        {
            _doc = doc;
            _opt = options;
        }

        /// <summary>
        /// Dropping _invoke ends the context's use; later calls that reach _invoke fail with a null
        /// reference, including cached getters not yet filled.
        /// </summary>
        void IJSContext<JSValue>.Dispose()
        {
            _invoke = null;
        }

        /// <summary>
        /// Gets the PDF document on which JavaScript code runs.
        /// </summary>
        [Category("Settings"), Description("Gets the PDF document on which JavaScript code runs.")]
        public Doc Doc { get { return _doc; } }

        /// <summary>
        /// Gets the options for running JavaScript code.
        /// </summary>
        [Category("Settings"), Description("Gets the options for running JavaScript code.")]
        public JSOptions Options { get { return _opt; } }

        /// <summary>
        /// Gets the JavaScript undefined value.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript undefined value.")]
        public JSValue JSUndefined
        {
            // Created lazily and cached, so repeated reads return the same wrapper for this
            // context.
            get { return _undefined ?? (_undefined = new JSValue(this, _invoke.UndefinedV)); }
        }

        /// <summary>
        /// Gets the JavaScript null value.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript null value.")]
        public JSValue JSNull
        {
            get { return _null ?? (_null = new JSValue(this, _invoke.NullV)); }
        }

        /// <summary>
        /// Gets the JavaScript true value.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript true value.")]
        public JSValue JSTrue
        {
            get { return _true ?? (_true = new JSValue(this, _invoke.TrueV)); }
        }

        /// <summary>
        /// Gets the JavaScript false value.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript false value.")]
        public JSValue JSFalse
        {
            get { return _false ?? (_false = new JSValue(this, _invoke.FalseV)); }
        }

        /// <summary>
        /// Gets the JavaScript global object.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript global object.")]
        public JSValue GlobalObject
        {
            get { return _global ?? (_global = new JSValue(this, _invoke.GetGlobalObject())); }
        }

        internal JSInvoke<JSCallInfo, JSValue> _invoke;
        private Doc _doc;
        private JSOptions _opt;
        private JSValue _undefined, _null, _true, _false, _global;

        /// <summary>
        /// A zero handle means no value and maps to null, not to a JSValue wrapping zero.
        /// </summary>
        JSValue IJSContext<JSValue>.NewValue(nint a)
        {
            return (a != IntPtr.Zero)? new JSValue(this, a) : null;
        }

        /// <summary>
        /// Disposes of a delegate used to create a JavaScript function.
        /// </summary>
        [Category("Settings"), Description("Disposes of a delegate used to create a JavaScript function.")]
        public void DisposeOfCallback(Func<JSCallInfo, object> func)
        {
            _invoke.DisposeOfCallback(func);
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(bool v)
        {
            return (v)? JSTrue : JSFalse;
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(double v)
        {
            return JSValue.New(this, _invoke.GetJSNumber(v));
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(int v)
        {
            return JSValue.New(this, _invoke.GetJSNumber(v));
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(long v)
        {
            return JSValue.New(this, _invoke.GetJSNumber(v));
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(string v)
        {
            // A null string gives null (no value), not an empty script string and not JSNull.
            return (v != null)? JSValue.New(this, _invoke.GetJSString(v)) : null;
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        public JSValue ConvertToJS(Func<JSCallInfo, object> v)
        {
            // The delegate stays registered with the engine until DisposeOfCallback is called with
            // the same delegate instance.
            return _invoke.CreateFunc(v);
        }

        /// <summary>
        /// Gets a JavaScript value.
        /// </summary>
        [Category("Settings"), Description("Gets a JavaScript value.")]
        public JSValue ConvertToJS(object v)
        {
            // The order matters: null and existing JSValues pass straight through, bool is handled
            // before the general path, and constants are mapped to this context's cached values.
            if (v == null)
                return null;

            JSValue jv = v as JSValue;
            if (jv != null)
                return jv;

            if (v is bool) {
                bool b = (bool) v;
                return ConvertToJS(b);
            }

            // Any other IJSValue kind falls through to the general conversion below.
            IJSValue jp = v as IJSValue;
            if (jp != null) {
                switch (jp.TypeCode)
                {
                    case IJSValue.TypeCodeT.Undefined: return JSUndefined;
                    case IJSValue.TypeCodeT.Null: return JSNull;
                }
            }

            return JSValue.New(this, _invoke.GetJSValue(v));
        }

        /// <summary>
        /// Creates a JavaScript object.
        /// </summary>
        [Category("Settings"), Description("Creates a JavaScript object.")]
        public JSValue CreateObject()
        {
            return JSValue.New(this, _invoke.CreateObj());
        }

        /// <summary>
        /// Gets the Field prototype object.
        /// </summary>
        [Category("Settings"), Description("Gets the Field prototype object.")]
        public JSValue GetFieldPrototype()
        {
            return JSValue.New(this, _invoke.GetFieldPrototype());
        }
    }
}
