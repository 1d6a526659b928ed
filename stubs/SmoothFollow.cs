// Stand-in for Unity's standard asset SmoothFollow, a camera script: nothing is drawn here, so it
// only holds its damping.
using UnityEngine;

namespace UnityStandardAssets.Utility
{
	public class SmoothFollow : MonoBehaviour
	{
		public float rotationDamping;
	}
}
