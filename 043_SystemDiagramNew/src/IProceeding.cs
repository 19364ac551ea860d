/*
 * Interface pairing a Report(int progress, string message) callback with a parameterless
 * Proceeding method.
 */
namespace SystemDiagramNew
{
    public interface IProceeding
    {
        void Report(int progress, string message);

        void Proceeding();
    }   
}
