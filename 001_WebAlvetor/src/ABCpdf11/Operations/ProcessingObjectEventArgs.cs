using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>Provides data related to an Operation about to be performed on an IndirectObject.</summary>

    [Category("Settings")]
    [Description("Provides data related to an Operation about to be performed on an IndirectObject.")]
    public class ProcessingObjectEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel is inherited from CancelEventArgs, letting a handler ask for this object to be
        /// skipped.
        /// </summary>
        private IndirectObject mObject;
        private object mTag;
        private ProcessingInfo mInfo;

        /// <summary>ProcessingObjectEventArgs constructor.</summary>

        [Category("Settings")]
        [Description("ProcessingObjectEventArgs constructor.")]
        public ProcessingObjectEventArgs(IndirectObject obj) : this(obj, null)
        {
        }

        /// <summary>ProcessingObjectEventArgs constructor.</summary>

        [Category("Settings")]
        [Description("ProcessingObjectEventArgs constructor.")]
        public ProcessingObjectEventArgs(IndirectObject obj, ProcessingInfo info)
        {
            this.mObject = obj;
            // The info object is stored as given, not copied, so a handler's changes to it are
            // visible to the caller.
            this.mInfo = info;
        }

        /// <summary>Gets the IndirectObject to be processed.</summary>

        [Category("Settings")]
        [Description("Gets the IndirectObject to be processed.")]
        public IndirectObject Object
        {
            get { return mObject; }
        }

        /// <summary>Gets or sets an object which can be used to save data about the event.</summary>

        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        /// <summary>Gets the info relative to the operation.</summary>

        [Category("Settings")]
        [Description("Gets the info relative to the operation.")]
        public ProcessingInfo Info
        {
            get { return mInfo; }
        }
    }
}
