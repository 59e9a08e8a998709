/*
 * Tracks one certificate order placed with an external CA, from submission to completion. The main
 * constructor combines the order reply, the requester's contact details, the CA worker record and
 * the creation request into a new open record. The two copying constructors return a completed
 * copy holding either the issued certificate's thumbprint or the order status as an error text, so
 * each step yields a new object.
 */
using System;
using System.ComponentModel.DataAnnotations;
using SSHManWeb.Shared.Models;

namespace eldetra.Shared.Models
{
    public  class DBCertificatePendingRequests
    {
        [Key]
        public string TenantID { get; set; }
        public bool IsOrderCompleted { get; set; }
        public string OrderID { get; set; }
        public string CAProvider { get; set; }
        public string CAUserName { get; set; } = string.Empty;
        public string CAKeyLocation { get; set; } = string.Empty;
        public string CAProfileID { get; set; } = string.Empty;
        /// <summary>
        /// Set to the UTC time of construction; both completing constructors copy the stored date,
        /// so the original submission time survives.
        /// </summary>
        public DateTime RequestDate { get; set; } = DateTime.UtcNow;
        public string UserEmail { get; set; } = string.Empty;
        public string FirstName { get; set; } = string.Empty;
        public string LastName { get; set; } = string.Empty;
        public string SubjectName { get; set; }
        public string SubjectAlternativeNames { get; set; }
        public string TemplateID { get; set; }
        public string CAID { get; set; }
        public string CertLocationType { get; set; }
        public string CertLocation { get; set; }
        public string CertNameAtLocation { get; set; }
        public bool AutoRenew { get; set; }
        public int AutoRenewPercentage { get; set; }
        public bool UploadFullChainToAkv { get; set; }
        public int CertLengthDays { get; set; }
        public string CertificateThumbprint { get; set; } = string.Empty;
        public string CertificateStatusError { get; set; } = string.Empty;
        /// <summary>
        /// None of the constructors here set this, so it stays empty unless assigned directly or
        /// read from storage.
        /// </summary>
        public string CertificateSigningRequest { get; set; } = string.Empty;
        public string CALocation { get; set; } = string.Empty;
        public string CAWorkerID { get; set; } = string.Empty;
        public string CAFriendlyName { get; set; }
        public string Requester { get; set; } = string.Empty;
        public string SubID { get; set; }
        public string CertificateTags { get; set; } = string.Empty;

        public DBCertificatePendingRequests()
        {
        }


        /// <summary>
        /// Opens a new pending order: IsOrderCompleted stays false, RequestDate is now, and the
        /// thumbprint, status error and signing request stay empty.
        /// </summary>
        public DBCertificatePendingRequests(string orderResponse, GraphUserDetailsModel contactInfo, DBCALocalWorkerModel caLocalWorkerModel, string subjectName, string templateId, string subjectAlternativeNames, CertificateCreateRequestV2Model certCreateReq, string requester, string subID, string caFriendlyName)
        {
            TenantID = caLocalWorkerModel.TenantID;
            // Removes the fixed success text and trims, e.g. "Certificate request submitted
            // successFully Order ID: 12345" gives "12345"; the match is case-sensitive, so a reply
            // worded otherwise is kept whole apart from trimming.
            OrderID = orderResponse.Replace("Certificate request submitted successFully Order ID:", string.Empty).Trim();
            CAProvider = caLocalWorkerModel.CALocation;
            // For the Let's Encrypt location the CA user name comes from the worker's
            // CACertificate field; for every other location it comes from PublicKey.
            CAUserName = "Let's Encrypt CA".Equals(caLocalWorkerModel.CALocation) ? caLocalWorkerModel.CACertificate : caLocalWorkerModel.PublicKey;
            CAKeyLocation = caLocalWorkerModel.KeyLocation;
            // The profile ID is read from the worker's CAKeyType field.
            CAProfileID = caLocalWorkerModel.CAKeyType;
            UserEmail = contactInfo.Email;
            FirstName = contactInfo.FirstName;
            LastName = contactInfo.LastName;
            SubjectName = subjectName;
            SubjectAlternativeNames = subjectAlternativeNames;
            TemplateID = templateId;
            CAID = caLocalWorkerModel.CAID;
            // Location type, resource ID, secret name, validity and auto-renew settings come
            // unchanged from the creation request.
            CertLocationType = certCreateReq.SelectedLocation;
            CertLocation = certCreateReq.ResourceID;
            CertNameAtLocation = certCreateReq.SecretName;
            AutoRenew = certCreateReq.AutoRenew;
            AutoRenewPercentage = certCreateReq.AutoRenewPercentage;
            UploadFullChainToAkv = certCreateReq.UploadFullChainToAkv;
            CertLengthDays = certCreateReq.ValidityInDays;
            // CALocation repeats the value stored in CAProvider; both come from the worker's
            // CALocation.
            CALocation = caLocalWorkerModel.CALocation;
            CAWorkerID = caLocalWorkerModel.WorkerID;
            CAFriendlyName = caFriendlyName;
            Requester = requester;
            SubID = subID;
            CertificateTags = certCreateReq.CertificateTags;
        }

