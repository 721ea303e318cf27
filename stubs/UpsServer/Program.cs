// Runs the stand-in for the vendor's web service on http://localhost:1313/ until the process is
// ended (Ctrl+C), printing each mail it sends.
using System;
using System.Threading;
using Stubs;

var server = UpsServer.Start("http://localhost:1313/");
server.MailSent = mail => Console.WriteLine($"Mail to {mail.To}:{Environment.NewLine}{mail.Text}{Environment.NewLine}");
Console.WriteLine("Stand-in web service on http://localhost:1313/ (Ctrl+C ends it)");
Thread.Sleep(Timeout.Infinite);
