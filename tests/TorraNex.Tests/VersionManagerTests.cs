/*
 * Runs the version check the way actMain.OnCreate does, on a new HOME. The first two starts return
 * empty notes. After the stored version is replaced with 0.9, the notes name the current version.
 */
using System;
using System.IO;
using Android.App;
using TorraNex.Android_Platform;
using Xunit;

namespace TorraNex.Tests
{
    public class VersionManagerTests
    {
        // One start as actMain.OnCreate does it; returns the notes of the "Updated" dialog
        private static string start()
        {
            CFileSystem fs = new CFileSystem(CCommon.VERSION_FILE, true);
            CVersionManager versionData = new CVersionManager(fs);
            string sNotes = versionData.UpdateVersionData(new CPlatform(), Application.Context);
            versionData.Save(fs);
            fs.Save();
            return sNotes;
        }

        [Fact]
        public void NotesOnlyAfterAVersionChange()
        {
            string tmp = Path.Combine(Path.GetTempPath(), "vm-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("HOME", tmp);
            // The version file lives in HOME's Documents folder, which must exist before anything
            // is saved.
            Directory.CreateDirectory(Path.Combine(tmp, "Documents"));
            string sVersion = new CPlatform().GetVersionName(Application.Context);

            // The first start saves the version without notes, and the second finds it unchanged.
            Assert.Equal("", start());
            Assert.Equal("", start());

            string sFile = new CFileSystem(CCommon.VERSION_FILE, false).FullFilePath;
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace(sVersion, "0.9"));
            Assert.Contains(sVersion, start());
        }
    }
}
