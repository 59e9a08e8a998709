/*
 * Projects a stored pending certificate request record into a JSON model. Fields are copied
 * directly, except the request date, which is converted to a DateTimeOffset.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class PendingCertificateOrderModel
    {
        public PendingCertificateOrderModel()
        {
        }

        public PendingCertificateOrderModel(DBCertificatePendingRequests pendingRequest)
        {
            OrderID = pendingRequest.OrderID;
            SubjectName = pendingRequest.SubjectName;
            SubjectAlternativeNames = pendingRequest.SubjectAlternativeNames;
            Requester = pendingRequest.Requester;
            // DateTime.SpecifyKind relabels the stored date as UTC without shifting it, so the
            // resulting offset is zero; for example, a stored 10:00 of unspecified kind becomes
            // 10:00 +00:00. Without this step, a value of Unspecified kind would be treated as
            // local time and would take the machine's offset.
            RequestDate = new DateTimeOffset(DateTime.SpecifyKind(pendingRequest.RequestDate, DateTimeKind.Utc));
            CAFriendlyName = pendingRequest.CAFriendlyName;
            CertificateStatusError = pendingRequest.CertificateStatusError;
        }

        [JsonPropertyName("OrderID")]
        public string OrderID { get; set; } = string.Empty;

        [JsonPropertyName("SubjectName")]
        public string SubjectName { get; set; } = string.Empty;

        [JsonPropertyName("SubjectAlternativeNames")]
        public string SubjectAlternativeNames { get; set; } = string.Empty;

        [JsonPropertyName("Requester")]
        public string Requester { get; set; } = string.Empty;

        [JsonPropertyName("RequestDate")]
        public DateTimeOffset RequestDate { get; set; }

        [JsonPropertyName("CAFriendlyName")]
        public string CAFriendlyName { get; set; } = string.Empty;

        [JsonPropertyName("CertificateStatusError")]
        public string CertificateStatusError { get; set; } = string.Empty;
    }
}
