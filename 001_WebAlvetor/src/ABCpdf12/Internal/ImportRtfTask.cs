/*
 * Runs one RTF-to-XPS conversion on a dedicated STA thread, which WPF controls require, and waits
 * for it with a timeout. The worker stores either its result or its exception in instance fields,
 * and the caller reads them after Join. If the worker failed, its exception is rethrown wrapped in
 * a PDFException. Otherwise, with no result, the caller disposes the conversion's open streams and
 * packages through the parameters' Abort and throws TimeoutException.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Threading;

using ae = WebAlvetor.ABCpdf12.Internal.StringObfuscator;

#endregion

namespace WebAlvetor.ABCpdf12.Internal
{
	internal sealed class ImportRtfTask
	{
		private ImportRtfTaskReturn ReturnValue;
		private Exception ReturnException;

		public ImportRtfTask()
		{
		}

		private void Run(object param)
		{
			try {
				ReturnValue = Run((ImportRtfTaskParameters)param);
			} catch(Exception e) {
				ReturnException = e;
			}
		}

		public static ImportRtfTaskReturn Run(ImportRtfTaskParameters parameters, int timeoutInMilliseconds)
		{
			ImportRtfTask instance = new ImportRtfTask();
			Thread worker = new Thread(instance.Run);
			worker.SetApartmentState(ApartmentState.STA);
			worker.Start(parameters);
			worker.Join(timeoutInMilliseconds);
			if (instance.ReturnValue == null) {
				if (instance.ReturnException != null)
					throw PDFException.Create(instance.ReturnException.Message, instance.ReturnException);
				parameters.Abort();
				throw new TimeoutException(ae.amy(-1438672277));
			}
			return instance.ReturnValue;
		}

		private static ImportRtfTaskReturn Run(ImportRtfTaskParameters parameters)
		{
			ImportRtfTaskReturn result = new ImportRtfTaskReturn();
			ImportRtf rtf = new ImportRtf();
			// Published so that Abort on the calling thread can reach this converter; it is
			// cleared again in finally.
			parameters.Task = rtf;
			try {
				rtf.SetSize(parameters.PageWidthPoints, parameters.PageHeightPoints);
				if (parameters.SrcPath != null) rtf.SetContent(parameters.SrcPath);
				else if (parameters.SrcData != null) rtf.SetContent(parameters.SrcData);
				else throw new ArgumentException(ae.amy(-1438677617));

				if (parameters.DstPath != null) rtf.SaveToXps(parameters.DstPath);
				else result.Data = rtf.GetAsXps();
			} finally {
				rtf.Clear();
				// Creating WPF controls gave this thread a dispatcher, and shutting it down lets
				// its resources go before the thread ends.
				Dispatcher dispatcher = Dispatcher.FromThread(Thread.CurrentThread);
				if (dispatcher != null) dispatcher.InvokeShutdown();
				parameters.Task = null;
			}

			Process proc = System.Diagnostics.Process.GetCurrentProcess();
			result.PrivateBytes = proc.PrivateMemorySize64;

			return result;
		}
	}
}
