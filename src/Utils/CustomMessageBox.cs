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
            return MessageBox.Show(Application.Current.MainWindow, text, caption, button);
        }
    }
}
