/*
 * Manages temporary files: each instance lazily picks a unique GUID-based path in a shared temp
 * folder, opens one read-write stream on it on demand, and deletes the file on Dispose or
 * finalization unless Detach has released it. The folder is held in a static path guarded by a
 * lock on the type; GetTempPath resolves it from SetTempPath, then NSettings.TempDir, then a
 * subfolder of the system temp path. FromStream and FromData fill a new file and close its stream.
 * TidyUp deletes matching files and directories older than one day, at most once per process.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using WebAlvetor.ABCpdf12.Exporters;

namespace WebAlvetor.ABCpdf12.Internal {
	//work-with temp files -----
	//
	internal sealed class TempFile : IDisposable
	{
		/// <summary>
		/// Set before cleanup starts, so a second Dispose or the finalizer after Dispose does
		/// nothing.
		/// </summary>
		private bool mDisposed;
		private string mFP, mUri;
		private FileStream mFS;
		private string mExt = AH.mB6i[1];

		//file -----
		//
		public TempFile()
		{
			this.mFP = null;
			this.mFS = null;
		}
		public TempFile(string mExt)
		{
			mFP = null;
			mFS = null;
			// The extension always gets a leading dot: "pdf" and ".pdf" both become ".pdf".
			this.mExt = mExt.StartsWith(".", StringComparison.OrdinalIgnoreCase) ? mExt : ("." + mExt);
		}

		//statics -----
		//
		private static string gTempPath = null;
		public static void SetTempPath(string pPath,bool pTest) {
			if(pPath.Length>0) {
				if(pPath[pPath.Length-1]!='\\') pPath += "\\";
				lock(typeof(TempFile)) {
					// The probe runs only when pTest is set and the path actually changes; setting
					// the same path again skips it.
					if(pTest) pTest=(gTempPath!=pPath);
					gTempPath = pPath;
				}
				if(pTest) { //try and open and close a file
					TempFile pTempFile = new TempFile();
					try {
						// Opening the stream creates the file, and Dispose then deletes it. An
						// exception from an unusable folder still reaches the caller after
						// cleanup.
						pTempFile.GetFileStream();
					} finally {
						pTempFile.Dispose();
					}
				}
			}
		}
		public static TempFile FromStream(string mExt, Stream pStream) {
			TempFile pTempFile = new TempFile(mExt);
			if(pStream!=null) {
				CopyStream(pStream,pTempFile.GetFileStream());
				// The stream is closed so that other code can open the file by Path. The file
				// itself stays until Dispose.
				pTempFile.CloseStream();
			}
			return pTempFile;
		}
		public static TempFile FromData(string mExt, byte[] pData) {
			TempFile pTempFile = new TempFile(mExt);
			if(pData!=null) {
				pTempFile.GetFileStream().Write(pData,0,pData.Length);
				pTempFile.CloseStream();
			}
			return pTempFile;
		}
		private static void CopyStream(Stream pIn, Stream pOut) {
			int nBuf = 8192;
			//
			if(pIn.CanSeek) {
				// The copy starts at the beginning of a seekable stream, whatever its current
				// position. An empty seekable stream gives a zero-byte buffer, and the first Read
				// returns 0 and ends the loop.
				pIn.Seek(0,SeekOrigin.Begin);
				if(nBuf>pIn.Length) nBuf = (int)pIn.Length;
			}
			//
			byte[] pBuf = new byte[nBuf];
			while(true) {
				int nRead = pIn.Read(pBuf,0,nBuf);
				if(nRead<=0) break;
				pOut.Write(pBuf,0,nRead);
			}
		}

		//dispose -----
		//
		~TempFile() { this.Dispose(false); }
		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		private void Dispose(bool bDisposing) {
			if(!mDisposed) {
				mDisposed = true;
				//
				try {
					CloseStream();
					// Close must come before delete, because an open stream would block
					// File.Delete. Failures are swallowed so that disposal never throws.
					RemoveFile();
				} catch {}
			}
		}
		public string Detach() {
			string pRet = this.Path;
			CloseStream();
			// Clearing mFP keeps Dispose from deleting the file, so the caller now owns it. The
			// next Path access generates a fresh name.
			mFP = null;
			return pRet;
		}

		//properties -----
		//
		public string Path {
			get {
				// The name is generated on first use, so a TempFile that is never touched costs
				// nothing on disk.
				if(mFP==null) mFP = MakeFilePath(mExt);
				return mFP;
			}
		}
		public string Uri {
			get {
				if(mUri==null) {
					mUri = new Uri(Path).AbsoluteUri;
				}
				return mUri;
			}
		}
		public FileStream GetFileStream() {
			if(mFS==null) mFS = new FileStream(Path,FileMode.OpenOrCreate,FileAccess.ReadWrite);
			return mFS;
		}

		public bool Writable {
			get {
				FileStream pFS = null;
				try {
					pFS = GetFileStream();
				} catch {}
				// Returns true once the stream is opened, and that stream stays open as mFS.
				return (pFS!=null);
			}
		}
		public void CloseStream() {
			if(mFS!=null) {
				try {
					mFS.Close();
				} catch (Exception pException) {
					try {
						Log.UniqueError(AH.mB6i[2],mFP+AH.mB6i[3]+pException.Message);
					} catch {}
				}
				// Cleared even when Close failed, so a later GetFileStream opens a new stream.
				mFS = null;
			}
		}
		private void RemoveFile() {
			if(mFP!=null) {
				DeleteFile(mFP);
				mFP = null;
			}
		}
		public static void DeleteFile(string pPath) {
			try {
				File.Delete(pPath);
			}
			catch(Exception pException) {
				try {
					// Logs only when the file is still present after the failure; an
					// already-missing file is silent.
					if(File.Exists(pPath))
						Log.UniqueError(AH.mB6i[4],pPath+AH.mB6i[5]+pException.Message);
				} catch {}
			}
		}
		private static string MakeFilePath(string pExt) {
			string pPath = GetTempPath();
			if(pPath.Length>0 && !pPath.EndsWith("\\",StringComparison.InvariantCulture))
				pPath += "\\";

			string pFP = null;
			int nInit = 1000; // wait for up to about 80 seconds to see if a directory becomes accessible before giving up ...
			do {
				try {
					// Each try generates a new GUID name. A free name returns at once; a taken one
					// waits 80 ms before the next try.
					while(nInit-->0) {
						pFP = pPath + Guid.NewGuid() + pExt;
						if(!FileUtils.FileExistsWithPermission(pFP))
							return pFP;
						Thread.Sleep(80);
					}
				}
				catch {
					// An exception costs 99 extra tries on top of the decrement, so at most about
					// ten failing attempts are made before giving up.
					if(nInit<=99)
						break;
					else
						nInit -= 99;
					Thread.Sleep(80);
				}
			}
			while(nInit>0);

			// pFP is null only if no try ever ran, so a name is generated without checking.
			// Otherwise the last name tried is returned.
			if(pFP==null)
				pFP = pPath + Guid.NewGuid() + pExt;
			return pFP;
		}

		internal static string GetTempPath() {
			lock(typeof(TempFile)) {
				if(string.IsNullOrEmpty(gTempPath))
					gTempPath = NSettings.TempDir;
				// The fallback is a fixed subfolder of the long-form system temp path.
				if(string.IsNullOrEmpty(gTempPath))
					gTempPath = System.IO.Path.Combine(SafePInvoke.GetLongPathName(System.IO.Path.GetTempPath()), AH.mB6i[6]);
				try {
					if(!Directory.Exists(gTempPath))
						Directory.CreateDirectory(gTempPath);
				} catch(Exception pException) {
					// No temporary access, or other problem -> try safe mode
					Log.UniqueError(AH.mB6i[7],gTempPath+AH.mB6i[8]+pException.Message);
					// If the folder cannot be created, the system temp root is used directly and
					// the failure is logged.
					gTempPath = SafePInvoke.GetLongPathName(System.IO.Path.GetTempPath());
				}
			}
			return gTempPath;
		}
		//
		//tidy-up-old-files -----
		//
		static bool mTidiedUp = true;
		internal static void TidyUp() {
			try {
				if(mTidiedUp) {
					try {
						DateTime pBefore = DateTime.Now.Subtract(TimeSpan.FromDays(1));
						string pTempPath = GetTempPath();
						TidyUpDirectory(pTempPath,pBefore);
						TidyUpDirectory(System.IO.Path.Combine(pTempPath,AH.mB6i[9]),pBefore);
						TidyUpDirectory(System.IO.Path.Combine(pTempPath,AH.mB6i[10]),pBefore);
						TidyUpDirectory(System.IO.Path.Combine(pTempPath,AH.mB6i[11]),pBefore);
					} catch(Exception) {
					} finally {
						// Reset in finally, so even a failed tidy is not repeated.
						mTidiedUp = false;
					}
				}
			}
			catch {}
		}
		private static void TidyUpDirectory(string pPath, DateTime pBefore) {
			try {
				if(!Directory.Exists(pPath)) return;
				//
				string[] mFile = Directory.GetFiles(pPath);
				foreach(string mStr in mFile) {
					try {
						if(Looks_Like_MyTempFile(mStr) && File.GetCreationTime(mStr)<pBefore)
							File.Delete(mStr);
					} catch {}
				}
				//
				string[] mDir = Directory.GetDirectories(pPath);
				foreach(string mStr in mDir) {
					try {
						// A directory must be old by both creation and last-write time. It is
						// moved to a new GUID name in the same parent before the recursive delete.
						if(Looks_Like_MyTempFile(mStr) && Directory.GetCreationTime(mStr)<pBefore && Directory.GetLastWriteTime(mStr)<pBefore) {
							string pRenamed = Guid.NewGuid().ToString();
							DirectoryInfo pInfo = new DirectoryInfo(mStr);
							pInfo.MoveTo(System.IO.Path.Combine(pInfo.Parent.FullName,pRenamed));
							pInfo.Delete(true);
						}
					} catch {}
				}
			} catch {}
		}
		private static bool Looks_Like_MyTempFile(string mS) {
			string pName = System.IO.Path.GetFileName(mS); // check base name
			//30 chars based on Guid.NewGuid().ToString().Length
			if(pName.Length>30 && pName.Contains(AH.mB6i[12])) return true;
			// A directory name of 12 characters with a dot at index 8, such as "abcdefgh.xyz",
			// also matches.
			if(Directory.Exists(mS) && pName.Length==12 && pName.IndexOf('.')==8) return true;
			if(Directory.Exists(mS)) {
				string mPID = string.Empty;
				string mTimestamp = pName;
				int pSep = mTimestamp.IndexOf('_');
				if(pSep>=0) {
					mPID = mTimestamp.Substring(0,pSep);
					mTimestamp = mTimestamp.Substring(pSep+1);
				}
				// The prefix before '_' must be empty or an integer, and the rest must be 8
				// characters, so "4120_ab12cd34" and "ab12cd34" both match.
				int nPID = 0; bool bPIDOK = (mPID.Length==0 || Int32.TryParse(mPID,out nPID));
				bool bTimestampOK = (mTimestamp.Length==8);
				if(bPIDOK && bTimestampOK) return true;
			}
			//
			if(string.Compare(System.IO.Path.GetExtension(mS), AH.mB6i[13], StringComparison.OrdinalIgnoreCase)==0) return true;
			//
			return false;
		}
	}
}
