// Stand-in for Final IK's AimIK: a component the scripts only find and hand around.
using UnityEngine;

namespace RootMotion.FinalIK
{
    public class AimIK : MonoBehaviour
    {
    }
}
