using System;
using System.Collections.Generic;
using WebAlvetor.ABCpdf14.Internal;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Net;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14
{
    /// <summary>
    /// The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.
    /// </summary>
    [SuppressMessage(Utilities.MessageCategory, Utilities.NoDefaultCtorMessageId)]
    [Category("Settings"), Description("The FireShield settings that dynamically determine the file access that should be allowed for HTML conversion.")]
    public sealed class XHtmlFireShield
    {
        /// <summary>
        /// This is the options object that backs Enabled, Policy and Log.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        XHtmlOptions mOptions;
        /// <summary>
        /// The rule list starts out empty here and is then filled by the internal constructor.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        List<Rule> mRules = new List<Rule>();

        /// <summary>
        /// The enforcement policy for the file access rules.
        /// </summary>
        [Category("Settings"), Description("The enforcement policy for the file access rules.")]
        public enum Enforcement
        {
            /// <summary>
            /// No enforcement of the access rules.
            /// </summary>
            [Category("Settings"), Description("No enforcement of the access rules.")]
            None,
            /// <summary>
            /// Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.
            /// </summary>
            [Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Always report an error if this happens.")]
            Deny,
            /// <summary>
            /// Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.
            /// </summary>
            [Category("Settings"), Description("Prohibit access if the rules do not specify that access should be allowed. Attempt to continue the operation without error.")]
            Mask,
            /// <summary>
            /// If the rules do not specify that access should be allowed, allow it but also log the file path
            /// </summary>
            [Category("Settings"), Description("If the rules do not specify that access should be allowed, allow it but also log the file path")]
            Log
        }

        /// <summary>
        /// A FireShield rule for access control.
        /// </summary>
        [Category("Settings"), Description("A FireShield rule for access control."), DebuggerDisplay("{Serialize()}")]
        public abstract class Rule : IHtmlFireShieldRule
        {
            /// <summary>
            /// Default rule constructor.
            /// </summary>
            [Category("Settings"), Description("Default rule constructor.")]
            public Rule() { }
            /// <summary>
            /// Each concrete rule writes its own XML element. The Verb attribute identifies the
            /// kind of rule.
            /// </summary>
            private protected abstract string Serialize();
            /// <summary>
            /// The serializer is private protected, so it is not part of the public API. Code
            /// outside the class reaches it only through this explicit interface member.
            /// </summary>
            string IHtmlFireShieldRule.Serialize()
            {
                return Serialize();
            }
        }

        /// <summary>
        /// A fireshield rule for on-the-fly path rewriting.
        /// </summary>
        [Category("Settings"), Description("A fireshield rule for on-the-fly path rewriting.")]
        public sealed class RewriteRule : Rule
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mRegEx;

            /// <summary>
            /// Path rewrite rule constructor.
            /// </summary>
            [Category("Settings"), Description("Path rewrite rule constructor.")]
            public RewriteRule() { }

            /// <summary>
            /// Path rewrite rule constructor.
            /// </summary>
            [Category("Settings"), Description("Path rewrite rule constructor.")]
            public RewriteRule(string regex)
            {
                // RegEx has no validation at this point. An invalid expression is accepted as it
                // is.
                RegEx = regex;
            }

            /// <summary>
            /// A case insensitive ECMAScript type RegEx used to process each file path.
            /// </summary>
            [Category("Settings"), Description("A case insensitive ECMAScript type RegEx used to process each file path.")]
            public string RegEx
            {
                get { return mRegEx; }set { mRegEx = value; }
            }
            /// <summary>
            /// The expression is placed inside the attribute exactly as stored. A null RegEx gives
            /// an empty attribute value.
            /// </summary>
            private protected override string Serialize() { return "<Rule Verb=\"Rw\" RegEx=\"" + RegEx + "\" />"; }
        }

        /// <summary>
        /// A fireshield rule for path access control.
        /// </summary>
        [Category("Settings"), Description("A fireshield rule for path access control.")]
        public class PathRule : Rule
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            string mPattern;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            AccessType mAccess;

            /// <summary>
            /// The type of access to allow to the resource.
            /// </summary>
            [Category("Settings"), Description("The type of access to allow to the resource.")]
            public enum AccessType
            {
                /// <summary>
                /// Allow full access to the resource.
                /// </summary>
                [Category("Settings"), Description("Allow full access to the resource.")]
                Allow,
                /// <summary>
                /// Do not allow any access to the resource.
                /// </summary>
                [Category("Settings"), Description("Do not allow any access to the resource.")]
                Deny,
                /// <summary>
                /// Allow read only access to the resource.
                /// </summary>
                [Category("Settings"), Description("Allow read only access to the resource.")]
                Read,
                /// <summary>
                /// Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.
                /// </summary>
                [Category("Settings"), Description("Prohibit access by behaving as if the resource did not exist. Masked files will never be logged.")]
                Mask,
            }

            /// <summary>
            /// Path access rule constructor.
            /// </summary>
            [Category("Settings"), Description("Path access rule constructor.")]
            public PathRule() { }

            /// <summary>
            /// Path access rule constructor.
            /// </summary>
            [Category("Settings"), Description("Path access rule constructor.")]
            public PathRule(string pattern, AccessType access)
            {
                // Pattern and Access are stored without any check. The same is true of the
                // parameterless constructor followed by setters.
                Pattern = pattern;
                Access = access;
            }

            /// <summary>
            /// A pattern specifying a path that that should be the target of control.
            /// </summary>
            [Category("Settings"), Description("A pattern specifying a path that that should be the target of control.")]
            public string Pattern
            {
                get { return mPattern; }
                set { mPattern = value; }
            }

            /// <summary>
            /// The type of control to exercise over the resource.
            /// </summary>
            [Category("Settings"), Description("The type of control to exercise over the resource.")]
            public AccessType Access
            {
                get { return mAccess; }
                set { mAccess = value; }
            }

            /// <summary>
            /// Access is written by its enum name. For example, AccessType.Read gives Do="Read".
            /// </summary>
            private protected override string Serialize() { return "<Rule Verb=\"Pa\" Pattern=\"" + Pattern + "\" Do=\"" + Access + "\" />"; }
        }

        /// <summary>
        /// A fireshield rule for network access control.
        /// </summary>
        [Category("Settings"), Description("A fireshield rule for network access control.")]
        public sealed class NetRule : Rule
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            IPAddress mLo;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            IPAddress mHi;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            AccessType mAccess;

            /// <summary>
            /// The type of access to allow to the resource.
            /// </summary>
            [Category("Settings"), Description("The type of access to allow to the resource.")]
            public enum AccessType
            {
                /// <summary>
                /// Allow full access to the resource.
                /// </summary>
                [Category("Settings"), Description("Allow full access to the resource.")]
                Allow,
                /// <summary>
                /// Do not allow any access to the resource.
                /// </summary>
                [Category("Settings"), Description("Do not allow any access to the resource.")]
                Deny
            }

            /// <summary>
            /// Network access rule constructor.
            /// </summary>
            [Category("Settings"), Description("Network access rule constructor.")]
            public NetRule() { }

            /// <summary>
            /// Network access rule constructor.
            /// </summary>
            [Category("Settings"), Description("Network access rule constructor.")]
            public NetRule(IPAddress lo, IPAddress hi, AccessType access)
            {
                // Lo and Hi are assigned before the range check below, which reads them through
                // the properties.
                Lo = lo;
                Hi = hi;
                Access = access;

                // The range is checked as soon as the constructor has both ends. A reversed range
                // throws before the object is returned. The parameterless constructor skips this
                // check.
                CheckRange();
            }

            /// <summary>
            /// The low address in a range specifying IP addresses to control.
            /// </summary>
            [Category("Settings"), Description("The low address in a range specifying IP addresses to control.")]
            public IPAddress Lo
            {
                get { return mLo; }
                set { mLo = value; }
            }

            /// <summary>
            /// The high address in a range specifying IP addresses to control.
            /// </summary>
            [Category("Settings"), Description("The low address in a range specifying IP addresses to control.")]
            public IPAddress Hi
            {
                get { return mHi; }
                set { mHi = value; }
            }

            /// <summary>
            /// The type of control to exercise over the resource.
            /// </summary>
            [Category("Settings"), Description("The type of control to exercise over the resource.")]
            public AccessType Access
            {
                get { return mAccess; }
                set { mAccess = value; }
            }

            void CheckRange()
            {
                int i = 0;
                // A failing comparison leaves i at 0 and is treated like equal addresses. Any
                // exception from Utilities.Compare is swallowed, so only a definite "low is
                // greater than high" result stops the rule.
                try { i = Utilities.Compare(Lo, Hi); }
                catch(Exception) { }
                // Only a result of exactly 1 is rejected. Lo equal to Hi is accepted, which is how
                // the single-address loopback rules below are built.
                if (i == 1) throw new Exception("Invalid address range.");
            }

            /// <summary>
            /// Lo and Hi have plain setters that never check the range, so the range is checked
            /// again here. A rule changed after construction is rejected when it is serialized, not
            /// when it is edited.
            /// </summary>
            private protected override string Serialize() { CheckRange(); return "<Rule IPLo=\"" + Utilities.Format(Lo) + "\" Do=\"" + Utilities.Format(Hi) + "\" Do=\"" + Access + "\" />"; }
        }

        /// <summary>
        /// Metrics associated with the process at the end of the last conversion.
        /// </summary>
        [Category("Settings"), Description("Metrics associated with the process at the end of the last conversion."), DebuggerDisplay("{ToString()}")]
        public sealed class Metrics
        {
            /// <summary>
            /// This field is internal, so only library code can set it. The public counters sit
            /// beside it as plain fields.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal object _base;
            /// <summary>
            /// The number of logged network transactions.
            /// </summary>
            [Category("Settings"), Description("The number of logged network transactions.")]
            public int NetTransferCount;
            /// <summary>
            /// The total user time consumed by the process tree.
            /// </summary>
            [Category("Settings"), Description("The total user time consumed by the process tree.")]
            public TimeSpan TotalUserTime;
            /// <summary>
            /// The total kernel time consumed by the process tree.
            /// </summary>
            [Category("Settings"), Description("The total kernel time consumed by the process tree.")]
            public TimeSpan TotalKernelTime;
            /// <summary>
            /// The total number of page faults in the process tree.
            /// </summary>
            [Category("Settings"), Description("The total number of page faults in the process tree.")]
            public int TotalPageFaultCount;
            /// <summary>
            /// The number of process.
            /// </summary>
            [Category("Settings"), Description("The number of process.")]
            public int TotalProcesses;
            /// <summary>
            /// The number of read transfers counted.
            /// </summary>
            [Category("Settings"), Description("The number of read transfers counted.")]
            public long ReadTransferCount;
            /// <summary>
            /// The number of write transfers counted.
            /// </summary>
            [Category("Settings"), Description("The number of write transfers counted.")]
            public long WriteTransferCount;
            /// <summary>
            /// The number of other transfers counted.
            /// </summary>
            [Category("Settings"), Description("The number of other transfers counted.")]
            public long OtherTransferCount;
            /// <summary>
            /// The peak memory use in bytes.
            /// </summary>
            [Category("Settings"), Description("The peak memory use in bytes.")]
            public long PeakMemoryUsed;
        }

        /// <summary>
        /// This private constructor leaves the options reference null. Usable instances come only
        /// from the internal constructor that takes the options.
        /// </summary>
        private XHtmlFireShield() { }

        internal XHtmlFireShield(XHtmlOptions options)
        {
            // Enabled, Policy and Log all read and write through this options object. It must be
            // non-null before any of them is used.
            mOptions = options;

            //FireShield rule(s)
            Rules.Add(new PathRule(@"\*.ink", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.less", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.sass", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.styl", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.svgz", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.tiff", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.webp", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.apng", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.avif", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.jxr", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.bpg", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.heif", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.woff2", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.woff", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.eot", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.ttf", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.otf", PathRule.AccessType.Allow));
            // These rules deny executables, libraries, drivers and ini files. They are added after
            // the font and image allow rules and before the two named exceptions.
            Rules.Add(new PathRule(@"\*.exe", PathRule.AccessType.Deny));
            Rules.Add(new PathRule(@"\*.dll", PathRule.AccessType.Deny));
            Rules.Add(new PathRule(@"\*.sys", PathRule.AccessType.Deny));
            Rules.Add(new PathRule(@"\*.ini", PathRule.AccessType.Deny));
            // Two named executables are allowed after the general .exe deny rule has been added.
            // The list keeps the order in which rules are added, so these entries always come
            // after the deny rule.
            Rules.Add(new PathRule(@"\*\pdfttfembed.exe", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*\pdfnet.exe", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.ttc", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.fon", PathRule.AccessType.Allow));
            Rules.Add(new PathRule(@"\*.afm", PathRule.AccessType.Allow));
            // Lo and Hi are the same here, so this range holds one IPv4 address only, the loopback
            // address.
            Rules.Add(new NetRule(IPAddress.Parse("127.0.0.1"), IPAddress.Parse("127.0.0.1"), NetRule.AccessType.Allow));
            // This is the IPv6 loopback rule that matches the IPv4 rule above. Without it, a
            // worker that reaches localhost over IPv6 would not be covered by an allow rule.
            Rules.Add(new NetRule(IPAddress.Parse("::1"), IPAddress.Parse("::1"), NetRule.AccessType.Allow));
        }

        /// <summary>
        /// Whether FireShield is enabled. Default is true.
        /// </summary>
        [Category("Settings"), Description("Whether FireShield is enabled. Default is true.")]
        public bool Enabled
        {
            // The options store a disable flag, so the value is inverted in both directions.
            // Setting Enabled to true clears DisableFireShield.
            get { return !mOptions.DisableFireShield; }
            set { mOptions.DisableFireShield = !value; }
        }

        /// <summary>
        /// File access enforcement for the worker process.
        /// </summary>
        [Category("Settings"), Description("File access enforcement for the worker process.")]
        public Enforcement Policy
        {
            // Both enums are converted by their numeric values. The two Enforcement enums must
            // keep the same members in the same order, or a policy would change its meaning when
            // it passes through here.
            get { return (Enforcement)mOptions.FShield.Policy; }
            // An out-of-range value is cast through without any check.
            set { mOptions.FShield.Policy = (HtmlFireShieldOptions.Enforcement)value; }
        }

        /// <summary>
        /// File access rules for the worker process.
        /// </summary>
        [Category("Settings"), Description("File access rules for the worker process.")]
        public List<Rule> Rules
        {
            // The same list instance is returned, so changes made by callers go straight into the
            // live rule set.
            get { return mRules; }
            // The setter replaces the whole list, defaults included, and it accepts null.
            set { mRules = value; }
        }

        /// <summary>
        /// File access log for the worker process.
        /// </summary>
        [Category("Settings"), Description("File access log for the worker process.")]
        public string Log
        {
            // The log text is held by the options object, not by this class, and Log reads and
            // writes it there.
            get { return mOptions.FShield.Log; }
            set { mOptions.FShield.Log = value; }
        }
    }

    /// <summary>
    /// A fireshield rule for path access control.
    /// </summary>
    [Category("Settings"), Description("A fireshield rule for path access control.")]
    public sealed class XHtmlFireShieldRule : XHtmlFireShield.PathRule
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        string mPath;

        /// <summary>
        /// Access rule constructor.
        /// </summary>
        [Category("Settings"), Description("Access rule constructor.")]
        public XHtmlFireShieldRule(string path, string pattern, XHtmlFireShield.PathRule.AccessType access)
        {
            // Path is stored in addition to the Pattern and Access fields inherited from the base
            // rule.
            Path = path;
            Pattern = pattern;
            Access = access;
        }

        /// <summary>
        /// The path to the resource which should be controlled.
        /// </summary>
        [Category("Settings"), Description("The path to the resource which should be controlled.")]
        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        private protected override string Serialize() { return "<Rule Verb=\"Pa\" Pattern=\"" + Path + "\" Do=\"" + Pattern + "\" Do=\"" + Access + "\" />"; }
    }
}
