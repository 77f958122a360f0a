namespace DataShared
{
    /// <summary>
    /// combo box item: the text shown and its value
    /// </summary>
    public class CBData
    {
        public string Text { get; }
        public string Value { get; }

        public CBData(string text, string value)
        {
            Text = text;
            Value = value;
        }
    }
}
