namespace WebAlvetor.ABCpdf7.Operations
{
    using System;
    using Objects;

    /// <summary>
    ///  <para>
    /// 		Provides data related to an Operation which
    /// 		has just been performed on an IndirectObject. 
    /// 
    ///  </para>
    /// </summary>
    [global::System.ComponentModel.Category("Settings")]
    [global::System.ComponentModel.Description("Provides data related to an Operation which has just been performed on an IndirectObject.")]
    public class ProcessedObjectEventArgs : EventArgs
    {
        /// <summary>
        ///  <para>
        /// 		Gets the IndirectObject which has just been processed. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets the IndirectObject which has just been processed.")]
        public IndirectObject Object { get { return _obj; } }

        /// <summary>
        ///  <para>
        /// 		Gets or sets an object which can be used to save
        /// 		data about the event. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets or sets an object which can be used to save data about the event.")]
        public Object Tag { get { return tag; } set { tag = value; } }

        /// <summary>
        ///  <para>
        /// 		Gets a value indicating whether the processing was
        /// 		successful. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("Gets a value indicating whether the processing was successful.")]
        public Boolean Successful { get { return successful; } }

        /// <summary>
        ///  <para>
        /// 		ProcessedObjectEventArgs constructor. 
        /// 
        ///  </para>
        /// </summary>
        [global::System.ComponentModel.Category("Settings")]
        [global::System.ComponentModel.Description("ProcessedObjectEventArgs constructor.")]
        public ProcessedObjectEventArgs(IndirectObject obj, bool successful)
        {
            _obj = obj;
            tag = null;
            this.successful = successful;
        }

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::WebAlvetor.ABCpdf7.Objects.IndirectObject _obj;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private global::System.Object tag;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool successful;
    }
}
