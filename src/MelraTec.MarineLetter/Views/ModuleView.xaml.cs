using System.Windows.Controls;

namespace MelraTec.MarineLetter.Views
{
    /// <summary>
    /// Defines interaction logic for ModuleView.xaml
    /// </summary>
    public partial class ModuleView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; all state lives in the view model.
        /// </summary>
        public ModuleView()
        {
            InitializeComponent();
        }
    }
}
