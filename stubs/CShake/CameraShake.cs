// Replacement for CameraShake (Thinksquirrel.CShake): a camera component whose shake moves nothing.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        public void Shake()
        {
        }
    }
}
