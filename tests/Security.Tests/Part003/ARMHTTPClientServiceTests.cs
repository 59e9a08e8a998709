/*
 * Tests the ARM client against FakeArm, which answers each "METHOD url" key from Routes or from
 * the Answer callback and records every call with its body in Calls. The helpers build ARM-shaped
 * JSON: paged lists carrying nextLink, and role assignment lists whose roleDefinitionId ends in
 * one of the role GUID constants. Each test builds routes, calls one or more client methods, and
 * checks both the results and the calls FakeArm saw. From the asserts, a call with no route gets
 * FakeArm.Error("not found").
 */
using System.Net;
using Newtonsoft.Json.Linq;
using SSHCertificatesClientSide.Models;

namespace Security.Tests.Part003;

public class ARMHTTPClientServiceTests
{
    const string S1 = "11111111-1111-1111-1111-111111111111";
    const string S2 = "22222222-2222-2222-2222-222222222222";
    const string S3 = "33333333-3333-3333-3333-333333333333";
    const string Owner = "8e3af657-a8ff-443c-a75c-2fe8c4bcb635";
    const string Contributor = "b24988ac-6180-42a0-ab88-20f7382dd24c";
    const string Reader = "acdd72a7-3385-48ef-bd42-f606fba81ae7";
    /// <summary>
    /// Every expected URL is built from the same endpoint the fake client uses, so route keys match
    /// the client's requests exactly.
    /// </summary>
    const string Arm = FakeArm.Endpoint;

    // ARM's list page: {"value":[{"id","name"}...],"nextLink"}.
    static (HttpStatusCode, string) Page(string? nextLink, params string[] ids) => (HttpStatusCode.OK, new JObject
    {
        ["value"] = new JArray(ids.Select(id => new JObject { ["id"] = id, ["name"] = id.Split('/').Last() })),
        ["nextLink"] = nextLink
    }.ToString());

    // ARM's role assignment list, each as {"properties":{"roleDefinitionId","principalId","scope"}}.
    static (HttpStatusCode, string) Assignments(string sub, params (string Role, string Scope)[] acls) => (HttpStatusCode.OK, new JObject
    {
        ["value"] = new JArray(acls.Select(a => new JObject
        {
            ["properties"] = new JObject
            {
                ["roleDefinitionId"] = $"/subscriptions/{sub}/providers/Microsoft.Authorization/roleDefinitions/{a.Role}",
                ["principalId"] = "oid",
                ["scope"] = a.Scope
            }
        }))
    }.ToString());

    /// <summary>
    /// The role assignment query for principal "oid", which is the principalId that Assignments
    /// writes into every grant.
    /// </summary>
    static string Acls(string sub) => $"GET {Arm}/subscriptions/{sub}/providers/Microsoft.Authorization/roleAssignments?$filter=assignedTo('oid')&api-version=2020-04-01-preview";
    static string Rgs(string sub) => $"GET {Arm}/subscriptions/{sub}/resourcegroups?api-version=2020-06-01";
    const string Subs = "GET " + Arm + "/subscriptions?api-version=2020-01-01";

