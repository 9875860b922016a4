// Stand-in for Unity's WebCamTexture and WebCamDevice: a back and a front device giving blank frames of the requested size.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        internal string m_Name;
        internal bool m_Front;
        public string name { get { return m_Name; } }
        public bool isFrontFacing { get { return m_Front; } }
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices
        {
            get
            {
                // Two fixed devices, unlike Unity, which lists the cameras present.
                return new[]
                {
                    new WebCamDevice { m_Name = "Back Camera", m_Front = false },
                    new WebCamDevice { m_Name = "Front Camera", m_Front = true },
                };
            }
        }

        bool m_Playing;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = string.IsNullOrEmpty(deviceName) ? devices[0].name : deviceName;
            m_Width = requestedWidth;
            m_Height = requestedHeight;
        }

        public string deviceName { get; set; }
        public bool isPlaying { get { return m_Playing; } }
        /// <summary>
        /// True every frame while playing; Unity gives true only when a new frame arrived.
        /// </summary>
        public bool didUpdateThisFrame { get { return m_Playing; } }
        public int videoRotationAngle { get { return 0; } }

        public void Play() { m_Playing = true; }
        public void Stop() { m_Playing = false; }

        public Color32[] GetPixels32() { return GetPixels32(null); }

        public Color32[] GetPixels32(Color32[] colors)
        {
            int n = m_Width * m_Height;
            if (colors == null || colors.Length < n) colors = new Color32[n];
            for (int i = 0; i < n; i++) colors[i] = new Color32(0, 0, 0, 255);
            return colors;
        }
    }
}
