/*
 * Kinds of annotation; unset values default to Rectangle, the first member.
 */
namespace messenger_6.Common
{
    public enum AnnotationType
    {
        Rectangle,
        Ellipse,
        Image,
        Signature,
        Link,
        TextBox,
        Field,
        Stamp,
        TextBlock
    }
}
