/*
 * Actions on a managed resource, with fixed values from Delete = 0 to Invoke = 5.
 */
namespace WebAlvetor.ABCpdf14.Internal.ManagedResource;

internal enum ResourceCommand {
    Delete        = 0,
    New           = 1,
    Release       = 2,
    Get           = 3,
    GetOrNew      = 4,
    Invoke        = 5,
};
