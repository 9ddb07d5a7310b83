/*
 * Describes key/value preference elements for System.Configuration. ConfigOptions holds the names
 * of the key and value attributes, and ConfigPref reads and writes its Key and Value under those
 * names. ConfigPref builds its property collection on first use and caches it on the shared
 * options; for ConfigSection's two preference properties, it also shares one static collection per
 * property.
 */
using System.Diagnostics;
using System.Configuration;


namespace WebAlvetor.ABCpdf14.Internal
{
	sealed class ConfigOptions
	{
#pragma warning disable IDE0044 // Add readonly modifier
#pragma warning disable IDE1006 // Naming Styles
		/// <summary>
		/// Starts null, and ConfigPref.Properties fills it the first time it is asked for.
		/// </summary>
		public ConfigurationProperty PrefsProp;
		public ConfigurationPropertyCollection PrefProps;
		public string PrefsName;
		public string KeyName;
		public string ValueName;
#pragma warning restore IDE1006
#pragma warning restore IDE0044

		public ConfigOptions(ConfigurationProperty prop, string prefs, string key, string value)
		{
			this.PrefsProp = prop;
			this.PrefsName = prefs;
			this.KeyName = key;
			this.ValueName = value;
		}

		public ConfigurationPropertyCollection NewPrefProps()
		{
			ConfigurationPropertyCollection props = new ConfigurationPropertyCollection();
			// Both attributes are required strings that default to empty; the key one is also
			// marked as the element's key.
			props.Add(new ConfigurationProperty(this.KeyName, typeof(string), string.Empty, ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey));
			props.Add(new ConfigurationProperty(this.ValueName, typeof(string), string.Empty, ConfigurationPropertyOptions.IsRequired));
			return props;
		}
	}
	sealed class ConfigPref : ConfigurationElement
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static ConfigurationPropertyCollection _prefProps0;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static ConfigurationPropertyCollection _prefProps1;
#pragma warning disable IDE1006 // Naming Styles
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ConfigOptions _options;
#pragma warning restore IDE1006

		public ConfigPref(ConfigOptions options, string key, string value)
		{
			// _options must be set before Key and Value, because their setters look up the
			// attribute names through it.
			this._options = options;
			this.Key = key;
			this.Value = value;
		}
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				if (_options.PrefProps != null) { return _options.PrefProps; }
				else if (_options.PrefsProp == ConfigSection._prefsProp0)
				{
					if (_prefProps0 == null)
					{
						ConfigurationPropertyCollection perfProps = _options.NewPrefProps();
						// The barrier makes sure the collection is fully built before other
						// threads can see it in the static field.
						System.Threading.Thread.MemoryBarrier();
						_prefProps0 = perfProps;
					}
					return _options.PrefProps = _prefProps0;
				}
				else if (_options.PrefsProp == ConfigSection._prefsProp1)
				{
					if (_prefProps1 == null)
					{
						ConfigurationPropertyCollection perfProps = _options.NewPrefProps();
						System.Threading.Thread.MemoryBarrier();
						_prefProps1 = perfProps;
					}
					return _options.PrefProps = _prefProps1;
				}
				else { return base.Properties; }
			}
		}
		public string Key
		{
			get { return (string)this[_options.KeyName]; }
			set { this[_options.KeyName] = value; }
		}
		public string Value
		{
			get { return (string)this[_options.ValueName]; }
			set { this[_options.ValueName] = value; }
		}
		/// <summary>
		/// The copy shares the same options object, and so the same cached property collection.
		/// </summary>
		public ConfigPref Clone()
		{
			return new ConfigPref(_options, this.Key, this.Value);
		}
	}
}
