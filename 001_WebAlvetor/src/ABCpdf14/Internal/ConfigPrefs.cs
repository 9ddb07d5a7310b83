/*
 * Holds a keyed collection of name/value preference elements and exposes it through IConfigPrefs.
 * The two nested subclasses differ only in the static ConfigOptions they hand to the base
 * constructor. That options object is then passed to every element the collection creates. Each
 * subclass overrides New so that Clone can build an empty collection of the same concrete kind
 * before filling it. Elements are keyed by ConfigPref.Key. Read and Write look a name up by that
 * key, and Write only changes entries that already exist.
 */
using System.Configuration;
using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal
{
    internal abstract class ConfigPrefs: ConfigurationElementCollection, IConfigPrefs
    {
        internal sealed class Prefs0: ConfigPrefs
        {
            /// <summary>
            /// One static ConfigOptions is shared by every Prefs0 instance and by every element
            /// those instances create.
            /// </summary>
            static readonly ConfigOptions _options= new ConfigOptions(ConfigSection._prefsProp0, "add", "name", "value");
            public Prefs0(): base(_options) {}
            /// <summary>
            /// Clone calls this to get an empty collection of the same subclass, so a copy keeps
            /// its options.
            /// </summary>
            protected override ConfigPrefs New()
            {
                return new Prefs0();
            }
        }
        internal sealed class Prefs1: ConfigPrefs
        {
            static readonly ConfigOptions _options= new ConfigOptions(ConfigSection._prefsProp1, "add", "name", "value");
            public Prefs1(): base(_options) {}
            protected override ConfigPrefs New()
            {
                return new Prefs1();
            }
        }

        internal const string PrefsName0= "preferences";
        internal const string PrefsName1= "Preferences";
        /// <summary>
        /// Passed to each element built in CreateNewElement.
        /// </summary>
        internal ConfigOptions _options;

        protected abstract ConfigPrefs New();

        /// <summary>
        /// Private, so only the nested subclasses can derive from this class.
        /// </summary>
        ConfigPrefs(ConfigOptions pOptions)
        {
            _options= pOptions;
        }
        protected override ConfigurationElement CreateNewElement()
        {
            // New elements start with an empty key and an empty value.
            return new ConfigPref(_options, string.Empty, string.Empty);
        }
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ConfigPref) element).Key;
        }
        public new ConfigPref this[int index]
        {
            get
            {
                return (ConfigPref) BaseGet(index);
            }
            set
            {
                // Replacing at an index removes the current element first, then inserts the new
                // one at the same position.
                if(BaseGet(index)!= null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }
        public new ConfigPref this[string name]
        {
            get
            {
                return (ConfigPref) BaseGet(name);
            }
        }
        public int IndexOf(ConfigPref module)
        {
            return BaseIndexOf(module);
        }
        public void Add(ConfigPref module)
        {
            BaseAdd(module);
        }
        public void Remove(ConfigPref module)
        {
            // The membership check means a ConfigPref outside this collection never removes a
            // different element that happens to share its key.
            if(BaseIndexOf(module)>= 0)
                BaseRemove(module.Key);
        }
        public void RemoveAt(int index)
        {
            BaseRemoveAt(index);
        }
        public void Remove(string name)
        {
            BaseRemove(name);
        }
        public void Clear()
        {
            BaseClear();
        }
        public ConfigPrefs Clone()
        {
            // Each element is copied through its own Clone into a fresh collection of the same
            // subclass.
            ConfigPrefs prefs= New();
            foreach(ConfigPref element in this)
                prefs.Add(element.Clone());
            return prefs;
        }
        bool IConfigPrefs.Read(string name, out string value)
        {
            ConfigPref pref= this[name];
            if(pref== null)
            {
                value= null;
                return false;
            }
            value= pref.Value;
            return true;
        }
        bool IConfigPrefs.Write(string name, string value)
        {
            // An unknown name returns false, and nothing is added.
            ConfigPref pref= this[name];
            if(pref== null)
                return false;
            pref.Value= value;
            return true;
        }
        bool IConfigPrefs.Write(string name, int value)
        {
            ConfigPref pref= this[name];
            if(pref== null)
                return false;
            // Invariant formatting gives the same text under any culture, for example 1234 becomes
            // "1234" and -5 becomes "-5".
            pref.Value= value.ToString(NumberFormatInfo.InvariantInfo);
            return true;
        }
    }
}
