/*
 * Code-behind for a settings user control; its constructor only builds the visual tree declared in
 * the matching XAML.
 */
using MessageBox = System.Windows.Forms.MessageBox;
using Point = System.Windows.Point;
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls.Settings
{
    /// <summary>
    /// Interaction logic for NightModeControl.xaml
    /// </summary>
    public partial class NightModeControl : UserControl
    {
        public NightModeControl()
        {
            InitializeComponent();
        }
    }
}
