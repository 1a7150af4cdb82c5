// Stand-in for Telerik UI for WPF (RadWindow), which NuGet does not serve here.
// A RadWindow shows its content in a plain System.Windows.Window created on Show/ShowDialog.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    public class WindowClosedEventArgs : RoutedEventArgs
    {
        public bool? DialogResult { get; set; }
    }

    public class RadWindow : HeaderedContentControl
    {
        private Window host;
        private bool closingFromCode;
        private bool isTopmost;

        public event EventHandler<WindowClosedEventArgs> Closed;

        public ContentControl Owner { get; set; }

        public WindowStartupLocation WindowStartupLocation { get; set; }

        /// <summary>When false, the user cannot close the host window; <see cref="Close"/> still can.</summary>
        public bool CanClose { get; set; } = true;

        public object Icon { get; set; }

        public bool IsTopmost
        {
            get => isTopmost;
            set
            {
                isTopmost = value;
                if (host != null) host.Topmost = value;
            }
        }

        public bool? ShowDialog()
        {
            return (host ?? CreateHost()).ShowDialog();
        }

        public void Show()
        {
            (host ?? CreateHost()).Show();
        }

        public void BringToFront()
        {
            host?.Activate();
        }

        /// <summary>Closes the host window; Closed is raised once, when the host has closed.</summary>
        public void Close()
        {
            if (host == null || closingFromCode) return;
            closingFromCode = true;
            try
            {
                host.Close();
            }
            finally
            {
                closingFromCode = false;
            }
        }

        /// <summary>Shows a small modal window with the content and an OK button.</summary>
        public static void Alert(object content)
        {
            var window = new Window
            {
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
            };
            var ok = new Button
            {
                Content = "OK",
                IsDefault = true,
                IsCancel = true,
                MinWidth = 75,
                Margin = new Thickness(0, 12, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Right,
            };
            ok.Click += (s, e) => window.Close();
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new ContentPresenter { Content = content });
            panel.Children.Add(ok);
            window.Content = panel;
            window.ShowDialog();
        }

        private Window CreateHost()
        {
            var window = new Window
            {
                Title = Header?.ToString() ?? string.Empty,
                WindowStartupLocation = WindowStartupLocation,
                Topmost = IsTopmost,
            };
            // Width, Height, Header, Icon and Owner are copied into the host once, so later
            // changes do not reach an open window in this stub. Only IsTopmost is passed on,
            // through its setter. Telerik's RadWindow is itself the window and shows such changes.
            if (!double.IsNaN(Width)) window.Width = Width;
            if (!double.IsNaN(Height)) window.Height = Height;
            if (Owner != null) window.Owner = Window.GetWindow(Owner);
            window.Icon = Icon as ImageSource ?? (Icon as Image)?.Source;
            window.SetBinding(DataContextProperty, new Binding(nameof(DataContext)) { Source = this });

            // While the host is open, this RadWindow's Content is null, because a WPF element can
            // have only one logical parent. Telerik's RadWindow keeps its Content.
            object content = Content;
            Content = null;
            window.Content = content;

            window.Closing += OnHostClosing;
            window.Closed += OnHostClosed;
            host = window;
            return window;
        }

        private void OnHostClosing(object sender, CancelEventArgs e)
        {
            if (!CanClose && !closingFromCode) e.Cancel = true;
        }

        private void OnHostClosed(object sender, EventArgs e)
        {
            var window = (Window)sender;
            window.Closing -= OnHostClosing;
            window.Closed -= OnHostClosed;
            host = null;

            // The content comes back so this RadWindow can be shown again.
            object content = window.Content;
            window.Content = null;
            Content = content;

            Closed?.Invoke(this, new WindowClosedEventArgs { DialogResult = window.DialogResult });
        }
    }
}
