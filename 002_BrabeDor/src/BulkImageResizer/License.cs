namespace BrabeDor.BulkImageResizer
{
    /// <summary>
    /// Fields start null and zero; ValidKey checks only EmailAddress, never LicenseKey.
    /// </summary>
    public class License
    {
        private string _LicenseKey;
        private string _Name;
        private string _EmailAddress;
        private int _ID;

        public string LicenseKey { get { return _LicenseKey; } set { _LicenseKey = value; } }
        public string Name { get { return _Name; } set { _Name = value; } }
        public string EmailAddress { get { return _EmailAddress; } set { _EmailAddress = value; } }
        public int ID { get { return _ID; } set { _ID = value; } }
    }
}
