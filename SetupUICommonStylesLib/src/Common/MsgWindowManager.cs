namespace SetupUICommonStylesLib.Common
{
    /// <summary>
    /// Fills the dialog that was opened last: each dialog view model points these fields at its
    /// own GetInfo methods when it is constructed, so a caller creates the window first and then
    /// calls createWindowM, createWindowRL or createActionWindow before showing it.
    /// </summary>
    public static class MsgWindowManager
    {
        #region 委托

        /// <summary>
        /// A button's callback.
        /// </summary>
        public delegate void WindowCancelCommandEventHandler();

        public delegate void OpenActionWindowEventHandler(string title, string message, string help, string pageURI, string ok, WindowCancelCommandEventHandler command);

        public delegate void OpenWindowMEventHandler(string tit, string msg, string ok, WindowCancelCommandEventHandler command);

        public delegate void OpenWindowRLEventHandler(string tit, string msg, string cancel, string ok,
            WindowCancelCommandEventHandler cancelCommand, WindowCancelCommandEventHandler okCommand,
            string _HorizontalAlignment = "Center");

        #endregion

        #region 当前窗口

        /// <summary>
        /// WarningWindow: title, message, optional help link and its page, OK text and callback.
        /// </summary>
        public static OpenActionWindowEventHandler createActionWindow;

        /// <summary>
        /// Prompt dialogs with one button.
        /// </summary>
        public static OpenWindowMEventHandler createWindowM;

        /// <summary>
        /// Prompt dialogs with two buttons.
        /// </summary>
        public static OpenWindowRLEventHandler createWindowRL;

        #endregion
    }
}
