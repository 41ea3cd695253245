    /*
     * Two static string-keyed dictionaries shared process-wide, both null until assigned.
     */
    using System.Collections.Generic;

    internal sealed class KeyCaches
    {
        internal static Dictionary<string, int> includeKeys;
        internal static Dictionary<string, int> excludeKeys;
    }
