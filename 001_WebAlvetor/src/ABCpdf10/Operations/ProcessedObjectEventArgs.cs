/*
 * Carries the outcome for one IndirectObject after an operation has processed it. The object and
 * the success flag are fixed at construction, and Tag lets event handlers attach their own data to
 * the event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf10.Objects;

namespace WebAlvetor.ABCpdf10.Operations {
    [Category("Settings"), Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
    public class ProcessedObjectEventArgs : EventArgs {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IndirectObject      useObject;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object              tag;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool                successful;
        [Category("Settings"), Description("ProcessedObjectEventArgs constructor.")]
        public ProcessedObjectEventArgs(IndirectObject obj, bool successful) {
            this.useObject = obj;
            this.tag = null;
            this.successful = successful;
        }
        [Category("Settings"), Description("Gets the IndirectObject which has just been processed.")]
        public IndirectObject Object { get { return useObject; } }
        /// <summary>
        /// The only writable property, so a handler can store its own state on the event.
        /// </summary>
        [Category("Settings"), Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag { get { return tag; } set { tag = value; } }
        [Category("Settings"), Description("Gets a value indicating whether the processing was successful.")]
        public bool Successful { get { return successful; } }
    }
}
