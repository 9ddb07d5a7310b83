namespace WebAlvetor.TaskGarden.Internal
{
	/// <summary>
	/// Hidden-string table of TaskGarden. The encoded texts are not part of this code base, so each
	/// lookup gives back a placeholder: the key itself.
	/// </summary>
	internal static class R
	{
		public static string bkj(int key)
		{
			return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
