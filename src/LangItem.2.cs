namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// Language option for a picker: Key is the language code and Title the label shown to the
    /// user.
    /// </summary>
    public class LangItem
    {
        public string Title { set; get; }
        public string Key { set; get; }
        /// <summary>
        /// Wraps the title in full-width parentheses, so "English" becomes "（English）"; a null
        /// Title gives "（）".
        /// </summary>
        public string Title2 { get { return "（"+Title+"）"; } }
    }
}
