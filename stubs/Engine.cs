// Stand-in for the engine's (UnityEngine) player loop, physics, input, time, screen, log and scene
// loading. The host (example/) builds each scene through Engine.buildScene and runs Engine.Frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();

        /// <summary>
        /// Set by the host: makes the objects and prefabs of the scene with that index.
        /// </summary>
        public static Action<int> buildScene;

        internal static bool building;
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static int? levelToLoad;
        static HashSet<Component> started = new HashSet<Component>();
        static GameObject hovered;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// The objects of the running scene: not destroyed, not prefabs.
        /// </summary>
        public static IEnumerable<GameObject> live => objects.Where(g => g.live);

        static List<MonoBehaviour> Scripts() => live.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Drops the running scene, has the host build the new one, then gives each of its scripts
        /// Awake, so a script may find any object of its scene in Awake.
        /// </summary>
        public static void LoadLevel(int index)
        {
            foreach (var g in objects)
                g.destroyed = true;
            objects.Clear();
            destroys.Clear();
            started.Clear();
            Physics.contacts.Clear();
            hovered = null;
            building = true;
            buildScene(index);
            building = false;
            foreach (var script in Scripts())
                Call(script, "Awake");
        }

        /// <summary>
        /// Start for scripts not started yet, FixedUpdate, the physics step, the mouse's enter and
        /// exit, Update, LateUpdate, OnGUI; then due destroys and a level load asked for.
        /// </summary>
        public static void Frame()
        {
            var scripts = Scripts();
            foreach (var script in scripts)
                if (started.Add(script))
                    Call(script, "Start");
            Each(scripts, "FixedUpdate");
            Physics.Step();
            Hover();
            Each(scripts, "Update");
            Each(scripts, "LateUpdate");
            GUI.controls = new List<GUIControl>();
            GUI.tooltip = "";
            GUI.clickTaken = false;
            Each(scripts, "OnGUI");
            Time.time += Time.deltaTime;
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                Remove(due.obj);
            }
            Input.buttons.CopyTo(Input.before, 0);
            if (levelToLoad is int level)
            {
                levelToLoad = null;
                LoadLevel(level);
            }
        }

        static void Each(List<MonoBehaviour> scripts, string method)
        {
            foreach (var script in scripts)
                if (script)
                    Call(script, method);
        }

        static void Hover()
        {
            GameObject over = null;
            var camera = Camera.main;
            if (camera && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out var hit, float.PositiveInfinity))
                over = hit.collider.gameObject;
            if (over == hovered)
                return;
            if (hovered)
                Send(hovered, "OnMouseExit", null);
            hovered = over;
            if (over)
                Send(over, "OnMouseEnter", null);
        }

        static void Remove(Object obj)
        {
            if (!obj)
                return;
            if (obj is GameObject g)
            {
                foreach (var t in g.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    foreach (var c in t.gameObject.components)
                        c.destroyed = true;
                }
                g.transform.parent = null;
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>
        /// Sends the message to each script of the object; false when none has the method.
        /// </summary>
        internal static bool Send(GameObject g, string method, object arg)
        {
            bool received = false;
            foreach (var script in g.components.OfType<MonoBehaviour>().ToList())
                received |= Call(script, method, arg);
            return received;
        }

        /// <summary>
        /// Calls the script's method by name, if it has it; an exception is printed and play goes on.
        /// </summary>
        internal static bool Call(Component script, string method, object arg = null)
        {
            var key = (script.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = script is MonoBehaviour ? key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (m == null)
                return false;
            try
            {
                m.Invoke(script, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
            return true;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Engine.live.SelectMany(g => g.components.OfType<Collider>()).ToList();

        /// <summary>
        /// The nearest non-trigger collider along the ray within the distance; the hit point lies
        /// exactly on the face entered. A ray that starts inside a collider does not hit it.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = default(RaycastHit);
            foreach (var collider in Colliders().Where(c => !c.isTrigger))
            {
                Bounds b = collider.bounds;
                float near = 0, far = distance;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (d == 0)
                    {
                        if (o < b.min[i] || o > b.max[i])
                            far = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                    if (Math.Min(t1, t2) > near)
                    {
                        near = Math.Min(t1, t2);
                        axis = i;
                    }
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (axis < 0 || near > far || (hit.collider && hit.distance <= near))
                    continue;
                var point = ray.origin + ray.direction * near;
                point[axis] = ray.direction[axis] > 0 ? b.min[axis] : b.max[axis];
                hit = new RaycastHit { point = point, distance = near, collider = collider };
            }
            return hit.collider;
        }

        /// <summary>
        /// The colliders, triggers too, whose bounds touch the sphere.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Bounds b = c.bounds;
                float d = 0;
                for (int i = 0; i < 3; i++)
                {
                    float v = Math.Clamp(position[i], b.min[i], b.max[i]) - position[i];
                    d += v * v;
                }
                return d <= radius * radius;
            }).ToArray();
        }

        /// <summary>
        /// Moves the rigidbodies that are not kinematic, then tells both objects of each pair of
        /// colliders, one of them with a rigidbody, whose bounds start or stop overlapping:
        /// OnTriggerEnter/Exit if either is a trigger, else OnCollisionEnter/Exit. There is no
        /// collision response.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var body in Engine.live.SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic).ToList())
            {
                var push = body.GetComponent<ConstantForce>();
                if (push)
                    body.AddRelativeForce(push.relativeForce);
                body.velocity = (body.velocity + body.force * dt) * (1 - body.drag * dt);
                body.force = Vector3.zero;
                body.transform.position = body.transform.position + body.velocity * dt;
            }
            var all = Colliders();
            var bounds = all.Select(c => c.bounds).ToArray();
            var bodies = all.Select(c => (bool)c.rigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if ((bodies[i] || bodies[j]) && Overlap(bounds[i], bounds[j]))
                        now.Add((all[i], all[j]));
            var before = contacts;
            contacts = now;
            foreach (var pair in now.Where(p => !before.Contains(p)))
                Touch(pair, "Enter");
            foreach (var pair in before.Where(p => !now.Contains(p) && p.Item1 && p.Item2))
                Touch(pair, "Exit");
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            for (int i = 0; i < 3; i++)
                if (a.min[i] >= b.max[i] || b.min[i] >= a.max[i])
                    return false;
            return true;
        }

        static void Touch((Collider a, Collider b) pair, string phase)
        {
            bool trigger = pair.a.isTrigger || pair.b.isTrigger;
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                Engine.Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, trigger ? other : new Collision { collider = other });
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
    }

    public static class Screen
    {
        public static int width = 1024;
        public static int height = 768;
    }

    public enum KeyCode
    {
        Space,
        LeftControl
    }

    /// <summary>
    /// Set by the host: axes, keys held, mouse buttons held and the mouse position in screen points.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool[] buttons = new bool[3];
        internal static bool[] before = new bool[3];

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static bool GetMouseButton(int button) => buttons[button];

        public static bool GetMouseButtonDown(int button) => buttons[button] && !before[button];

        public static bool GetMouseButtonUp(int button) => !buttons[button] && before[button];
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Application
    {
        /// <summary>
        /// The user's own data folder, where the game may write.
        /// </summary>
        public static string persistentDataPath => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        /// <summary>
        /// The level is loaded at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Nothing is shipped, so nothing is found.
        /// </summary>
        public static Object Load(string path) => null;
    }
}
