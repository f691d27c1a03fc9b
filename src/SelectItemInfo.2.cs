namespace Weldania.Video.Subtitles.Serialize
{
    /// <summary>
    /// Immutable-by-convention key and title pair for a selection list; both values are set only
    /// through the constructor.
    /// </summary>
    public class SelectItemInfo
    {
        public string Key { get; set; }

        public string Title { get; set; }
    
        /// <summary>
        /// Stores key and title exactly as given, with no null or empty checks.
        /// </summary>
        public SelectItemInfo(string key, string title)
        {
            this.Key = key;
            this.Title = title;
        }
    }
}
