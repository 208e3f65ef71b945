// Stand-in for the Unity engine: the camera, sphere colliders, raycasts and the character controller.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        // The cursor is locked at the screen's centre, so the ray leaves along the camera's forward.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(transform.position, transform.rotation * Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction * (float)(1 / Math.Sqrt(Vector3.Dot(direction, direction)));
        }
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public class SphereCollider : Component
    {
        public float radius { get; set; } = 0.5f;
    }

    public static class Physics
    {
        // The nearest active collider that the ray meets within maxDistance; one the ray starts inside is not met.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (SphereCollider collider in SceneManagement.SceneManager.Components<SphereCollider>())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float offAxis = Vector3.Dot(toCentre, toCentre) - along * along;
                float radiusSquared = collider.radius * collider.radius;
                if (offAxis > radiusSquared || Vector3.Dot(toCentre, toCentre) < radiusSquared)
                {
                    continue;
                }
                float distance = along - (float)Math.Sqrt(radiusSquared - offAxis);
                if (distance >= 0 && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public class CharacterController : Component
    {
        public bool isGrounded { get; private set; }

        // Moves by motion, never below the floor at y = 0; grounded when the move meets the floor.
        public void Move(Vector3 motion)
        {
            Vector3 moved = transform.position + motion;
            isGrounded = moved.y < 0;
            moved.y = Math.Max(moved.y, 0);
            transform.position = moved;
        }
    }
}
