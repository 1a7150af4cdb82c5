/*
 * Loads a syntax-highlighting language definition from an application resource and applies it to a
 * SyntaxEditor. LoadLanguageDefinitionFromFile builds the resource path, deserializes the
 * definition and hands it to LoadLanguage, which assigns it to the editor's document.
 */
using ActiproSoftware.Text.Implementation;
using ActiproSoftware.Windows.Controls.SyntaxEditor;
using ALNEVIO.JaldaVia.Framework.UI.Data;
using ALNEVIO.JaldaVia.Framework.UI.Services;
using System;
using System.IO;
using System.Windows;

namespace ALNEVIO.JaldaVia.Modules.OfficeTools.Helpers
{
    public static class SyntaxEditorHelper
    {
        public static void LoadLanguageDefinitionFromFile(SyntaxEditor editor,string languageFile)
        {
            
            // Any exception is caught and dropped, such as a missing resource or a definition that
            // fails to parse. The editor then keeps its previous language and does not get focus.
            try
            {
                // The file name is appended to the SyntaxEditor folder of the RSPResource
                // assembly, so "Xaml.langdef" resolves to SyntaxEditor/Xaml.langdef there.
                var uri = new Uri("/RSPResource;component/SyntaxEditor/"+ languageFile, UriKind.Relative);
                var resource = Application.GetResourceStream(uri);

                using (var stream = resource.Stream)
                {
                    SyntaxLanguageDefinitionSerializer serializer = new SyntaxLanguageDefinitionSerializer();
                    LoadLanguage(editor, serializer.LoadFromStream(stream));
                    editor.Focus();
                }
            }
            catch
            {
            }
        }

        public static void LoadLanguage(SyntaxEditor editor, ActiproSoftware.Text.ISyntaxLanguage language)
        {
            // A null language leaves the document's current language unchanged.
            if (language == null) return;
            editor.Document.Language = language;
        }

    }
}
