// Stand-in for TextMesh Pro, which can't be had here: a label's text, nothing drawn.
using UnityEngine;

namespace TMPro {
	public class TextMeshProUGUI : MonoBehaviour {
		public string text;
	}
}
