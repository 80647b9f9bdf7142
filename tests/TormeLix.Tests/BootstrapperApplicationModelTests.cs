/*
 * Checks that the model passes variables, plan, apply and log calls to the engine in the order
 * they are made, using a FakeEngine that records each call. Parallel runs are off for the whole
 * assembly, so tests that replace the static model or SystemHelper's fields do not overlap.
 */
using System;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using TormeLix.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TormeLix.Tests
{
    public class BootstrapperApplicationModelTests
    {
        [Fact]
        public void InstallPassesFolderAndShortcutThenPlansAndApplies()
        {
            FakeEngine engine = new FakeEngine();
            // Replaces the static model, so the parameterless GetBootstrapperAppModel below
            // returns the one wired to this fake.
            BootstrapperApplicationModel.GetBootstrapperAppModel(FakeEngine.Attach(engine));

            // As the silent install does: variables, plan, apply, through the model Run made.
            BootstrapperApplicationModel model = BootstrapperApplicationModel.GetBootstrapperAppModel();
            model.SetBurnVariable("InstallFolder", @"D:\Apps\TormeLix");
            model.SetBurnVariable("CreateShortCut", true.ToString());
            model.PlanAction(LaunchAction.Install);
            model.ApplyAction();
            model.LogMessage("done");

            // Apply gets IntPtr.Zero because hwnd starts at zero and SetWindowHandle is never
            // called; the boolean reaches the engine as the string True.
            Assert.Equal(new[]
            {
                @"SetVariableString InstallFolder=D:\Apps\TormeLix",
                "SetVariableString CreateShortCut=True",
                "Plan Install",
                "Apply " + IntPtr.Zero,
                "Log Verbose done",
            }, engine.Calls);
        }
    }
}
