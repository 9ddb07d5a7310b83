/*
 * Launch settings for an Office application. The timeout starts at 5000 and is read by
 * ApplicationBootstrapper as milliseconds of polling.
 */
namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    sealed class ApplicationBootOptions
    {
        public readonly ISettings Settings;
        public int Timeout;
        public bool PreferDCOMLaunch;

        public ApplicationBootOptions(ISettings settings)
        {
            this.Settings = settings;
            this.Timeout = 5000;
        }
    }
}
