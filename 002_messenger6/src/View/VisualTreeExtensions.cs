/*
 * Searches the WPF visual tree with VisualTreeHelper: downward for descendants of a type,
 * optionally filtered by element Name, and upward for the nearest ancestor. The list-building
 * GetDescendants methods recurse depth-first and feed the single-result GetDescendant wrappers,
 * which take the first entry of that list. GetAntecedent methods climb parent links instead, and
 * FindVisualChild is a separate early-exit downward search.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace messenger_6.View
{
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// Collects matches in depth-first pre-order: each child is tested before its own subtree
        /// is appended, so a parent precedes its descendants. The starting element itself is never
        /// included. A leaf yields an empty list.
        /// </summary>
        public static List<T> GetDescendants<T>(this DependencyObject parent) where T : UIElement
        {
            List<T> children = new List<T>();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    UIElement child = (UIElement)VisualTreeHelper.GetChild(parent, i);
                    T typedChild = child as T;
                    if (typedChild != null)
                        children.Add(typedChild);

                    children.AddRange(GetDescendants<T>(child));
                }
            }
            return children;
        }

        public static List<T> GetDescendants<T>(this DependencyObject parent, string elementName) where T : UIElement
        {
            List<T> children = new List<T>();

            int count = VisualTreeHelper.GetChildrenCount(parent);
            if (count > 0)
            {
                for (int i = 0; i < count; ++i)
                {
                    UIElement child = (UIElement)VisualTreeHelper.GetChild(parent, i);
                    T typedChild = child as T;
                    // A match needs both the right type and an exact Name; non-FrameworkElements
                    // have no Name and never match.
                    if (child is FrameworkElement && (child as FrameworkElement).Name == elementName)
                    {
                        if (typedChild != null)
                            children.Add(typedChild);
                    }

                    // Recursion continues below a matched element, so nested elements sharing the
                    // name are also returned.
                    children.AddRange(GetDescendants<T>(child, elementName));
                }
            }
            return children;
        }

        /// <summary>
        /// Returns the first pre-order match, or null when none exist; the whole subtree is still
        /// walked first.
        /// </summary>
        public static T GetDescendant<T>(this DependencyObject parent) where T : UIElement
        {
            List<T> children = parent.GetDescendants<T>();
            if (children.Count > 0)
                return children[0];
            else return null;
        }

        public static T GetDescendant<T>(this DependencyObject parent, string elementName) where T : UIElement
        {
            List<T> children = parent.GetDescendants<T>(elementName);
            if (children.Count > 0)
                return children[0];
            else return null;
        }

        /// <summary>
        /// Unlike the descendant search, the starting element itself is checked first, so an
        /// element of type T returns itself.
        /// </summary>
        public static T GetAntecedent<T>(this DependencyObject root) where T : UIElement
        {
            if (root == null) return (T)null;

            T ReturnElement = root as T;
            if (ReturnElement != null) return ReturnElement;

            // Climbing stops at the visual root, where GetParent yields null and the method
            // returns null.
            DependencyObject parent = VisualTreeHelper.GetParent(root);
            if (parent == null) return (T)null;
            return parent.GetAntecedent<T>();
        }

        public static T GetAntecedent<T>(this DependencyObject root, string elementName) where T : UIElement
        {
            if (root == null) return (T)null;

            T ReturnElement = root as T;
            // An element of the right type but another name is skipped and the climb continues to
            // its parent.
            if ((ReturnElement != null) && (ReturnElement is FrameworkElement) && (ReturnElement as FrameworkElement).Name == elementName)
                return ReturnElement;


            DependencyObject parent = VisualTreeHelper.GetParent(root);
            if (parent == null) return (T)null;
            return parent.GetAntecedent<T>(elementName);
        }

        /// <summary>
        /// Stops at the first match depth-first and returns that child, or null if the subtree
        /// holds no TChildItem; obj itself is not tested.
        /// </summary>
        public static TChildItem FindVisualChild<TChildItem>(DependencyObject obj) where TChildItem : DependencyObject
        {
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is TChildItem)
                {
                    return (TChildItem)child;
                }
                else
                {
                    TChildItem childOfChild = FindVisualChild<TChildItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }


    }
}
