using EZRadiusCentral.Shared.Services;

// Fills a Windows Wi-Fi (EAP-TLS) profile template and prints it.
// Arguments: template file, root CA thumbprint, SSID, WPA type ("WPA2 Enterprise" or "WPA3 Enterprise").
if (args.Length != 4)
{
    Console.Error.WriteLine("usage: Example <template file> <root CA thumbprint> <SSID> <WPA type>");
    return 1;
}

string template = File.ReadAllText(args[0]);
Console.WriteLine(WifiReplacementService.ReplaceWindowsEAPTLSValues(template, args[1], args[2], args[3]));
return 0;
