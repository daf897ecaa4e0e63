// Stand-in for the program's hidden art: the window's background picture is not restored. It
// gives a blank placeholder of the window's client size (483 x 215).
using System.Drawing;

internal static class ResourceLoader
{
    internal static Image GetBackground()
    {
        return new Bitmap(483, 215);
    }
}
