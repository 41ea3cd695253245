// Stand-in for the program's hidden-string table, which is not part of the source.
// It decodes nothing: every id reads as "_" followed by the id's digits.

internal static class StringResources
{
    public static string ani(int id) => "_" + id;

    public static string Get(int id) => ani(id);

    public static string GetString(int id) => ani(id);
}
