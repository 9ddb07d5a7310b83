using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12
{
    /// <summary>
    /// The options for new worker processes.
    /// </summary>
    [Category("Settings")]
    [Description("The options for new worker processes.")]
    [DebuggerDisplay("{ToString()}")]
    public sealed class XHtmlFireShieldRule : WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule
    {
        /// <summary>
        /// The type of access to allow to the resource.
        /// </summary>
        [Category("Settings")]
        [Description("The type of access to allow to the resource.")]
        public enum AccessType
        {
            /// <summary>
            /// Allow full access to the resource.
            /// </summary>
            [Category("Settings")]
            [Description("Allow full access to the resource.")]
            Allow,
            /// <summary>
            /// Do not allow any access to the resource.
            /// </summary>
            [Category("Settings")]
            [Description("Do not allow any access to the resource.")]
            Deny
        }

        /// <summary>
        /// Access rule constructor.
        /// </summary>
        [Category("Settings")]
        [Description("Access rule constructor.")]
        public XHtmlFireShieldRule()
        {

        }
        /// <summary>
        /// Access rule constructor.
        /// </summary>
        [Category("Settings")]
        [Description("Access rule constructor.")]
        public XHtmlFireShieldRule(string path, string pattern, XHtmlFireShieldRule.AccessType access)
        {
            // No checks are made: null or empty path and pattern are kept as given, and Access can
            // hold any integer cast to the enum.
            this.Path = path;
            this.Pattern = pattern;
            this.Access = access;
        }
        /// <summary>
        /// The path to the resource which should be controlled.
        /// </summary>
        [Category("Settings")]
        [Description("The path to the resource which should be controlled.")]
        public string Path
        {
            // Plain field access with no normalization; letter case, trailing separators and
            // relative forms are stored exactly as set.
            get
            {
                return this.path;
            }
            set
            {
                this.path = value;
            }
        }
        /// <summary>
        /// A selected file type within the path, that that should be the target of control.
        /// </summary>
        [Category("Settings")]
        [Description("A selected file type within the path, that that should be the target of control.")]
        public string Pattern
        {
            get
            {
                return this.pattern;
            }
            set
            {
                this.pattern = value;
            }
        }
        /// <summary>
        /// The type of control to exercise over the resource.
        /// </summary>
        [Category("Settings")]
        [Description("The type of control to exercise over the resource.")]
        public XHtmlFireShieldRule.AccessType Access
        {
            get
            {
                return this.access;
            }
            set
            {
                this.access = value;
            }
        }
        /// <summary>
        /// The string representation of the rule.
        /// </summary>
        [Category("Settings")]
        [Description("The string representation of the rule.")]
        public override string ToString()
        {
            // Builds the rule from fixed delimiter text around Path, Pattern and Access. Access is
            // written by enum name, so a rule reads Allow or Deny, not 0 or 1. A null Path or
            // Pattern adds nothing, since string concatenation treats null as empty.
            return am.bkj(1513026371) + this.Path + am.bkj(1512994191) + this.Pattern + am.bkj(1512994191) + this.Access + am.bkj(1512982615);
        }
        string WebAlvetor.ABCpdf14.Internal.IHtmlFireShieldRule.Serialize()
        {
            // The internal interface serializes a rule through ToString, so changing the display
            // format also changes the text handed to the worker.
            return this.ToString();
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string path;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string pattern;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XHtmlFireShieldRule.AccessType access;
    }
}
