using System;

namespace BrabeDor.BulkImageResizer
{
    /// <summary>
    /// Every string starts empty rather than null, so readers can use string members without a null
    /// check unless a setter stores null.
    /// </summary>
    public class Feedback
    {
        /// <summary>
        /// A new DateTime is DateTime.MinValue until set.
        /// </summary>
        private DateTime _DateTime = new System.DateTime();
        private string _Email = "";
        private string _Comments = "";
        private string _ProgramName = "";
        private string _ProgramVersion = "";
        private string _Satisfaction = "";
        private string _License = "";

        public DateTime DateTime { get { return _DateTime; } set { _DateTime = value; } }
        public string Email { get { return _Email; } set { _Email = value; } }
        public string Comments { get { return _Comments; } set { _Comments = value; } }
        public string ProgramName { get { return _ProgramName; } set { _ProgramName = value; } }
        public string ProgramVersion { get { return _ProgramVersion; } set { _ProgramVersion = value; } }
        public string Satisfaction { get { return _Satisfaction; } set { _Satisfaction = value; } }
        public string License { get { return _License; } set { _License = value; } }
    }
}
