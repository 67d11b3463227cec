using System.Windows.Controls;

namespace MelraTec.Controls
{
    /// <summary>
    /// The plug-in's toolbar button in the host's standard layout.
    /// </summary>
    public partial class MelraTecToolButtonStd : Button
    {
        public MelraTecToolButtonStd()
        {
            InitializeComponent();
        }
    }
}
