public sealed class TextHolder
{
    public readonly string Text;
    public TextHolder(string text)
    {
        Text = text;
    }
}
