namespace WebAlvetor.FlashEngine
{
	/// <summary>
	/// A script object that wraps a System.Xml node (XML documents and XML nodes).
	/// </summary>
	internal interface aye
	{
		System.Xml.XmlNode __nabe3f0eef90f5cc0e1ca6d93();
	}

	/// <summary>
	/// The XML.status codes of the SWF player: 0 when the last parse succeeded, a negative code
	/// when it failed.
	/// </summary>
	internal enum bap
	{
		Success = 0,
		ParseFailed = -6,
		OutOfMemory = -7
	}

	abstract partial class SwfData
	{
		public static partial class DisplayProperties
		{
			/// <summary>
			/// One display property of the getProperty/setProperty tables: its name, getter and
			/// setter.
			/// </summary>
			private readonly struct ays
			{
				public readonly string qot;
				public readonly Function.CallMethod qou;
				public readonly Function.CallMethod qov;

				public ays(string name, Function.CallMethod getter, Function.CallMethod setter)
				{
					qot = name;
					qou = getter;
					qov = setter;
				}
			}
		}
	}
}
