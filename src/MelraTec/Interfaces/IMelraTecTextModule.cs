/*
 * Declares one parameterless, void GenerateTEXT method for modules to implement.
 */
namespace MelraTec.Interfaces
{
    public interface IMelraTecTextModule
    {
        void GenerateTEXT();
    }
}
