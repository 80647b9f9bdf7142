/*
 * Supplies the title, message, optional help link and button texts for an action message window,
 * along with the commands its buttons run. The constructor assigns GetInfo to
 * MsgWindowManager.createActionWindow and replaces any earlier assignment, so content sent through
 * that slot reaches the most recently constructed instance. OK, Cancel and NavigateToHelpPage each
 * find the window from the command parameter and close it. Only OK runs the stored DoCancelCommand
 * callback and sets DialogResult on the window passed to SetThisWindow.
 */
using SetupUICommonStylesLib.Common;
using System;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    public class ActionWindowViewModel : NotificationObject
    {
        /// <summary>
        /// 设置此View绑定的Window
        /// </summary>        
        public void SetThisWindow(Window wd)
        {
            // Only OK reads this field; when no window has been set, OK still records DailogResult
            // but leaves Window.DialogResult untouched.
            this.thisWindow = wd;
        }

        private Window thisWindow = null;

        /// <summary>
        /// Becomes true after OK and false after Cancel; closing through the help link leaves it at
        /// its previous value.
        /// </summary>
        public bool? DailogResult { get; set; } = false;
        private string HelpPageURI;

        private string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                this.RaisePropertyChanged("Title");
            }
        }

        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                this.RaisePropertyChanged("Message");
            }
        }

        private string hyperlinkText;

        public string HyperlinkText
        {
            get { return hyperlinkText; }
            set
            {
                hyperlinkText = value;
                this.RaisePropertyChanged("HyperlinkText");
            }
        }

        private string okText;

        public string OkText
        {
            get { return okText; }
            set
            {
                okText = value;
                this.RaisePropertyChanged("OkText");
            }
        }


        private int buttonGroup = 1;//0:无按钮，1：肯定按钮，2：两个按钮

        public int ButtonGroup
        {
            get { return buttonGroup; }
            set
            {
                if (buttonGroup != value)
                {
                    buttonGroup = value;
                    this.RaisePropertyChanged("ButtonGroup");
                }
            }
        }

        private string cancelText;

        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                this.RaisePropertyChanged("CancelText");
                // IsShowSecondary is computed from cancelText, so bindings to it are refreshed
                // here as well.
                this.RaisePropertyChanged("IsShowSecondary");
            }
        }

        /// <summary>
        /// Called only from OK, between hiding and closing the window; GetInfo overwrites it on
        /// every call, including with null.
        /// </summary>
        public MsgWindowManager.WindowCancelCommandEventHandler DoCancelCommand;

        public Common.DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// The parameter must be an element inside the window; any other type becomes null, and
        /// Window.GetWindow then throws ArgumentNullException. No callback is run here.
        /// </summary>
        void Cancel(object parameter)
        {
            this.DailogResult = false;
            //关闭window
            Window.GetWindow(parameter as BaseControls.TemplatedButton).Close();
        }

        public Visibility IsShowSecondary
        {
            get
            {
                // Uses Hidden rather than Collapsed, so the element keeps its layout space
                // whenever the cancel text is null or "".
                return string.IsNullOrEmpty(cancelText) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        private Visibility hyperlinkVisibility;

        public Visibility HyperlinkVisibility
        {
            get { return hyperlinkVisibility; }
            set
            {
                hyperlinkVisibility = value;
                this.RaisePropertyChanged("HyperlinkVisibility");
            }
        }

        public Common.DelegateCommand HyperlinkBtnCommand { get; set; }

        /// <summary>
        /// Hides the window, starts the help address, and only then closes the window; if
        /// Process.Start throws, the window stays hidden but open.
        /// </summary>
        void NavigateToHelpPage(object parameter)
        {
            //关闭，还原blur效果
            Window.GetWindow(parameter as DependencyObject).Hide();

            // The help page given to GetInfo opens in the default browser.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(HelpPageURI));

            Window.GetWindow(parameter as DependencyObject).Close();
        }

        public Common.DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// Sets the dialog result first, then hides the window, runs DoCancelCommand and closes the
        /// window, so the callback runs while the window is hidden but still exists.
        /// </summary>
        void OK(object parameter)
        {
            if (thisWindow != null)
            {
                thisWindow.DialogResult = true;
            }
            this.DailogResult = true;
            //关闭，还原blur效果
            Window.GetWindow(parameter as DependencyObject).Hide();

            if (DoCancelCommand != null) DoCancelCommand();

            //关闭window(先隐藏后关闭)
            Window.GetWindow(parameter as DependencyObject).Close();
        }

        public ActionWindowViewModel()
        {
            MsgWindowManager.createActionWindow = new MsgWindowManager.OpenActionWindowEventHandler(GetInfo);

            // The three commands route button clicks to NavigateToHelpPage, OK and Cancel, and
            // each of those expects the clicked element as its parameter.
            HyperlinkBtnCommand = new DelegateCommand();
            HyperlinkBtnCommand.ExecuteAction = new Action<object>(this.NavigateToHelpPage);


            OKCommand = new DelegateCommand();
            OKCommand.ExecuteAction = new Action<object>(this.OK);

            CancelCommand = new DelegateCommand();
            CancelCommand.ExecuteAction = new Action<object>(this.Cancel);
        }

        public void GetInfo(string title, string message, string help, string pageURI, string ok, MsgWindowManager.WindowCancelCommandEventHandler command)
        {
            //title
            Title = title;
            //message
            Message = message;

            //help
            if (help != null)
            {
                HyperlinkText = help;
                //pageURI
                HelpPageURI = pageURI;
                HyperlinkVisibility = Visibility.Visible;
            }
            else
            {
                // Collapsed, unlike Hidden, frees the link's space; HyperlinkText and HelpPageURI
                // keep whatever values an earlier call gave them, so HelpPageURI is written only
                // when help text is given.
                HyperlinkVisibility = Visibility.Collapsed;
            }

            //ok
            OkText = ok;
            //command
            DoCancelCommand = command;
        }
    }
}
