/*
 * Reports the outcome of a certificate order: a success flag, a status string and, optionally, the
 * signed certificate, the CA certificate and extra text. The constructors are cumulative
 * overloads, each adding one more field to the previous one. Fields that are not passed keep
 * empty-string defaults rather than null.
 */
using System.Text.Json.Serialization;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    /// <summary>
    /// Pending or Completed Order Status Details
    /// </summary>
    public class OrderStatusModel
    {
        public OrderStatusModel()
        {
        }

        public OrderStatusModel(bool success, string orderStatus)
        {
            Success = success;
            OrderStatus = orderStatus;
        }

        public OrderStatusModel(bool success, string orderStatus, string certificate)
        {
            Success = success;
            OrderStatus = orderStatus;
            Certificate = certificate;
        }

        /// <summary>
        /// Full form, setting Success, OrderStatus, Certificate and CACertificate. No constructor
        /// sets ExtraInfo.
        /// </summary>
        public OrderStatusModel(bool success, string orderStatus, string certificate, string caCert)
        {
            Success = success;
            OrderStatus = orderStatus;
            Certificate = certificate;
            CACertificate = caCert;
        }

        /// <summary>
        /// Check To see of signing request succeeded
        /// </summary>
        [JsonPropertyName("Success")]
        public bool Success { get; set; }

        /// <summary>
        /// Current OrderStatus
        /// </summary>
        [JsonPropertyName("OrderStatus")]
        public string OrderStatus { get; set; } = string.Empty;

        /// <summary>
        /// signed certificate
        /// </summary>
        [JsonPropertyName("Certificate")]
        public string Certificate { get; set; } = string.Empty;

        /// <summary>
        /// CA Certificate
        /// </summary>
        [JsonPropertyName("CACertificate")]
        public string CACertificate { get; set; } = string.Empty;

        /// <summary>
        /// Empty by default and set only through the property.
        /// </summary>
        [JsonPropertyName("ExtraInfo")]
        public string ExtraInfo { get; set; } = string.Empty;
    }
}
