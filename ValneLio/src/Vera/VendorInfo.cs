using System.Net.Http;
using System.Xml.Serialization;

namespace ValneLio.Vera
{
    /// <summary>
    /// Settings for one external cash register device. Nothing is validated here, so any string may
    /// be null or empty, and an unset port stays 0. Identifiers are kept as strings, so leading
    /// zeros are not lost.
    /// </summary>
    public class VendorInfo
    {
        /// <summary>
        /// HariciCihazSeriNo
        /// </summary>
        public string HariciCihazSeriNo { get; set; }

        /// <summary>
        /// FirmaAdi
        /// </summary>
        public string FirmaAdi { get; set; }

        /// <summary>
        /// HariciCihazModeli
        /// </summary>
        public string HariciCihazModeli { get; set; }

        /// <summary>
        /// TerminalNo
        /// </summary>
        public string TerminalNo { get; set; }

        /// <summary>
        /// IsyeriNo
        /// </summary>
        public string IsyeriNo { get; set; }

        /// <summary>
        /// KasaNo
        /// </summary>
        public string KasaNo { get; set; }

        /// <summary>
        /// Yazar Kasa IP
        /// </summary>
        public string YazarKasaIp { get; set; }

        /// <summary>
        /// Yazar Kasa PORT
        /// </summary>
        public int YazarKasaPort { get; set; }
    }
}
