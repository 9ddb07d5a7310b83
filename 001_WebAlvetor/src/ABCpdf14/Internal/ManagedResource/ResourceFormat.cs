namespace WebAlvetor.ABCpdf14.Internal.ManagedResource;

/// <summary>
/// How the engine names the data of a resource it asks for: File means a path follows.
/// </summary>
internal enum ResourceFormat {
    File = 1,
};
