/*
 * Provides a process-wide singleton that holds a cloned copy of the preferences from the product's
 * configuration section. The constructor first calls DocAddMSHtml.PrepareRegistry and then loads
 * the preferences, swallowing any exception from either step. When loading fails or the section is
 * absent, IsAvailable is false and every Read and Write returns false. SetSection replaces or
 * clears the copy under a lock on the instance. Reads and writes go through the IConfigPrefs copy.
 */
using System.Configuration;
using System.Runtime.CompilerServices;
using WebAlvetor.ABCpdf14.Internal.MSHtml;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal sealed class ConfigSettings
    {
        public static readonly ConfigSettings Instance= new ConfigSettings();

        IConfigPrefs _prefs;

        object SyncRoot
        {
            get
            {
                // The singleton itself serves as the lock object.
                return this;
            }
        }
        ConfigSettings()
        {
            try
            {
                DocAddMSHtml.PrepareRegistry();
            }
            catch
            {}
            try
            {
                // If this throws, _prefs stays null.
                _prefs= GetSectionPrefs();
            }
            catch
            {}
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        static IConfigPrefs GetSectionPrefs()
        {
            if(!(ConfigurationManager.GetSection(Product.ConfigSection) is ConfigSection section))
                return null;
            // Returns a copy, so writes made through this class change the clone rather than the
            // section's own collection.
            return section.Preferences.Clone();
        }
        public void SetSection(ConfigSection inSection)
        {
            lock(SyncRoot)
            {
                // A null section clears the preferences, which makes IsAvailable false.
                if(inSection== null)
                    _prefs= null;
                else
                    _prefs= inSection.Preferences.Clone();
            }
        }
        public bool IsAvailable
        {
            get
            {
                return _prefs!= null;
            }
        }
        public bool Read(string inName, out string outValue)
        {
            // With nothing loaded, the name is reported as not found.
            if(_prefs == null)
            {
                outValue= null;
                return false;
            }
            lock(SyncRoot)
            {
                return _prefs.Read(inName, out outValue);
            }
        }
        public bool Write(string inName, string inValue)
        {
            if(_prefs == null)
                return false;
            lock(SyncRoot)
            {
                return _prefs.Write(inName, inValue);
            }
        }
        public bool Read(string inName, out int outValue)
        {
            // A missing name gives 0 and false. For a found name such as "42", parsing is left to
            // Utilities.TryParseInt32.
            if(!Read(inName, out string value))
            {
                outValue= 0;
                return false;
            }
            return Utilities.TryParseInt32(value, out outValue);
        }
        public bool Write(string inName, int inValue)
        {
            // Integer writes are formatted by the preferences collection.
            if(_prefs== null)
                return false;
            lock(SyncRoot)
            {
                return _prefs.Write(inName, inValue);
            }
        }
    }
}
