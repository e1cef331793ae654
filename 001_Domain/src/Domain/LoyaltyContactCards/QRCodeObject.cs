using System.Xml.Serialization;

namespace MelriVik.Mobile.POS.Core.Domain.LoyaltyContactCards
{
    /// <summary>
    /// What the QR code a member shows holds: &lt;mobiledevice&gt;&lt;cardid&gt;card&lt;/cardid&gt;&lt;/mobiledevice&gt;.
    /// </summary>
    [XmlRoot("mobiledevice")]
    public class QRCodeObject
    {
        [XmlElement("cardid")]
        public string CardId { get; set; }
    }
}
