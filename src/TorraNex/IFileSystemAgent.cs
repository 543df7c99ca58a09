/*
 * Extends the bundle agent with a file name, directory, save and reset.
 */
namespace TorraNex
{
    public interface IFileSystemAgent : IBundleAgent
    {
        string AppDirectory { get; }
        string FileName { get; set; }

        void Save();
        void Reset();
    }
}
