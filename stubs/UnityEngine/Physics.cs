// Stands in for UnityEngine's physics: Physics.Raycast over sphere colliders, Ray, RaycastHit, Collider, SphereCollider, LayerMask.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>The nearest active sphere collider on a layer in the mask that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float len = ray.direction.magnitude;
            if (len == 0) return false;
            Vector3 d = ray.direction / len;
            // Only sphere colliders on active objects are tested, and a collider cannot be
            // disabled; Unity's Raycast tests every collider type and skips disabled ones.
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 oc = c.transform.position - ray.origin;
                float along = oc.x * d.x + oc.y * d.y + oc.z * d.z;
                float off2 = oc.x * oc.x + oc.y * oc.y + oc.z * oc.z - along * along;
                float r2 = c.radius * c.radius;
                if (off2 > r2) continue;
                float t = along - (float)System.Math.Sqrt(r2 - off2);
                if (t < 0 || t > maxDistance || (hitInfo.collider != null && t >= hitInfo.distance)) continue;
                hitInfo.collider = c;
                hitInfo.distance = t;
                hitInfo.point = ray.origin + d * t;
            }
            return hitInfo.collider != null;
        }
    }
}
