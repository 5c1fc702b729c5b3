/*
 * An enum without members and a resource dictionary that adds nothing.
 */
using Xamarin.Forms;

namespace DaltaFen.Themes
{
    public enum Theme
    {
    }

    public class MainTheme : ResourceDictionary
    {
    }
}
