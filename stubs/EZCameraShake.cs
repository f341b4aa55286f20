// Stand-in for EZ Camera Shake, which no registry serves: a CameraShaker that sways the camera up to
// a tenth of magnitude about where it rests, faster with roughness, fading in then out.
using System;
using UnityEngine;

namespace EZCameraShake {
	public class CameraShaker : MonoBehaviour {
		public static CameraShaker Instance;
		Vector3 rest;
		float magnitude, roughness, fadeIn, length, time;

		void Awake() => Instance = this;
		void Start() => rest = transform.position;

		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime) {
			this.magnitude = magnitude;
			this.roughness = roughness;
			fadeIn = fadeInTime;
			length = fadeInTime + fadeOutTime;
			time = 0;
		}

		void Update() {
			if (time >= length) return;
			time += Time.deltaTime;
			float fade = time < fadeIn ? time / fadeIn : time < length ? (length - time) / (length - fadeIn) : 0;
			float phase = time * roughness * 10;
			transform.position = rest + new Vector3(MathF.Sin(phase), MathF.Cos(phase * 1.3f), 0) * (magnitude / 10 * fade);
		}
	}
}
