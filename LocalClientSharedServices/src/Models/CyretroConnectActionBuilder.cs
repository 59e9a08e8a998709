/*
 * Builds an action model describing one device action and its outcome, using a device id and app
 * version that are fixed at construction. The With methods set fields and return the same builder
 * for chaining. Build requires an action, supplies defaults for an unset profile id, version and
 * certificate, and runs RadiusValidationService on the model before returning it. WithAction
 * resets the error text, so WithError must be called after it to take effect.
 */
using EZRadiusCentral.Shared.Services;
using LocalClientSharedServices.Services;
using SSHManWeb.Shared.Models;
using SSHManWeb.Shared.Services;
using System.Security.Cryptography.X509Certificates;

namespace LocalClientSharedServices.Models
{
    public class CyretroConnectActionBuilder
    {
        private readonly string _deviceId;
        private readonly string _appVersion;
        private string _action;
        private bool _success;
        /// <summary>
        /// Empty by default, so Build passes an empty string when no error is set.
        /// </summary>
        private string _error = string.Empty;
        private string? _profileId;
        private int? _profileVersion;
        private X509Certificate2? _clientCertificate;
        /// <summary>
        /// Null, empty or whitespace-only values throw ArgumentException before any field is set.
        /// </summary>
        public CyretroConnectActionBuilder(string deviceId, string appVersion)
        {
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                throw new ArgumentException("Device id is required", nameof(deviceId));
            }

            if (string.IsNullOrWhiteSpace(appVersion))
            {
                throw new ArgumentException("App version is required", nameof(appVersion));
            }

            _deviceId = deviceId;
            _appVersion = appVersion;
        }

        public CyretroConnectActionBuilder WithAction(string action, bool success, string? error = null)
        {
            return WithSimpleAction(action, success, error);
        }

        /// <summary>
        /// No check is done here. A later WithAction call replaces this value with its own error
        /// argument, or with an empty string.
        /// </summary>
        public CyretroConnectActionBuilder WithError(string error)
        {
            _error = error;
            return this;
        }

        public CyretroConnectActionModel Build()
        {
            if (string.IsNullOrWhiteSpace(_action))
            {
                throw new InvalidOperationException("An action must be selected before building the model");
            }

            // Unset fields get defaults. With no profile, version or certificate, the model
            // receives an empty profile id, version -1 and an empty PEM string. The last argument
            // is always false.
            var result = new CyretroConnectActionModel(_deviceId, _action, _success, _appVersion, _error, _profileId ?? string.Empty, _profileVersion ?? -1, _clientCertificate?.ExportCertificatePem() ?? string.Empty, false);

            // Validation runs on every built model, so an invalid combination is reported at Build
            // rather than later.
            RadiusValidationService.ValidateCyretroConnectActionModel(result);

            return result;
        }

        public CyretroConnectActionBuilder WithProfileId(string profileId)
        {
            // A value that is not a GUID throws before assignment, so a failed call keeps any
            // earlier profile id.
            if (!FormatCheckerService.IsGuid(profileId))
            {
                throw new UserErrorInformationException("Invalid Profile ID");
            }

            _profileId = profileId;
            return this;
        }

        public CyretroConnectActionBuilder WithProfileVersion(int version)
        {
            _profileVersion = version;
            return this;
        }

        public CyretroConnectActionBuilder WithCertificate(X509Certificate2 certificate)
        {
            _clientCertificate = certificate;
            return this;
        }

        public CyretroConnectActionBuilder WithCertificate(string certificate)
        {
            // PEM text that cannot be imported yields null, which throws and leaves the earlier
            // certificate in place.
            var cert = CertUtils.ImportCertFromPEMString(certificate);
            _clientCertificate = cert ?? throw new UserErrorInformationException("Invalid certificate");
            return this;
        }

        /// <summary>
        /// Setting the action always goes through WithResult, so success and error are replaced
        /// together with the action.
        /// </summary>
        private CyretroConnectActionBuilder WithSimpleAction(string action, bool success, string? error = null)
        {
            _action = action;
            return WithResult(success, error);
        }

        private CyretroConnectActionBuilder WithResult(bool success, string? error)
        {
            _success = success;
            _error = error ?? string.Empty;
            return this;
        }
    }
}