    /// <summary>
    /// Paging stops at the first error page without throwing: the subscription chain S1 → page 2 →
    /// page 3 fails on page 3, yet S1 and S2 are still returned.
    /// </summary>
    [Fact]
    public async Task Lists_follow_nextLink_and_an_error_page_keeps_what_was_gathered()
    {
        var arm = new FakeArm();
        string resources = $"GET {Arm}/subscriptions/{S1}/resources?$filter=resourceType eq ";
        arm.Routes[Subs] = Page(Arm + "/subscriptions?page=2", $"/subscriptions/{S1}");
        arm.Routes[$"GET {Arm}/subscriptions?page=2"] = Page(Arm + "/subscriptions?page=3", $"/subscriptions/{S2}");
        // page 3 answers ARM's 404 error body
        arm.Routes[resources + "'Microsoft.KeyVault/vaults'&api-version=2019-09-01"] = Page(Arm + "/kv?page=2", "/subscriptions/s/resourceGroups/rg/providers/Microsoft.KeyVault/vaults/kv1");
        arm.Routes[$"GET {Arm}/kv?page=2"] = Page(null, "/subscriptions/s/resourceGroups/rg/providers/Microsoft.KeyVault/vaults/kv2");
        arm.Routes[resources + "'Microsoft.Devices/IotHubs'&api-version=2021-04-01"] = Page(null, "/subscriptions/s/resourceGroups/rg/providers/Microsoft.Devices/IotHubs/hub1");
        // the DPS list answers an error on its first page
        var client = arm.Client();

        // Two subscription pages reached through nextLink give two IDs; the unrouted third page
        // ends the list.
        Assert.Equal(new[] { $"/subscriptions/{S1}", $"/subscriptions/{S2}" }, (await client.GetSubscriptionsAsync()).Select(s => s.Id));
        Assert.Equal(new[] { "kv1", "kv2" }, (await client.GetSubAKVs(S1)).Select(k => k.Id.Split('/').Last()));
        Assert.Equal("hub1", Assert.Single(await client.GetSubIoTHubsAsync(S1)).Id.Split('/').Last());
        Assert.Empty(await client.GetSubDPSAsync(S1));
        Assert.Contains(arm.Calls, c => c.Call == resources + "'Microsoft.Devices/ProvisioningServices'&api-version=2021-04-01");
    }

    /// <summary>
    /// S1's Owner grant on the subscription adds the subscription and every group it lists (rg1,
    /// rg2). The Contributor grant on "RG1" adds no second entry, so the match ignores case, and
    /// the Reader grant on rg9 adds nothing. S2 has only a Reader grant at subscription level, so
    /// just its Contributor group rgB is kept.
    /// </summary>
    [Fact]
    public async Task Scopes_user_owns_come_from_owner_or_contributor_grants_without_repeats()
    {
        var arm = new FakeArm();
        arm.Routes[Subs] = Page(null, $"/subscriptions/{S1}", $"/subscriptions/{S2}", $"/subscriptions/{S3}");
        arm.Routes[Acls(S1)] = Assignments(S1,
            (Owner, $"/subscriptions/{S1}"),
            (Contributor, $"/subscriptions/{S1}/resourceGroups/RG1"), // also listed below as rg1
            (Reader, $"/subscriptions/{S1}/resourceGroups/rg9"));
        arm.Routes[Rgs(S1)] = Page(null, $"/subscriptions/{S1}/resourceGroups/rg1", $"/subscriptions/{S1}/resourceGroups/rg2");
        arm.Routes[Acls(S2)] = Assignments(S2, (Reader, $"/subscriptions/{S2}"), (Contributor, $"/subscriptions/{S2}/resourceGroups/rgB"));
        // S3's role assignments answer ARM's error: that subscription gives nothing
        var client = arm.Client();

        var scopes = await client.GetScopesUserOwnsAsync("oid");

        Assert.Equal(new[]
        {
            $"/subscriptions/{S1}",
            $"/subscriptions/{S1}/resourceGroups/rg1",
            $"/subscriptions/{S1}/resourceGroups/rg2",
            $"/subscriptions/{S2}/resourceGroups/rgB"
        }, scopes.Select(s => s.Scope));
        // With no Owner or Contributor grant on S2 itself, the client never lists S2's resource
        // groups.
        Assert.DoesNotContain(arm.Calls, c => c.Call == Rgs(S2));

        int calls = arm.Calls.Count;
        // A whitespace object ID gives an empty result before any request, so the call count stays
        // the same.
        Assert.Empty(await client.GetScopesUserOwnsAsync(" "));
        Assert.Equal(calls, arm.Calls.Count);
    }

    /// <summary>
    /// Unlike a failed role assignment list, which only drops that subscription, a failed group
    /// listing for an owned subscription throws, and the message is ARM's error text.
    /// </summary>
    [Fact]
    public async Task An_ARM_error_listing_an_owned_subscriptions_groups_reaches_the_caller()
    {
        var arm = new FakeArm();
        arm.Routes[Subs] = Page(null, $"/subscriptions/{S1}");
        arm.Routes[Acls(S1)] = Assignments(S1, (Owner, $"/subscriptions/{S1}"));
        arm.Routes[Rgs(S1)] = (HttpStatusCode.Forbidden, FakeArm.Error("cannot list resource groups"));

        var ex = await Assert.ThrowsAnyAsync<Exception>(() => arm.Client().GetScopesUserOwnsAsync("oid"));
        Assert.Equal("cannot list resource groups", ex.Message);
    }

