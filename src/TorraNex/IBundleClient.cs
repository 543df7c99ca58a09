/*
 * Lets an object save and load its state through an IBundleAgent under a key prefix.
 */
namespace TorraNex
{
    public interface IBundleClient
    {
        void Save(string KeyPrefix, IBundleAgent Bundle);
        void Load(string KeyPrefix, IBundleAgent Bundle);
    }
}
