// Stand-in for Unity's Standard Assets SepiaTone image effect, written for this project: only
// whether it is enabled is kept (nothing is rendered).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects {
	public class SepiaTone : MonoBehaviour { }
}
