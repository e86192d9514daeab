// Stand-in for the RapidBlurEffect camera image effect: nothing is drawn here, so it is only a
// component that is enabled or not.
using UnityEngine;

public class RapidBlurEffect : MonoBehaviour
{
}
