/*
 * Code-behind for the week program editor user control; its constructor only loads the
 * XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Valbetra.Dornezo.Configurator.View.Controls
{
    /// <summary>
    /// Interaction logic for WeekProgramEditor.xaml
    /// </summary>
    public partial class WeekProgramEditor : UserControl
    {
        public WeekProgramEditor()
        {
            InitializeComponent();
        }
    }
}
