using System.ComponentModel;
using WebAlvetor.ABCpdf14.Internal;
using ComponentModel = System.ComponentModel;

namespace WebAlvetor.ABCpdf
{ 
	/// <summary>
	/// XSettings Class.
	/// </summary>
	/// <remarks>
	/// This class provides management of the license key. The license must be set before any classes are instantiated.
	/// This class and its members are static and are not normally instantiated.
	/// <para/>Setting <see cref="LogErrors"/> can be useful when diagnosing problems.
	/// </remarks>
	[ComponentModel.Category("Component"),
	ComponentModel.Description("XSettings Class.")]
	public class XSettings
	{
		/// <summary>
		/// All members are static; an instance has no state of its own.
		/// </summary>
		public XSettings()
		{
		}

		/// <summary>
		/// The current license for the software.
		/// </summary>
		/// <remarks>
		/// This value should be set to a valid license key before any other ABCpdf member is called.
		/// </remarks>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("The current license for the software.")]
		public static string License
		{
			// Reads the licence straight from the engine on each call; nothing is cached here.
			get 
			{
				return NSettings.get_License();
			}

			// Passed straight to the engine. It should be set before any other ABCpdf member is
			// used, as the class remarks require.
			set
			{
				NSettings.put_License(value);
			}

		}

		/// <summary>
		/// Can be used to record exceptions thrown by ABCpdf in the Application Event Log before the exception is passed on to the calling method.
		/// </summary>
		/// <remarks>
		/// This can be useful in diagnosing end-user application problems where access to code is unavailable or diagnosing problems with PDFs in general.
		/// </remarks>
		[ComponentModel.Category("Settings"),
		ComponentModel.Description("Whether to log errors in the Application Event Log.")]
		public static bool LogErrors
		{
			// A process-wide engine flag that affects every later operation, not just this
			// instance.
			get { return NSettings.LogErrors; }
			set { NSettings.LogErrors = value; }
		}
	}
}