        /// <summary>
        /// Closes an order that produced a certificate: it is marked completed and the thumbprint
        /// is recorded, while CertificateStatusError and CertificateSigningRequest are not copied
        /// and end up empty.
        /// </summary>
        public DBCertificatePendingRequests(DBCertificatePendingRequests existingCertRequest, string certificateThumbprint)
        {
            TenantID = existingCertRequest.TenantID;
            IsOrderCompleted = true;
            OrderID = existingCertRequest.OrderID;
            CAProvider = existingCertRequest.CAProvider;
            CAUserName = existingCertRequest.CAUserName;
            CAKeyLocation = existingCertRequest.CAKeyLocation;
            CAProfileID = existingCertRequest.CAProfileID;
            RequestDate = existingCertRequest.RequestDate;
            UserEmail = existingCertRequest.UserEmail;
            FirstName = existingCertRequest.FirstName;
            LastName = existingCertRequest.LastName;
            SubjectName = existingCertRequest.SubjectName;
            SubjectAlternativeNames = existingCertRequest.SubjectAlternativeNames;
            TemplateID = existingCertRequest.TemplateID;
            CAID = existingCertRequest.CAID;
            CertLocationType = existingCertRequest.CertLocationType;
            CertLocation = existingCertRequest.CertLocation;
            CertNameAtLocation = existingCertRequest.CertNameAtLocation;
            AutoRenew = existingCertRequest.AutoRenew;
            AutoRenewPercentage = existingCertRequest.AutoRenewPercentage;
            UploadFullChainToAkv = existingCertRequest.UploadFullChainToAkv;
            CertLengthDays = existingCertRequest.CertLengthDays;
            CALocation = existingCertRequest.CALocation;
            CAWorkerID = existingCertRequest.CAWorkerID;
            CAFriendlyName = existingCertRequest.CAFriendlyName;
            Requester = existingCertRequest.Requester;
            SubID = existingCertRequest.SubID;
            CertificateThumbprint = certificateThumbprint;
            CertificateTags = existingCertRequest.CertificateTags;
        }

        /// <summary>
        /// Closes an order from a status reply: it is marked completed, the status text goes into
        /// CertificateStatusError, and the thumbprint and signing request stay empty.
        /// </summary>
        public DBCertificatePendingRequests(DBCertificatePendingRequests existingCertRequest, OrderStatusModel orderStatus)
        {
            TenantID = existingCertRequest.TenantID;
            // Set true here as well, so IsOrderCompleted alone does not show whether a thumbprint
            // was recorded; an empty thumbprint with a status text marks this path.
            IsOrderCompleted = true;
            OrderID = existingCertRequest.OrderID;
            CAProvider = existingCertRequest.CAProvider;
            CAUserName = existingCertRequest.CAUserName;
            CAKeyLocation = existingCertRequest.CAKeyLocation;
            CAProfileID = existingCertRequest.CAProfileID;
            RequestDate = existingCertRequest.RequestDate;
            UserEmail = existingCertRequest.UserEmail;
            FirstName = existingCertRequest.FirstName;
            LastName = existingCertRequest.LastName;
            SubjectName = existingCertRequest.SubjectName;
            SubjectAlternativeNames = existingCertRequest.SubjectAlternativeNames;
            CertificateStatusError = orderStatus.OrderStatus;
            TemplateID = existingCertRequest.TemplateID;
            CAID = existingCertRequest.CAID;
            CertLocationType = existingCertRequest.CertLocationType;
            CertLocation = existingCertRequest.CertLocation;
            CertNameAtLocation = existingCertRequest.CertNameAtLocation;
            AutoRenew = existingCertRequest.AutoRenew;
            AutoRenewPercentage = existingCertRequest.AutoRenewPercentage;
            UploadFullChainToAkv = existingCertRequest.UploadFullChainToAkv;
            CertLengthDays = existingCertRequest.CertLengthDays;
            CALocation = existingCertRequest.CALocation;
            CAWorkerID = existingCertRequest.CAWorkerID;
            CAFriendlyName = existingCertRequest.CAFriendlyName;
            Requester = existingCertRequest.Requester;
            SubID = existingCertRequest.SubID;
            CertificateTags = existingCertRequest.CertificateTags;
        }

    }
}
