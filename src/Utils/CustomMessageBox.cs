using System.Windows;

namespace Valbetra.Dornezo.Configurator.Utils
{
    /// <summary>
    /// Shows a message box over the main window.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button = MessageBoxButton.OK)
        {
            var owner = Application.Current == null ? null : Application.Current.MainWindow;
            return owner == null ? MessageBox.Show(text, caption, button) : MessageBox.Show(owner, text, caption, button);
        }
    }
}
