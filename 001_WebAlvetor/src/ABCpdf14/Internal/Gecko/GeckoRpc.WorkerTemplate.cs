namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	internal sealed partial class GeckoRpc
	{
		private sealed partial class GeckoPool
		{
			internal sealed partial class WorkerTemplate
			{
				/// <summary>The Gecko host program is installed, not generated, so nothing is deleted.</summary>
				public void Dispose()
				{
				}
			}
		}
	}
}
