// Tests of proctoring: the webcam panel Toolbar starts, face comparison, and the game server's monitor records.
using System;
using System.Reflection;
using DalreNoServer;
using UnityEngine;
using Xunit;
using static DalreNo.Tests.TestEnvironment;

namespace DalreNo.Tests
{
    /// <summary>
    /// The webcam statics and host camera settings outlive a test, so Dispose puts them back to
    /// their defaults.
    /// </summary>
    public class WebCamTests : IDisposable
    {
        /// <summary>
        /// The server is shared and keeps tallies per user and round, so each test uses a round id
        /// of its own.
        /// </summary>
        GameServer server = TestEnvironment.Server.Game;
        WebCam cam;
        UILabel tips;
        Toolbar toolbar;

        public void Dispose()
        {
            Host.WebCamFrame = null;
            Host.WebCamDevices = new[] { "Stand-in Camera" };
            Host.UserAuthorized = true;
            Host.Reset();
            Public.instance.userInfo = null;
            Public.instance.eventInfo = null;
            WebCam.camTexture = null;
            WebCam.recordMonitor = null;
        }

        /// <summary>
        /// A grey face (head, eyes, mouth), or another picture (a diagonal ramp).
        /// </summary>
        static Texture2D Picture(bool face)
        {
            Texture2D t = new Texture2D(48, 48);
            for (int y = 0; y < 48; y++)
            {
                for (int x = 0; x < 48; x++)
                {
                    // (x + y) / 94 runs from 0 at (0, 0) to 1 at (47, 47).
                    float v = (x + y) / 94f;
                    if (face)
                    {
                        // The head is a disc of radius 20 about (24, 24).
                        bool head = (x - 24) * (x - 24) + (y - 24) * (y - 24) < 400;
                        bool eye = y > 28 && y < 34 && (Math.Abs(x - 17) < 3 || Math.Abs(x - 31) < 3);
                        bool mouth = y > 12 && y < 16 && Math.Abs(x - 24) < 8;
                        // Eyes and mouth are dark at 0.1, the head is 0.8, and the background is
                        // 0.3.
                        v = eye || mouth ? 0.1f : head ? 0.8f : 0.3f;
                    }
                    t.SetPixel(x, y, new Color(v, v, v));
                }
            }
            t.Apply();
            return t;
        }

        static string Base64(Texture2D t)
        {
            return Convert.ToBase64String(t.EncodeToPNG());
        }

        static T Child<T>(GameObject parent, string name) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// The robotbuild scene's webcam panel and toolbar, for a logged-in user in the given round;
        /// the camera shows frame.
        /// </summary>
        void Scene(string round, int roundType, string faceAuth, string userFace, Texture2D frame, string uid = "u1")
        {
            // The reset comes first, so host settings from an earlier Scene call in the same test
            // don't carry over.
            Host.Reset();
            SingletonObject<LocalizationManager>.instance.LoadLocalesFile("en");
            Public.instance.previousScene = null;
            RoboObj.fromSim = false;
            Public.instance.userInfo = new UserInfo { id = uid, face_img_base64 = userFace };
            Public.instance.eventInfo = new EventInfo
            {
                gameInfo = new GameInfo { group_id = "g1", game_need_face_auth = faceAuth },
                roundInfo = new RoundInfo { round_id = round, round_type = roundType },
            };
            // The statics are cleared so the panel opens a new camera and a new record.
            WebCam.camTexture = null;
            WebCam.recordMonitor = null;
            Host.WebCamFrame = frame;

            GameObject panel = new GameObject("WebCam");
            // The panel stays inactive while its fields are wired, so activation runs its start-up
            // with them set.
            panel.SetActive(false);
            cam = panel.AddComponent<WebCam>();
            tips = Child<UILabel>(panel, "Tips");
            Set(cam, "titleLab", Child<UILabel>(panel, "Title"));
            Set(cam, "texture", Child<UITexture>(panel, "CamTexture"));
            Set(cam, "tipsLab", tips);
            Set(cam, "tc", tips.gameObject.AddComponent<TweenColor>());
            cam.uiCamera = new GameObject("UICamera").AddComponent<Camera>();
            panel.SetActive(true);
            toolbar = new GameObject("Toolbar").AddComponent<Toolbar>();
        }

        static RMData Tallies
        {
            get { return WebCam.recordMonitor == null ? null : WebCam.recordMonitor.data; }
        }

