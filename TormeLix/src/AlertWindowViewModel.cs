/*
 * Holds the title, message, button labels and backdrop opacity that an alert dialog binds to, plus
 * the OK and Cancel commands that end it. Every constructor sets the properties through their
 * setters, so change notifications fire. Each constructor then calls InitialCommand, which needs
 * the window field to be assigned first. When a window is given, OK sets its DialogResult to true
 * and Cancel sets it to false before closing it, so the caller's ShowDialog returns true or false.
 * The Cancel button starts collapsed and is shown only once non-empty cancel text is set.
 */
using TormeLix.Models;
using TormeLix.ViewModels;
using TormeLix.ViewModels.Common;
using System;
using System.Windows;

namespace TormeLix
{
    public  class AlertWindowViewModel : BaseViewModel
    {
        public DelegateCommand CancelCommand { set; get; }

        public DelegateCommand OkCommand { set; get; }

        public InstallViewModel installViewModel
        {

            get { return InstallViewModel.GetViewModel(); }
        }

        /// <summary>
        /// In this class it is used only to log an exception raised while InitialCommand builds the
        /// commands.
        /// </summary>
        public BootstrapperApplicationModel BootstrapperModel
        {
            get { return BootstrapperApplicationModel.GetBootstrapperAppModel(); }
        }

        /// <summary>
        /// Collapsed by default, so a dialog built without cancel text never shows a Cancel button.
        /// </summary>
        private Visibility _cancelVisibility = Visibility.Collapsed;
        public Visibility CancelVisibility
        {
            set
            {
                _cancelVisibility = value;
                RaisePropertyChanged("CancelVisibility");
            }
            get { return _cancelVisibility; }
        }

        private string _cancelText=  "";
        /// <summary>
        /// Non-empty text makes the Cancel button visible, while null or empty text leaves the
        /// visibility as it was, so a button once shown stays shown.
        /// </summary>
        public string CancelText
        {
            set
            {
                _cancelText = value;
                if (!string.IsNullOrEmpty(_cancelText))
                {
                    CancelVisibility = Visibility.Visible;
                }
                RaisePropertyChanged("CancelText");
                
            }
            get { return _cancelText; }
        }

        private string _okText="";
        public string OkText
        {
            set
            {
                _okText = value;
                RaisePropertyChanged("OkText");
            }
            get { return _okText; }
        }

        private string _titleText="";
        public string TitleText
        {
            set
            {
                _titleText = value;
                RaisePropertyChanged("TitleText");
            }
            get { return _titleText; }
        }

        private string _msgText = "";
        public string MsgText
        {
            set
            {
                _msgText = value;
                RaisePropertyChanged("MsgText");
            }
            get { return _msgText; }
        }

        /// <summary>
        /// Defaults to 0.2, the same value the constructors without a mask argument set again.
        /// </summary>
        private double _OpacityMask = 0.2;
        public double OpacityMask
        {
            set
            {
                _OpacityMask = value;
                RaisePropertyChanged("OpacityMask");
            }
            get { return _OpacityMask; }
        }

        /// <summary>
        /// Stays null when no window is passed, and then InitialCommand builds nothing, leaving
        /// OkCommand and CancelCommand null.
        /// </summary>
        private Window window = null;

        /// <summary>
        /// Two-button form: the cancel text shows the Cancel button, and the mask keeps 0.2.
        /// </summary>
        public AlertWindowViewModel(string title, string content, string cancelBtnText, string okBtnText,Window window =null)
        {
            
            this.window = window;
            TitleText = title;
            MsgText = content;
            CancelText = cancelBtnText;
            OkText = okBtnText;
            OpacityMask = 0.2;
            InitialCommand();
            
        }


        /// <summary>
        /// One-button form: CancelText is never set, so CancelVisibility stays Collapsed, though
        /// CancelCommand is still built when a window is given.
        /// </summary>
        public AlertWindowViewModel(string title, string content, string okBtnText, Window window = null)
        {
            this.window = window;
            TitleText = title;
            MsgText = content;
            OkText = okBtnText;
            OpacityMask = 0.2;
            InitialCommand();

        }


        /// <summary>
        /// Same as the two-button form, but the caller chooses the mask opacity.
        /// </summary>
        public AlertWindowViewModel(string title, string content, string cancelBtnText, string okBtnText,double mask, Window window = null)
        {

            this.window = window;
            TitleText = title;
            MsgText = content;
            CancelText = cancelBtnText;
            OkText = okBtnText;
            OpacityMask = mask;

            InitialCommand();

        }


        public AlertWindowViewModel(string title, string content, string okBtnText, double mask, Window window = null)
        {
            this.window = window;
            TitleText = title;
            MsgText = content;
            OkText = okBtnText;
            OpacityMask = mask;

            InitialCommand();

        }

        
        /// <summary>
        /// The try covers only building the commands; an exception thrown later when a lambda runs,
        /// such as setting DialogResult on a window not opened with ShowDialog, is not caught here.
        /// </summary>
        public void InitialCommand()
        {
            if (window!=null)
            {
                try
                {
                    OkCommand = new DelegateCommand();
                    OkCommand.ExecuteAction = (parameter) =>
                    {
                        window.DialogResult = true;
                        window.Close();
                    };

                    CancelCommand = new DelegateCommand();
                    CancelCommand.ExecuteAction = (parameter) =>
                    {
                        window.DialogResult = false;
                        window.Close();
                    };
                }catch(Exception ex)
                {
                    BootstrapperModel.LogMessage("ex: " + ex.Message);
                }

            }
        }

    }
}
