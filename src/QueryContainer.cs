using System.Windows.Forms;

internal sealed class QueryContainer
{
    public static class RecordQueries
    {
        internal sealed class QueryOptions
        {
            public bool Enabled;
            public int Priority;
            public string Label;
            public int Limit;
            public QueryOptions(bool enabled, int priority, string label, int limit)
            {
                Enabled = enabled;
                Priority = priority;
                Label = label;
                Limit = limit;
            }
        }
    }
}
