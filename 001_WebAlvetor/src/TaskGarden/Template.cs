/*
 * Generates an invoker program for this platform and framework into a temporary file, copying it
 * to a caller-given file name if there is one. The template keeps a read stream open on that file
 * and deletes it, with any side files on non-Windows, when disposed or finalized. Through
 * ITemplate it reports that file name, no arguments and delete-on-exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.EnvironmentSpecific;

namespace WebAlvetor.TaskGarden
{
	sealed class Template : ITemplate, IDisposable
	{
		string _fileName;
		bool _disposed;
		FileStream _stream;
		LoadingStrategy _loadingStrategy;

		public Template()
		{
			Init(Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);
		}
		
		public Template(string fileName)
		{
			if (string.IsNullOrEmpty(fileName)) {
				throw NewFileNameException(fileName);
			}

			_fileName = fileName;
			Init(Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);
		}
		
		public Template(Platform platform, Framework framework)
		{
			Init(platform, framework, LoadingStrategy.LoadFrom);
		}
		
		public Template(string fileName, Platform platform, Framework framework)
		{
			if (string.IsNullOrEmpty(fileName)) {
				throw NewFileNameException(fileName);
			}

			_fileName = fileName;
			Init(platform, framework, LoadingStrategy.LoadFrom);
		}

		internal Template(string fileName, Platform platform, Framework framework, LoadingStrategy loadingStrategy)
		{
			if (string.IsNullOrEmpty(fileName)) {
				throw NewFileNameException(fileName);
			}

			_fileName = fileName;
			Init(platform, framework, loadingStrategy);
		}

		/// <summary>
		/// A null name gives ArgumentNullException and an empty one ArgumentException.
		/// </summary>
		static Exception NewFileNameException(string fileName)
		{
			return (null == fileName) ? (Exception)(new ArgumentNullException(SR.ERR_FileName)) : (Exception)(new ArgumentException(SR.ERR_FileName));
		}

		/// <summary>
		/// The strategy is stored before generation, because InitImpl reads _loadingStrategy.
		/// </summary>
		void Init(Platform platform, Framework framework, LoadingStrategy loadingStrategy)
		{
			_loadingStrategy = loadingStrategy;

			ClassicAspLiberator.Run(new Action(delegate {
				InitImpl(platform, framework);
			}));
		}
				
		/// <summary>
		/// Without a file name, the temporary file itself becomes _fileName and is kept; with one,
		/// the temporary file is only a copy source and is deleted in the finally block.
		/// </summary>
		void InitImpl(Platform platform, Framework framework)
		{
			FileStream destination = null;
			string tempGenerated = null;
			bool deleteTempGenerated = false;

			try {
				if (null != _fileName) {
					//
					// If we already exist, we adopt our existing file.  Otherwise it is created, and in both
					// cases it is overwritten with the freshly generated invoker.
					//
					destination = File.Open(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				}
				tempGenerated = Path.GetTempFileName();
				deleteTempGenerated = true;
				ProcessGenerator.GenerateLocalInvoker(new Action<int, Func<Dictionary<string, Assembly>>, string[]>(RpcWorker.EnterServer).Method, tempGenerated, platform, framework, _loadingStrategy);
				if (null != destination) {
					Utils.FileToStream(tempGenerated, destination);
					// On non-Windows the side files named by HostFiles are copied beside the
					// target, and the generated file's Unix mode is copied so the target stays
					// runnable.
					if (!OperatingSystem.IsWindows()) {
						// The launcher script runs the files beside it, so they go along, and it stays runnable.
						foreach (string ending in ProcessGenerator.HostFiles) {
							File.Copy(tempGenerated + ending, _fileName + ending, true);
						}
						File.SetUnixFileMode(_fileName, File.GetUnixFileMode(tempGenerated));
					}
				}
				// The read stream stays open until Dispose.
				_stream = File.Open(_fileName ?? tempGenerated, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				if (null == destination) {
					_fileName = tempGenerated;
					deleteTempGenerated = false;
				}
			}
			finally {
				//
				// Close any files we opened, and delete the temporary invoker file if it was only a copy source.
				//
				if (null != destination) {
					destination.Dispose();
				}
				if (deleteTempGenerated) {
					EnvironmentInfo.DeleteFileSilently(tempGenerated);
				}
				// Temporary side files are removed unless the temporary file is the template's own
				// file.
				if (null != tempGenerated && tempGenerated != _fileName) {
					foreach (string ending in ProcessGenerator.HostFiles) {
						EnvironmentInfo.DeleteFileSilently(tempGenerated + ending);
					}
				}
			}
		}

		#pragma warning disable 414 // The field 'XXX.SomeField' is assigned but its value is never used
		string ITemplate.FileName {
			get { return _fileName; }
		}
		
		string ITemplate.Arguments {
			get { return null; }
		}

		bool ITemplate.DeleteFileOnExit {
			get { return true; }
		}
		#pragma warning restore 414

		internal LoadingStrategy LoadingStrategy {
			get { return _loadingStrategy; }
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~Template()
		{
			Dispose(false);
		}
		
		/// <summary>
		/// Runs once. The stream is disposed only on the Dispose path, since a finalizer must not
		/// touch other managed objects. The file is deleted whether it was given or temporary,
		/// using the name as given if GetFullPath throws.
		/// </summary>
		void Dispose(bool disposing)
		{
			if (_disposed) {
				return;
			}
			_disposed = true;
			if (disposing) {
				if (null != _stream) {
					_stream.Dispose();
				}
			}
			if (null != _fileName) {
				string full = _fileName;
				try {
					full = Utils.GetFullPath(_fileName);
				} catch {}
				if (!string.IsNullOrEmpty(full) && File.Exists(full)) {
					EnvironmentInfo.DeleteFileSilently(full);
				}
				if (!string.IsNullOrEmpty(full) && !OperatingSystem.IsWindows()) {
					foreach (string ending in ProcessGenerator.HostFiles) {
						EnvironmentInfo.DeleteFileSilently(full + ending);
					}
				}
			}
		}
	}
}
