/*
 * Runs an RTF-to-XPS conversion on a new single-threaded apartment thread and waits up to a
 * timeout. The worker stores either a result or the exception it caught. If there is no result,
 * Run rethrows that exception wrapped in a PDFException. If neither arrived in time, Run aborts
 * the converter's resources through the parameters and throws TimeoutException.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;

using WebAlvetor.ABCpdf14.Internal;

namespace WebAlvetor.ABCpdf14.Internal
{
	// runs RTF->XPS in a separate STA thread
	internal sealed class ImportRtfTask
	{
		private ImportRtfTaskReturn result;
		private Exception err;
		public ImportRtfTask() { }

		private void DoTask_(object args)
		{
			try { result = DoTask((ImportRtfTaskParameters)args); }
			catch (Exception ex) { err = ex; }
		}
		
		public static ImportRtfTaskReturn Run(ImportRtfTaskParameters pars, int timeoutMS)
		{
			ImportRtfTask impl = new ImportRtfTask();
			
			Thread thrd = new Thread(new ParameterizedThreadStart(impl.DoTask_));
			
			thrd.SetApartmentState(ApartmentState.STA);
			
			thrd.Start(pars);
			thrd.Join(timeoutMS);
			
			if (impl.result == null)
			{
				if (impl.err != null) throw PDFException.Create(impl.err.Message, impl.err);

				pars.Abort();
				throw new TimeoutException(am.bkj(1512789041));
			}
					
			return impl.result;
		}

		private static ImportRtfTaskReturn DoTask(ImportRtfTaskParameters args)
		{
			ImportRtfTaskReturn ret = new ImportRtfTaskReturn();
			
			ImportRtf rtfConv = new ImportRtf();
			// Publishing the converter in args.Task lets a timed-out Run reach it through Abort.
			args.Task = rtfConv;
			try
			{
				rtfConv.SetSize(args.PageWidthPoints, args.PageHeightPoints);

				if (args.SrcPath != null) rtfConv.SetContent(args.SrcPath);
				else if (args.SrcData != null) rtfConv.SetContent(args.SrcData);
				else throw new ArgumentException(am.bkj(1512789021));

				if (args.DstPath != null) rtfConv.SaveToXps(args.DstPath);
				else ret.Data = rtfConv.GetAsXps();
			}
			finally
			{
				rtfConv.Clear();
				
				// Shuts down the dispatcher WPF created on this thread, if any, before args.Task
				// is cleared.
				Dispatcher dispatch = Dispatcher.FromThread(Thread.CurrentThread);
				if (dispatch != null) dispatch.InvokeShutdown();
					
				args.Task = null;
			}
			// Records the process private memory size after the conversion.
			ret.PrivateBytes = Process.GetCurrentProcess().PrivateMemorySize64;
			return ret;
		}
	}
}
