using System;

namespace WebAlvetor.ABCpdf12.Internal;

/// <summary>
/// A collection of helper methods related to the disposal of objects.
/// </summary>
internal static class DisposeHelper {
    /// <summary>
    /// Disposes of all objects held in an array.
    /// </summary>
    /// <typeparam name="T">The disposable type held in the array.</typeparam>
    /// <param name="array">The array to dispose of.</param>
    public static void DisposeOfArray<T>(T[] array) where T : class, IDisposable {
        // A null array and null elements are skipped without error.
        if (array == null) return;
        for (var i = 0; i < array.Length; i++)
            if (array[i] != null)
                array[i].Dispose();
    }
}
