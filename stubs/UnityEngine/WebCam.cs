// Stand-in for Unity's WebCamTexture: a device stand-in whose frame, while playing, is a plain generated image (or the one the host hands in).
using System;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal WebCamDevice(string name)
        {
            this.name = name;
        }

        public string name { get; private set; }
    }

    public enum UserAuthorization
    {
        WebCam = 1
    }

    public class WebCamTexture : Texture
    {
        private readonly string deviceName;
        private readonly int requestedWidth;
        private readonly int requestedHeight;
        private bool playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            // Until it plays, a camera texture is Unity's 16 by 16 stand-in.
            Resize(16, 16);
        }

        public static WebCamDevice[] devices
        {
            get { return Array.ConvertAll(Host.WebCamDevices ?? new string[0], n => new WebCamDevice(n)); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        // Starts the device named (or the first); a name no device has throws, as Unity reports it cannot start.
        public void Play()
        {
            string[] names = Host.WebCamDevices ?? new string[0];
            if (names.Length == 0 || (!string.IsNullOrEmpty(deviceName) && Array.IndexOf(names, deviceName) < 0))
            {
                throw new InvalidOperationException("Could not start graph: no camera named '" + deviceName + "'.");
            }
            playing = true;
            Frame();
        }

        public void Stop()
        {
            playing = false;
        }

        // The current frame, bottom row first; while playing it is taken afresh.
        public Color[] GetPixels()
        {
            if (playing)
            {
                Frame();
            }
            Color[] result = new Color[pixels.Length];
            for (int i = 0; i < pixels.Length; i++)
            {
                result[i] = pixels[i];
            }
            return result;
        }

        // The host's frame scaled to the size asked, or a plain mid-grey frame of that size.
        private void Frame()
        {
            int w = requestedWidth > 0 ? requestedWidth : 640;
            int h = requestedHeight > 0 ? requestedHeight : 480;
            if (widthValue != w || heightValue != h)
            {
                Resize(w, h);
            }
            Texture2D source = Host.WebCamFrame;
            if (source != null)
            {
                CopyScaled(source);
                return;
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color32(128, 128, 128, 255);
            }
        }
    }
}
