// Stand-in for Actipro SyntaxEditor for WPF (the editor control), which NuGet does not serve here.
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Text;

namespace ActiproSoftware.Windows.Controls.SyntaxEditor
{
    /// <summary>The edited text and its language.</summary>
    public class EditorDocument
    {
        private string text = string.Empty;

        public ISyntaxLanguage Language { get; set; }

        public string Text
        {
            get => text;
            set
            {
                value = value ?? string.Empty;
                if (value == text) return;
                text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal event EventHandler TextChanged;
    }

    /// <summary>A control holding an <see cref="EditorDocument"/>; <see cref="Text"/> follows Document.Text.</summary>
    public class SyntaxEditor : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(SyntaxEditor),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public SyntaxEditor()
        {
            Document = new EditorDocument();
            Document.TextChanged += (s, e) =>
            {
                if (Text != Document.Text) SetCurrentValue(TextProperty, Document.Text);
            };
        }

        public EditorDocument Document { get; }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SyntaxEditor)d).Document.Text = (string)e.NewValue;
        }
    }
}
