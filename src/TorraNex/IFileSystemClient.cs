/*
 * Objects save and load themselves under a key prefix via an agent.
 */
namespace TorraNex
{
    public interface IFileSystemClient
    {
        void Save(string KeyPrefix, IFileSystemAgent FileSystem);
        void Load(string KeyPrefix, IFileSystemAgent FileSystem);
    }
}
