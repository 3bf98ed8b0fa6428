// Plain stand-in for the Unity engine's physics: not the engine, the least that lets the game's
// scripts run. Bodies have mass 1 and fall with gravity to y = 0; Host.cs pairs touching boxes.
using System;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse = 1,
        VelocityChange = 2,
    }

    public enum RigidbodyConstraints
    {
        None = 0,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public RigidbodyConstraints constraints;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        // With a mass of 1, an impulse and a velocity change are the same.
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
    }

    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody body && body)
                        return body;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size));
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }
}
