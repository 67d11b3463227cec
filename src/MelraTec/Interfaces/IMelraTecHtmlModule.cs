/*
 * Declares one parameterless, void GenerateHTML method for modules to implement.
 */
namespace MelraTec.Interfaces
{
    public interface IMelraTecHtmlModule
    {
        void GenerateHTML();
    }
}
