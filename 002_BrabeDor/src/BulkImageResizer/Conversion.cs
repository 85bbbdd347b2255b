using System;

namespace BrabeDor.BulkImageResizer
{
    /// <summary>
    /// A value type, so editing a copy read from a list changes nothing until it is stored back.
    /// </summary>
    public struct Conversion
    {
        public DateTime Start;
        public DateTime End;
        public int NumImages;

        public string Type;
        public string Measurement;
        public string Method;

        public string Quality;
        public string Size;
        public string Prefix;
        public string Suffix;
        public string Flip;
        public string Rotate;
        public string Counter;
    }
}
