using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace MelraTec.Interfaces
{
    /// <summary>
    /// A module with its own controls on the main window.
    /// </summary>
    public interface IMelraTecControl
    {
        List<UserControl> RegisterControls();

        /// <summary>Shows the controls for a format the module generates, hides them otherwise.</summary>
        void ShowControl(bool show);

        /// <summary>Reads the booking data again after an import or merge.</summary>
        void UpdateControl();

        /// <summary>Follows the itinerary template the agent chose.</summary>
        void SyncTemplate(FileInfo fileInfo);
    }
}
