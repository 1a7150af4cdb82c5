/*
 * Code-behind for a Python editor built on the Actipro SyntaxEditor. The constructor loads the
 * XAML and ignores any failure. It then loads a language definition file into the editor and
 * configures the process-wide ambient parse dispatcher and package repository that Actipro's
 * Python language relies on. Finally it assigns a Python 2 syntax language to the editor's
 * document; IView.DataContext forwards to the control's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using ActiproSoftware.Text;
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Text.Languages.Python;
using ActiproSoftware.Text.Languages.Python.Implementation;
using ActiproSoftware.Text.Languages.Python.Reflection;
using ActiproSoftware.Text.Languages.Python.Reflection.Implementation;
using ActiproSoftware.Text.Parsing;
using ActiproSoftware.Text.Parsing.Implementation;
using Telerik.Windows.Controls;
using ALNEVIO.JaldaVia.Modules.OfficeTools.Helpers;
using System.IO;

namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public partial class PythonCodeEditorView : UserControl, IPythonCodeEditorView
    {
        public PythonCodeEditorView()
        {
            try {
                this.InitializeComponent();
            }
            catch (Exception) {
            }
            // This runs even when InitializeComponent threw, so it depends on the editor field
            // having been created.
            SyntaxEditorHelper.LoadLanguageDefinitionFromFile(this.editor, "Python.langdef");

            // Set Ambient Dispatchers used by Python Language
            if (AmbientParseRequestDispatcherProvider.Dispatcher == null)
                AmbientParseRequestDispatcherProvider.Dispatcher = new ThreadedParseRequestDispatcher();
            // The repository folder sits under the user's local application data directory. Unlike
            // the dispatcher, which is created only once, the repository is replaced each time a
            // view is constructed.
            string localPackageRepositoryPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Package Repository");
            AmbientPackageRepositoryProvider.Repository = new FileBasedPackageRepository(localPackageRepositoryPath);
            var editorLanguage = new PythonSyntaxLanguage(PythonVersion.Version2);
            this.editor.Document.Language = editorLanguage;

        }

        #region IView Members

        object IView.DataContext
        {
            get { return base.DataContext; }
            set { base.DataContext = value; }
        }

        #endregion
    }
}
