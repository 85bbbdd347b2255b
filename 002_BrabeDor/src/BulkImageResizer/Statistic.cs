using System;
using System.Collections.Generic;

namespace BrabeDor.BulkImageResizer
{
    public class Statistic
    {
        private string _ProductInfo = null;
        private bool _Licensed = false;
        private int _LicenseID = 0;

        public List<string> Entries { get { return _Entries; } set { _Entries = value; } }

        public List<Conversion> Conversions { get { return _Conversions; } set { _Conversions = value; } }

        public string ProductInfo { get { return _ProductInfo; } set { _ProductInfo = value; } }

        public bool Licensed { get { return _Licensed; } set { _Licensed = value; } }

        public int LicenseID { get { return _LicenseID; } set { _LicenseID = value; } }

        public void Add(Conversion Conversion)
        {
            this.Conversions.Add(Conversion);
        }

        /// <summary>
        /// Conversion is a struct, so the last entry is copied, stamped with End and put back at
        /// the tail; setting End through the indexer would not compile. Does nothing on an empty
        /// list.
        /// </summary>
        public void EndConvert()
        {
            if (this.Conversions.Count > 0)
            {
                Conversion conversion = this.Conversions[this.Conversions.Count - 1];
                conversion.End = DateTime.Now;
                this.Conversions.RemoveAt(this.Conversions.Count - 1);
                this.Conversions.Add(conversion);
            }
        }

        public void AddAudit(string Audit)
        {
            // Only the time of day is kept, so entries from different days cannot be told apart.
            this.Entries.Add(DateTime.Now.ToLongTimeString() + ":" + Audit);
        }

        private List<string> _Entries = new List<string>();
        private List<Conversion> _Conversions = new List<Conversion>();
    }
}
