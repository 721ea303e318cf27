// Signs up the email given on the command line, signs in, starts a trial and reads the trial days,
// against the service at TgfUrls.LocalHost (the stand-in in stubs/UpsServer).
using System;
using UPSClient_PCL;
using UPSClient_PCL.Models;
using UPSClient_PCL.src;
using UPSClient_PCL.src.Models;

var email = args.Length > 0 ? args[0] : "someone@example.com";
const string password = "example-password";

TgfUrls.Initialize(false, true);
var client = new AccountClient(TgfUrls.UpsApiEndpoint);

if (client.SignUp(new SignUpRequest { Name = "Example", Email = email, Password = password }) == null)
{
    Console.WriteLine($"Sign-up of {email} was refused.");
}

var signIn = client.SignIn(new SignInRequest { Email = email, Password = password });
if (signIn == null)
{
    Console.WriteLine($"Sign-in of {email} was refused.");
    return 1;
}
Console.WriteLine($"Token: {signIn.Token}");

var trial = client.StartTrial(new StartTrialRequest { Email = email, Token = signIn.Token, Product = "Desktop" });
Console.WriteLine($"Trial: {trial?.Status} ({trial?.Message})");
Console.WriteLine($"Trial days: {client.GetTrialDays()}");
return 0;
