/*
 * Writes a fixed script text taken from am.bkj into a target folder, under a name made of a
 * prefix, Version and a suffix.
 */
using System.IO;
namespace WebAlvetor.ABCpdf14.Internal.WebGL
{
    static class CreateGLMatrixJS
    {
        public static bool WriteGLMatrixScript(string targetFolder)
        {
            if (targetFolder == null || targetFolder.Length == 0) return false;
            File.WriteAllText(Path.Combine(targetFolder, Filename), GetScriptText());
            return true;
        }
        public static string Version { get => am.bkj(1512587301); }
        /// <summary>
        /// Because Version sits between the prefix and the suffix, the file name changes whenever
        /// Version's text does.
        /// </summary>
        public static string Filename { get => am.bkj(1512587313) + Version + am.bkj(1512587270); }

        static string GetScriptText()
        {
            return am.bkj(1512587280);
        }
    }
}
