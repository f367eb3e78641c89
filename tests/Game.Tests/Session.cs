using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using GameServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;
using Models;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>
    /// One run of the terminal against the server stand-in hosted in-process on a free loopback
    /// port, with scenes built by the example's scene builder and commands run by its terminal.
    /// </summary>
    public class Session : IDisposable
    {
        /// <summary>
        /// Static so SceneBuilder.Install runs once per process, however many sessions are created.
        /// </summary>
        private static bool installed;
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Offset into output from which Expect searches. Run moves it to the start of its
        /// commands' output, and each successful Expect moves it just past the match.
        /// </summary>
        private int read;

        public WebApplication Server { get; }
        public ServerState State { get; }
        public Terminal Terminal { get; }

        public Session(Action<Seed> adjust = null)
        {
            var seed = GameServerApp.LoadSeed(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            adjust?.Invoke(seed);
            // Port 0 lets the OS pick a free port, so the real address is read back from the
            // server's address feature once it has started.
            Server = GameServerApp.Create(seed, "http://127.0.0.1:0");
            Server.StartAsync().GetAwaiter().GetResult();
            State = (ServerState)Server.Services.GetService(typeof(ServerState));
            // The first bound address is used, with a trailing slash added.
            Static_ServiceVariable.ServiceURL = Server.Services.GetService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First() + "/";

            StandInPlayer.Reset();
            // Each session gets its own folder under the temp directory, named by a fresh GUID, so
            // files written by one test are not seen by the next. Dispose deletes it.
            StandInPlayer.DataPath = Path.Combine(Path.GetTempPath(), "terminal-test-" + Guid.NewGuid().ToString("N"));
            // The client keeps this state in static fields, which live on between tests in one
            // process, so each one a test can change is reset here.
            Static_RuntimeVariable.Retailer_Data_clear();
            Static_RuntimeVariable.Result_Data_clear();
            Static_RuntimeVariable.Common_Request = new Common_Request();
            Static_RuntimeVariable.Draw_Data = new GetGameDetails_Response();
            Static_RuntimeVariable.CommonSettings = new List<Sett_CommonKeyVal_Response.Sett_CommonKeyVal>();
            Static_RuntimeVariable.RepeatCardData.Clear();
            Static_RuntimeVariable.AdvanceDrawData = new List<DrawTimeList_Response.DrawTimeList>();
            Static_RuntimeVariable.AdvanceSelectedCount = 0;
            Static_RuntimeVariable.SelectedChip = Static_RuntimeVariable.DefaultChip;
            Static_RuntimeVariable.LockUserInput = false;
            Static_RuntimeVariable.EraseModeEnabled = false;
            Static_RuntimeVariable.FirstStartup_Loading = true;
            AndroidJavaObject.Calls.Clear();
            AndroidJavaObject.Printers.Clear();
            Static_PrinterVariable.CommunicationMode = Static_PrinterVariable.PrinterCommunicationMode.Bluetooth;
            Static_PrinterVariable.IsConnected = false;
            Static_PrinterVariable.HasError = false;
            if (!installed)
            {
                SceneBuilder.Install();
                installed = true;
            }
            // The terminal and the log handler below write to the same StringWriter, so Run and
            // Expect see both.
            Terminal = new Terminal(output);
            // Subscribed per session and removed in Dispose. Without the removal, handlers from
            // earlier sessions would keep writing into their old outputs.
            Application.logMessageReceived += Log;
        }

        /// <summary>
        /// Puts logged exceptions in the output, where the example's console shows them too.
        /// </summary>
        private void Log(string message, string stackTrace, LogType type)
        {
            // Only exceptions are copied; ordinary log and warning messages stay out of the
            // output.
            if (type == LogType.Exception)
            {
                output.WriteLine("Exception: " + message);
            }
        }

        public void Open(string scene)
        {
            SceneManager.LoadScene(scene);
            StandInPlayer.RunFrame();
            StandInPlayer.RunFrame();
        }

        /// <summary>
        /// Runs terminal commands, one a line; returns what they printed.
        /// </summary>
        public string Run(params string[] commands)
        {
            // Run and Expect share one cursor: after Run, Expect finds only text printed from
            // these commands onward.
            int start = output.ToString().Length;
            read = start;
            foreach (var c in commands)
            {
                Terminal.Run(c);
            }
            // Only text added after start is returned, so earlier output is not repeated.
            return output.ToString().Substring(start);
        }

        /// <summary>
        /// Waits until the terminal has printed the text since the last text expected.
        /// </summary>
        public bool Expect(string text, float seconds = 5f)
        {
            // The search starts at read, so text matched by an earlier Expect is not matched
            // again. Expect("A") followed by Expect("B") passes only if B appears after A.
            bool found = Until(() => output.ToString().IndexOf(text, read) >= 0, seconds);
            if (found)
            {
                // The match is the first occurrence after read, which is the same position the
                // condition found, even if more output has arrived since.
                read = output.ToString().IndexOf(text, read) + text.Length;
            }
            return found;
        }

        /// <summary>
        /// Runs frames in real time until the condition holds, at most the given seconds.
        /// </summary>
        public bool Until(Func<bool> condition, float seconds = 5f)
        {
            // The deadline is wall-clock time, not frame time, so a 5 s limit means 5 real seconds
            // whatever step each frame takes.
            var end = DateTime.Now.AddSeconds(seconds);
            // The condition is checked before the deadline, so a condition that already holds
            // returns true even when seconds is zero.
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Terminal.Wait(0.05f);
            }
            return true;
        }

        /// <summary>
        /// Returns the first live object of that type, or null when there is none.
        /// </summary>
        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        public static string Scene => SceneManager.GetActiveScene().name;

        public void LoginToLobby(string code = "R1001", string password = "pass123")
        {
            // Initialized with the key and salt from settings before the login scene opens.
            ZPlayerPrefs.Initialize(Static_SettingsVariable.ZPlayerPrefabPass, Static_SettingsVariable.ZPlayerPrefabSalt);
            Open(Static_FixedVariable.SceneName_Login);
            // The results of this wait and of the final one are not checked. LoginToLobby returns
            // whether or not the lobby was reached within the default five seconds.
            Until(() => !Static_RuntimeVariable.LockUserInput);
            // The code and the password are typed into the login fields, then the validate button
            // is clicked, all in one Run.
            Run("type LoginScript.TextEmail " + code, "type LoginScript.TextPassword " + password, "click LoginValidate");
            Until(() => Scene == Static_FixedVariable.SceneName_GameSelection);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Log;
            StandInPlayer.Reset();
            Server.StopAsync().GetAwaiter().GetResult();
            // The folder is deleted recursively, and only if something created it.
            if (Directory.Exists(StandInPlayer.DataPath))
            {
                Directory.Delete(StandInPlayer.DataPath, true);
            }
        }
    }
}
