using System.Windows;

namespace messenger_6
{
	public partial class App : Application
	{
	}
}
