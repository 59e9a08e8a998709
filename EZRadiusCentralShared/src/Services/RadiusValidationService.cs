using SSHManWeb.Shared.Models;
using SSHManWeb.Shared.Services;

namespace EZRadiusCentral.Shared.Services
{
    public static class RadiusValidationService
    {
        /// <summary>
        /// Throws UserErrorInformationException when the model is not valid. A blank profile id
        /// means no profile and passes.
        /// </summary>
        public static void ValidateCyretroConnectActionModel(CyretroConnectActionModel model)
        {
            if (string.IsNullOrWhiteSpace(model.DeviceId) || string.IsNullOrWhiteSpace(model.Action) || string.IsNullOrWhiteSpace(model.AppVersion))
            {
                throw new UserErrorInformationException("Device id, action and app version are required");
            }

            if (!string.IsNullOrEmpty(model.ProfileId) && !FormatCheckerService.IsGuid(model.ProfileId))
            {
                throw new UserErrorInformationException("Invalid Profile ID");
            }
        }
    }
}
