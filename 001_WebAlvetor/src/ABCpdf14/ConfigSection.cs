/*
 * Reads and writes one preferences object that the configuration may supply under either of two
 * property names, each with its own preferences type. GetPathProp picks the name that was actually
 * set in the loaded configuration, falls back to the first when neither was set, and caches the
 * choice on the instance. Preferences reads and writes through that cached property.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Configuration;
using WebAlvetor.ABCpdf14.Internal;
using System.Security.Cryptography.X509Certificates;

namespace WebAlvetor.ABCpdf14 {
	/// <summary>
	/// Specialised configuration section that supports strongly typed preferences.
	/// </summary>
	/// <remarks>You will not typically need to interact with this directly unless implementing a custom application host, or custom performance indicator.</remarks>
	[System.ComponentModel.Category("Component")]
	[System.ComponentModel.Description("ConfigSect Class.")]
	public sealed class ConfigSection : ConfigurationSection
	{
		/// <summary>
		/// Create a new ConfigSection instance.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		public ConfigSection() {
		}
		internal static readonly ConfigurationProperty _prefsProp0 = new ConfigurationProperty(am.bkj(1513043312), typeof(ConfigPrefs.Prefs0));
		internal static readonly ConfigurationProperty _prefsProp1 = new ConfigurationProperty(am.bkj(1513043270), typeof(ConfigPrefs.Prefs1));
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		static ConfigurationPropertyCollection _properties;
		/// <summary>
		/// Configurable properties for this configuration section.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties {
			get {
				if (_properties == null) {
					ConfigurationPropertyCollection properties = new ConfigurationPropertyCollection();
					properties.Add(_prefsProp0);
					properties.Add(_prefsProp1);
					// The barrier makes any thread that sees a non-null _properties also see both
					// entries added. Threads racing on first access may each build an equal
					// collection, and the last write wins.
					System.Threading.Thread.MemoryBarrier();
					_properties = properties;
				}
				return _properties;
			}
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ConfigurationProperty _pathProp;
		/// <summary>
		/// A ConfigSection caches the choice in _pathProp, so the configuration's value origins are
		/// checked only once per instance. Another ConfigurationSection type is checked again on
		/// every call. mayBeEmpty is true only when neither name came from configuration.
		/// </summary>
		static ConfigurationProperty GetPathProp(ConfigurationSection cs, out bool mayBeEmpty) {
			ConfigurationProperty pathProp;
			mayBeEmpty = false;
			ConfigSection m = cs as ConfigSection;
			if ((pathProp = m == null ? null : m._pathProp) == null) {
				PropertyInformationCollection p = cs.ElementInformation.Properties;
				if (p[am.bkj(1513043312)].ValueOrigin != PropertyValueOrigin.Default) {
					pathProp = _prefsProp0;
				} else if (p[am.bkj(1513043270)].ValueOrigin != PropertyValueOrigin.Default) {
					pathProp = _prefsProp1;
				} else {
					mayBeEmpty = true;
					pathProp = _prefsProp0;
				}
				if (m != null) {
					m._pathProp = pathProp;
				}
			}
			return pathProp;
		}
		internal ConfigPrefs Preferences {
			get {
				bool mayBeEmpty;
				return (ConfigPrefs)this[GetPathProp(this, out mayBeEmpty)];
			}
			set {
				bool mayBeEmpty;
				// GetPathProp has already filled _pathProp. When the incoming preferences belong
				// to the other name, the old name's value is cleared first, unless nothing was
				// configured under it.
				if (GetPathProp(this, out mayBeEmpty) != value._options.PrefsProp) {
					if (!mayBeEmpty) {
						SetPropertyValue(_pathProp, null, false);
					}
					_pathProp = value._options.PrefsProp;
				}
 				SetPropertyValue(_pathProp, value, false);
			}
		}
	}
}
