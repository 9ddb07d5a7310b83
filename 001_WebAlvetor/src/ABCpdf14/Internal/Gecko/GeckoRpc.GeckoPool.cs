/*
 * Builds the Gecko worker pool on first use and counts its users under one lock. The first Enter
 * with options builds the pool, and later calls only add to the count. Exit only takes from the
 * count and leaves the pool in place. Until the pool exists, the getters fall back to the stored
 * settings or to null or zero.
 */
using System.IO;
using WebAlvetor.TaskGarden;
using WebAlvetor.TaskGarden.Core;

namespace WebAlvetor.ABCpdf14.Internal.Gecko
{
	internal sealed partial class GeckoRpc
	{
		/// <summary>
		/// The pool of Gecko host processes. The first Enter starts it: one profile folder for the
		/// workers, deleted when they end, and the ABCGecko host program found next to the library;
		/// Exit gives the count back, and idle workers are retired by the pool's own timer.
		/// </summary>
		private sealed partial class GeckoPool
		{
			object SyncRoot { get { return this; } }

			public bool Enter(HtmlManagedOptions managedOptions)
			{
				lock (SyncRoot) {
					// The count goes up before the pool check, so every caller owes one Exit,
					// including one that finds the pool already built and gets false back.
					m_enterCount++;
					if (m_pool != null) {
						return false;
					}
					try {
						m_tempDirectory = new TempDirectory("ABCGecko");
						m_installDir = Path.GetDirectoryName(GetCurrentLocation());
						m_xulRunnerDir = Path.Combine(m_installDir, "XULRunner");
						string host = GetABCGeckoPath(GetCurrentLocation(), m_installDir, ChecksFile());
						InstanceStartInfo info = new InstanceStartInfo();
						info.RunIn = RunIn.NewProcess;
						info.Communication = NSettings.TaskGardenIPC;
						info.FolderToDeleteOnExit = m_tempDirectory.Path;
						if (managedOptions != null) {
							managedOptions.SetUpInstanceStartInfo(info);
						}
						// The formatter cache is made only while it is still null, so later pools
						// reuse it.
						if (s_formatterCache == null) {
							BasicFormatterCache.SetNewCache(ref s_formatterCache);
						}
						// The size is m_maxInstanceCount at this moment, raised to 1 when it is 0
						// or less; from then on GetMaxInstanceCount reports the pool's Size
						// instead.
						m_pool = Pool<IGeckoWorker>.Create<GeckoWorker>(s_formatterCache, info, new WorkerTemplate(host, null), true, System.Math.Max(1, m_maxInstanceCount));
						HtmlManagedOptions.SetUpPool(managedOptions, m_pool);
						if (RetryEvents.CallRetry != null) {
							m_pool.CallRetry += RetryEvents.CallRetry;
						}
						m_folderGuard.Start(m_tempDirectory.Path);
					}
					catch {
						// Takes back the count added above so a failed start leaves no user
						// counted; if the failure came before m_pool was set, the next Enter tries
						// the whole start again.
						m_enterCount--;
						throw;
					}
					return true;
				}
			}

			public int Enter(InstanceStateCondition condition)
			{
				lock (SyncRoot) {
					// Gives 0 when no pool has been built yet, otherwise what RecycleInstances
					// returns for the condition.
					return m_pool == null ? 0 : m_pool.RecycleInstances(condition);
				}
			}

			public void Exit()
			{
				lock (SyncRoot) {
					// Only lowers the count; nothing here stops the pool when it reaches zero.
					m_enterCount--;
				}
			}

			public Pool<IGeckoWorker> GetPool() { return m_pool; }
			public int GetMaxInstanceCount() { return m_pool == null ? m_maxInstanceCount : m_pool.Size; }
			public void SetMaxInstanceCount(int value) { m_maxInstanceCount = value; }
			public bool GetHasStartedWorkers() { return m_pool != null && m_pool.CountStarted > 0; }
			public int GetWorkerCount() { return m_pool == null ? 0 : m_pool.CountNonNull; }
			public string GetProfileBase() { return m_tempDirectory == null ? null : m_tempDirectory.Path; }
			public string GetInstallDir() { return m_installDir; }
			public string GetXULRunnerDir() { return m_xulRunnerDir; }
		}
	}
}
