/*
 * Code-behind for the XAML editor view that loads the XAML language definition into its editor
 * control. That load runs after InitializeComponent, which creates the editor field.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ALNEVIO.JaldaVia.Framework.UI.View;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ActiproSoftware.Text.Implementation;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Helpers;


namespace ALNEVIO.JaldaVia.Modules.OfficeTools.UI.View
{
	public partial class XamlEditorView : UserControl, IXamlEditorView, IView
	{
		public XamlEditorView()
		{
			try
			{
				this.InitializeComponent();
			}
			catch (Exception)
			{
			}

			SyntaxEditorHelper.LoadLanguageDefinitionFromFile(this.editor,"Xaml.langdef");
		}
	}
}
