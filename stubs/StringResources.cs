// Stand-in for the program's hidden string table. The program's own texts are kept hidden behind
// StringResources.Get(id) and are not restored here: each id gives "hidden string|" and the id in
// decimal. That text is unique for every id, lower case (Program.Main compares lowercased
// arguments with it), longer than 21 characters (ScanForm.BuildKeyFragment takes 15 characters
// from up to index 6 of its seed text) and a valid file dialog filter (it holds a '|').
internal static class StringResources
{
    internal static string Get(int id)
    {
        return "hidden string|" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }
}
