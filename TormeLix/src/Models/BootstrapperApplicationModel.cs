using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

using TormeLix.ViewModels.Common;

namespace TormeLix.Models
{
    /// <summary>
    /// The one model over Burn's engine. Run makes it with GetBootstrapperAppModel(ba); the view
    /// models reach it through GetBootstrapperAppModel().
    /// </summary>
    public class BootstrapperApplicationModel
    {
        private static BootstrapperApplicationModel model;

        /// <summary>
        /// Handle of the main window, owner of the engine's own dialogs during apply.
        /// </summary>
        private IntPtr hwnd = IntPtr.Zero;

        #region 构造函数

        private BootstrapperApplicationModel(BootstrapperApplication bootstrapperApplication)
        {
            this.BootstrapperApplication = bootstrapperApplication;
        }

        public static BootstrapperApplicationModel GetBootstrapperAppModel(BootstrapperApplication bootstrapperApplication)
        {
            model = new BootstrapperApplicationModel(bootstrapperApplication);
            return model;
        }

        public static BootstrapperApplicationModel GetBootstrapperAppModel()
        {
            return model;
        }

        #endregion

        #region 属性

        public BootstrapperApplication BootstrapperApplication { get; private set; }

        /// <summary>
        /// Status of the last apply, an HRESULT; Run quits the engine with it.
        /// </summary>
        public int FinalResult { get; set; }

        #endregion

        #region 引擎操作

        public void LogMessage(string message)
        {
            BootstrapperApplication.Engine.Log(LogLevel.Verbose, message);
        }

        /// <summary>
        /// Sets a Burn string variable, such as InstallFolder or CreateShortCut.
        /// </summary>
        public void SetBurnVariable(string variableName, string value)
        {
            BootstrapperApplication.Engine.StringVariables[variableName] = value;
        }

        public void PlanAction(LaunchAction action)
        {
            BootstrapperApplication.Engine.Plan(action);
        }

        /// <summary>
        /// Taken on the UI thread while the window may still be hidden, so the handle is made here.
        /// </summary>
        public void SetWindowHandle(Window window)
        {
            hwnd = new WindowInteropHelper(window).EnsureHandle();
        }

        public void ApplyAction()
        {
            BootstrapperApplication.Engine.Apply(hwnd);
        }

        /// <summary>
        /// Ends setup with this code: quits the engine and ends the UI loop, also when Run has not
        /// entered it yet.
        /// </summary>
        public void Exit(int exitCode)
        {
            BootstrapperApplication.Engine.Quit(exitCode);
            CustomBootstrapperApplication.Dispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }

        #endregion
    }
}
