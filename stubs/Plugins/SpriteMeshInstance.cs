// Stand-in for Anima2D's SpriteMeshInstance: the component that drives a skinned sprite mesh; the
// game reads its material and turns it off before replacing the mesh.
using UnityEngine;

namespace Anima2D
{
	public class SpriteMeshInstance : MonoBehaviour
	{
		public Material sharedMaterial;
	}
}
