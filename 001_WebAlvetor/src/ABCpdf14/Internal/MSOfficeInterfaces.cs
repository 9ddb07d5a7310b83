using WebAlvetor.ABCpdf14.Internal.MSOfficeDetails;

namespace WebAlvetor.ABCpdf14.Internal
{
	/// <summary>
	/// An Office application driven over automation (Word, PowerPoint, Publisher, Excel), as the pool and the
	/// importer use it.
	/// </summary>
	internal interface IMSOfficeApplication
	{
		object SyncRoot { get; }
		void EnableMacros();
		void DisableMacros();
		IMSOfficeDocument OpenDocument(string filename, string password, int timeout);
		bool HasOpenDocuments();
		void Quit();
		bool ProcessIsAlive();

		/// <summary>
		/// After Quit: lets the automation wrappers that are no longer referenced be finalized, so that their
		/// hold on the application is released and its process can end.
		/// </summary>
		void ConfirmUsageReleased()
		{
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
		}
	}

	/// <summary>
	/// A document open in an Office application, exported to a fixed format.
	/// </summary>
	internal interface IMSOfficeDocument : System.IDisposable
	{
		PostProcessInfo Export(string path, ExportOptions options);
	}
}
