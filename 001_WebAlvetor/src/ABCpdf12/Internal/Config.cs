/*
 * Keeps a collection of preference entries, keyed by each entry's Key, and a single shared
 * ConfigSettings object that holds a copy of that collection. ConfigSettings loads the copy from
 * the application configuration section when it is first created, and SetSection can replace it
 * later. Read and Write find an entry by key while holding a lock on the instance. They return
 * false when no copy is loaded or the key is absent. Writes change only the entries made by Clone.
 */
using System.Configuration;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal {
	/// <summary>
	/// The constructor is private, so only the nested sealed subclasses can create instances, and
	/// each one passes in its own static ConfigOptions. New lets Clone build an instance of the
	/// same subclass.
	/// </summary>
	internal abstract class ConfigPrefs : ConfigurationElementCollection {
		internal sealed class Prefs0 : ConfigPrefs {
			public Prefs0() : base(_options) { }
			static readonly ConfigOptions _options = new ConfigOptions(ConfigSection._prefsProp0, ConfigSection.Prefs0Name, ConfigSection.Prefs1Name, ConfigSection.Prefs1PropName);
			protected override ConfigPrefs New() { return new Prefs0(); }
		}
		internal sealed class Prefs1 : ConfigPrefs {
			public Prefs1() : base(_options) { }
			static readonly ConfigOptions _options = new ConfigOptions(ConfigSection._prefsProp1, ConfigSection.Prefs1Name, ConfigSection.Prefs1PropName, ConfigSection.Prefs0Name);
			protected override ConfigPrefs New() { return new Prefs1(); }
		}

		internal const string PrefsName0 = "preferences";
		internal const string PrefsName1 = "Preferences";

		/// <summary>
		/// Every element created by this collection is given these options, so each entry carries
		/// the options of the subclass that made it.
		/// </summary>
		internal ConfigOptions _options;

		protected abstract ConfigPrefs New();
		private ConfigPrefs(ConfigOptions tOptions) {
			_options = tOptions;
		}

		protected override ConfigurationElement CreateNewElement() {
			return new ConfigPref(_options, string.Empty, string.Empty);
		}
		protected override object GetElementKey(ConfigurationElement element) {
			return (element as ConfigPref).Key;
		}

		public new ConfigPref this[int index] {
			get { return (ConfigPref)BaseGet(index); }
			// If the slot is already occupied, the old entry is removed first so that the new one
			// takes that index.
			set {
				if (BaseGet(index) != null) BaseRemoveAt(index);
				BaseAdd(index, value);
			}
		}
		public new ConfigPref this[string key] {
			get { return (ConfigPref)BaseGet(key); }
		}
		public int IndexOf(ConfigPref entry) {
			return BaseIndexOf(entry);
		}
		public void Add(ConfigPref entry) {
			BaseAdd(entry);
		}
		public void Remove(ConfigPref entry) {
			// Only entries found in this collection are removed by key, so passing an entry that
			// is not in it changes nothing.
			if (BaseIndexOf(entry) >= 0)
				BaseRemove(entry.Key);
		}
		public void RemoveAt(int index) {
			BaseRemoveAt(index);
		}
		public void Remove(string key) {
			BaseRemove(key);
		}
		public void Clear() {
			BaseClear();
		}

		/// <summary>
		/// The result is the same subclass, with each entry's Clone result added in the original
		/// order.
		/// </summary>
		public ConfigPrefs Clone() {
			ConfigPrefs result = New();
			foreach (ConfigPref configPref in this) {
				result.Add(configPref.Clone());
			}
			return result;
		}
	}

	internal sealed class ConfigSettings {
		public static readonly ConfigSettings Instance = new ConfigSettings();
		private ConfigPrefs _prefs;
		/// <summary>
		/// Both steps swallow exceptions, so creating Instance never throws. A missing or failing
		/// section leaves _prefs null, and IsAvailable is then false.
		/// </summary>
		private ConfigSettings() {
			try {
				Internal.MSHtml.DocAddMSHtml.PrepareRegistry();
			} catch {
			}

			try {
				ConfigSection section = ConfigurationManager.GetSection(ConfigSection.Prefs1Name) as ConfigSection;
				if (section != null)
					_prefs = section.Preferences.Clone();
			} catch {
				_prefs = null;
			}
		}

		/// <summary>
		/// Every lock in this class is taken on the instance itself, which protects access to
		/// _prefs.
		/// </summary>
		private object ThisLock() {
			return this;
		}

		public void SetSection(ConfigSection configSection) {
			lock (ThisLock()) {
				_prefs = configSection != null ? configSection.Preferences.Clone() : null;
			}
		}

		public bool IsAvailable {
			get { return _prefs != null; }
		}
		/// <summary>
		/// The text is read while the lock is held but parsed after it is released. A missing key
		/// sets value to 0 and returns false, and text that cannot be parsed also returns false.
		/// </summary>
		public bool Read(string key, out int value) {
			string valueStr;
			lock (ThisLock()) {
				ConfigPref pref = GetEntry(key);
				if (pref == null) {
					value = 0;
					return false;
				}

				valueStr = pref.Value;
			}

			if (!Utilities.TryParseInt32(valueStr, out value))
				return false;

			return true;
		}
		public bool Write(string key, int value) {
			lock (ThisLock()) {
				ConfigPref pref = GetEntry(key);
				if (pref == null)
					return false;

				// Invariant formatting keeps the stored text independent of the current thread
				// culture.
				pref.Value = value.ToString(NumberFormatInfo.InvariantInfo);
			}
			return true;
		}

		public bool Read(string key, out string value) {
			lock (ThisLock()) {
				ConfigPref pref = GetEntry(key);
				if (pref == null) {
					value = null;
					return false;
				}
				value = pref.Value;
			}
			return true;
		}
		public bool Write(string key, string value) {
			lock (ThisLock()) {
				ConfigPref pref = GetEntry(key);
				if (pref == null)
					return false;

				pref.Value = value;
			}
			return true;
		}

		/// <summary>
		/// Callers already hold the lock. The result is null when no copy is loaded or when the key
		/// is not present.
		/// </summary>
		private ConfigPref GetEntry(string key) {
			if (!IsAvailable)
				return null;

			return _prefs[key];
		}
	}
}
