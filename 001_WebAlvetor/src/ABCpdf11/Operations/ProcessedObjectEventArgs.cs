using System;
using System.ComponentModel;
using WebAlvetor.ABCpdf11.Objects;

namespace WebAlvetor.ABCpdf11.Operations
{
    /// <summary>Provides data related to an Operation which has just been performed on an IndirectObject.</summary>

    [Category("Settings")]
    [Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
    public class ProcessedObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Only the Tag can change after construction.
        /// </summary>
        private IndirectObject mObject;
        private object mTag;
        private bool mSuccessful;

        /// <summary>ProcessedObjectEventArgs constructor.</summary>

        [Category("Settings")]
        [Description("ProcessedObjectEventArgs constructor.")]
        public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
        {
            this.mObject = obj;
            // The tag always starts empty; handlers may set it to carry their own data.
            this.mTag = null;
            this.mSuccessful = successful;
        }

        /// <summary>Gets the IndirectObject which has just been processed.</summary>

        [Category("Settings")]
        [Description("Gets the IndirectObject which has just been processed.")]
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

        /// <summary>Gets a value indicating whether the processing was successful.</summary>

        [Category("Settings")]
        [Description("Gets a value indicating whether the processing was successful.")]
        public bool Successful
        {
            // Fixed at construction, so handlers can read the outcome but not alter it.
            get { return mSuccessful; }
        }
    }
}