        [Fact]
        public void RoundOneWithFaceAuthRunsCameraAndPostsScoredSnapshots()
        {
            Texture2D face = Picture(true);
            // The view was dragged to a fractional place, saved as its drag end saves it.
            PlayerPrefs.SetString("CamTexture_pos", 10.5f + "," + -20.25f);
            Scene("r-same", 1, "1", Base64(face), face);

            Assert.True(Host.RunUntil(() => WebCam.camTexture != null && WebCam.camTexture.isPlaying));
            // The saved position is restored exactly, fractions included.
            Assert.Equal(new Vector3(10.5f, -20.25f, 0), cam.transform.Find("CamTexture").localPosition);
            Assert.True(cam.gameObject.activeSelf);
            Assert.Equal("Video surveillance", cam.transform.Find("Title").GetComponent<UILabel>().text);
            Assert.Same(WebCam.camTexture, cam.transform.Find("CamTexture").GetComponent<UITexture>().mainTexture);
            Assert.True(Host.RunUntil(() => server.Tallies("u1", "r-same") != null));
            // The tallies are {good, bad}: here, one matching snapshot.
            Assert.Equal(new[] { 1, 0 }, server.Tallies("u1", "r-same"));
            Assert.Equal(1, Tallies.good_or_bad);
            Assert.NotEqual("Face comparison failed", tips.text);

            // A new start of the round carries on from the server's tallies.
            WebCam.recordMonitor = null;
            // A restart reads the tallies back from the server.
            cam.InitCam();
            Assert.True(Host.RunUntil(() => Tallies != null));
            Assert.Equal(1, Tallies.good_pic_total);

            toolbar.Back();
            // Back stops the camera and hides the panel.
            Assert.False(WebCam.camTexture.isPlaying);
            Assert.False(cam.gameObject.activeSelf);
        }

        [Fact]
        public void DifferentFaceScoresBelowThresholdAndShowsTheTip()
        {
            Scene("r-other", 1, "1", Base64(Picture(true)), Picture(false));

            Assert.True(Host.RunUntil(() => server.Tallies("u1", "r-other") != null));

            Assert.Equal(new[] { 0, 1 }, server.Tallies("u1", "r-other"));
            Assert.Equal("Face comparison failed", tips.text);
            // An alpha of 1 means the tip is shown in full.
            Assert.Equal(1f, tips.alpha);
        }

        [Theory]
        [InlineData(1, "0")]
        [InlineData(3, "1")]
        public void EventWithoutFaceAuthLeavesTheCameraOff(int roundType, string faceAuth)
        {
            Texture2D face = Picture(true);
            Scene("r-off", roundType, faceAuth, Base64(face), face);

            // Twenty frames give the start-up every chance to open a camera.
            for (int i = 0; i < 20; i++)
            {
                Host.RunFrame();
            }

            Assert.False(cam.gameObject.activeSelf);
            Assert.Null(WebCam.camTexture);
        }

        [Fact]
        public void RoundTwoRestartsAStoppedCameraAndTakesNoSnapshots()
        {
            Texture2D face = Picture(true);
            Scene("r-two", 2, "1", Base64(face), face);
            Assert.True(Host.RunUntil(() => WebCam.camTexture != null && WebCam.camTexture.isPlaying));

            // The camera is stopped from outside the panel, which must notice and reopen it.
            WebCam.camTexture.Stop();

            Assert.True(Host.RunUntil(() => WebCam.camTexture.isPlaying));
            Assert.Equal("The camera is disconnected, reconnecting", tips.text);
            // Round 2 posts nothing to the server over the first 12 seconds of game time.
            Assert.True(Host.RunUntil(() => Time.time > 12));
            Assert.Null(server.Tallies("u1", "r-two"));
            Assert.Equal(0, Tallies.good_pic_total + Tallies.bad_pic_total);
        }

        [Theory]
        [InlineData(false, true, "No camera found")]
        [InlineData(true, false, "Cannot open the camera: permission denied")]
        public void CameraThatCannotOpenShowsWhy(bool device, bool authorized, string tip)
        {
            Texture2D face = Picture(true);
            Scene("r-nocam", 1, "1", Base64(face), face);
            // Set after Scene, which begins with Host.Reset; the camera is only opened in a later
            // frame.
            Host.WebCamDevices = device ? Host.WebCamDevices : new string[0];
            Host.UserAuthorized = authorized;

            Assert.True(Host.RunUntil(() => tips.text == tip));
            Assert.Equal(1f, tips.alpha);
            // Nothing is recorded while the camera can't open.
            Assert.False(cam.recording);
        }

        [Fact]
        public void UploadRefusedByTheServerShowsItsTipAndLeavesTheTallies()
        {
            Texture2D face = Picture(true);
            // An empty user id makes the server refuse the upload.
            Scene("r-refused", 1, "1", Base64(face), face, "");

            Assert.True(Host.RunUntil(() => tips.text == "Abnormal data"));

            Assert.Equal(0, Tallies.good_pic_total + Tallies.bad_pic_total);
        }

        [Fact]
        public void UnreadableFaceImageCountsAsAFailedComparison()
        {
            // A face image that cannot be read counts as a bad snapshot.
            Scene("r-unreadable", 1, "1", "bm90IGFuIGltYWdl", Picture(true));

            Assert.True(Host.RunUntil(() => server.Tallies("u1", "r-unreadable") != null));

            Assert.Equal(new[] { 0, 1 }, server.Tallies("u1", "r-unreadable"));
            Assert.Equal("Face comparison failed", tips.text);
        }

        [Fact]
        public void CompareFaceSdkScoresThroughTheService()
        {
            string face = Base64(Picture(true));

            // The same face scores at least 99, another picture scores below compareFaceScore, and
            // an unreadable image scores 0.
            Assert.True(Public.instance.CompareFaceSDK(face, face) >= 99);
            Assert.True(Public.instance.CompareFaceSDK(face, Base64(Picture(false))) < Public.instance.compareFaceScore);
            Assert.Equal(0, Public.instance.CompareFaceSDK(face, "bm90IGFuIGltYWdl"));
        }
    }
}
