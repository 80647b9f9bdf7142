/*
 * Backs a closing screen whose only action is closing: CloseCommand shuts down the bootstrapper's
 * dispatcher. It also exposes two visibility properties that notify the view on every assignment,
 * and GetViewModel caches a single instance.
 */
using TormeLix.Models;
using TormeLix.ViewModels.Common;
using TormeLix.Views;
using TormeLix.Views.Resources.UserControls;
using System.Windows;

namespace TormeLix.ViewModels
{
    public class FinishViewModel : BaseViewModel
    {
        private Visibility installGridVisibility;
        private Visibility uninstallGridVisibility;

        private static FinishViewModel viewmodel;

        #region 模型
        private InstallViewModel installViewModel
        {
            get
            {
                return InstallViewModel.GetViewModel();
            }
        }
        private BootstrapperApplicationModel BootstrapperModel
        {
            get { return BootstrapperApplicationModel.GetBootstrapperAppModel(); }
        }
        #endregion

        #region 绑定属性
        /// <summary>
        /// Each setter raises PropertyChanged even when the new value equals the old one.
        /// </summary>
        public Visibility InstallGridVisibility
        {
            get { return installGridVisibility; }
            set
            {
                installGridVisibility = value;
                RaisePropertyChanged("InstallGridVisibility");
            }
        }

        public Visibility UninstallGridVisibility
        {
            get { return uninstallGridVisibility; }
            set
            {
                uninstallGridVisibility = value;
                RaisePropertyChanged("UninstallGridVisibility");
            }
        }
        #endregion
        /// <summary>
        /// Logs construction and wires CloseCommand. Both visibility properties start as
        /// Visibility.Visible, the enum's zero value, until something sets them.
        /// </summary>
        public FinishViewModel()
        {
            BootstrapperModel.LogMessage("FinishViewModel");
            CloseCommand = new DelegateCommand();
            CloseCommand.ExecuteAction = Close;
        }

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. No lock is
        /// taken.
        /// </summary>
        public static FinishViewModel GetViewModel()
        {
            if (viewmodel == null)
                viewmodel = new FinishViewModel();
            return viewmodel;
        }

        #region 命令
        public DelegateCommand CloseCommand { get; set; }

        public void Close(object parameter)
        {
            CustomBootstrapperApplication.Dispatcher.InvokeShutdown();
        }

        /// <summary>
        /// Always reports true; no state is checked.
        /// </summary>
        public bool IsValid()
        {
            return true;
        }
        #endregion
    }
}
