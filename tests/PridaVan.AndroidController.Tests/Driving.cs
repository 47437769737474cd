using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using PridaVan.Device;
using Xunit;

namespace PridaVan.AndroidController.Tests
{
    /// <summary>The PC server stand-in in its own process, with what it printed.</summary>
    internal sealed class PcServerProcess : IDisposable
    {
        readonly Process _process;
        readonly StringBuilder _printed = new StringBuilder();

        public PcServerProcess(params string[] arguments)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "PcServer.dll"));
            foreach (var argument in arguments)
            {
                start.ArgumentList.Add(argument);
            }
            _process = Process.Start(start);
            _process.OutputDataReceived += (sender, e) => { lock (_printed) _printed.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            Assert.True(Printed("PC server stand-in"));
        }

        public bool Printed(string text, int seconds = 10, int times = 1)
        {
            var deadline = DateTime.Now.AddSeconds(seconds);
            do
            {
                lock (_printed)
                {
                    if (_printed.ToString().Split(text).Length > times) return true;
                }
                Thread.Sleep(100);
            }
            while (DateTime.Now < deadline);
            return false;
        }

        public void Dispose()
        {
            _process.Kill();
            _process.WaitForExit();
            _process.Dispose();
        }
    }

    /// <summary>The user's steps on the device stand-in.</summary>
    internal static class Driving
    {
        /// <summary>A freshly installed app, started, with its start guide closed.</summary>
        public static Phone StartedPhone()
        {
            var phone = StartTests.NewPhone(out _);
            phone.Execute("back");
            return phone;
        }

        /// <summary>Lists the screen until it (or what the app showed meanwhile) holds the text; returns all that was seen.</summary>
        public static string Until(this Phone phone, string text, int seconds = 10)
        {
            var seen = new StringBuilder();
            var deadline = DateTime.Now.AddSeconds(seconds);
            do
            {
                seen.Append(phone.Execute("list"));
                if (seen.ToString().Contains(text)) return seen.ToString();
                seen.Append(phone.Execute("wait 200"));
            }
            while (DateTime.Now < deadline);
            Assert.Fail($"no \"{text}\" in:\n{seen}");
            return null;
        }

        /// <summary>Main menu and the items chosen in it, in turn: the screen that they open.</summary>
        public static string Open(this Phone phone, params string[] items)
        {
            phone.Execute("tap ButtonHImageView");
            foreach (var item in items)
            {
                phone.Execute($"tap {item}");
            }
            return phone.Execute("list");
        }

        /// <summary>Main menu, Connect, the help popup's OK: the connect dialog.</summary>
        public static string OpenConnectDialog(this Phone phone)
        {
            phone.Open("Connect");
            return phone.Execute("tap OK");
        }

        public static string TypeAddress(this Phone phone, string address)
        {
            phone.Execute("tap Enter the address");
            var parts = address.Split('.');
            for (var i = 0; i < parts.Length; i++)
            {
                phone.Execute($"type editTextPart{i + 1} {parts[i]}");
            }
            return phone.Execute("list");
        }

        /// <summary>Connects by the typed address and the free connection, as a user does.</summary>
        public static string ConnectManually(this Phone phone, string address = "127.0.0.1")
        {
            phone.OpenConnectDialog();
            phone.TypeAddress(address);
            phone.Execute("tap manualConnectButton");
            phone.Until("buttonConnectWithFreeTime");
            phone.Execute("tap buttonConnectWithFreeTime");
            return phone.Execute("tap Connect now");
        }
    }
}
