using System;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf13.Objects;
using WebAlvetor.ABCpdf14.Operations;

namespace WebAlvetor.ABCpdf13.Operations
{
    /// <summary>
    /// Provides data related to an Operation which has just been performed on an IndirectObject.
    /// </summary>
    [Category("Settings")]
    [Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
    public class ProcessedObjectEventArgs : EventArgs
    {
        /// <summary>ProcessedObjectEventArgs constructor.</summary>
        [Category("Settings")]
        [Description("ProcessedObjectEventArgs constructor.")]
        public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
        {
            Object_ = obj;
            // Tag always starts null; handlers can set it to carry their own data.
            Tag_ = null;
            // Successful is fixed at construction and cannot change afterwards, unlike Tag.
            Successful_ = successful;
        }

        /// <summary>Gets the IndirectObject which has just been processed.</summary>
        [Category("Settings")]
        [Description("Gets the IndirectObject which has just been processed.")]
        public IndirectObject Object
        {
            get { return Object_; }
        }

        /// <summary>Gets or sets an object which can be used to save data about the event.</summary>
        [Category("Settings")]
        [Description("Gets or sets an object which can be used to save data about the event.")]
        public object Tag
        {
            get { return Tag_; }
            set { Tag_ = value; }
        }

        /// <summary>Gets a value indicating whether the processing was successful.</summary>
        [Category("Settings")]
        [Description("Gets a value indicating whether the processing was successful.")]
        public bool Successful
        {
            get { return Successful_; }
        }

        #region Data

        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private IndirectObject Object_;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private object Tag_;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private bool Successful_;
        #endregion
    }
}
