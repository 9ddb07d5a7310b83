using System.Globalization;

namespace WebAlvetor.ABCpdf14.Internal.MSOfficeDetails
{
	static partial class Importer
	{
		partial struct FieldNameCache
		{
			/// <summary>
			/// The field name as it is, or, when unique names are asked for and the name is taken, the name with
			/// the next counter value after it.
			/// </summary>
			public string GetName(string name)
			{
				if (!makeUnique)
					return name;
				string unique = name;
				while (names.Contains(unique))
					unique = name + (++makeUniqueIndex).ToString(CultureInfo.InvariantCulture);
				names.Add(unique);
				return unique;
			}
		}
	}
}
