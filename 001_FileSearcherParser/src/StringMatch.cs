using System;

namespace FileSearcher.Parser
{
    /// <summary>
    /// One text to look for, in a file's name or in its contents, ignoring case.
    /// </summary>
    public class StringMatch
    {
        #region Privates

        private string _Text;
        private bool _Found = false;

        #endregion

        #region Properties

        /// <summary>
        /// The result of the last Search.
        /// </summary>
        public bool Found
        {
            get
            {
                return _Found;
            }
        }

        #endregion

        public StringMatch(string Text)
        {
            _Text = Text;
        }

        public bool Search(string Text)
        {
            // Returns the value it stores, so threads that share this pattern each get their own.
            return _Found = Text.IndexOf(_Text, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
