// Stand-in for the Unity engine's physics simulation (engine not shipped): each fixed step, after FixedUpdate, moves the non-kinematic bodies by their velocity (and gravity) and sends OnCollisionEnter/OnTriggerEnter for each first overlap of two colliders' world bounds where one side has a Rigidbody.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsStep
    {
        static readonly Vector3 kGravity = new Vector3(0f, -9.81f, 0f);

        // The collider pairs that overlapped at the last step (an enter message goes out only for a new one).
        static HashSet<KeyValuePair<Collider, Collider>> s_Touching = new HashSet<KeyValuePair<Collider, Collider>>();

        internal static void Reset()
        {
            s_Touching.Clear();
        }

        internal static void Simulate(float deltaTime)
        {
            Rigidbody[] lBodies = Object.FindObjectsOfType<Rigidbody>();
            if (lBodies.Length == 0)
            {
                // No pair without a body.
                s_Touching.Clear();
                return;
            }
            foreach (Rigidbody lBody in lBodies)
            {
                if (lBody.isKinematic)
                    continue;
                Vector3 lVelocity = lBody.velocity;
                if (lBody.useGravity)
                    lVelocity += kGravity * deltaTime;
                RigidbodyConstraints lFrozen = lBody.constraints;
                if ((lFrozen & RigidbodyConstraints.FreezePositionX) != 0) lVelocity.x = 0f;
                if ((lFrozen & RigidbodyConstraints.FreezePositionY) != 0) lVelocity.y = 0f;
                if ((lFrozen & RigidbodyConstraints.FreezePositionZ) != 0) lVelocity.z = 0f;
                lBody.velocity = lVelocity;
                lBody.transform.position += lVelocity * deltaTime;
            }

            Collider[] lColliders = System.Array.FindAll(Object.FindObjectsOfType<Collider>(), c => c.enabled);
            HashSet<KeyValuePair<Collider, Collider>> lTouching = new HashSet<KeyValuePair<Collider, Collider>>();
            List<KeyValuePair<Collider, Collider>> lEntered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < lColliders.Length; i++)
            {
                for (int j = i + 1; j < lColliders.Length; j++)
                {
                    Collider a = lColliders[i], b = lColliders[j];
                    Rigidbody lBodyA = a.attachedRigidbody, lBodyB = b.attachedRigidbody;
                    // Unity needs a body on one side, and two colliders of one body never meet; two solid colliders meet
                    // only when one body moves by physics (is not kinematic).
                    if ((lBodyA == null && lBodyB == null) || lBodyA == lBodyB)
                        continue;
                    if (!a.isTrigger && !b.isTrigger && !Dynamic(lBodyA) && !Dynamic(lBodyB))
                        continue;
                    if (!a.bounds.Intersects(b.bounds))
                        continue;
                    KeyValuePair<Collider, Collider> lPair = new KeyValuePair<Collider, Collider>(a, b);
                    lTouching.Add(lPair);
                    if (!s_Touching.Contains(lPair))
                        lEntered.Add(lPair);
                }
            }
            s_Touching = lTouching;

            foreach (KeyValuePair<Collider, Collider> lPair in lEntered)
            {
                if (lPair.Key.isTrigger || lPair.Value.isTrigger)
                {
                    Send(lPair.Key, "OnTriggerEnter", lPair.Value);
                    Send(lPair.Value, "OnTriggerEnter", lPair.Key);
                }
                else
                {
                    Vector3 lRelative = Velocity(lPair.Value) - Velocity(lPair.Key);
                    Send(lPair.Key, "OnCollisionEnter", new Collision(lPair.Value, null, lRelative));
                    Send(lPair.Value, "OnCollisionEnter", new Collision(lPair.Key, null, -lRelative));
                }
            }
        }

        static bool Dynamic(Rigidbody body)
        {
            return body != null && !body.isKinematic;
        }

        static Vector3 Velocity(Collider collider)
        {
            Rigidbody lBody = collider.attachedRigidbody;
            return lBody != null ? lBody.velocity : Vector3.zero;
        }

        // The message goes to the collider's object's scripts, and to its body's object's when that is another one.
        static void Send(Collider collider, string message, object value)
        {
            if (collider == null)
                return;
            collider.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
            Rigidbody lBody = collider.attachedRigidbody;
            if (lBody != null && lBody.gameObject != collider.gameObject)
                lBody.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}
