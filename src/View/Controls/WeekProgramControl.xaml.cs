/*
 * Code-behind for the week program user control; the constructor only builds the visual tree
 * declared in XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for WeekProgramControl.xaml
    /// </summary>
    public partial class WeekProgramControl : UserControl
    {
        public WeekProgramControl()
        {
            InitializeComponent();
        }
    }
}
