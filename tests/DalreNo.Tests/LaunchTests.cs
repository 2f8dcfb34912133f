using System;
using System.IO;
using System.Linq;
using DalreNo;
using DalreNoServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalreNo.Tests
{
    /// <summary>
    /// One scratch StreamingAssets and persistentDataPath for the whole run, and one update server, set
    /// before any game type reads them.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string StreamingAssets;
        public static readonly UpdateServer Server;

        static TestEnvironment()
        {
            string root = Path.Combine(Path.GetTempPath(), "dalreno-tests-" + Guid.NewGuid().ToString("N"));
            StreamingAssets = Path.Combine(root, "StreamingAssets");
            CopyDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"), StreamingAssets);
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS", StreamingAssets);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", Path.Combine(root, "persistent"));

            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(repo, "002_DalreNo")))
            {
                repo = Path.GetDirectoryName(repo.TrimEnd('/'));
            }
            int port = 20000 + new System.Random().Next(20000);
            Server = new UpdateServer(port, Path.Combine(repo, "002_DalreNo", "Lua"));
            Server.Start();
            Environment.SetEnvironmentVariable("DALRENO_SERVER", Server.BaseUrl);
        }

        static void CopyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from))
            {
                CopyDirectory(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        /// <summary>
        /// A fresh Launch scene as a first start finds it: no installed patches, no running Lua.
        /// </summary>
        public static Launch FreshStart(string language)
        {
            Host.Reset();
            foreach (string file in Directory.GetFiles(StreamingAssets))
            {
                File.Delete(file);
            }
            PlayerPrefs.DeleteAll();
            if (language != null)
            {
                PlayerPrefs.SetString("defaultLanguage", language);
            }
            SingletonObject<LuaManager>.instance.LuaEnvInstance = null;
            return Player.Program.BuildLaunchScene();
        }

        public static T Find<T>(string name) where T : Component
        {
            return Resources.FindObjectsOfTypeAll<T>().First(c => c.name == name);
        }
    }

    public class LaunchTests : IDisposable
    {
        UpdateServer server = TestEnvironment.Server;

        public void Dispose()
        {
            server.ClientVersion = "1.0.0";
            server.ResourceVersion = 1;
            Host.Reset();
        }

        [Fact]
        public void ChosenLanguageIsSavedAndGivesItsTexts()
        {
            TestEnvironment.FreshStart(null);
            Host.RunFrame();
            UIEventListener english = UnityEngine.Object.FindObjectsOfType<UIEventListener>()
                .First(l => l.GetComponentInChildren<UILabel>().text == "English");
            Assert.Equal(2, TestEnvironment.Find<LaunchChooseLanguage>("LanguagePanel").transform.childCount);

            english.gameObject.SendMessage("OnClick");

            Assert.Equal("en", PlayerPrefs.GetString("defaultLanguage"));
            Assert.Equal("Checking for updates", SingletonObject<LocalizationManager>.instance.GetString("Checking update"));
            Assert.Equal("No such key", SingletonObject<LocalizationManager>.instance.GetString("No such key"));
            Assert.False(TestEnvironment.Find<UIPanel>("LanguagePanel").gameObject.activeSelf);
        }

        [Fact]
        public void NewerClientVersionOpensTheDownloadBox()
        {
            server.ClientVersion = "9.9.9";
            TestEnvironment.FreshStart("en");
            UIPanel box = TestEnvironment.Find<UIPanel>("DownloadBox");

            Assert.True(Host.RunUntil(() => box.alpha == 1));

            Assert.Contains("1.0.0<9.9.9", box.GetComponent<HotfixConfirmBox>().message);
        }

        [Fact]
        public void PatchWithWrongMd5IsRefusedAndNotInstalled()
        {
            server.ResourceVersion = 2;
            string md5 = server.Patches[0].Md5;
            server.Patches[0].Md5 = new string('0', 32);
            try
            {
                TestEnvironment.FreshStart("en");
                UIPanel box = TestEnvironment.Find<UIPanel>("MessageBox");

                Assert.True(Host.RunUntil(() => box.alpha == 1));

                Assert.StartsWith("Update failed", box.GetComponent<HotfixMessageBox>().message);
                Assert.Empty(Directory.GetFiles(TestEnvironment.StreamingAssets));
            }
            finally
            {
                server.Patches[0].Md5 = md5;
            }
        }

        [Fact]
        public void GoodPatchIsInstalledAndLuaMainRunsFromIt()
        {
            server.ResourceVersion = 3;
            TestEnvironment.FreshStart("en");
            UIPanel login = TestEnvironment.Find<UIPanel>("LoginPanel");

            Assert.True(Host.RunUntil(() => login.alpha == 1));

            Assert.Equal("3", Launch.GetLocalResInfo().version);
            Assert.True(File.Exists(Path.Combine(TestEnvironment.StreamingAssets, "ab00")));
            Assert.True(SingletonMono<Director>.instance.Initialized);
        }
    }
}
