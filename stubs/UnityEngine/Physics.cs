// Stand-in for the Unity engine's physics, camera and input: box colliders with trigger checks
// and raycasts, renderers with a material, one orthographic camera view, Screen, and the input
// that the host feeds in.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, new Vector3(0f, 0f, 0f)); }
        }
    }

    // Bounds from the position and the scale, without rotation.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.localScale;
                return new Bounds(transform.position, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
            }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        private Material m_material;

        // Each renderer gets its own copy of the shared material on first use, as in the engine.
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material { mainTexture = sharedMaterial == null ? null : sharedMaterial.mainTexture };
                }
                return m_material;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();

        static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject o in EngineLoop.s_objects)
            {
                if (o.activeInHierarchy)
                {
                    found.AddRange(o.m_components.FindAll(c => c is Collider).ConvertAll(c => (Collider)c));
                }
            }
            return found;
        }

        // OnTriggerEnter goes to both objects when a trigger begins to overlap another collider.
        internal static void CheckTriggers()
        {
            List<Collider> all = Colliders();
            HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds))
                    {
                        KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a, b);
                        touching.Add(pair);
                        if (!s_touching.Contains(pair))
                        {
                            Enter(a, b);
                            Enter(b, a);
                        }
                    }
                }
            }
            s_touching = touching;
        }

        static void Enter(Collider self, Collider other)
        {
            foreach (Component c in self.gameObject.m_components.ToArray())
            {
                if (c is MonoBehaviour && other)
                {
                    EngineLoop.Send((MonoBehaviour)c, "OnTriggerEnter", other);
                }
            }
        }

        // The nearest box the ray meets.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                float near = 0f, far = float.MaxValue;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
                float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] min = { b.min.x, b.min.y, b.min.z };
                float[] max = { b.max.x, b.max.y, b.max.z };
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    if (d[axis] == 0f)
                    {
                        if (o[axis] < min[axis] || o[axis] > max[axis])
                        {
                            far = -1f;
                        }
                        continue;
                    }
                    float t1 = (min[axis] - o[axis]) / d[axis], t2 = (max[axis] - o[axis]) / d[axis];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hitInfo.collider = c;
                    hitInfo.distance = near;
                }
            }
            return hitInfo.collider != null;
        }
    }

    /// <summary>
    /// One orthographic view from the camera's position along its forward, which its pitch
    /// (eulerAngles.x) sets; a screen z is the distance along forward from the camera's plane.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 20f;

        public static Camera main
        {
            get
            {
                GameObject o = EngineLoop.s_objects.Find(g => g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null);
                return o == null ? null : o.GetComponent<Camera>();
            }
        }

        float PixelsPerUnit
        {
            get { return Screen.height / (2f * orthographicSize); }
        }

        Vector3 Forward
        {
            get
            {
                double pitch = transform.eulerAngles.x / Mathf.Rad2Deg;
                return new Vector3(0f, -(float)System.Math.Sin(pitch), (float)System.Math.Cos(pitch));
            }
        }

        Vector3 Up
        {
            get
            {
                double pitch = transform.eulerAngles.x / Mathf.Rad2Deg;
                return new Vector3(0f, (float)System.Math.Cos(pitch), (float)System.Math.Sin(pitch));
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(Screen.width / 2f + d.x * PixelsPerUnit, Screen.height / 2f + Vector3.Dot(d, Up) * PixelsPerUnit, Vector3.Dot(d, Forward));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, 0f, 0f)
                + Up * ((position.y - Screen.height / 2f) / PixelsPerUnit) + Forward * position.z;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), Forward);
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }

    /// <summary>The player's input, fed by the host: the pointer and mouse button 0 ("Fire1").</summary>
    public static class Input
    {
        static bool s_held;
        static bool s_wasHeld;

        public static Vector3 mousePosition { get; set; }

        public static int touchCount { get; set; }

        /// <summary>The host holds or releases mouse button 0 for the next frames.</summary>
        public static void SetMouseButton(bool held)
        {
            s_held = held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_held && !s_wasHeld;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_held;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !s_held && s_wasHeld;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonName == "Fire1" && GetMouseButtonDown(0);
        }

        internal static void EndFrame()
        {
            s_wasHeld = s_held;
        }
    }
}
