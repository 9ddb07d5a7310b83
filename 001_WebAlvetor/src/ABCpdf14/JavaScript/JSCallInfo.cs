using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.JavaScript
{
    /// <summary>
    /// JavaScript call information class.
    /// </summary>
    [Category("Settings")]
    [Description("JavaScript call information class.")]
    sealed public class JSCallInfo
    {
        /// <summary>
        /// Creates a new JavaScript call information object.
        /// </summary>
        [Category("Settings")]
        [Description("Creates a new JavaScript call information object.")]
        public JSCallInfo(JSContext context, JSValue callee, bool isConstructCall, IList<JSValue> args)
        {
            if (context == null)
            {
                // Context is required. The callee and args are stored as given, without checks.
                throw new ArgumentNullException(am.bkj(1512676998));
            }

            mContext = context;
            mCallee = callee;
            mIsConstructCall = isConstructCall;
            mArgs = args;
        }

        /// <summary>
        /// A call from the engine: the arguments stay native until read, and this, new.target and
        /// the construct flag come from the call info when there is one.
        /// </summary>
        internal JSCallInfo(JSContext context, IntPtr callee, IntPtr args, ushort argCount, IntPtr info)
        {
            mContext = context;
            mNativeCallee = callee;
            mNativeArgs = args;
            mArgCount = argCount;
            if (info != IntPtr.Zero)
            {
                context._invoke.DeconstructFuncInfo(info, out mNativeThis, out mNativeNewTarget, out mIsConstructCall);
            }
        }

        /// <summary>
        /// Gets the JavaScript context.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the JavaScript context.")]
        public JSContext Context
        {
            get { return mContext; }
        }

        /// <summary>
        /// Indicates whether the call is a 'new' call.
        /// </summary>
        [Category("Settings")]
        [Description("Indicates whether the call is a 'new' call.")]
        public bool IsConstructCall
        {
            get { return mIsConstructCall; }
        }

        /// <summary>
        /// Gets the number of arguments.
        /// </summary>
        [Category("Settings")]
        [Description("Gets the number of arguments.")]
        public int ArgCount
        {
            // When no managed argument list was supplied, the count comes from mArgCount, which is
            // a ushort, so at most 65535.
            get { return mArgs != null ? mArgs.Count : mArgCount; }
        }

        /// <summary>
        /// Gets or sets the 'this' argument of the call.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the 'this' argument of the call.")]
        public JSValue This
        {
            set
            {
                // Setting a managed value clears the native handle, so the managed value is the
                // one that takes effect.
                mNativeThis = IntPtr.Zero;
                mThis = value;
            }
        }

        /// <summary>
        /// Gets or sets the constructor function of the 'new' call.
        /// </summary>
        [Category("Settings")]
        [Description("Gets or sets the constructor function of the 'new' call.")]
        public JSValue NewTarget
        {
            set
            {
                mNativeNewTarget = IntPtr.Zero;
                mNewTarget = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSContext mContext;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IntPtr mNativeCallee;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IntPtr mNativeArgs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IntPtr mNativeThis;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IntPtr mNativeNewTarget;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSValue mCallee;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        IList<JSValue> mArgs;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSValue mThis;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        JSValue mNewTarget;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ushort mArgCount;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool mIsConstructCall;
    }
}
