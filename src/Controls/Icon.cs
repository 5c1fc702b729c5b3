/*
 * Each value is a single character and draws as an icon only in a label that uses the icon font.
 */
namespace DaltaFen.Controls
{
    /// <summary>FontAwesome glyphs.</summary>
    public static class Icon
    {
        public const string FAAsterisk = "\uf069";
        public const string FACheck = "\uf00c";
    }
}
