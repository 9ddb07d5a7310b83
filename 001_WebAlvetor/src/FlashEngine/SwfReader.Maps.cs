using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfReader {

		/// <summary>
		/// The definitions read so far, by character id; a later definition of an id replaces the
		/// earlier one.
		/// </summary>
		private partial struct bda {
			public void rtc() {
				this.rtb = new SortedDictionary<UInt16, SwfDefinitionTag>();
			}

			public void rtc(SwfDefinitionTag tag) {
				this.rtb[tag.CharacterId] = tag;
			}

			public SwfDefinitionTag rtc(UInt16 characterId) {
				return this.rtb.TryGetValue(characterId, out SwfDefinitionTag tag) ? tag : null;
			}

			public void rtd() {
				this.rtb.Clear();
			}
		}

		/// <summary>
		/// The export names read so far, by character id; the first name given to an id stays.
		/// </summary>
		private partial struct bdb {
			public void rtg() {
				this.rte = new SortedDictionary<UInt16, String>();
			}

			public void rtg(SwfAsset[] assets) {
				if (assets == null) {
					return;
				}
				for (Int32 i = 0; i < assets.Length; i++) {
					if (!this.rte.ContainsKey(assets[i].CharacterId)) {
						this.rte.Add(assets[i].CharacterId, assets[i].Name);
					}
				}
			}

			/// <summary>
			/// Adds each exported definition under its export name; names of ids that were never
			/// defined are left out.
			/// </summary>
			public void rtg(bda definitions, Dictionary<String, SwfDefinitionTag> outAssetDict) {
				foreach (KeyValuePair<UInt16, String> export in this.rte) {
					SwfDefinitionTag tag = definitions.rtc(export.Key);
					if (tag != null) {
						outAssetDict[export.Value] = tag;
					}
				}
			}

			public void rth() {
				this.rte.Clear();
			}
		}
	}
}
