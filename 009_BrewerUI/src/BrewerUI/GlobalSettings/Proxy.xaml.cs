/*
 * Edits the connector's proxy section through a view model set as DataContext. Every setter writes
 * straight to the connector, and nothing here saves. The password lives in code-behind because
 * PasswordBox.Password cannot be bound. The test builds its proxy from the same connector values,
 * so current edits are tested.
 */
using System;
using System.Collections.Generic;
using BrewerUI.Utils;
using Alvavex.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for Proxy.xaml
    /// </summary>
    public partial class SettingsProxy : UserControl
    {
        private SettingsModel Model;
        private SettingsProxyViewModel VM;
        /// <summary>
        /// Matches any run of non-digits, so IsMatch is true when the text holds at least one
        /// character outside 0-9.
        /// </summary>
        private Regex OnlyNumbers = new Regex("[^0-9]+");

        public SettingsProxy(SettingsModel Model)
        {
            this.Model = Model;
            VM = new SettingsProxyViewModel(Model);
            DataContext = VM;
            InitializeComponent();

            string password = Model.Connector.getProperty(Str.PROXY, Str.Password);
            ProxyPasswordBox.Password = password;
        }

        private void ProxyPasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Model.Connector.setProperty(Str.PROXY, Str.Password, ProxyPasswordBox.Password);
        }


        private void TextBoxPortPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input is rejected if it holds a non-digit: "8" passes, "8a" is blocked.
            e.Handled = OnlyNumbers.IsMatch(e.Text);
        }

        private void TextBoxPortPasting(object sender, DataObjectPastingEventArgs e)
        {
            // Only pasted strings made of digits alone (or empty) get through. Non-text data and
            // strings like "80x" reach CancelCommand.
            if (e.DataObject.GetDataPresent(typeof(string)))
            {
                string text = (string)e.DataObject.GetData(typeof(string));
                if (!OnlyNumbers.IsMatch(text))
                {
                    return;
                }
            }

            e.CancelCommand();
        }

        private async void TestConnectionClick(object sender, RoutedEventArgs e)
        {
            if (!VM.TestingAllowed)
            {
                return;
            }

            // Disables the button through its binding and stops a second click from starting
            // another test.
            VM.TestingAllowed = false;
            // ContinueWith is given no scheduler, so the continuation is not bound to the UI
            // thread. That is why the toasts go through Dispatcher.Invoke.
            await WebUtils.TestProxyAsync(WebUtils.GetProxy(Model.Connector, true)).ContinueWith((Task) =>
            {
                // Status is checked first because reading Result on a faulted or cancelled task
                // would throw. Both of those count as failure.
                if (Task.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && Task.Result)
                {
                    Dispatcher.Invoke(() =>
                    {
                        Toasty.ShowToast(ToastType.Success, (string)Localization.PublicVoidProxyElements.Peek("SettingsProxyCheckErrorOptionValid"), true);
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        Toasty.ShowToast(ToastType.Error, (string)Localization.PublicVoidProxyElements.Peek("SettingsProxyCheckError"), true);
                    });
                }

                VM.TestingAllowed = true;
            });
        }
    }

    class SettingsProxyViewModel : ViewModelBase
    {
        private SettingsModel Model;
        private bool InternalTestingAllowed = true;

        internal SettingsProxyViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        public IEnumerable<string> ProxyTypeStrings => EnumUtils.GetEnumerableOf<ProxyType>();

        /// <summary>
        /// The combo index is used as the ProxyType integer value, so the string list must follow
        /// the enum's value order.
        /// </summary>
        public int ProxyTypeIndex
        {
            get
            {
                if (Enum.TryParse(Model.Connector.getProperty(Str.PROXY, Str.MANAGE), out ProxyType val))
                {
                    return (int)val;
                }
                else
                {
                    // A missing or unparsable value is replaced with HTTP, so merely reading this
                    // getter can write a setting.
                    Model.Connector.setProperty(Str.PROXY, Str.MANAGE, ProxyType.HTTP.ToString());
                    return (int)ProxyType.HTTP;
                }
            }
            set
            {
                Model.Connector.setProperty(Str.PROXY, Str.MANAGE, ((ProxyType)value).ToString());
            }
        }

        public bool Enabled
        {
            get => Model.Connector.getPropertyAsBool(Str.PROXY, Str.ENABLE);
            set
            {
                Model.Connector.setProperty(Str.PROXY, Str.ENABLE, value);
                OnPropertyChanged(Str.ENABLE);
            }
        }
        public string Host
        {
            get => Model.Connector.getProperty(Str.PROXY, Str.Host);
            set
            {
                Model.Connector.setProperty(Str.PROXY, Str.Host, value);
                OnPropertyChanged(Str.Host);
                // HostFilled is derived from Host, so its change is announced here too.
                OnPropertyChanged(Str.HostFilled);
            }
        }

        public bool HostFilled
        {
            get => !string.IsNullOrWhiteSpace(Host);
        }

        public int? Port
        {
            get => Model.Connector.getPropertyAsNumber(Str.PROXY, Str.PROXY_PORT);
            set
            {
                // A null value leaves the stored port unchanged.
                if (value != null)
                {
                    Model.Connector.setProperty(Str.PROXY, Str.PROXY_PORT, (int)value);
                }
            }
        }

        public string Username
        {
            get => Model.Connector.getProperty(Str.PROXY, Str.Username);
            set
            {
                Model.Connector.setProperty(Str.PROXY, Str.Username, value);
            }
        }

        public bool TestingAllowed
        {
            get => InternalTestingAllowed;
            set
            {
                InternalTestingAllowed = value;
                // The notification lets the test button's IsEnabled binding follow.
                OnPropertyChanged(Str.TestingAllowed);
            }
        }
    }
}
