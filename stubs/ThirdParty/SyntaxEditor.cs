// Stand-in for Actipro SyntaxEditor for WPF (the editor control), which NuGet does not serve here.
using System;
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

    /// <summary>A text box holding an <see cref="EditorDocument"/>; Document.Text follows Text.</summary>
    public class SyntaxEditor : TextBox
    {
        public SyntaxEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            Document = new EditorDocument();
            Document.TextChanged += (s, e) =>
            {
                if (Text != Document.Text) SetCurrentValue(TextProperty, Document.Text);
            };
        }

        public EditorDocument Document { get; }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Document.Text = Text;
        }
    }
}
