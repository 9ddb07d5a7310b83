/*
 * Page kinds: AddPage, CoverPage, Page or Attachment; AddPage is the default value.
 */
namespace messenger_6.Common
{
    public enum PageType
    {
        AddPage,
        CoverPage,
        Page,
        Attachment
    }
}
