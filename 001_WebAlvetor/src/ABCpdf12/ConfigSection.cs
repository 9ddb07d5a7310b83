/*
 * Exposes a configuration section whose preferences element can sit under either of two
 * properties, each with its own element type. Preferences reads whichever property the loaded
 * configuration set, preferring the first. Writing switches the active property to the one the new
 * value belongs to before storing it.
 */
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using WebAlvetor.ABCpdf12.Internal;

namespace WebAlvetor.ABCpdf12
{
	#region Macro-generated Preferences code (do not modify by hand)



	/// <summary>
	/// ConfigSect Class.
	/// </summary>
	[Category("Component"), Description("ConfigSect Class.")]
	public sealed class ConfigSection : ConfigurationSection
	{
		/// <summary>
		/// Both properties are registered in sProperties, so ElementInformation can report whether
		/// the configuration set each one.
		/// </summary>
		internal readonly static ConfigurationProperty _prefsProp0 = new ConfigurationProperty(ae.amy(-1438939757), typeof(WebAlvetor.ABCpdf12.Internal.ConfigPrefs.Prefs0));
		internal readonly static ConfigurationProperty _prefsProp1 = new ConfigurationProperty(ae.amy(-1438939775), typeof(WebAlvetor.ABCpdf12.Internal.ConfigPrefs.Prefs1));
		
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly static ConfigurationPropertyCollection sProperties = new ConfigurationPropertyCollection()
		{
			_prefsProp0,
			_prefsProp1
		};

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ConfigurationProperty mPrefsProp = null;

		/// <summary>
		/// ConfigSection constructor.
		/// </summary>
		public ConfigSection()
		{
		}

		/// <summary>
		/// Propertz getter.
		/// </summary>
		protected override ConfigurationPropertyCollection Properties
		{
			get
			{
				return sProperties;
			}
		}

		/// <summary>
		/// The choice is cached in mPrefsProp, so isDefault comes back true only on the call that
		/// fills the cache while neither property was set by configuration.
		/// </summary>
		private ConfigurationProperty GetPrefsProp(out bool isDefault)
		{
			isDefault = false;

			if (mPrefsProp == null)
			{
				PropertyInformationCollection properties = base.ElementInformation.Properties;

				if (properties[ae.amy(-1438939757)].ValueOrigin != PropertyValueOrigin.Default)
				{
					mPrefsProp = _prefsProp0;
				}
				else if (properties[ae.amy(-1438939775)].ValueOrigin != PropertyValueOrigin.Default)
				{
					mPrefsProp = _prefsProp1;
				}
				else
				{
					isDefault = true;
					mPrefsProp = _prefsProp0;
				}
			}

			return mPrefsProp;
		}

		internal WebAlvetor.ABCpdf12.Internal.ConfigPrefs Preferences
		{
			get
			{
				return (WebAlvetor.ABCpdf12.Internal.ConfigPrefs)base[GetPrefsProp(out bool isDefault)];
			}
			set
			{
				// A value of the other property type switches the active property. The old one is
				// cleared first unless it was only the default choice, so the old property does
				// not keep a stale value.
				if (GetPrefsProp(out bool isDefault) != value._options.PrefsProp)
				{
					if (!isDefault)
					{
						base.SetPropertyValue(mPrefsProp, null, false);
					}

					mPrefsProp = value._options.PrefsProp;
				}

				base.SetPropertyValue(mPrefsProp, value, false);
			}
		}
	}
	#endregion Macro-generated Preferences code (do not modify by hand)
}
