/*
 * Bundles a CA creation response with the CA's information so both travel in one JSON body; the
 * parameterless constructor leaves both null.
 */
using System.Text.Json.Serialization;

namespace eldetra.Shared.Models
{
    public class IntermediateCertRequestModel
    {
        public IntermediateCertRequestModel()
        {
        }

        public IntermediateCertRequestModel(CACreatedResponseModel caResponse, CAInformationModel caInformation)
        {
            CAResponse = caResponse;
            CAInformation = caInformation;
        }

        [JsonPropertyName("CAResponse")]
        public CACreatedResponseModel CAResponse { get; set; }

        [JsonPropertyName("CAInformation")]
        public CAInformationModel CAInformation { get; set; }
    }
}
