namespace WebAlvetor.FlashWrite
{
	internal sealed partial class DoAction
	{
		private partial struct WriteState
		{
			/// <summary>
			/// Registers a length to fill in when the action at actionIndex is reached: the bytes
			/// written from startPosition, stored at backpatch. Entries stay sorted by action
			/// index, equal indices in the order they were added.
			/// </summary>
			public void AddBackpatch(int actionIndex, long startPosition, long backpatch)
			{
				int index = _Backpatches.BinarySearchForKey(actionIndex);
				if (index < 0)
				{
					index = ~index;
				}
				while (index < _Backpatches.Count && _Backpatches.Keys[index] <= actionIndex)
				{
					index++;
				}
				_Backpatches.Insert(index, actionIndex, new BackpatchRec(startPosition, backpatch));
			}
		}
	}
}
