// Stand-in for the host's createtable.exe, which BatchRunner starts once per group with the
// arguments: table name, folder key, path key, user and the bracketed group. It creates nothing:
// it records the table it is asked to create, one line per call (the arguments it received,
// separated by tabs), at the end of createtable.log in its working folder.
// Build: mcs -out:createtable.exe createtable.cs

internal static class CreateTable
{
    private static void Main(string[] args)
    {
        System.IO.File.AppendAllText("createtable.log", string.Join("\t", args) + "\n");
    }
}
