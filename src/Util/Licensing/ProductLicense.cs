using System;

namespace C1.Util.Licensing
{
    /// <summary>
    /// A product licence: the product it is for and its key. No licence is installed with this
    /// library, so none is found and no key is accepted.
    /// </summary>
    class ProductLicense
    {
        private string _key;

        internal string ProductCode { get; set; }

        internal Guid ProductGuid { get; set; }

        /// <summary>
        /// The key of a licence that was found or accepted; null otherwise.
        /// </summary>
        internal string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// A licence without an accepted key is not in force.
        /// </summary>
        internal bool IsExpired
        {
            get { return _key == null; }
        }

        /// <summary>
        /// The key embedded at run time. Setting a string that is not a product key throws, so the
        /// caller can fall back to the evaluation key format.
        /// </summary>
        internal string RuntimeKey
        {
            get { return _key; }
            set { throw new ArgumentException("Not a product key.", "value"); }
        }

        /// <summary>
        /// The licence installed for the product that owns type, or null when none is installed.
        /// </summary>
        internal static ProductLicense GetInstalledLicense(Type type)
        {
            return null;
        }
    }
}
