/*
 * Picks a display template for a Stamp from resources looked up through the container: image
 * stamps get "ImageTemplate", text and cover-page field stamps share "TextTemplate", and custom
 * stamps get "CustomTextTemplate".
 */
using messenger_6.Common;
using messenger_6.Model;
using System.Windows;
using System.Windows.Controls;

namespace messenger_6.View.Annotation
{
    public class StampTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            FrameworkElement element = container as FrameworkElement;
            Stamp stamp = item as Stamp;

            // Null items and items that are not Stamps get no template.
            if (stamp == null)
            {
                return null;
            }

            if (stamp.Type == StampType.Image && element != null)
            {
                // FindResource throws when the key is missing, and the as-cast gives null when the
                // resource is not a DataTemplate.
                return element.FindResource("ImageTemplate") as DataTemplate;
            }

            if (stamp.Type == StampType.Text)
            {
                string key = "TextTemplate";
                if (element != null)
                {
                    return element.FindResource(key) as DataTemplate;
                }
            }

            if (stamp.Type == StampType.Custom && element != null)
            {
                return element.FindResource("CustomTextTemplate") as DataTemplate;
            }

            if (stamp.Type == StampType.CoverpageField && element != null)
            {
                return element.FindResource("TextTemplate") as DataTemplate;
            }

            // Reached when the container is not a FrameworkElement or the stamp type matches none
            // of the cases above.
            return null;
        }
    }
}
