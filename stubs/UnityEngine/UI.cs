// Stand-in for Unity's engine: the UI Image and the 2D light that src/ uses. Nothing is drawn.
namespace UnityEngine.UI
{
    /// <summary>
    /// fillAmount is kept between 0 and 1, as Unity does. Each Image has its own material.
    /// </summary>
    public class Image : MonoBehaviour
    {
        private float fill = 1;

        public Sprite sprite;
        public Material material = new Material();
        public float alphaHitTestMinimumThreshold;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0, 1);
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float pointLightOuterRadius;
    }
}
