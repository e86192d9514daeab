// Stand-in for Anima2D's Bone2D: marks a bone of a 2D rig; the game only finds bones by this
// component and moves their transforms.
using UnityEngine;

namespace Anima2D
{
	public class Bone2D : MonoBehaviour
	{
	}
}
