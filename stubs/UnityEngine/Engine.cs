// Stand-in for Unity (a host, not rebuilt): the frame loop the host calls, messages by reflection, a plain AABB physics step, Time and Input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> objects => scene.AsReadOnly();

        internal static void Register(GameObject gameObject) => scene.Add(gameObject);

        internal static void Added(Component component)
        {
            if (component is MonoBehaviour behaviour)
                behaviours.Add(behaviour);
        }

        /// <summary>
        /// Unlike Unity, which calls Awake during AddComponent or Instantiate, new behaviours get
        /// Awake only here, at the next frame. Physics steps once per frame with the frame's delta
        /// instead of on a fixed timestep, and no FixedUpdate or OnEnable message is ever sent.
        /// </summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = Time.unscaledDeltaTime = deltaTime;
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in list)
                if (!behaviour.awoken && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            foreach (MonoBehaviour behaviour in list)
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            Physics.Step(deltaTime);
            foreach (string message in new[] { "Update", "LateUpdate" })
                foreach (MonoBehaviour behaviour in list)
                    if (behaviour.started && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                        Send(behaviour, message);
            Time.time += deltaTime;
            Time.frameCount++;
            Input.down = Input.up = false;
        }

        public static void Reset()
        {
            foreach (GameObject gameObject in scene)
                gameObject.removed = true;
            scene.Clear();
            behaviours.Clear();
            Physics.contacts.Clear();
            Time.time = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            Input.held = Input.down = Input.up = false;
            RenderSettings.fogColor = RenderSettings.defaultFogColor;
            Application.openedURLs.Clear();
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.held = Input.down = true;
        }

        public static void Drag(float x, float y) => Input.mousePosition = new Vector3(x, y, 0f);

        public static void Release(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.held = false;
            Input.up = true;
        }

        // As the event system does: only an active object gets the click, and only its enabled handlers.
        public static void Click(GameObject gameObject)
        {
            if (!gameObject.activeInHierarchy)
                return;
            var data = new PointerEventData { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
            foreach (IPointerClickHandler handler in gameObject.GetComponents<IPointerClickHandler>())
                if (!(handler is Behaviour behaviour) || behaviour.enabled)
                    handler.OnPointerClick(data);
        }

        internal static void SendTo(GameObject gameObject, string message, object argument)
        {
            if (gameObject.activeInHierarchy)
                foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
                    Send(behaviour, message, argument);
        }

        static void Send(MonoBehaviour behaviour, string message, object argument = null)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = Find(type, message, argument);
            if (method != null)
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }

        // The most derived declaration, public or not, anywhere in the class chain.
        static MethodInfo Find(Type type, string message, object argument)
        {
            for (; type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (MethodInfo method in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name == message && !method.IsGenericMethodDefinition && (parameters.Length == 0 ||
                        parameters.Length == 1 && argument != null && parameters[0].ParameterType.IsInstanceOfType(argument)))
                        return method;
                }
            return null;
        }
    }

    public static class Physics
    {
        const float Tolerance = 0.05f, ContactOffset = 0.01f;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        // Bodies move, then each of their colliders is tested, by the bounds swept over the step, against every collider outside the body.
        internal static void Step(float deltaTime)
        {
            var colliders = new List<Collider>();
            var bodies = new List<Rigidbody>();
            foreach (GameObject gameObject in Engine.objects)
                if (gameObject.activeInHierarchy)
                    foreach (Component component in gameObject.components)
                        if (component is Collider collider && collider.enabled)
                            colliders.Add(collider);
                        else if (component is Rigidbody body)
                            bodies.Add(body);
            var found = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in bodies)
            {
                Collider[] own = colliders.Where(c => c.body == body).ToArray();
                Bounds[] start = own.Select(c => c.bounds).ToArray();
                if (!body.isKinematic)
                {
                    if (body.useGravity)
                        body.velocity += gravity * deltaTime;
                    body.transform.position += body.velocity * deltaTime;
                }
                for (int i = 0; i < own.Length; i++)
                    foreach (Collider other in colliders)
                    {
                        if (other.body == body || found.Contains((other, own[i])))
                            continue;
                        Bounds end = own[i].bounds, swept = Bounds.Union(start[i], end);
                        swept.extents += Vector3.one * ContactOffset;
                        if (!swept.Intersects(other.bounds))
                            continue;
                        // Contacts are recorded even for a kinematic body against a collider
                        // without a non-kinematic body, where Unity sends no collision messages.
                        found.Add((own[i], other));
                        // Only the moving body is pushed out, with no bounce or friction. When two
                        // bodies touch, the pair is handled once, by whichever is first in the
                        // list, and the other body is left where it is, unlike Unity's solver,
                        // which moves both.
                        if (!own[i].isTrigger && !other.isTrigger && !body.isKinematic)
                            Resolve(body, start[i], end, other.bounds);
                    }
            }
            // Pairs of objects that went inactive are forgotten without a message.
            foreach ((Collider a, Collider b) in contacts)
                if (!found.Contains((a, b)) && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                    Notify(a, b, "Exit");
            foreach ((Collider a, Collider b) in found)
                Notify(a, b, contacts.Contains((a, b)) ? "Stay" : "Enter");
            contacts = found;
        }

        // Set the body back on the side it came from: on top when it came from above (or was already inside).
        static void Resolve(Rigidbody body, Bounds start, Bounds end, Bounds other)
        {
            Vector3 push = Vector3.zero, velocity = body.velocity;
            bool side = start.min.y < other.max.y - Tolerance;
            if (side && start.max.y <= other.min.y)
            {
                push.y = other.min.y - end.max.y;
                velocity.y = System.Math.Min(0f, velocity.y);
            }
            else if (side && start.max.z <= other.min.z)
            {
                push.z = other.min.z - end.max.z;
                velocity.z = System.Math.Min(0f, velocity.z);
            }
            else if (side && start.min.z >= other.max.z)
            {
                push.z = other.max.z - end.min.z;
                velocity.z = System.Math.Max(0f, velocity.z);
            }
            else if (side && start.max.x <= other.min.x)
            {
                push.x = other.min.x - end.max.x;
                velocity.x = System.Math.Min(0f, velocity.x);
            }
            else if (side && start.min.x >= other.max.x)
            {
                push.x = other.max.x - end.min.x;
                velocity.x = System.Math.Max(0f, velocity.x);
            }
            else
            {
                push.y = other.max.y - end.min.y;
                velocity.y = System.Math.Max(0f, velocity.y);
            }
            body.transform.position += push;
            body.velocity = velocity;
        }

        static void Notify(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Send(a, message, trigger ? b : new Collision(b));
            Send(b, message, trigger ? a : new Collision(a));
        }

        // To the object that has the collider, and to its body's object.
        static void Send(Collider collider, string message, object argument)
        {
            Engine.SendTo(collider.gameObject, message, argument);
            GameObject body = collider.body?.gameObject;
            if (body != null && body != collider.gameObject)
                Engine.SendTo(body, message, argument);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, down, up;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is simulated: every other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }
}
