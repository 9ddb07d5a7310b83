namespace WebAlvetor.FlashEngine {
	internal sealed partial class SwfDisplayList {
		public partial struct ControlTagsUpdater {
			/// <summary>
			/// RemoveObject names the character to remove at its depth.
			/// </summary>
			internal sealed partial class RemoveObjectPredicate {
				public bool Matches(SwfVisualTag character) {
					return RemoveTag.Character == null || (character != null && character.CharacterId == RemoveTag.Character.CharacterId);
				}
			}

			/// <summary>
			/// RemoveObject2 removes whatever stands at its depth.
			/// </summary>
			internal sealed partial class RemoveObject2Predicate {
				public bool Matches(SwfVisualTag character) {
					return true;
				}
			}

			/// <summary>
			/// A removal asked for by a script removes the one placement it names.
			/// </summary>
			internal sealed partial class RemoveDirectPredicate {
				public bool Matches(SwfVisualTag character) {
					return character == Tag.Character;
				}
			}
		}
	}
}
