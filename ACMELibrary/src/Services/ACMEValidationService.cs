/*
 * Checks incoming account data before an account is created and returns the first problem found as
 * an error model, or null when everything passes. Both public checks reject a null request, then
 * share one contact check. That check requires at least one entry and accepts only mailto
 * addresses whose address part passes the shared email format checker. After contacts, account
 * data must have the terms agreed to, while an internal request must carry a signing key that
 * parses as a JSON Web Key. Checks run in a fixed order, so only the earliest failure is reported.
 */
using ACMELibrary.Models;
using SSHManWeb.Shared.Services;

namespace ACMELibrary.Services
{
    /// <summary>Service for validating ACME requests according to RFC 8555.</summary>
    public static class ACMEValidationService
    {
        /// <summary>Validates an ACME account.</summary>
        public static ACMEErrorModel? ValidateACMEAccount(ACMEAccountModel? account)
        {
            if (account == null)
            {
                return new ACMEErrorModel
                {
                    Type = ErrorType.UnsupportedIdentifier,
                    Detail = "Account request cannot be null"
                };
            }

            // Validate contact information
            var contactError = ValidateContacts(account.Contact);
            // A contact failure returns at once, so the terms or key checks below never run for
            // that request.
            if (contactError != null)
            {
                return contactError;
            }

            // Validate terms of service agreement
            if (!account.TermsOfServiceAgreed)
            {
                // Reached only after every contact passed, so this error means the contacts were
                // fine but the terms flag was false.
                return new ACMEErrorModel
                {
                    Type = ErrorType.UserActionRequired,
                    Detail = "Please accept the terms of service"
                };
            }

            return null;
        }

        /// <summary>Validates an internal new ACME account request.</summary>
        public static ACMEErrorModel? ValidateInternalNewAcct(InternalNewACMEAccountReqModel? acmeRequest)
        {
            if (acmeRequest == null)
            {
                return new ACMEErrorModel
                {
                    Type = ErrorType.UnsupportedIdentifier,
                    Detail = "Account request cannot be null"
                };
            }

            // Validate contact information
            var contactError = ValidateContacts(acmeRequest.Contact);
            if (contactError != null)
            {
                return contactError;
            }

            // Validate signing key is present
            if (string.IsNullOrWhiteSpace(acmeRequest.SigningKey))
            {
                return new ACMEErrorModel
                {
                    Type = ErrorType.ServerInternal,
                    Detail = "a valid key is required"
                };
            }

            // Validate key format
            try
            {
                // Only whether parsing throws matters here; the parsed key is discarded and never
                // returned.
                var key =  System.Text.Json.JsonSerializer.Deserialize<JsonWebKey>(acmeRequest.SigningKey);
            }             
            catch
            {
                return new ACMEErrorModel
                {
                    Type = ErrorType.ServerInternal,
                    Detail = "a valid key is required"
                };
            }                

            return null;
        }

        /// <summary>
        /// Returns on the first failing contact, so later entries are not examined and only one
        /// error is reported.
        /// </summary>
        private static ACMEErrorModel? ValidateContacts(string[] contacts)
        {
            if (!contacts.Any())
            {
                return new ACMEErrorModel
                {
                    Type = ErrorType.UnsupportedContact,
                    Detail = "At least one  contact is required to create an account"
                };
            }
            // Only support email contacts for now
            foreach (var contact in contacts)
            {
                // The scheme test ignores case, so "MAILTO:a@b" passes this step just as
                // "mailto:a@b" does.
                if (!contact.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ||
                    !contact.Contains('@', StringComparison.OrdinalIgnoreCase))
                {
                    return new ACMEErrorModel
                    {
                        Type = ErrorType.UnsupportedContact,
                        Detail = "Only email contacts are supported"
                    };
                }
                // Splitting on colons and taking the second piece checks "a@b" for "mailto:a@b";
                // any text after a second colon is left out of the check.
                if (!FormatCheckerService.IsEmail(contact.Split(':')[1]))
                {
                    return new ACMEErrorModel
                    {
                        Type = ErrorType.UnsupportedContact,
                        Detail = "Invalid email for contact: " + contact
                    };
                }
            }
            // Null means every contact passed both tests.
            return null;
        }
    }
}
