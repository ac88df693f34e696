/*
 * A control whose dependency properties hold an active flag, a title, and a data template for each
 * of the active and inactive states. It has no code of its own that picks a template, so showing
 * one or the other depends on a style or template that reacts to IsActive.
 */
using System.Windows;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Design.Controls
{
    public class DecoyTextBlock : Control
    {
        /// <summary>
        /// These are registered without metadata, so IsActive starts as false and Title and both
        /// templates start as null until set or bound.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(DecoyTextBlock));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(DecoyTextBlock));
        public static readonly DependencyProperty InActiveContentTemplateProperty = DependencyProperty.Register(nameof(InActiveContentTemplate), typeof(DataTemplate), typeof(DecoyTextBlock));
        public static readonly DependencyProperty ActiveContentTemplateProperty = DependencyProperty.Register(nameof(ActiveContentTemplate), typeof(DataTemplate), typeof(DecoyTextBlock));

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public DataTemplate InActiveContentTemplate
        {
            get => (DataTemplate)GetValue(InActiveContentTemplateProperty);
            set => SetValue(InActiveContentTemplateProperty, value);
        }

        public DataTemplate ActiveContentTemplate
        {
            get => (DataTemplate)GetValue(ActiveContentTemplateProperty);
            set => SetValue(ActiveContentTemplateProperty, value);
        }
    }
}
