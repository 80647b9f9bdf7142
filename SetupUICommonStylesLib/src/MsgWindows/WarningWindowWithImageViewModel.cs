/*
 * Holds the texts, alignment and button callbacks for a warning window with an image and one or
 * two buttons, with the same members as PromptWindowViewModel. Its constructor assigns GetInfo_M
 * and GetInfo_RL to MsgWindowManager.createWindowM and createWindowRL and overwrites whatever a
 * PromptWindowViewModel put there, so only the most recently constructed model of either kind
 * receives content. OK and Cancel run a callback, set DailogResult and close the parent window of
 * the clicked button.
 */
using SetupUICommonStylesLib.Common;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    public class WarningWindowWithImageViewModel : NotificationObject
    {
        public WarningWindowWithImageViewModel()
        {
            // Set on the field directly, which bypasses the notifying setter, to give the default
            // two-button layout.
            this.buttonGroup = 2;

            MsgWindowManager.createWindowM = new MsgWindowManager.OpenWindowMEventHandler(GetInfo_M);
            MsgWindowManager.createWindowRL = new MsgWindowManager.OpenWindowRLEventHandler(GetInfo_RL);


            OKCommand = new DelegateCommand();
            OKCommand.ExecuteAction = new System.Action<object>(this.OK);
            CancelCommand = new DelegateCommand();
            CancelCommand.ExecuteAction = new System.Action<object>(this.Cancel);
        }
        /// <summary>
        /// Kept across calls: GetInfo_RL replaces a callback only when it is given a non-null one.
        /// </summary>
        public MsgWindowManager.WindowCancelCommandEventHandler SecondaryButtonCommand;
        public MsgWindowManager.WindowCancelCommandEventHandler PrimaryButtonCommand;

        public bool? DailogResult { get; set; } = false;

        private int buttonGroup;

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

        private string cancelText;

        public string CancelText
        {
            get { return cancelText; }
            set
            {
                cancelText = value;
                this.RaisePropertyChanged("CancelText");
                this.RaisePropertyChanged("IsShowSecondary");
            }
        }

        public Visibility IsShowSecondary
        {
            get
            {
                // Hidden keeps the secondary button's space; a cancel text that is null or ""
                // hides the button.
                return string.IsNullOrEmpty(cancelText) ? Visibility.Hidden : Visibility.Visible;
            }
        }

        private string halignet;

        public string HAlignet
        {
            get { return halignet; }
            set
            {
                halignet = value;
                this.RaisePropertyChanged("HAlignet");
            }
        }

        public DelegateCommand OKCommand { get; set; }
        /// <summary>
        /// Runs PrimaryButtonCommand before closing, so the window is still visible during the
        /// callback; DailogResult then becomes true.
        /// </summary>
        void OK(object parameter)
        {
            if (this.PrimaryButtonCommand != null) this.PrimaryButtonCommand();

            this.DailogResult = true;
            //关闭window
            Window.GetWindow(parameter as BaseControls.TemplatedButton).Close();
        }

        public DelegateCommand CancelCommand { get; set; }
        /// <summary>
        /// Works like OK but uses SecondaryButtonCommand and a false result; a parameter that is
        /// not a TemplatedButton reaches Window.GetWindow as null, which throws.
        /// </summary>
        void Cancel(object parameter)
        {
            if (this.SecondaryButtonCommand != null) this.SecondaryButtonCommand();

            this.DailogResult = false;
            //关闭window
            Window.GetWindow(parameter as BaseControls.TemplatedButton).Close();
        }

        /// <summary>
        /// Single-button form: the cancel text and cancel callback are null, command becomes
        /// PrimaryButtonCommand, and ButtonGroup goes to 2 and then to 1. A SecondaryButtonCommand
        /// left by an earlier call stays stored.
        /// </summary>
        public void GetInfo_M(string tit, string msg, string ok, MsgWindowManager.WindowCancelCommandEventHandler command)
        {
            GetInfo_RL(tit, msg, null, ok, null, command);

            this.ButtonGroup = 1;
        }

        /// <summary>
        /// Sets every text unconditionally, null included, and ends with ButtonGroup at 2; for
        /// example, a call with cancel text "No" makes IsShowSecondary Visible.
        /// </summary>
        public void GetInfo_RL(string tit, string msg, string cancel, string ok,
            MsgWindowManager.WindowCancelCommandEventHandler cancelCommand, MsgWindowManager.WindowCancelCommandEventHandler okCommand,
            string _HorizontalAlignment = "Center")
        {
            //title
            Title = tit;
            //message
            Message = msg;
            //ok
            OkText = ok;
            //cancel
            CancelText = cancel;
            //对齐方式
            this.HAlignet = _HorizontalAlignment;

            //button click callback
            if (okCommand != null)
            {
                PrimaryButtonCommand = okCommand;
            }
            //button click callback
            if (cancelCommand != null)
            {
                SecondaryButtonCommand = cancelCommand;
            }

            this.ButtonGroup = 2;
        }
    }
}
