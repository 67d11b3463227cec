/*
 * Code-behind for the control's XAML view. It only loads the markup, and the module sets its data
 * context.
 */
using System.Windows;
using System.Windows.Controls;

namespace MelraTec.ETickets.Views
{
    /// <summary>
    /// Interaction logic for ModuleView.xaml
    /// </summary>
    public partial class ModuleView : UserControl
    {        
        public ModuleView()
        {
            InitializeComponent();            
        }
    }
}