    /// <summary>
    /// Each of these methods hands back ARM's raw body as the Message rather than parsing it.
    /// </summary>
    [Fact]
    public async Task Scope_roles_JIT_policies_and_JIT_initiation_return_ARMs_answer()
    {
        var arm = new FakeArm();
        string roles = "{\"value\":[{\"id\":\"/subscriptions/" + S1 + "/providers/Microsoft.Authorization/roleDefinitions/" + Owner + "\",\"properties\":{\"roleName\":\"Owner\"}}]}";
        string policy = $"/subscriptions/{S1}/resourceGroups/rg1/providers/Microsoft.Security/locations/westeurope/jitNetworkAccessPolicies/default";
        string vm = $"/subscriptions/{S1}/resourceGroups/rg1/providers/Microsoft.Compute/virtualMachines/vm1";
        string policies = "{\"value\":[{\"id\":\"" + policy + "\",\"name\":\"default\"}]}";
        string initiated = "{\"virtualMachines\":[{\"id\":\"" + vm + "\",\"ports\":[{\"number\":22,\"status\":\"Initiated\"}]}]}";
        arm.Routes[$"GET {Arm}/subscriptions/{S1}/providers/Microsoft.Authorization/roleDefinitions/?api-version=2015-07-01"] = (HttpStatusCode.OK, roles);
        arm.Routes[$"GET {Arm}/subscriptions/{S1}/providers/Microsoft.Security/jitNetworkAccessPolicies?api-version=2020-01-01"] = (HttpStatusCode.OK, policies);
        arm.Routes[$"POST {Arm}{policy}/initiate?api-version=2020-01-01"] = (HttpStatusCode.Accepted, initiated);
        var client = arm.Client();
        var end = new DateTimeOffset(2030, 1, 1, 3, 0, 0, TimeSpan.Zero);
        var request = new JITRequestModel();
        request.VirtualMachines.Add(new JITRequestVirtualMachine { Id = vm, Ports = { new JITRequestPort { Number = 22, EndTimeUtc = end, AllowedSourceAddressPrefix = "192.0.2.10" } } });

        var role = await client.GetScopeRoles($"/subscriptions/{S1}");
        Assert.True(role.Success);
        Assert.Equal(roles, role.Message);
        // An unrouted scope gives Success false, with the error body itself as the message.
        var missing = await client.GetScopeRoles($"/subscriptions/{S2}");
        Assert.False(missing.Success);
        Assert.Equal(FakeArm.Error("not found"), missing.Message);
        // An empty scope throws before any request is sent.
        await Assert.ThrowsAsync<ArgumentNullException>(() => client.GetScopeRoles(""));

        var jit = await client.GetSubscriptionsJITPolicies(S1);
        Assert.True(jit.Success);
        Assert.Equal(policies, jit.Message);

        var started = await client.SendAzureJIT(policy, request);
        Assert.True(started.Success);
        Assert.Equal(initiated, started.Message);
        // The last call is the initiate POST. Its body must use ARM's camelCase names
        // (virtualMachines, ports, number, endTimeUtc, allowedSourceAddressPrefix) with the values
        // from the request model.
        var port = JObject.Parse(arm.Calls.Last().Body)["virtualMachines"]![0]!;
        Assert.Equal(vm, (string?)port["id"]);
        Assert.Equal(22, (int)port["ports"]![0]!["number"]!);
        Assert.Equal(end, (DateTimeOffset)port["ports"]![0]!["endTimeUtc"]!);
        Assert.Equal("192.0.2.10", (string?)port["ports"]![0]!["allowedSourceAddressPrefix"]);
    }

