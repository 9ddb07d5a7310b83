using System.Runtime.InteropServices;

namespace WebAlvetor.FlashEngine
{
	[StructLayout(LayoutKind.Auto)]
	internal struct Resource<T> where T : class
	{
		/// <summary>
		/// The name of the resource.
		/// </summary>
		public PdfName Name;

		/// <summary>
		/// The value of the resource.
		/// </summary>
		public T Value;

		public Resource(PdfName name, T value)
		{
			Name = name;
			Value = value;
		}

		/// <summary>
		/// Returns the empty resource (Name == null, Value == null).
		/// </summary>
		public static Resource<T> Empty
		{
			get
			{
				// A default struct has both Name and Value null.
				return default(Resource<T>);
			}
		}

		/// <summary>
		/// Gets whether this is an empty resource, i.e. Name == null.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Only Name is checked, so a named resource with a null Value is not empty.
				return Name == null;
			}
		}
	}
}
