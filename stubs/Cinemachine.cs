// Stand-in for Cinemachine: the virtual camera's lens, the 2D confiner, the camera offset and the
// impulse source hold their values; GenerateImpulse logs the shake.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
        public override string ToString() => $"OrthographicSize {OrthographicSize:0.##}";
    }

    public class CinemachineVirtualCamera : Behaviour { public LensSettings m_Lens; }

    public class CinemachineConfiner2D : Behaviour
    {
        public Collider2D m_BoundingShape2D;
        public int cacheInvalidations;
        public void InvalidateCache() => cacheInvalidations++;
    }

    public class CinemachineCameraOffset : Behaviour { public Vector3 m_Offset; }

    public class CinemachineImpulseSource : Behaviour
    {
        public int impulses;
        public void GenerateImpulse() { impulses++; Debug.Log($"Camera shake ({name})"); }
    }
}
