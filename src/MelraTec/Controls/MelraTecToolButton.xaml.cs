using System.Windows.Controls;

namespace MelraTec.Controls
{
    /// <summary>
    /// The plug-in's toolbar button in the host's multi-window layout.
    /// </summary>
    public partial class MelraTecToolButton : Button
    {
        public MelraTecToolButton()
        {
            InitializeComponent();
        }
    }
}
