/*
 * Lets callers read and set a view's data context as a plain object.
 */
namespace ALNEVIO.JaldaVia.Framework.UI.View
{
    public interface IView
    {
        object DataContext { get; set; }
    }
}
