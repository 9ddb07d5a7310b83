using System.ComponentModel;
using System.Diagnostics;
namespace WebAlvetor.ABCpdf12
{
    /// <summary>
    /// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
    /// </summary>
    [Category("Settings")]
    [Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    public sealed class XHtmlFireShield
    {
        /// <summary>
        /// The enforcement policy for the file access rules.
        /// </summary>
        [Category("Settings")]
        [Description("The enforcement policy for the file access rules.")]
        public enum Enforcement
        {
            /// <summary>
            /// No enforcement of the access rules.
            /// </summary>
            [Category("Settings")]
            [Description("No enforcement of the access rules.")]
            None,
            /// <summary>
            /// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
            /// </summary>
            [Category("Settings")]
            [Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
            Deny,
            /// <summary>
            /// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
            /// </summary>
            [Category("Settings")]
            [Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
            Mask,
            /// <summary>
            /// If the rules do not specify that access should be allowed, allow it but also log the file path
            /// </summary>
            [Category("Settings")]
            [Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
            Log
        }

        /// <summary>
        /// Leaves options null, so Enabled, Policy and Log throw a NullReferenceException on an
        /// instance built this way.
        /// </summary>
        private XHtmlFireShield()
        {

        }
        /// <summary>
        /// The only way to get an instance with live settings. It keeps a reference to the shared
        /// options rather than a copy, so Enabled, Policy and Log read and write that object
        /// directly.
        /// </summary>
        internal XHtmlFireShield(XHtmlOptions options)
        {
            this.options = options;
            // Thirteen default rules are added in a fixed order, Allow rules first, then four Deny
            // rules that share a folder with two earlier Allow rules, then two more Allow rules.
            // If matching depends on order, moving or removing any of them changes which files the
            // worker may read.
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026153), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026174), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026129), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026093), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026105), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026055), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026556), am.bkj(1513026474), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026470), XHtmlFireShieldRule.AccessType.Deny));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026482), XHtmlFireShieldRule.AccessType.Deny));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026446), XHtmlFireShieldRule.AccessType.Deny));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026125), am.bkj(1513026458), XHtmlFireShieldRule.AccessType.Deny));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026454), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
            Rules.Add(new XHtmlFireShieldRule(am.bkj(1513026419), am.bkj(1512976762), XHtmlFireShieldRule.AccessType.Allow));
        }
        /// <summary>
        /// Whether FireShield is enabled. Default is true.
        /// </summary>
        [Category("Settings")]
        [Description("Whether FireShield is enabled. Default is true.")]
        public bool Enabled
        {
            get
            {
                // Stored inverted as DisableFireShield, so a default of false there means the
                // shield is on.
                return !this.options.DisableFireShield;
            }
            set
            {
                this.options.DisableFireShield = !value;
            }
        }
        /// <summary>
        /// File access enforcement for the worker process.
        /// </summary>
        [Category("Settings")]
        [Description("File access enforcement for the worker process.")]
        public Enforcement Policy
        {
            get
            {
                // The stored value is cast between this enum and the internal
                // HtmlFireShieldOptions.Enforcement by number, so both enums must keep the same
                // member order: None, Deny, Mask, Log.
                return (Enforcement)this.options.FShield.Policy;
            }
            set
            {
                this.options.FShield.Policy = (WebAlvetor.ABCpdf14.Internal.HtmlFireShieldOptions.Enforcement)value;
            }
        }
        /// <summary>
        /// File access rules for the worker process.
        /// </summary>
        [Category("Settings")]
        [Description("File access rules for the worker process.")]
        public System.Collections.Generic.List<XHtmlFireShieldRule> Rules
        {
            get
            {
                return this.rules;
            }
            // Replaces the whole list, default rules included. A null value is stored as given, so
            // later readers of Rules get null back.
            set
            {
                this.rules = value;
            }
        }
        /// <summary>
        /// File access log for the worker process.
        /// </summary>
        [Category("Settings")]
        [Description("File access log for the worker process.")]
        public string Log
        {
            get
            {
                // Passed straight through to the shared options. Nothing is added to it here;
                // entries come from the Log policy when the worker touches a path no rule allows.
                return this.options.FShield.Log;
            }
            set
            {
                this.options.FShield.Log = value;
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private XHtmlOptions options;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private System.Collections.Generic.List<XHtmlFireShieldRule> rules = new System.Collections.Generic.List<XHtmlFireShieldRule>();
    }
}
