/*
 * Holds an enrollment error payload and two results of reading a certificate subject name. The
 * parsed result pairs an X509Name with any parse exception. The subject-name result has two forms:
 * a refusal has no name and an empty common name, while a read has a name and a common name but no
 * refusal.
 */
using System.Text.Json.Serialization;
using Org.BouncyCastle.Asn1.X509;

namespace eldetra.Shared.Models
{
    public class DeviceEnrollmentErrorModel
    {
        public DeviceEnrollmentErrorModel()
        {
        }

        public DeviceEnrollmentErrorModel(string error, string message)
        {
            Error = error;
            Message = message;
        }

        /// <summary>
        /// Lowercase JSON names here, unlike the PascalCase names in the other models.
        /// </summary>
        [JsonPropertyName("error")]
        public string Error { get; set; }

        [JsonPropertyName("message")]
        public string Message { get; set; }
    }

    public class DeviceEnrollmentParsedSubjectNameModel
    {
        public DeviceEnrollmentParsedSubjectNameModel(X509Name subjectName, Exception parseFailure)
        {
            SubjectName = subjectName;
            ParseFailure = parseFailure;
        }

        public X509Name SubjectName { get; }

        public Exception ParseFailure { get; }
    }

    public class DeviceEnrollmentSubjectNameModel
    {
        private DeviceEnrollmentSubjectNameModel(string refusal, X509Name subjectName,
            string commonName, Exception parseFailure)
        {
            Refusal = refusal;
            SubjectName = subjectName;
            CommonName = commonName;
            ParseFailure = parseFailure;
        }

        public string Refusal { get; }

        public X509Name SubjectName { get; }

        public string CommonName { get; }

        public Exception ParseFailure { get; }

        /// <summary>
        /// A null, empty or whitespace refusal throws ArgumentException. A null parseFailure is
        /// allowed.
        /// </summary>
        public static DeviceEnrollmentSubjectNameModel Refused(string refusal, Exception parseFailure)
        {
            ArgumentException.ThrowIfNullOrWhiteSpace(refusal);

            return new DeviceEnrollmentSubjectNameModel(refusal, null, string.Empty, parseFailure);
        }

        /// <summary>
        /// Both arguments must be non-null, but an empty common name passes.
        /// </summary>
        public static DeviceEnrollmentSubjectNameModel Read(X509Name subjectName, string commonName)
        {
            ArgumentNullException.ThrowIfNull(subjectName);
            ArgumentNullException.ThrowIfNull(commonName);

            return new DeviceEnrollmentSubjectNameModel(null, subjectName, commonName, null);
        }
    }
}
