// Stand-in for Standard Assets Image Effects (third-party Unity plugin, not available here): post effects that draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }

    public class BlurOptimized : PostEffectsBase
    {
    }

    public class DepthOfField : PostEffectsBase
    {
        public float focalSize = 0.05f;
    }

    public class ScreenSpaceAmbientOcclusion : MonoBehaviour
    {
    }
}
