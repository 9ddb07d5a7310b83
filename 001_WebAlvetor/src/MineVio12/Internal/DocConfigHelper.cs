/*
 * Builds System.Configuration key/value elements whose attribute names are chosen at run time.
 * ConfigOptions carries the names and makes a property collection with a required key attribute
 * and a required value attribute, both strings defaulting to empty. ConfigPref reads and writes
 * its Key and Value through those names, building its property collection lazily and caching it in
 * the shared ConfigOptions.
 */
using System.Configuration;
using System.Threading;

namespace WebAlvetor.MineVio12.Internal
{
	internal sealed class ConfigOptions {
		public ConfigurationProperty PrefsProp;
		public ConfigurationPropertyCollection PrefProps;
		public string PrefsName;
		public string KeyName;
		public string ValueName;
		public ConfigOptions (ConfigurationProperty prefsProp, string prefsName, string keyN, string valN)
		{
			PrefsProp = prefsProp;
			PrefsName = prefsName;
			KeyName = keyN;
			ValueName = valN;
		}
		public ConfigurationPropertyCollection NewPrefProps ()
		{
			var props = new ConfigurationPropertyCollection ();
			props.Add (new ConfigurationProperty (KeyName, typeof (string),
				string.Empty, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey));
			props.Add (new ConfigurationProperty (ValueName, typeof (string),
				string.Empty, ConfigurationPropertyOptions.IsRequired));
			return props;
		}
	}
	internal sealed class ConfigPref : ConfigurationElement {
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		static ConfigurationPropertyCollection s_PrefPropsInited;
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		static ConfigurationPropertyCollection s_PrefPropsSaved;
		[System.Diagnostics.DebuggerBrowsable (System.Diagnostics.DebuggerBrowsableState.Never)]
		ConfigOptions Opt;
		public ConfigPref (ConfigOptions opt, string key, string val)
		{
			// Opt is set first because the Key and Value setters look names up through it.
			Opt = opt;
			Key = key;
			Value = val;
		}
		/// <summary>
		/// For the two properties compared against ConfigSection, one static collection per
		/// property is built once and shared, so every options object with the same PrefsProp uses
		/// the names of whichever built it first; any other PrefsProp gets base.Properties, which
		/// is not cached.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties { get {
			if (Opt.PrefProps == null) {
				// properties are dynamic based on what attribute collection we're showing
				if (Opt.PrefsProp == ConfigSection._prefsProp0) {
					if (s_PrefPropsInited == null) {
						var newp = Opt.NewPrefProps ();
						// The barrier makes the built collection visible whole before it is
						// published; two threads may both build one, and either result holds the
						// same names.
						Thread.MemoryBarrier (); // force flush potentially shared stuff
						s_PrefPropsInited = newp;
					}
					return Opt.PrefProps = s_PrefPropsInited;
				}
				if (Opt.PrefsProp == ConfigSection._prefsProp1) {
					if (s_PrefPropsSaved == null) {
						var newp = Opt.NewPrefProps ();
						Thread.MemoryBarrier (); // force flush potentially shared stuff
						s_PrefPropsSaved = newp;
					}
					return Opt.PrefProps = s_PrefPropsSaved;
				}
				return base.Properties;
			}
			return Opt.PrefProps;
		}}
		public string Key { get { return (string)base[Opt.KeyName]; } set { base[Opt.KeyName] = value; } }
		public string Value { get {
			return (string)base[Opt.ValueName];
		} set {
			base[Opt.ValueName] = value;
		}}
		/// <summary>
		/// Makes a new element with the current Key and Value that shares the same options.
		/// </summary>
		public ConfigPref Clone () { return new ConfigPref (Opt, Key, Value); }
	}
}