    /// <summary>
    /// With no resource group, the statement is empty. With O'Bri\en, the client escapes the quote
    /// as \' and the backslash as \\, giving 'O\'Bri\\en' inside the =~ filter.
    /// </summary>
    [Theory]
    [InlineData(null, "")]
    [InlineData("O'Bri\\en", " and resourceGroup =~ 'O\\'Bri\\\\en' ")]
    public async Task Endpoints_come_from_two_resource_graph_queries_VM_first(string? resourceGroup, string statement)
    {
        var arm = new FakeArm();
        // Resource Graph's table answer (api 2019-04-01)
        static string Table(string name) => "{\"totalRecords\":1,\"count\":1,\"data\":{\"columns\":[{\"name\":\"vmName\",\"type\":\"string\"}],\"rows\":[[\"" + name + "\"]]},\"resultTruncated\":\"false\"}";
        // Both queries POST to the same URL, so the body decides the answer: the virtual machine
        // query gets vm1 and the other query gets hdi1.
        arm.Answer = (call, body) => call == $"POST {Arm}/providers/Microsoft.ResourceGraph/resources?api-version=2019-04-01"
            ? (HttpStatusCode.OK, Table(body.Contains("microsoft.compute/virtualmachines") ? "vm1" : "hdi1"))
            : null;

        var results = await arm.Client().GetAzureEndpointsAsync(S1, resourceGroup);

        // The virtual machine result comes first, and each message is the raw table JSON.
        Assert.Equal(new[] { Table("vm1"), Table("hdi1") }, results.Select(r => r.Message));
        Assert.All(results, r => Assert.True(r.Success));
        Assert.Equal(2, arm.Calls.Count);
        foreach (var (_, body) in arm.Calls)
        {
            var json = JObject.Parse(body);
            // Each query is limited to the one subscription passed in.
            Assert.Equal(new[] { S1 }, json["subscriptions"]!.Values<string>());
            string query = (string)json["query"]!;
            // The placeholder is always replaced, even when there is no resource group and the
            // replacement is empty.
            Assert.DoesNotContain("$RESOURCEGROUPSTATEMENT$", query);
            Assert.Equal(resourceGroup != null, query.Contains("resourceGroup =~"));
            // The statement sits between the quoted text before it and the next pipe; with an
            // empty statement the expected text has two spaces.
            Assert.Contains("' " + statement + " | ", query);
        }
    }

    /// <summary>
    /// Subscription IDs are checked as GUIDs before any request: a name and an empty string both
    /// throw, and no call reaches the fake.
    /// </summary>
    [Fact]
    public async Task A_subscription_id_that_is_not_a_GUID_throws_before_any_call()
    {
        var arm = new FakeArm();
        var client = arm.Client();
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetAzureEndpointsAsync("my-subscription"));
        await Assert.ThrowsAsync<ArgumentException>(() => client.GetSubscriptionsJITPolicies(""));
        Assert.Empty(arm.Calls);
    }

    [Fact]
    public async Task A_503_then_a_200_gives_the_200s_body_for_GET_and_POST()
    {
        var arm = new FakeArm();
        var seen = new HashSet<string>();
        // The first request for each call key gets 503 and any repeat gets 200, echoing the call
        // and body. The lock matters because the GET and the POST run at the same time and both
        // use the set.
        arm.Answer = (call, body) =>
        {
            lock (seen)
            {
                return seen.Add(call) ? (HttpStatusCode.ServiceUnavailable, FakeArm.Error("busy")) : (HttpStatusCode.OK, "{\"answer\":\"" + call + body + "\"}");
            }
        };
        var client = arm.Client();
        string policy = $"/subscriptions/{S1}/resourceGroups/rg1/providers/Microsoft.Security/locations/westeurope/jitNetworkAccessPolicies/default";

        var get = client.GetScopeRoles($"/subscriptions/{S1}");
        var post = client.SendAzureJIT(policy, new JITRequestModel());
        await Task.WhenAll(get, post);

        Assert.True(get.Result.Success);
        Assert.Equal($"{{\"answer\":\"GET {Arm}/subscriptions/{S1}/providers/Microsoft.Authorization/roleDefinitions/?api-version=2015-07-01\"}}", get.Result.Message);
        Assert.True(post.Result.Success);
        // An empty JIT request serializes as {"virtualMachines":[]}, and the same body is sent
        // again on the retry.
        Assert.Equal($"{{\"answer\":\"POST {Arm}{policy}/initiate?api-version=2020-01-01{{\"virtualMachines\":[]}}\"}}", post.Result.Message);
        // Four calls means one failed try and one retry for each request.
        Assert.Equal(4, arm.Calls.Count);
    }
}
