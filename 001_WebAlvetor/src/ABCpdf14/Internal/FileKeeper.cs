/*
 * Tracks temporary files and folders and deletes them when the keeper is disposed, finalised or
 * cleared. Keepers joined through JoinManage share a PathShare, a reference-counted map of paths,
 * so a path still held by another joined keeper survives until its last holder purges it. Merged
 * PathShares redirect to a surviving one; each access locks that chain, works on the final node's
 * Paths, then shortens the chain and unlocks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;

namespace WebAlvetor.ABCpdf14.Internal
{
	internal sealed class FileKeeper : IDisposable
	{
		internal sealed class SharedFileOwners
		{
			public int RefCount;
		}

		internal sealed class PathShare
		{
			public PathShare()
			{
				// The low 32 bits come from the hash code and the high bits from a static counter,
				// so each instance gets a distinct Id used to order lock acquisition.
				Id = (((uint)this.GetHashCode()) | ((long)System.Threading.Interlocked.Increment(ref _idPool) << 32));
			}

			/// <summary>
			/// Leaves the caller holding a lock on every node it walked (on this only if lockThis).
			/// These locks must be released through ShortenRedirectionAndUnlock with the returned
			/// final node.
			/// </summary>
			public PathShare GetFinalRedirectAndLock(bool lockThis)
			{
				if (lockThis)
				{
					System.Threading.Monitor.Enter(this);
				}
				PathShare shareRedirect = this;
				while (shareRedirect.Redirect != null)
				{
					shareRedirect = shareRedirect.Redirect;
					System.Threading.Monitor.Enter(shareRedirect);
				}
				return shareRedirect;
			}

			/// <summary>
			/// Avoids deadlock by always entering the node with the smaller Id first. Once a locked
			/// node has no redirect, the other chain is locked to its end. With lockThis false, the
			/// walk starts from each node's redirect. On return, both refs hold final nodes.
			/// </summary>
			public static void GetFinalRedirectAndLock2(ref PathShare share0, ref PathShare share1, bool lockThis)
			{
				if (!lockThis)
				{
					share0 = share0.Redirect;
					share1 = share1.Redirect;
				}
				if (share0 != null && share1 != null)
				{
					for (; ; )
					{
						if (share0.Id <= share1.Id)
						{
							System.Threading.Monitor.Enter(share0);
							if (share0.Redirect == null)
							{
								share1 = share1.GetFinalRedirectAndLock(true);
								return;
							}
							share0 = share0.Redirect;
						}
						else
						{
							System.Threading.Monitor.Enter(share1);
							if (share1.Redirect == null)
							{
								share0 = share0.GetFinalRedirectAndLock(true);
								return;
							}
							share1 = share1.Redirect;
						}
					}
				}
				if (share0 != null)
				{
					share0 = share0.GetFinalRedirectAndLock(true);
				}
				else if (share1 != null)
				{
					share1 = share1.GetFinalRedirectAndLock(true);
				}
			}

			/// <summary>
			/// Releases the locks taken while walking a chain and points this node and each
			/// intermediate node directly at redirect, so later walks take one step. A node that is
			/// already final, or already points at redirect, is only unlocked.
			/// </summary>
			public void ShortenRedirectionAndUnlock(bool unlockThis, PathShare redirect, bool unlockRedirect)
			{
				if (this == redirect)
				{
					if (unlockThis & unlockRedirect)
					{
						System.Threading.Monitor.Exit(this);
					}
				}
				else if (Redirect == redirect)
				{ // nothing to shorten
					if (unlockThis)
					{
						System.Threading.Monitor.Exit(this);
					}
					if (unlockRedirect && redirect != null)
					{
						System.Threading.Monitor.Exit(redirect);
					}
				}
				else
				{
					PathShare shareNext = Redirect;
					if (redirect != null)
					{
						Redirect = redirect;
					}
					if (unlockThis)
					{
						System.Threading.Monitor.Exit(this);
					}
					do
					{
						PathShare shareNext2 = shareNext.Redirect;
						if (redirect != null)
						{
							shareNext.Redirect = redirect;
						}
						System.Threading.Monitor.Exit(shareNext);
						shareNext = shareNext2;
					}
					while (!ReferenceEquals(shareNext, redirect));
					if (unlockRedirect && redirect != null)
					{
						System.Threading.Monitor.Exit(redirect);
					}
				}
			}

			/// <summary>
			/// Locks both chains, folds the smaller Paths map into the larger one by adding
			/// RefCounts for shared keys, and redirects the emptied node. For example, {a:1,b:1}
			/// merged with {b:1} leaves {a:1,b:2}. A side with no Paths is simply redirected.
			/// Returns the surviving node.
			/// </summary>
			public PathShare Merge(PathShare share)
			{
				if (this == share)
				{
					return this;
				}
				PathShare first = this;
				PathShare second = share;
				PathShare merged = null;
				GetFinalRedirectAndLock2(ref first, ref second, true);
				try
				{
					if (first == second)
					{
						merged = first;
					}
					else if (second.Paths == null)
					{
						second.Redirect = merged = first;
					}
					else if (first.Paths == null)
					{
						first.Redirect = merged = second;
					}
					else if (second.Paths.Count <= first.Paths.Count)
					{
						if (second.Paths.Count > 0)
						{
							foreach (KeyValuePair<string, SharedFileOwners> kvp in second.Paths)
							{
								SharedFileOwners of;
								if (!first.Paths.TryGetValue(kvp.Key, out of))
								{
									first.Paths.Add(kvp.Key, kvp.Value);
								}
								else
								{
									of.RefCount += kvp.Value.RefCount;
								}
							}
						}
						second.Paths = null;
						second.Redirect = merged = first;
					}
					else
					{
						if (first.Paths.Count > 0)
						{
							foreach (KeyValuePair<string, SharedFileOwners> kvp in first.Paths)
							{
								SharedFileOwners of;
								if (!second.Paths.TryGetValue(kvp.Key, out of))
								{
									second.Paths.Add(kvp.Key, kvp.Value);
								}
								else
								{
									of.RefCount += kvp.Value.RefCount;
								}
							}
						}
						first.Paths = null;
						first.Redirect = merged = second;
					}
				}
				finally
				{
					ShortenRedirectionAndUnlock(true, merged ?? first, merged == null || ReferenceEquals(merged, first));
					share.ShortenRedirectionAndUnlock(true, merged ?? second, merged == null || ReferenceEquals(merged, second));
				}
				return merged;
			}

			/// <summary>
			/// Registers each of a keeper's paths, either starting a count of 1 or adding 1 to an
			/// existing entry, and points that keeper's FileOwners.Shared at the entry.
			/// </summary>
			public void AddPaths(Dictionary<string, FileOwners> paths)
			{
				if (paths != null && paths.Count > 0)
				{
					SharedFileOwners of;
					if (Paths == null || Paths.Count <= 0)
					{
						if (Paths == null)
						{
							Paths = new Dictionary<string, SharedFileOwners>();
						}
						foreach (KeyValuePair<string, FileOwners> kvp in paths)
						{
							of = new SharedFileOwners();
							of.RefCount = 1;
							Paths.Add(kvp.Key, of);
							kvp.Value.Shared = of;
						}
					}
					else
					{
						foreach (KeyValuePair<string, FileOwners> kvp in paths)
						{
							if (!Paths.TryGetValue(kvp.Key, out of))
							{
								of = new SharedFileOwners();
								of.RefCount = 1;
								Paths.Add(kvp.Key, of);
							}
							else
							{
								of.RefCount++;
							}
							kvp.Value.Shared = of;
						}
					}
				}
			}

			static private int _idPool;
			public readonly long Id;
			public PathShare Redirect;
			public Dictionary<string, SharedFileOwners> Paths;
		}

		internal sealed class FileOwners
		{
			public SharedFileOwners Shared;

			/// <summary>
			/// A new entry starts at RefCount 0, and the caller increments it. Nothing happens when
			/// sharedPaths is null.
			/// </summary>
			public void MakeShared(Dictionary<string, SharedFileOwners> sharedPaths, string path)
			{
				if (sharedPaths != null)
				{
					if (!sharedPaths.TryGetValue(path, out Shared))
					{
						Shared = new SharedFileOwners();
						sharedPaths.Add(path, Shared);
					}
				}
			}
		}

		public FileKeeper()
		{
		}

		internal PathShare _pathShare;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, FileOwners> _paths;

		~FileKeeper()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Both the finaliser and Dispose purge. GC.KeepAlive keeps this object reachable until
		/// Purge has finished.
		/// </summary>
		private void Dispose(bool manual)
		{
			Purge();
			GC.KeepAlive(this);
		}

		#region Public Methods

		public void Clear()
		{
			Purge();
			_paths = null;
		}

		/// <summary>
		/// Canonicalises with Path.GetFullPath so that different spellings of one path share a key,
		/// and returns the canonical path.
		/// </summary>
		public string AddPath(string path)
		{
			return AddPathNoCanonicalize(Path.GetFullPath(path));
		}

		/// <summary>
		/// Adding a path already tracked does nothing, so each keeper counts at most once per path
		/// in the shared map.
		/// </summary>
		internal string AddPathNoCanonicalize(string path)
		{
			FileOwners of;
			if (_paths == null || !_paths.TryGetValue(path, out of))
			{
				if (_paths == null)
				{
					_paths = new Dictionary<string, FileOwners>();
				}
				of = new FileOwners();
				if (_pathShare != null)
				{
					PathShare share = _pathShare.GetFinalRedirectAndLock(true);
					try
					{
						// When a merge has redirected _pathShare, its entries now live in the
						// final node. Existing owners are therefore relinked to those entries
						// before _pathShare is replaced.
						if (!ReferenceEquals(_pathShare, share) && _paths.Count > 0)
						{ // move my private paths to shared container
							foreach (KeyValuePair<string, FileOwners> kvp in _paths)
							{
								kvp.Value.Shared = share.Paths[kvp.Key];
							}
						}
						if (share.Paths == null)
						{
							share.Paths = new Dictionary<string, SharedFileOwners>();
						}
						of.MakeShared(share.Paths, path);
						if (of.Shared != null)
						{
							of.Shared.RefCount++;
						}
					}
					finally
					{
						_pathShare.ShortenRedirectionAndUnlock(true, share, true);
					}
					_pathShare = share;
				}
				_paths.Add(path, of);
			}
			return path;
		}

		/// <summary>
		/// Afterwards both keepers reference the same PathShare: a new one when neither had one,
		/// the existing one when only one did, or the result of Merge when both did.
		/// </summary>
		public void JoinManage(FileKeeper keeper)
		{
			if (this == keeper)
			{
				return;
			}
			if (_pathShare == null)
			{
				if (keeper._pathShare == null)
				{
					PathShare sh = new PathShare();
					// The larger map is added first so it fills the empty share directly, and only
					// the smaller one goes through per-key lookups.
					if (keeper._paths != null && (_paths == null || _paths.Count < keeper._paths.Count))
					{
						sh.AddPaths(keeper._paths);
						sh.AddPaths(_paths);
					}
					else
					{
						sh.AddPaths(_paths);
						sh.AddPaths(keeper._paths);
					}
					keeper._pathShare = sh;
				}
				else
				{
					keeper._pathShare.AddPaths(_paths);
				}
				_pathShare = keeper._pathShare;
			}
			else
			{
				if (keeper._pathShare == null)
				{
					_pathShare.AddPaths(keeper._paths);
					keeper._pathShare = _pathShare;
				}
				else
				{ // do merge
					keeper._pathShare = _pathShare = _pathShare.Merge(keeper._pathShare); // either pathShare
				}
			}
		}

		internal void JoinManage(PathShare share)
		{
			if (_pathShare == null)
			{
				if (share == null)
				{
					share = new PathShare();
				}
				share.AddPaths(_paths);
				_pathShare = share;
			}
			else if (share != null)
			{
				_pathShare = _pathShare.Merge(share);
			}
		}
		#endregion

		/// <summary>
		/// Without a share, every tracked path is deleted. With a share, each path's count drops by
		/// one, and the path is removed and deleted only when its count reaches zero. The local
		/// list is then emptied.
		/// </summary>
		private int Purge()
		{
			int deletedCount = 0;
			if (_paths != null && _paths.Count > 0)
			{
				if (_pathShare == null)
				{
					foreach (KeyValuePair<string, FileOwners> kvp in _paths)
					{
						if (Purge(kvp.Key))
						{
							deletedCount++;
						}
					}
				}
				else
				{
					PathShare share = _pathShare.GetFinalRedirectAndLock(true);
					try
					{
						foreach (KeyValuePair<string, FileOwners> kvp in _paths)
						{
							SharedFileOwners of = share.Paths[kvp.Key];
							if (of.RefCount > 0)
							{
								of.RefCount--;
							}
							if (of.RefCount <= 0)
							{
								share.Paths.Remove(kvp.Key);
								if (Purge(kvp.Key))
								{
									deletedCount++;
								}
							}
						}
					}
					finally
					{
						_pathShare.ShortenRedirectionAndUnlock(true, share, true);
					}
					_pathShare = share;
				}
				_paths.Clear();
			}
			return deletedCount;
		}

		/// <summary>
		/// Deletes a file, or a folder with its contents. Any exception is swallowed so purging
		/// goes on with the remaining paths.
		/// </summary>
		static private bool Purge(string path)
		{
			bool ret = false;
			try
			{
				if (File.Exists(path))
				{
					ret = true;
					File.Delete(path);
				}
				else if (Directory.Exists(path))
				{
					ret = true;
					Directory.Delete(path, true);
				}
				ret = false;
			}
			catch
			{
			}
			return ret;
		}
	}
}
