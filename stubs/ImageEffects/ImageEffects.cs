// Stand-in for Unity Standard Assets' image effects (camera components holding their settings); nothing is drawn here. The real package is not available here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class ImageEffectBase : MonoBehaviour
	{
		public Shader shader;
	}

	public class MotionBlur : ImageEffectBase { }

	public class Vortex : ImageEffectBase
	{
		public float angle;
	}

	public class Blur : MonoBehaviour
	{
		public Shader blurShader;
	}

	public class NoiseAndGrain : MonoBehaviour
	{
		public float generalIntensity;
	}

	public class BloomOptimized : MonoBehaviour { }
}
