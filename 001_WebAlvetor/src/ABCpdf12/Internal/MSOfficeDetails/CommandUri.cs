/*
 * One link or annotation record with a numeric id. A URI passed to SetUri is either a real link or
 * a command string, namely the fixed prefix followed by the id of another record. Unite follows
 * such references through the collection and copies missing values from the referenced record.
 * ToString yields the command string that points to this record.
 */
using System;
using System.Globalization;

namespace WebAlvetor.ABCpdf12.Internal.MSOfficeDetails
{
    sealed class CommandUri
    {
        public enum ContentType
        {
            UriLink,
            FileLink,
            Comment,
            Bookmark,
            TextField
        }

        string uri;
        int? childId;
        int id;
        Annotations annotations = new Annotations();

        public CommandUri(int id)
        {
            this.id = id;
        }

        public string Uri
        {
            get
            {
                return this.uri;
            }
        }

        public Annotations Annotations
        {
            get
            {
                return this.annotations;
            }
        }

        public void SetUri(String uri)
        {
            if (IsCommandUri(uri)) 
            {
                this.childId = IDFromString(uri);
            }
            else
            {
                this.uri = uri;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when SetUri never received a command string or Unite
        /// has already cleared the reference.
        /// </summary>
        public int ChildID
        {
            get
            {
                return childId.Value;
            }
        }

        public int ID
        {
            get
            {
                return id;
            }
            set
            {
                this.id = value;
            }
        }

        public static bool IsCommandUri(String uri)
        {
            return uri != null && uri.StartsWith((String) "FILECOMMAND:11166730", StringComparison.Ordinal); 
        }

        public static int IDFromString(String s)
        {
            // The prefix tested in IsCommandUri is 20 characters long, so the rest is the id:
            // "FILECOMMAND:1116673042" gives 42. Non-digits or values beyond Int32 make Parse
            // throw.
            return Int32.Parse(s.Substring(20), CultureInfo.InvariantCulture); 
        }

        static void SetIfNull<T>(ref T target, T value) where T: class
        {
            if (value != null && target == null)
            {
                target = value;
            }
        }

        /// <summary>
        /// Check boxes and drop-down lists have no case here, and any other value returns false.
        /// </summary>
        public bool ContainsContent(ContentType t)
        {
            switch (t)
            {
                case ContentType.UriLink:
                    return Uri != null; 
                case ContentType.FileLink:
                    return Annotations.FileLink != null; 
                case ContentType.Comment:
                    return Annotations.Comment != null; 
                case ContentType.Bookmark:
                    return Annotations.Bookmark != null; 
                case ContentType.TextField:
                    return Annotations.TextField != null; 
            }
            return false; 
        }

        /// <summary>
        /// The referenced record is united first, so values flow down a chain of references. uri,
        /// FileLink and Bookmark are filled only where still null, while a child's Comment replaces
        /// this record's Comment. Clearing childId makes later calls return at once.
        /// </summary>
        public void Unite(CommandUriCollection a)
        {
            if (!childId.HasValue) {
                return;
            }
            CommandUri b = a[childId.Value];
            b.Unite(a);
            SetIfNull<string>(ref uri, b.uri);
            SetIfNull<string>(ref this.Annotations.FileLink, b.Annotations.FileLink);
            SetIfNull<string>(ref this.Annotations.Bookmark, b.Annotations.Bookmark);
            if (b.Annotations.Comment != null)
            {
                this.Annotations.Comment = b.Annotations.Comment;
            }
            childId = null;
        }

        public override string ToString()
        {
            return "FILECOMMAND:11166730" +
            id.ToString(CultureInfo.InvariantCulture)
;
        }
    }
}
