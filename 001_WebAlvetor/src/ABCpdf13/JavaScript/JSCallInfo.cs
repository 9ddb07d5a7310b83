using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace WebAlvetor.ABCpdf13.JavaScript
{
    /// <summary>
    /// JavaScript call information class.
    /// </summary>
    [Category("Settings"), Description("JavaScript call information class.")]
    public sealed class JSCallInfo
    {
        /// <summary>
        /// Each item is held either as a raw handle (the V fields) or as a wrapped JSValue; the
        /// setters below clear the handle so the wrapped value takes over.
        /// </summary>
        private JSContext _context;
        private nint _calleeV;
        private nint _argsV;
        private nint _thisV;
        private nint _newTargetV;
        private JSValue _callee;
        private IList<JSValue> _args;
        private JSValue _this;
        private JSValue _newTarget;
        private ushort _argc;
        private bool _isConstructCall;

        /// <summary>
        /// Creates a new JavaScript call information object.
        /// </summary>
        [Category("Settings"), Description("Creates a new JavaScript call information object.")]
        public JSCallInfo(JSContext context, JSValue callee, bool isConstructCall, IList<JSValue> args)
        {
            // A context is required because values created during the call are bound to it; a null
            // here throws at once.
            if (context == null)
                throw new ArgumentNullException(am.bkj(1513035626));
            _context = context;
            _callee = callee;
            _isConstructCall = isConstructCall;
            // The public constructor leaves _argc at zero, so ArgCount depends on args alone; a
            // null list gives a count of zero.
            _args = args;
        }

        /// <summary>
        /// Gets the JavaScript context.
        /// </summary>
        [Category("Settings"), Description("Gets the JavaScript context.")]
        public JSContext Context
        {
            get { return _context; }
        }

        /// <summary>
        /// Indicates whether the call is a 'new' call.
        /// </summary>
        [Category("Settings"), Description("Indicates whether the call is a 'new' call.")]
        public bool IsConstructCall
        {
            get { return _isConstructCall; }
        }

        /// <summary>
        /// Gets the number of arguments.
        /// </summary>
        [Category("Settings"), Description("Gets the number of arguments.")]
        public int ArgCount
        {
            // A managed list, when present, wins over the raw count; for example, a list of three
            // gives 3 whatever _argc holds.
            get { return (_args != null)? _args.Count : _argc; }
        }

        /// <summary>
        /// Gets or sets the 'this' argument of the call.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the 'this' argument of the call.")]
        public JSValue This
        {
            // Clearing the raw handle makes the assigned JSValue, even null, the one that counts,
            // so a stale handle cannot shadow it.
            set { _thisV = IntPtr.Zero; _this = value; }
        }

        /// <summary>
        /// Gets or sets the constructor function of the 'new' call.
        /// </summary>
        [Category("Settings"), Description("Gets or sets the constructor function of the 'new' call.")]
        public JSValue NewTarget
        {
            // Clearing the raw handle ensures the assigned JSValue replaces any handle captured
            // for a 'new' call.
            set { _newTargetV = IntPtr.Zero; _newTarget = value; }
        }
    }
}
