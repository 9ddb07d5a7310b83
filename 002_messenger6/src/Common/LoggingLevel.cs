/*
 * Logging levels with readable Display names; WarningsErrors is shown as Warnings/Errors.
 */
using System.ComponentModel.DataAnnotations;

namespace messenger_6.Common
{
    public enum LoggingLevel
    {
        [Display(Name = "None")]
        None,
        [Display(Name = "Trace")]
        Trace,
        [Display(Name = "Debug")]
        Debug,
        [Display(Name = "Warnings/Errors")]
        WarningsErrors
    }
}
