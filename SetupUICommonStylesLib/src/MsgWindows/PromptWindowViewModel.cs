/*
 * Holds the title, message, button texts, alignment and click callbacks for a prompt window with
 * one or two buttons. The constructor assigns GetInfo_M and GetInfo_RL to
 * MsgWindowManager.createWindowM and createWindowRL. WarningWindowWithImageViewModel assigns the
 * same two slots, so whichever model of either type was constructed last receives the content. OK
 * and Cancel run the stored callback, record DailogResult and then close the window found from the
 * button passed as parameter.
 */
using SetupUICommonStylesLib.Common;
using System;
using System.Windows;

namespace SetupUICommonStylesLib.MsgWindows
{
    public class PromptWindowViewModel : NotificationObject
    {
        public PromptWindowViewModel()
        {
            // Set through the field, so no ButtonGroup notification is raised before any view
            // binds.
            this.buttonGroup = 2;

            MsgWindowManager.createWindowM = new MsgWindowManager.OpenWindowMEventHandler(GetInfo_M);
            MsgWindowManager.createWindowRL = new MsgWindowManager.OpenWindowRLEventHandler(GetInfo_RL);

            OKCommand = new DelegateCommand();
            OKCommand.ExecuteAction = new Action<object>(this.OK);
            CancelCommand = new DelegateCommand();
            CancelCommand.ExecuteAction = new Action<object>(this.Cancel);
        }

        /// <summary>
        /// GetInfo_RL replaces these callbacks only when it is given a non-null delegate, so a
        /// callback from an earlier call survives a later call that leaves it out.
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
        /// The callback runs first, while the window is still open; the parameter must be a
        /// TemplatedButton inside that window, or GetWindow receives null and throws.
        /// </summary>
        void OK(object parameter)
        {
            if (this.PrimaryButtonCommand != null) this.PrimaryButtonCommand();

            this.DailogResult = true;
            //关闭window
            Window.GetWindow(parameter as BaseControls.TemplatedButton).Close();
        }

        public DelegateCommand CancelCommand { get; set; }
        void Cancel(object parameter)
        {
            if (this.SecondaryButtonCommand != null) this.SecondaryButtonCommand();

            this.DailogResult = false;
            //关闭window
            Window.GetWindow(parameter as BaseControls.TemplatedButton).Close();
        }

        /// <summary>
        /// Passes a null cancel text, so IsShowSecondary turns Hidden, and hands command over as
        /// the OK callback. GetInfo_RL leaves ButtonGroup at 2, and this method then sets it to 1
        /// for a single button.
        /// </summary>
        public void GetInfo_M(string tit, string msg, string ok, MsgWindowManager.WindowCancelCommandEventHandler command)
        {
            GetInfo_RL(tit, msg, null, ok, null, command);

            this.ButtonGroup = 1;
        }

        /// <summary>
        /// The texts come in the order cancel, then ok, and so do the callbacks; the alignment
        /// defaults to "Center". For example, GetInfo_RL("T", "M", "No", "Yes", c, o) shows both
        /// buttons and maps "Yes" to o.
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
