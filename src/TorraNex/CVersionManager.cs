/*
 * Compares the version name stored by the file system with the platform's current one, to build an
 * update notice, and stores the current name on Save. UpdateVersionData must run before Save,
 * because until then the current name is null and Save would write null.
 */
namespace TorraNex
{
    public class CVersionManager
    {
        string KEY_VERSION_NAME = "Version.Name";

        string _sStoredVersion = null;
        string _sCurrentVersion = null;

        public CVersionManager(IFileSystemAgent FileSystemAgent)
        {
            _sStoredVersion = FileSystemAgent.GetString(KEY_VERSION_NAME, null);
        }

        // Returns the notes of a version change, empty on a first install or an unchanged version
        public string UpdateVersionData(IPlatform Platform, object Context)
        {
            _sCurrentVersion = Platform.GetVersionName(Context);
            if (string.IsNullOrEmpty(_sStoredVersion) || _sStoredVersion == _sCurrentVersion)
                return string.Empty;

            return string.Format("CydaDex Detective has been updated from version {0} to version {1}.", _sStoredVersion, _sCurrentVersion);
        }

        public void Save(IFileSystemAgent FileSystem)
        {
            FileSystem.PutString(KEY_VERSION_NAME, _sCurrentVersion);
        }
    }
}
