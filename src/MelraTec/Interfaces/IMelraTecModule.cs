namespace MelraTec.Interfaces
{
    /// <summary>
    /// A module of the plug-in: the itinerary itself, or one that MEF loads from the modules listed
    /// in settings.ini. What it produces is told by the other interfaces it implements.
    /// </summary>
    public interface IMelraTecModule
    {
    }
}
