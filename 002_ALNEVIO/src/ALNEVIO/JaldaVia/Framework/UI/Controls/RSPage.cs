/*
 * A UserControl subclass that adds no members of its own.
 */
using System.Windows.Controls;

namespace ALNEVIO.JaldaVia.Framework.UI.Controls
{
    public class RSPage : UserControl
    {
    }
}
