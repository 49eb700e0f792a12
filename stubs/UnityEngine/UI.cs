// Stand-in for UnityEngine.UI's graphics: Graphic (with the engine's private default stencil
// material), Image and RawImage, holding what is set on them.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Material s_DefaultUI_Stencil;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
