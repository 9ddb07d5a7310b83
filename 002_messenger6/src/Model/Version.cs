/*
 * Parses a dotted version string into Major, Minor and Patch; for example "6.2.1" gives 6, 2 and
 * 1.
 */
using messenger_6_logging;


namespace messenger_6.Model
{
    public class  Version
    {
        public Version(string version)
        {
            Initialise(version);
        }

        public int Major { get; set; }
        public int Minor { get; set; }
        public int Patch { get; set; }
        
        private void Initialise(string version)
        {
            try
            {
                // Example: "6.2" sets Major 6 and Minor 2, then reading index 2 throws, so Patch
                // stays 0; parts beyond the third are ignored.
                var setDataArray = version.Split('.');
                Major = Int32.Parse(setDataArray[0]);
                Minor = Int32.Parse(setDataArray[1]);
                Patch = Int32.Parse(setDataArray[2]);
            }
            catch (Exception ex)
            {
               // Parse failures are logged as critical instead of propagating out of the
               // constructor.
               App.Current.LogHelper.WriteException(ex, ErrorSeverity.Critical);
            }

        }
    }
}
