// Stand-in for the Standard Assets image effect, which can't be had here: the settings that the
// renderer would apply, nothing drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class VignetteAndChromaticAberration : MonoBehaviour {
		public float intensity, blur, blurSpread, blurDistance, chromaticAberration;
	}
}
