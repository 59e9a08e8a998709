/*
 * Reads from Azure Resource Manager over HTTP. It lists subscriptions, key vaults, IoT hubs,
 * provisioning services and resource groups, finds the subscription and resource-group scopes
 * where a user holds one of two role definitions, runs Resource Graph queries for Linux VMs and
 * HDInsight SSH endpoints, and reads or starts JIT access policies. Every request goes through
 * SendGetToARM or SendPostToARM, which run the shared HttpClient under one retry policy and turn
 * the response body, or an exception message, into an APIResultModel instead of throwing. Paged
 * list methods follow NextLink until it is blank. They log and swallow errors, returning whatever
 * they had collected.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Polly;
using Polly.Retry;
using SSHCertificatesClientSide.Models;
using SSHManWeb.Shared.Models;
using SSHManWeb.Shared.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace SSHCertificatesClientSide.Services
{
    /// <summary>
    /// One instance holds one HttpClient, endpoint and retry policy, and every method reuses them,
    /// so the calls started together under Task.WhenAll all share the same client.
    /// </summary>
    public class ARMHTTPClientService
    {
        /// <summary>
        /// Each role assignment's RoleDefinitionId is matched against this path with a
        /// case-insensitive substring test rather than an equality test.
        /// </summary>
        private const string OwnerRoleScope = "/providers/Microsoft.Authorization/roleDefinitions/8e3af657-a8ff-443c-a75c-2fe8c4bcb635";
        private const string ContributorRoleScope = "/providers/Microsoft.Authorization/roleDefinitions/b24988ac-6180-42a0-ab88-20f7382dd24c";
        /// <summary>
        /// BuildVMGraphRequest fills $RESOURCEGROUPSTATEMENT$ with either nothing or an extra
        /// resourceGroup condition on the first where. The query keeps one NIC per VM (the only
        /// NIC, or the primary one) and keeps Linux VMs only. It then left-joins the primary IP
        /// configuration's public IP id, and that public IP's address and FQDN, so a VM with no
        /// public IP still appears with empty values.
        /// </summary>
        private const string VmRequestGraphQuery = "Resources | where type =~ 'microsoft.compute/virtualmachines' $RESOURCEGROUPSTATEMENT$ | extend nics=array_length(properties.networkProfile.networkInterfaces),     OSType = tostring(properties.storageProfile.osDisk.osType)    | mv-expand nic=properties.networkProfile.networkInterfaces     | where nics == 1 or nic.properties.primary =~ 'true' or isempty(nic)     | project vmId = id, vmName = name, location, vmSize=tostring(properties.hardwareProfile.vmSize),     nicId = tostring(nic.id) , OSType    | where OSType =~ 'Linux'    | join kind=leftouter (Resources     | where type =~ 'microsoft.network/networkinterfaces'      | extend ipConfigsCount=array_length(properties.ipConfigurations)     | mv-expand ipconfig=properties.ipConfigurations      | where ipConfigsCount == 1 or ipconfig.properties.primary =~ 'true'     | project nicId = id, publicIpId = tostring(ipconfig.properties.publicIPAddress.id))on nicId    | project-away nicId1    | summarize by vmId, vmName, location, vmSize, nicId, publicIpId, OSType    | join kind=leftouter (    Resources        | where type =~ 'microsoft.network/publicipaddresses'        | project publicIpId = id, publicIpAddress = properties.ipAddress,     fqdn = properties.dnsSettings.fqdn)on publicIpId    | project-away publicIpId1    | project vmId, vmName,  OSType, publicIpAddress, fqdn, location";
        /// <summary>
        /// Uses the same placeholder as the VM query. It expands each cluster's connectivity
        /// endpoints, keeps the one named SSH, and uses its location for both publicIpAddress and
        /// fqdn, so the projected columns match the VM query's vmId, vmName, OSType,
        /// publicIpAddress, fqdn and location.
        /// </summary>
        private const string HdiRequestGraphQuery = "resources | where  type == 'microsoft.hdinsight/clusters' $RESOURCEGROUPSTATEMENT$ | extend  conectivity=(properties.connectivityEndpoints), OSType=tostring(properties.osType)  | mvexpand conectivity  | extend conectivitytype=(conectivity.name) | where conectivitytype=='SSH' | extend publicIpAddress=(conectivity.location) | project vmId = id, vmName = name, OSType, publicIpAddress, fqdn=publicIpAddress, location";

        readonly HttpClient _httpClient;
        /// <summary>
        /// Built once in the constructor and used by both SendGetToARM and SendPostToARM.
        /// </summary>
        readonly AsyncRetryPolicy<HttpResponseMessage> _retryPolicy;
        /// <summary>
        /// Has no trailing slash, because every path appended to it starts with '/'.
        /// </summary>
        readonly string _armEndpoint;
        /// <summary>
        /// May be null when the service is built through Create, so every use is guarded by a null
        /// check.
        /// </summary>
        readonly ILogger _logger;
        /// <summary>
        /// Used by dependency injection. If the ArmEndpoint configuration key is absent, a null is
        /// passed on and the private constructor falls back to the default endpoint.
        /// </summary>
        public ARMHTTPClientService(IConfiguration configuration, HttpClient httpClient, ILogger<ARMHTTPClientService> logger)
            : this(httpClient, configuration["ArmEndpoint"], logger) { }
        private ARMHTTPClientService(
           HttpClient httpClient,
           string armEndpoint,
           ILogger logger)
        {
            _httpClient = httpClient;

            //If the user didn't pass anything use the main azure managment endpoint
            _armEndpoint = armEndpoint ?? "https://management.azure.com";
            //Trim the '/'
            _armEndpoint = _armEndpoint.TrimEnd('/');

            _logger = logger;
            // Only these timeout and server-side codes trigger another attempt. Any other status,
            // such as 401 or 404, is returned from the first response.
            var httpStatusCodesWorthRetrying = new[] {
                HttpStatusCode.RequestTimeout, // 408
                HttpStatusCode.InternalServerError, // 500
                HttpStatusCode.BadGateway, // 502
                HttpStatusCode.ServiceUnavailable, // 503
                HttpStatusCode.GatewayTimeout // 504
            };
            // Retries when an HttpRequestException is thrown, when a TaskCanceledException is
            // thrown directly or as an inner exception, or when the status is in the list above.
            // Three waits allow four attempts at most. For example, four 503 replies wait 2+4+8 =
            // 14 seconds in total, and the last 503 response is then returned as the result rather
            // than thrown.
            _retryPolicy = Policy.Handle<HttpRequestException>()
                .OrInner<TaskCanceledException>()
                .OrResult<HttpResponseMessage>(r => httpStatusCodesWorthRetrying.Contains(r.StatusCode))
                .WaitAndRetryAsync(new[]
                {
                    TimeSpan.FromSeconds(2),
                    TimeSpan.FromSeconds(4),
                    TimeSpan.FromSeconds(8)
                });

        }

        /// <summary>
        /// Factory for callers outside dependency injection. A null armEndpoint or a null logger is
        /// accepted.
        /// </summary>
        public static ARMHTTPClientService Create(HttpClient httpClient, string armEndpoint, ILogger logger)
        {

            return new ARMHTTPClientService(httpClient, armEndpoint, logger);

        }
        /// <summary>
        /// Collects subscriptions across all pages. An unsuccessful first response gives an empty
        /// list. An exception while paging is logged, and the items gathered so far are returned.
        /// </summary>
        public async Task<List<SubscriptionValue>> GetSubscriptionsAsync()
        {
            List<SubscriptionValue> subscriptions = new List<SubscriptionValue>();
            try
            {
                string path = _armEndpoint + "/subscriptions?api-version=2020-01-01";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {
                    ARMSubscriptionResultModel armSubscriptionResult;
                    armSubscriptionResult = JsonConvert.DeserializeObject<ARMSubscriptionResultModel>(resultApi.Message);
                    // Each page's Value is appended. NextLink is sent exactly as received and is
                    // not joined to _armEndpoint, which suggests ARM returns it as a full URL.
                    subscriptions.AddRange(armSubscriptionResult.Value);
                    //get next
                    while (!string.IsNullOrWhiteSpace(armSubscriptionResult.NextLink))
                    {
                        resultApi = await SendGetToARM(armSubscriptionResult.NextLink);
                        armSubscriptionResult = JsonConvert.DeserializeObject<ARMSubscriptionResultModel>(resultApi.Message);
                        subscriptions.AddRange(armSubscriptionResult.Value);
                    }

                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting subscription list");
                }
            }
            return subscriptions;
        }
        /// <summary>
        /// Uses the same paging and error handling as GetSubscriptionsAsync, filtered to key vault
        /// resources. subID is the bare id, because the path adds the /subscriptions/ prefix
        /// itself.
        /// </summary>
        public async Task<List<AKVResultChild>> GetSubAKVs(string subID)
        {
            List<AKVResultChild> akvs = new List<AKVResultChild>();
            try
            {
                //Microsoft.KeyVault/vaults
                var path = _armEndpoint + "/subscriptions/" + subID + "/resources?$filter=resourceType eq 'Microsoft.KeyVault/vaults'&api-version=2019-09-01";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {
                    ARMAKVResultModel armAKVResult;
                    armAKVResult = JsonConvert.DeserializeObject<ARMAKVResultModel>(resultApi.Message);
                    akvs.AddRange(armAKVResult.Value);
                    //get next
                    while (!string.IsNullOrWhiteSpace(armAKVResult.NextLink))
                    {
                        resultApi = await SendGetToARM(armAKVResult.NextLink);
                        armAKVResult = JsonConvert.DeserializeObject<ARMAKVResultModel>(resultApi.Message);
                        akvs.AddRange(armAKVResult.Value);
                    }

                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting subscription list");

                }
            }
            return akvs;
        }

        /// <summary>
        /// Uses the same paging and error handling as GetSubscriptionsAsync, filtered to IoT hub
        /// resources within the subscription.
        /// </summary>
        public async Task<List<IoTHubResultChild>> GetSubIoTHubsAsync(string subID)
        {
            List<IoTHubResultChild> iotHubs = new List<IoTHubResultChild>();
            try
            {
                var path = _armEndpoint + "/subscriptions/" + subID + "/resources?$filter=resourceType eq 'Microsoft.Devices/IotHubs'&api-version=2021-04-01";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {
                    ARMIoTHubResultModel armIoTHubResult;
                    armIoTHubResult = JsonConvert.DeserializeObject<ARMIoTHubResultModel>(resultApi.Message);
                    iotHubs.AddRange(armIoTHubResult.Value);
                    //get next
                    while (!string.IsNullOrWhiteSpace(armIoTHubResult.NextLink))
                    {
                        resultApi = await SendGetToARM(armIoTHubResult.NextLink);
                        armIoTHubResult = JsonConvert.DeserializeObject<ARMIoTHubResultModel>(resultApi.Message);
                        iotHubs.AddRange(armIoTHubResult.Value);
                    }

                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting IoT Hubs list");
                }
            }
            return iotHubs;
        }

        /// <summary>
        /// Uses the same paging and error handling as GetSubscriptionsAsync, filtered to device
        /// provisioning service resources within the subscription.
        /// </summary>
        public async Task<List<DPSResultChild>> GetSubDPSAsync(string subID)
        {
            List<DPSResultChild> provisioningServices = new List<DPSResultChild>();
            try
            {
                var path = _armEndpoint + "/subscriptions/" + subID + "/resources?$filter=resourceType eq 'Microsoft.Devices/ProvisioningServices'&api-version=2021-04-01";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {
                    ARMDeviceProvisioningResultModel armDPSResult;
                    armDPSResult = JsonConvert.DeserializeObject<ARMDeviceProvisioningResultModel>(resultApi.Message);
                    provisioningServices.AddRange(armDPSResult.Value);
                    //get next
                    while (!string.IsNullOrWhiteSpace(armDPSResult.NextLink))
                    {
                        resultApi = await SendGetToARM(armDPSResult.NextLink);
                        armDPSResult = JsonConvert.DeserializeObject<ARMDeviceProvisioningResultModel>(resultApi.Message);
                        provisioningServices.AddRange(armDPSResult.Value);
                    }

                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting DPS list");
                }
            }
            return provisioningServices;
        }

        /// <summary>
        /// A blank userID returns an empty list without calling ARM. Otherwise it lists the
        /// subscriptions, starts one GetScopesUserOwnsInsideSubAsync per subscription so they run
        /// concurrently, and concatenates the results. Duplicates are removed within each
        /// subscription only, not across subscriptions.
        /// </summary>
        public async Task<List<ScopeInfoModel>> GetScopesUserOwnsAsync(string userID)
        {
            if (string.IsNullOrWhiteSpace(userID))
            {
                return new List<ScopeInfoModel>();
            }
            List<ScopeInfoModel> scopesOwned = new List<ScopeInfoModel>();
            //first get all the subscriptions
            List<SubscriptionValue> subScopes = await GetSubscriptionsAsync();
            //Now for each subscription go thru the tasks to get the role assignment
            //and see if this person is an owner
            List<Task<IEnumerable<ScopeInfoModel>>> listOfUserOwnedScopes = new List<Task<IEnumerable<ScopeInfoModel>>>();
            foreach (SubscriptionValue sub in subScopes)
            {
                listOfUserOwnedScopes.Add(GetScopesUserOwnsInsideSubAsync(sub, userID));
            }
            // Task.WhenAll returns the results in the order the tasks were added, whatever order
            // they finish in, so the output follows the subscription order.
            var result = await Task.WhenAll(listOfUserOwnedScopes);
            foreach (var scopesInSub in result)
            {
                scopesOwned.AddRange(scopesInSub);
            }
            return scopesOwned;
        }

        /// <summary>
        /// scope must start with '/', for example /subscriptions/{id}, because it is appended
        /// directly to _armEndpoint. The role definitions JSON is returned unparsed in the result's
        /// Message.
        /// </summary>
        public async Task<APIResultModel> GetScopeRoles(string scope)
        {
            if (string.IsNullOrWhiteSpace(scope))
            {
                throw new ArgumentNullException("scope");
            }
            return await SendGetToARM(_armEndpoint + scope + "/providers/Microsoft.Authorization/roleDefinitions/?api-version=2015-07-01");
        }

        /// <summary>
        /// Reads the user's role assignments at the subscription and keeps the subscription and
        /// resource-group scopes whose role id contains either constant. If fetching the
        /// assignments throws, the error is logged and treated as no assignments for this
        /// subscription.
        /// </summary>
        private async Task<IEnumerable<ScopeInfoModel>> GetScopesUserOwnsInsideSubAsync(SubscriptionValue sub, string userID)
        {
            List<ARMACLs> userScopes;
            try
            {
                // sub.Id is appended directly to _armEndpoint, so it is used as a path beginning
                // with '/'.
                userScopes = await GetUserScopeACLs(sub.Id, userID);
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting scopes");

                }
                userScopes = new List<ARMACLs>();
            }
            List<ScopeInfoModel> scopesOwned = new List<ScopeInfoModel>();

            if (userScopes.Count == 0)
            {
                Console.WriteLine("User does not have any scopes in this subscription " + sub.Id);
            }

            foreach (var scopePair in userScopes)
            {
                //Actively we can onlu work in RG, Sub levels since for this RG/VM we need to know their sub and RG levels to get the Role.
                //A scope is applicable if it is a sub (3) or RG  (5) level scope
                int scopeLevel = scopePair.Properties.Scope.Split('/').Length;
                if (scopeLevel == 3)
                {
                    //A subscriptions, now look to see what role we play
                    if (scopePair.Properties.RoleDefinitionId.Contains(OwnerRoleScope, StringComparison.InvariantCultureIgnoreCase) ||
                        scopePair.Properties.RoleDefinitionId.Contains(ContributorRoleScope, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The subscription scope is built from the subscription object itself, not
                        // from the assignment's scope string.
                        scopesOwned.Add(new ScopeInfoModel(sub));
                        // Owning the subscription grants every resource group in it.
                        // GetAllRGsInSub can throw, and that exception is not caught here, so it
                        // reaches the caller's Task.WhenAll.
                        scopesOwned.AddRange(await GetAllRGsInSub(sub));
                    }
                    else
                    {
                        Console.WriteLine($"Sub ID ${sub.Id} does not have the right permissions, current role is {scopePair.Properties.RoleDefinitionId} accepted roles are {OwnerRoleScope} and {ContributorRoleScope}");
                    }


                    // If this is not a sub, we already take care of the VMs by doing a subscription based scan.
                    // Now this means that this is a RG level, but if we did the whole sub scan we already have this RG,
                    // And if we didn't have the sub an RG cannot have any VMs anyway!
                }
                else if (scopeLevel == 5)
                {
                    //A RG, now look to see what role we play
                    if (scopePair.Properties.RoleDefinitionId.Contains(OwnerRoleScope, StringComparison.InvariantCultureIgnoreCase) ||
                        scopePair.Properties.RoleDefinitionId.Contains(ContributorRoleScope, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // The assignment's own scope string becomes the resource-group scope. It
                        // can repeat an entry already added through the subscription branch.
                        scopesOwned.Add(new ScopeInfoModel(scopePair.Properties.Scope));
                    }


                    // If this is not a Resource level, we already take care of the VMs by doing a subscription based scan.
                    // Now this means that this is a resource level, but if we did the whole sub scan or RG scan we already have this resource,
                    // And if we didn't and it is limited to a resource, we don't care as someone only gave us access to this resource.
                }
            }
            // Removes repeats using ScopeInfoModel's own equality. Distinct is lazy, so it runs
            // when the caller's AddRange enumerates the result.
            return scopesOwned.Distinct();
        }
        /// <summary>
        /// Gets all the RGs in a subscirption if the user has access, may throw an exception if the user doesn't have sub level or RG level permissions but has resource level permissions 
        /// </summary>
        private async Task<List<ScopeInfoModel>> GetAllRGsInSub(SubscriptionValue sub)
        {
            // Produces one ScopeInfoModel per resource group id that GetSubRGs returns.
            List<ScopeInfoModel> scopesOwned = new List<ScopeInfoModel>();
            var rgs = await GetSubRGs(sub.Id);
            foreach (var rg in rgs.Select(i => i.Id))
            {
                scopesOwned.Add(new ScopeInfoModel(rg));
            }
            return scopesOwned;
        }

        /// <summary>
        /// Gets all of the RGs in a sub, may throw an exception if the user doesn't have sub level permissions
        /// </summary>
        private async Task<List<SubscriptionValue>> GetSubRGs(string subScope)
        {
            // This is set only when ARM replied with a non-success status. It is checked after the
            // try block, so the resulting exception is thrown outside the catch and reaches the
            // caller.
            ARMError armError = null;
            // This default is what gets returned when the request itself throws, because that
            // exception is only logged.
            ARMSubscriptionResultModel armRGResult = new ARMSubscriptionResultModel();

            try
            {

                string path = _armEndpoint + subScope + "/resourcegroups?api-version=2020-06-01";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {

                    armRGResult = JsonConvert.DeserializeObject<ARMSubscriptionResultModel>(resultApi.Message);

                    
                }
                else
                {
                    // The error body is parsed as ARMError, and its Message becomes the text of
                    // the exception thrown below.
                    armError = JsonConvert.DeserializeObject<ARMError>(resultApi.Message);
                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting resource groups list");
                }
            }
            if (armError != null)
            {
                throw new Exception(armError.Message);
            }
            else
            {
                return armRGResult.Value;
            }
        }


        /// <summary>
        /// Gets the ACLs as applying at a given scope.
        /// </summary>
        private async Task<List<ARMACLs>> GetUserScopeACLs(string scope, string userID)
        {
            // Works the same way as in GetSubRGs: a non-success reply becomes an exception thrown
            // after the try, while a thrown error is only logged.
            ARMError armError = null;
            ARMRBACResponseModel armRBACResult = new ARMRBACResponseModel();

            try
            {
                // userID is placed inside assignedTo('...') in the $filter, so only that
                // principal's assignments are requested.
                string path = _armEndpoint + scope + "/providers/Microsoft.Authorization/roleAssignments?$filter=assignedTo('" + userID + "')&api-version=2020-04-01-preview";
                var resultApi = await SendGetToARM(path);
                if (resultApi.Success)
                {
                    armRBACResult = JsonConvert.DeserializeObject<ARMRBACResponseModel>(resultApi.Message);

                    
                }
                else
                {
                    armError = JsonConvert.DeserializeObject<ARMError>(resultApi.Message);
                }
            }
            catch (Exception ex)
            {
                if (_logger != null)
                {
                    _logger.LogError(ex, "Error getting user Scopes");
                }
            }
            if (armError != null)
            {
                throw new Exception(armError.Message);
            }
            else
            {
                return armRBACResult.Value;
            }
        }
        /// <summary>
        /// Rejects a subId that FormatCheckerService does not accept as a GUID, then posts both
        /// Resource Graph queries concurrently. Index 0 holds the VM result and index 1 the
        /// HDInsight result, following the order in BuildGraphRequests. Each entry carries its own
        /// Success flag instead of throwing.
        /// </summary>
        public async Task<APIResultModel[]> GetAzureEndpointsAsync(string subId, string resourceGroup = null)
        {
            if (!FormatCheckerService.IsGuid(subId))
            {
                throw new ArgumentException("sub Id cannot be empty");
            }

            var graphRequests = BuildGraphRequests(subId, resourceGroup);
            List<Task<APIResultModel>> requests = new List<Task<APIResultModel>>();
            foreach (var request in graphRequests)
            {
                // Both queries go to the same Resource Graph URL. The subscription is chosen
                // through the Subscriptions list in each request body, not through the URL.
                requests.Add(SendPostToARM(_armEndpoint + "/providers/Microsoft.ResourceGraph/resources?api-version=2019-04-01", JsonConvert.SerializeObject(request)));
            }
            return await Task.WhenAll(requests);
        }

        /// <summary>
        /// Returns the subscription's JIT network access policies as raw JSON, after the same GUID
        /// check on subId.
        /// </summary>
        public async Task<APIResultModel> GetSubscriptionsJITPolicies(string subId)
        {
            if (!FormatCheckerService.IsGuid(subId))
            {
                throw new ArgumentException("sub Id cannot be empty");
            }
            string path = _armEndpoint + "/subscriptions/" + subId + "/providers/Microsoft.Security/jitNetworkAccessPolicies?api-version=2020-01-01";
            return await SendGetToARM(path);
        }

        /// <summary>
        /// jitPolicy must be the policy's full resource path beginning with '/', because it sits
        /// between _armEndpoint and /initiate.
        /// </summary>
        public async Task<APIResultModel> SendAzureJIT(string jitPolicy, JITRequestModel jitRequest)
        {
            if (string.IsNullOrEmpty(jitPolicy))
            {
                throw new ArgumentException("JIT policyID cannot be null");
            }
            if (jitRequest == null)
            {
                throw new ArgumentException("JIT request cannot be null");
            }
            return await SendPostToARM(_armEndpoint + jitPolicy + "/initiate?api-version=2020-01-01", JsonConvert.SerializeObject(jitRequest));
        }

        /// <summary>
        /// Does not throw for request failures. After the retries, the last response's body and
        /// IsSuccessStatusCode fill the result. If an exception escapes the retries, the result
        /// gets Success=false and an exception message instead.
        /// </summary>
        private async Task<APIResultModel> SendGetToARM(string url)
        {
            APIResultModel apiResult = new APIResultModel();

                HttpResponseMessage responseMessage;
                try
                {
                    responseMessage = await _retryPolicy.ExecuteAsync(async () =>
                    {
                        return await SendMessageAsync(new HttpRequestMessage(HttpMethod.Get, url));
                    });

                    
                    // The body is read whatever the status, so error replies reach callers such as
                    // GetSubRGs, which parse them as ARMError.
                    apiResult.Message =  await responseMessage.Content.ReadAsStringAsync();
                    apiResult.Success =  responseMessage.IsSuccessStatusCode;

                }
                catch (Exception ex)
                {
                    apiResult.Success = false;
                    // Uses the inner exception's message when there is one, looking only one level
                    // deep. Otherwise it uses the exception's own message.
                    apiResult.Message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                }
            return apiResult;
        }

        /// <summary>
        /// The list order fixes the order of results in GetAzureEndpointsAsync: the VM request
        /// first, then HDInsight.
        /// </summary>
        List<AzureResourceGraphClientRequestModel> BuildGraphRequests(string subId, string resourceGroup)
        {
            return new List<AzureResourceGraphClientRequestModel>
            {
               BuildVMGraphRequest(subId,resourceGroup),
               BuildHDInsightGraphRequest(subId,resourceGroup)
            };
        }
        /// <summary>
        /// Any non-null resourceGroup, even an empty one, adds the condition. With 'rg1' the first
        /// where ends in "and resourceGroup =~ 'rg1'", and =~ compares without regard to case.
        /// </summary>
        static AzureResourceGraphClientRequestModel BuildVMGraphRequest(string subId, string resourceGroup)
        {
            AzureResourceGraphClientRequestModel requestObject = new AzureResourceGraphClientRequestModel();
            requestObject.Subscriptions.Add(subId);

            if (resourceGroup != null)
            {
                requestObject.Query = VmRequestGraphQuery.Replace("$RESOURCEGROUPSTATEMENT$", " and resourceGroup =~ '" + EscapeQueryLiteral(resourceGroup) + "' ");
            }
            else
            {
                requestObject.Query = VmRequestGraphQuery.Replace("$RESOURCEGROUPSTATEMENT$", "");
            }
            return requestObject;
        }
        /// <summary>
        /// Fills the placeholder exactly as BuildVMGraphRequest does, but on the HDInsight
        /// template.
        /// </summary>
        static AzureResourceGraphClientRequestModel BuildHDInsightGraphRequest(string subId, string resourceGroup)
        {
            AzureResourceGraphClientRequestModel requestObject = new AzureResourceGraphClientRequestModel();
            requestObject.Subscriptions.Add(subId);

            if (resourceGroup != null)
            {
                requestObject.Query = HdiRequestGraphQuery.Replace("$RESOURCEGROUPSTATEMENT$", " and resourceGroup =~ '" + EscapeQueryLiteral(resourceGroup) + "' ");
            }
            else
            {
                requestObject.Query = HdiRequestGraphQuery.Replace("$RESOURCEGROUPSTATEMENT$", "");
            }
            return requestObject;
        }
        /// <summary>
        /// Backslashes are doubled before quotes are escaped, so the backslash added in front of a
        /// quote is not doubled again. For example, O'Brien becomes O\'Brien, and a\b becomes a\\b.
        /// </summary>
        static string EscapeQueryLiteral(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
        /// <summary>
        /// Has the same result contract as SendGetToARM. The payload is sent as a UTF-8
        /// application/json body.
        /// </summary>
        private async Task<APIResultModel> SendPostToARM(string url, string jsonPayload)
        {
            APIResultModel apiResult = new APIResultModel();

                HttpResponseMessage responseMessage;
                try
                {
                    // A new request message and body are built on each attempt, because an
                    // HttpRequestMessage cannot be sent twice.
                    responseMessage = await _retryPolicy.ExecuteAsync(async () =>
                    {
                        HttpRequestMessage requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
                        requestMessage.Content = new StringContent(jsonPayload, Encoding.UTF8, "application/json");
                        return await SendMessageAsync(requestMessage);
                    });
                    
                    apiResult.Message = await responseMessage.Content.ReadAsStringAsync();
                    apiResult.Success = responseMessage.IsSuccessStatusCode;
                }
                catch (Exception ex)
                {
                    apiResult.Success = false;
                    apiResult.Message = ex.InnerException != null ? ex.InnerException.Message : ex.Message;
                }
            
            return apiResult;
        }
        /// <summary>
        /// The single path by which both senders reach the shared HttpClient. It adds no headers,
        /// so any authorization header comes from how the HttpClient was set up.
        /// </summary>
        private async Task<HttpResponseMessage> SendMessageAsync(HttpRequestMessage requestMessage)
        {
            return await _httpClient.SendAsync(requestMessage);
        }

    }
}
