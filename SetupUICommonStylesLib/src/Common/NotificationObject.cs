/*
 * Base class for view models: RaisePropertyChanged tells bound WPF controls that the named
 * property changed, and does nothing while no handler is attached.
 */
using System.ComponentModel;

namespace SetupUICommonStylesLib.Common
{
    public class NotificationObject : INotifyPropertyChanged //  Model基类，实现属性通知接口
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
