using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DalreNo;
using DalreNoServer;
using UnityEngine;
using Xunit;

namespace DalreNo.Tests
{
    public class LaunchTests : IDisposable
    {
        /// <summary>
        /// The server is shared by every test; Dispose puts back each value a test here changes.
        /// </summary>
        UpdateServer server = TestEnvironment.Server;

        /// <summary>
        /// Restores client 1.0.0, resource version 1 and no declined client version, so each test
        /// starts from the same state.
        /// </summary>
        public void Dispose()
        {
            server.ClientVersion = "1.0.0";
            server.ResourceVersion = 1;
            PlayerPrefs.DeleteKey("DontUpdateVersion");
            Host.Reset();
        }

        // The next start of the program: the same installed patches and settings, no running Lua.
        static UIPanel StartAgain()
        {
            Host.Reset();
            // Dropping the Lua environment makes the next launch build its own, as a real start
            // would.
            SingletonObject<LuaManager>.instance.LuaEnvInstance = null;
            Player.Program.BuildLaunchScene();
            return TestEnvironment.Find<UIPanel>("LoginPanel");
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
            // A key with no text gives the key itself.
            Assert.Equal("No such key", SingletonObject<LocalizationManager>.instance.GetString("No such key"));
            Assert.False(TestEnvironment.Find<UIPanel>("LanguagePanel").gameObject.activeSelf);
        }

        [Fact]
        public void NewerClientIsDownloadedFromTheBoxAndItsInstallerStarted()
        {
            server.ClientVersion = "9.9.9";
            TestEnvironment.FreshStart("en");
            UIPanel box = TestEnvironment.Find<UIPanel>("DownloadBox");

            Assert.True(Host.RunUntil(() => box.alpha == 1));
            // The message names both the installed and the offered client version.
            Assert.Contains("1.0.0<9.9.9", box.GetComponent<HotfixConfirmBox>().message);

            ((UISprite)TestEnvironment.Get(box.GetComponent<HotfixConfirmBox>(), "okButton")).gameObject.SendMessage("OnClick");

            Assert.True(Host.RunUntil(() => Host.QuitRequested));
            Assert.True(File.Exists(Path.Combine(TestEnvironment.StreamingAssets, "DalreNoSetup.exe")));
            Assert.Equal("Update succeeded", TestEnvironment.Find<UIPanel>("MessageBox").GetComponent<HotfixMessageBox>().message);
        }

        [Fact]
        public void NewerClientDeclinedForGoodStillGetsNewerResources()
        {
            server.ClientVersion = "9.9.9";
            server.ResourceVersion = 4;
            TestEnvironment.FreshStart("en");
            UIPanel login = TestEnvironment.Find<UIPanel>("LoginPanel");
            UIPanel box = TestEnvironment.Find<UIPanel>("DownloadBox");
            Assert.True(Host.RunUntil(() => box.alpha == 1));

            // Ticking Switch before Cancel declines this client version for good. The resource
            // update still runs after it.
            TestEnvironment.Find<UISprite>("Switch").gameObject.SendMessage("OnClick");
            ((UISprite)TestEnvironment.Get(box.GetComponent<HotfixConfirmBox>(), "cancelButton")).gameObject.SendMessage("OnClick");
            Assert.True(Host.RunUntil(() => login.alpha == 1));
            Assert.Equal("4", Launch.GetLocalResInfo().version);

            server.ResourceVersion = 5;
            login = StartAgain();
            Assert.True(Host.RunUntil(() => login.alpha == 1));
            Assert.Equal("5", Launch.GetLocalResInfo().version);
            // The declined client is not offered again: the box stays hidden while version 5
            // installs.
            Assert.Equal(0f, TestEnvironment.Find<UIPanel>("DownloadBox").alpha);
        }

        [Fact]
        public void PatchWithWrongMd5IsRefusedAndNotInstalled()
        {
            server.ResourceVersion = 2;
            // The md5 is put back in finally, because the server's patch list is shared by every
            // test.
            string md5 = server.Patches[0].Md5;
            server.Patches[0].Md5 = new string('0', 32);
            try
            {
                TestEnvironment.FreshStart("en");
                UIPanel box = TestEnvironment.Find<UIPanel>("MessageBox");

                Assert.True(Host.RunUntil(() => box.alpha == 1));

                Assert.StartsWith("Update failed", box.GetComponent<HotfixMessageBox>().message);
                // Nothing named ab* is left, so a refused patch is not written even in part.
                Assert.Empty(Directory.GetFiles(TestEnvironment.StreamingAssets, "ab*"));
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

            // An update callback that fails, or one that removes itself, holds back none of the others.
            Director director = SingletonMono<Director>.instance;
            int ran = 0;
            UnityEngine.Events.UnityAction once = null;
            once = () => director.onUpdate.Remove(once);
            director.onUpdate.Add(() => { throw new InvalidOperationException("update failed"); });
            director.onUpdate.Add(once);
            director.onUpdate.Add(() => ran++);
            Host.RunFrame();
            Host.RunFrame();
            // The third callback ran on both frames, even though the first throws and the second
            // removes itself from the list during the loop.
            Assert.Equal(2, ran);
            // The removal sticks after the loop.
            Assert.DoesNotContain(once, director.onUpdate);
        }

        [Fact]
        public void PatchServedWithoutItsLengthIsStillInstalled()
        {
            // A file host that streams the first patch in chunks, so its answers carry no Content-Length.
            PatchEntry patch = server.Patches[0];
            string url = patch.Url;
            HttpListener host = new HttpListener();
            // The port is picked at random in 20000-39999, so runs seldom clash with another
            // listener.
            host.Prefixes.Add("http://127.0.0.1:" + (20000 + new System.Random().Next(20000)) + "/");
            host.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext c = host.GetContext();
                        // Chunked sending is what leaves Content-Length out of the headers.
                        c.Response.SendChunked = true;
                        // Only a GET gets the body; any other request is answered with headers
                        // alone.
                        if (c.Request.HttpMethod == "GET")
                        {
                            c.Response.OutputStream.Write(patch.Data, 0, patch.Data.Length);
                        }
                        c.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                    // closed at the end of the test
                }
            }) { IsBackground = true }.Start();
            patch.Url = host.Prefixes.First() + "ab00";
            // This is above the installed version, so the launch fetches the patch from this host.
            server.ResourceVersion = 6;
            try
            {
                TestEnvironment.FreshStart("en");
                UIPanel login = TestEnvironment.Find<UIPanel>("LoginPanel");

                Assert.True(Host.RunUntil(() => login.alpha == 1));
                Assert.Equal("6", Launch.GetLocalResInfo().version);
                Assert.True(File.Exists(Path.Combine(TestEnvironment.StreamingAssets, "ab00")));
            }
            finally
            {
                patch.Url = url;
                host.Close();
            }
        }
    }
}
