/*
 * Holds one word list's file name plus display data taken from fixed segments of that path, with
 * localized names and texts looked up through Res.
 */
using WordSearch.Core.Resources;

namespace WordSearch.Core.Settings
{
    public class WordList
    {
        public string DisplayName { get; set; }
        public string FileName { get; set; }
        private bool _isSelected;

        public WordList()
        {
        }
        public WordList(string filename)
        {
            FileName = filename;

            // Splitting on both '/' and '.' makes "a/b/c/animals.en.120.txt" seven segments:
            // animals at index 3, en at index 4 and 120 second to last. Without the language part
            // there are six segments, so Lang and LangName stay null.
            var path = filename.Split('/', '.');
            if (path.Length == 7)
            {
                Lang = path[4];
                LangName = Res.ResourceManager.GetString("WLL_" + Lang, Res.Culture);
            }

            OriginalName = path[3];
            DisplayName = Res.ResourceManager.GetString("WL_" + OriginalName, Res.Culture);
            // Count is display text: the segment holding the word number plus the localized
            // Res.Words.
            Count = path[path.Length - 2] + " " + Res.Words;
        }

        public string LangName { get; set; }
        public string Lang { get; set; }
        public string OriginalName { get; set; }
        public string Count { get; set; }
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }
    }
}
