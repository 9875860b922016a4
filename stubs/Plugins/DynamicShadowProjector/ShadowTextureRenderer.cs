// Stand-in for Dynamic Shadow Projector's ShadowTextureRenderer: holds the shadow settings; its texture is blank.
using UnityEngine;

namespace DynamicShadowProjector
{
    public class ShadowTextureRenderer : MonoBehaviour
    {
        public Color shadowColor = new Color(0f, 0f, 0f, 1f);
        public float blurSize = 3f;
        public int textureWidth = 64;
        public int textureHeight = 64;

        Texture2D m_ShadowTexture;

        public Texture shadowTexture
        {
            get
            {
                if (m_ShadowTexture == null) m_ShadowTexture = new Texture2D(textureWidth, textureHeight);
                return m_ShadowTexture;
            }
        }
    }
}
