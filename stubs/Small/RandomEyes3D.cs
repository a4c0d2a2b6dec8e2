// Stand-in for SALSA's RandomEyes3D: keeps the custom face shape shown and whether random shapes are on.
using UnityEngine;

namespace CrazyMinnow.SALSA
{
    public class RandomEyes3D : MonoBehaviour
    {
        public string ShownShape { get; private set; } = "";
        public bool CustomShapeRandom { get; private set; }

        public void SetCustomShape(string shapeName) => ShownShape = shapeName;

        public void SetCustomShapeRandom(bool random) => CustomShapeRandom = random;
    }
}
