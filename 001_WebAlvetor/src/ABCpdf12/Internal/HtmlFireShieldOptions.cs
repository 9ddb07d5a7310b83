/*
 * Carries the settings for a FireShield policy and writes the policy and its rules as a JSON
 * fragment. Serialize emits the policy object and the supplied rule function, then hands the same
 * builder to GetRules, which appends each rule's string form, optionally filtered by a predicate.
 */
using System;

using WebAlvetor.ABCpdf12.Internal.FireShield;

namespace WebAlvetor.ABCpdf12.Internal {
    internal sealed class HtmlFireShieldOptions {
        public enum Enforcement {
            None,
            Deny,
            Mask,
            Log
        }
        public Enforcement Policy;
        public readonly System.Collections.Generic.IEnumerable<object> Rules;
        public string? Log;
        public string? TempDir;
        public int? MaxProcesses;
        public int? MaxNetTransfer;
        public TimeSpan? JobUserTimeLimit;
        public long? JobMemoryLimit;
        public FireShieldProcess.Results Results;
        // never default initialized in user code - always provided via a constructor
        private HtmlFireShieldOptions() {
        }
        public HtmlFireShieldOptions(System.Collections.Generic.IEnumerable<object> rules) {
            Rules = rules;
        }
        /// <summary>
        /// aPath and aRuleFunction are appended verbatim, so any escaping they need must already be
        /// done. The output has no outer braces, and the rules follow a trailing comma.
        /// </summary>
        public System.Text.StringBuilder Serialize(string aPath, string aRuleFunction, System.Text.StringBuilder aOut) {
            aOut.Append("\"policy\":{\"path\":\"");
            aOut.Append(aPath);
            aOut.Append("\"");
            aOut.Append(",\"enforcement\":\"");
            // The enum is written by its name, so Deny gives "enforcement":"Deny".
            aOut.Append(Policy);
            aOut.Append("\"");
            aOut.Append("},");
            aOut.Append("\"rules\":");
            aOut.Append(aRuleFunction);
            aOut.Append(",");
            return GetRules(aOut);
        }
        
        /// <summary>Appends the available subset of rules based on the specified predicate (if provided)</summary>
        public System.Text.StringBuilder GetRules(System.Text.StringBuilder aOut,
            Func<string, bool>? availableOrSelected = null) {
            // Rules are concatenated in enumeration order with no separator. With a null predicate
            // every rule is kept; otherwise the predicate receives each rule's ToString result.
            foreach (var r in Rules) {
                var rs = r.ToString();
                if (availableOrSelected is null || availableOrSelected(rs)) {
                    aOut.Append(r.ToString());
                }
            }
            return aOut;
        }
    }
}
