/*
 * Stands in for Burn's engine in tests: Attach builds a bootstrapper application whose Engine
 * wraps a FakeEngine, so the model's calls land here. Log, string variable, plan, apply, quit and
 * detect calls are recorded as text in Calls, in call order. The other members record nothing:
 * they set out values to zero or false and return 0 or nothing.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace TormeLix.Tests
{
    /// <summary>
    /// Burn's side of the interface it hands a bootstrapper application: records every call.
    /// </summary>
    public class FakeEngine : IBootstrapperEngine
    {
        public readonly List<string> Calls = new List<string>();

        /// <summary>
        /// A bootstrapper application wired to a new FakeEngine, as Burn's host wires one.
        /// </summary>
        public static TestApplication Attach(FakeEngine fake)
        {
            TestApplication application = new TestApplication();
            // Engine's constructor over an IBootstrapperEngine is found with NonPublic binding, so
            // reflection builds an Engine around the fake.
            object engine = Activator.CreateInstance(typeof(Engine), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { fake }, null);
            // Puts the wrapped fake into the application's Engine property, which the model reads
            // on every call.
            typeof(BootstrapperApplication).GetProperty("Engine").SetValue(application, engine);
            return application;
        }

        /// <summary>
        /// Run is empty because the tests only need an object that carries Engine, not a UI loop.
        /// </summary>
        public class TestApplication : BootstrapperApplication
        {
            protected override void Run()
            {
            }
        }

        public void Log(LogLevel level, string wzMessage) { Calls.Add("Log " + level + " " + wzMessage); }
        /// <summary>
        /// The value arrives as a pointer to a UTF-16 string and is read back here, so tests
        /// compare plain text such as CreateShortCut=True.
        /// </summary>
        public void SetVariableString(string wzVariable, IntPtr wzValue) { Calls.Add("SetVariableString " + wzVariable + "=" + Marshal.PtrToStringUni(wzValue)); }
        public void Plan(LaunchAction action) { Calls.Add("Plan " + action); }
        public void Apply(IntPtr hwndParent) { Calls.Add("Apply " + hwndParent); }
        public void Quit(int dwExitCode) { Calls.Add("Quit " + dwExitCode); }
        public void Detect(IntPtr hwndParent) { Calls.Add("Detect"); }

        /// <summary>
        /// From here on no call is recorded; out values are zero or false and results are 0.
        /// </summary>
        public void GetPackageCount(out int pcPackages) { pcPackages = 0; }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return 0; }
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue) { return 0; }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return 0; }
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return 0; }
        public void EvaluateCondition(string wzCondition, out bool pf) { pf = false; }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { pnResult = 0; }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { pnResult = 0; }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void SetVariableNumeric(string wzVariable, long llValue) { }
        public void SetVariableVersion(string wzVariable, long qwValue) { }
        public void CloseSplashScreen() { }
        public int Elevate(IntPtr hwndParent) { return 0; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
    }
}
