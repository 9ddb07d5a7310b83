namespace WebAlvetor.ABCpdf13.Objects
{
	using WebAlvetor.ABCpdf14.Internal;
	using System.ComponentModel;
	using System;

	/// <summary>
	/// The <b>Metadata</b> class represents an XMP metadata stream.
	/// </summary>

	[Category("Component")]
	[Description("An XMP Metadata stream.")]
	public class Metadata : StreamObject, IEquatable<Metadata>
	{
		/// <summary>
		/// Creates a new Metadata stream and adds it to the soup if one is supplied.
		/// </summary>

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup) : base(__("Metadata"))
		{
			// Passing null leaves the stream unowned; it then has no ID in a document until added
			// to a soup.
			if (soup != null)
				soup.Add(this);
		}

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, string path) : base(__("Metadata"))
		{
			// The content is loaded before the stream joins the soup, so a failing read throws
			// before anything is added.
			SetFile(path);
			if (soup != null)
				soup.Add(this);
		}

		[Category("Settings")]
		[Description("Metadata constructor.")]
		public Metadata(ObjectSoup soup, byte[] data) : base(__("Metadata"))
		{
			// The data is set before adding, so the soup never holds an empty metadata stream from
			// this constructor.
			SetData(data);
			if (soup != null)
				soup.Add(this);
		}

		///<summary>
		/// Test whether the two Metadata objects are the same.
		///</summary>
		///
		/// <seealso cref="IEquatable{T}.Equals(T)"/>

		[Category("Settings")]
		[Description("Test whether the two Metadata objects are the same.")]
		public new bool Equals(Metadata other)
			=> base.Equals(other);

		/// <summary>
		/// This constructor wraps an existing stream without adding it anywhere, since it already
		/// belongs to the given soup.
		/// </summary>
		internal Metadata(NIndirectObject inIndirectObject, ObjectSoup objects) : base(inIndirectObject, objects) { }

		/// <summary>
		/// The "Title" entry within the Metadata. This corresponds to the <b>dc:title</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Title entry within the Metadata. This corresponds to the dc:title entry.")]
		public string InfoTitle
		{
			// Every Info property reads and writes through the same named entry, so the getter
			// returns what the matching setter stored.
			get => GetInfo(__("InfoTitle"));
			set => SetInfo(__("InfoTitle"), value);
		}

		/// <summary>
		/// The "Author" entry within the Metadata. This corresponds to the <b>dc:creator</b> entry. 
		/// </summary>
		[Category("Settings")]
		[Description("The Author entry within the Metadata. This corresponds to the dc:creator entry. ")]
		public string InfoAuthor
		{
			get => GetInfo(__("InfoAuthor"));
			set => SetInfo(__("InfoAuthor"), value);
		}

		/// <summary>
		/// The "Subject" entry within the Metadata. This corresponds to the <b>dc:description</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Subject entry within the Metadata. This corresponds to the dc:description entry.")]
		public string InfoSubject
		{
			get => GetInfo(__("InfoSubject"));
			set => SetInfo(__("InfoSubject"), value);
		}

		/// <summary>
		/// The "Keywords" entry within the Metadata. This corresponds to the <b>pdf:Keywords</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Keywords entry within the Metadata. This corresponds to the pdf:Keywords entry.")]
		public string InfoKeywords
		{
			get => GetInfo(__("InfoKeywords"));
			set => SetInfo(__("InfoKeywords"), value);
		}

		/// <summary>
		/// The "Creator" entry within the Metadata. This corresponds to the <b>xmp:CreatorTool</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Creator entry within the Metadata. This corresponds to the xmp:CreatorTool entry.")]
		public string InfoCreator
		{
			get => GetInfo(__("InfoCreator"));
			set => SetInfo(__("InfoCreator"), value);
		}

		/// <summary>
		/// The "Producer" entry within the Metadata. This corresponds to the <b>pdf:Producer</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The Producer entry within the Metadata. This corresponds to the pdf:Producer entry.")]
		public string InfoProducer
		{
			get => GetInfo(__("InfoProducer"));
			set => SetInfo(__("InfoProducer"), value);
		}

		/// <summary>
		/// The "CreationDate" entry within the Metadata. This corresponds to the <b>xmp:CreateDate</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The CreationDate entry within the Metadata. This corresponds to the xmp:CreateDate entry.")]
		public string InfoCreationDate
		{
			// Dates are passed through as plain strings, and no format is checked here.
			get => GetInfo(__("InfoCreationDate"));
			set => SetInfo(__("InfoCreationDate"), value);
		}

		/// <summary>
		/// The "ModDate" entry within the Metadata. This corresponds to the <b>xmp:ModifyDate</b> entry.
		/// </summary>
		[Category("Settings")]
		[Description("The ModDate entry within the Metadata. This corresponds to the xmp:ModifyDate entry.")]
		public string InfoModDate
		{
			get => GetInfo(__("InfoModDate"));
			set => SetInfo(__("InfoModDate"), value);
		}
	}
}
