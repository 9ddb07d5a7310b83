using System;
using System.Collections.Generic;

namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfReader {

		/// <summary>
		/// The definitions read so far, by character id; a later definition of an id replaces the
		/// earlier one.
		/// </summary>
		private partial struct DefinitionMap {
			public void Initialize() {
				this.tags = new SortedDictionary<UInt16, SwfDefinitionTag>();
			}

			public void Add(SwfDefinitionTag tag) {
				this.tags[tag.CharacterId] = tag;
			}

			public SwfDefinitionTag Find(UInt16 characterId) {
				return this.tags.TryGetValue(characterId, out SwfDefinitionTag tag) ? tag : null;
			}

			public void Clear() {
				this.tags.Clear();
			}
		}

		/// <summary>
		/// The export names read so far, by character id; the first name given to an id stays.
		/// </summary>
		private partial struct ExportMap {
			public void Initialize() {
				this.names = new SortedDictionary<UInt16, String>();
			}

			public void Add(SwfAsset[] assets) {
				if (assets == null) {
					return;
				}
				for (Int32 i = 0; i < assets.Length; i++) {
					if (!this.names.ContainsKey(assets[i].CharacterId)) {
						this.names.Add(assets[i].CharacterId, assets[i].Name);
					}
				}
			}

			/// <summary>
			/// Adds each exported definition under its export name; names of ids that were never
			/// defined are left out.
			/// </summary>
			public void AddDefinitionsTo(DefinitionMap definitions, Dictionary<String, SwfDefinitionTag> outAssetDict) {
				foreach (KeyValuePair<UInt16, String> export in this.names) {
					SwfDefinitionTag tag = definitions.Find(export.Key);
					if (tag != null) {
						outAssetDict[export.Value] = tag;
					}
				}
			}

			public void Clear() {
				this.names.Clear();
			}
		}
	}
}
