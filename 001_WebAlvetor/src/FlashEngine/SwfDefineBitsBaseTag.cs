/*
 * Declares an abstract base for bitmap definition tags that adds nothing to SwfDefinitionTag
 * except a protected constructor, so only derived tag classes can be created.
 */
namespace WebAlvetor.FlashEngine;

#pragma warning disable

using aw = System.IO.Compression;

using Execution;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Runtime.Versioning;
using System.Security.Cryptography.X509Certificates;
using System.Diagnostics.CodeAnalysis;

internal abstract class SwfDefineBitsBaseTag : SwfDefinitionTag
{
#pragma warning disable 1591
	protected SwfDefineBitsBaseTag() { }
#pragma warning restore
}
