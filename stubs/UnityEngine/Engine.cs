// Stand-in for the Unity engine's frame loop and 2D physics (not Unity's code): the host registers
// its scenes and steps frames; each frame runs Start, FixedUpdate, the contact step and Update,
// then removes destroyed objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The host's scenes by build index: each builds its objects and returns those in the scene.
        public static List<Func<GameObject[]>> scenes = new List<Func<GameObject[]>>();
        public static int loadedScene = -1;
        public static int frameCount;

        // Boxes this close or closer are in contact; a move into a box deeper than overlapSlop is refused.
        const float contactDistance = 0.05f;
        const float overlapSlop = 0.001f;

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

        internal static void Load(int index)
        {
            objects.Clear();
            destroyed.Clear();
            contacts.Clear();
            frameCount = 0;
            loadedScene = index;
            Enter(scenes[index]());
        }

        // Objects enter the scene together, then each of their behaviours wakes.
        internal static void Enter(GameObject[] entering)
        {
            objects.AddRange(entering);
            foreach (MonoBehaviour behaviour in Behaviours(entering))
            {
                Send(behaviour, "Awake");
            }
        }

        public static void Frame(params KeyCode[] held)
        {
            Input.Hold(held);
            foreach (MonoBehaviour behaviour in Behaviours(objects).Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Behaviours(objects))
            {
                Send(behaviour, "FixedUpdate");
            }
            ContactStep();
            foreach (MonoBehaviour behaviour in Behaviours(objects))
            {
                Send(behaviour, "Update");
            }
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            frameCount++;
        }

        static List<MonoBehaviour> Behaviours(IEnumerable<GameObject> of) => of.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Messages are found by name, private ones too; an exception is logged and the frame goes on.
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // Bodies move by velocity unless the move would overlap another box; pairs that come into
        // contact are told with OnCollisionEnter2D.
        static void ContactStep()
        {
            List<BoxCollider2D> boxes = objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();
            foreach (GameObject body in objects)
            {
                Rigidbody2D rigidBody = body.GetComponent<Rigidbody2D>();
                if (rigidBody == null || (rigidBody.velocity.x == 0 && rigidBody.velocity.y == 0))
                {
                    continue;
                }
                Vector2 position = body.transform.position;
                Vector2 moved = new Vector2(position.x + rigidBody.velocity.x * Time.deltaTime, position.y + rigidBody.velocity.y * Time.deltaTime);
                BoxCollider2D box = body.GetComponent<BoxCollider2D>();
                if (box == null || !boxes.Any(other => other != box && Gap(box, moved, other) < -overlapSlop))
                {
                    body.transform.position = moved;
                }
            }

            HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (Gap(boxes[i], boxes[i].transform.position, boxes[j]) <= contactDistance)
                    {
                        touching.Add((boxes[i].gameObject, boxes[j].gameObject));
                    }
                }
            }
            foreach ((GameObject a, GameObject b) in touching.Where(pair => !contacts.Contains(pair)).ToList())
            {
                Collide(a, b);
                Collide(b, a);
            }
            contacts = touching;
        }

        static void Collide(GameObject self, GameObject other)
        {
            Collision2D collision = new Collision2D { gameObject = other };
            foreach (MonoBehaviour behaviour in Behaviours(new[] { self }))
            {
                Send(behaviour, "OnCollisionEnter2D", collision);
            }
        }

        // The larger of the two axis gaps between a box placed at a position and another box;
        // below zero they overlap by that much.
        static float Gap(BoxCollider2D box, Vector2 at, BoxCollider2D other)
        {
            Vector2 there = other.transform.position;
            float gapX = Math.Abs(at.x - there.x) - (box.size.x + other.size.x) / 2;
            float gapY = Math.Abs(at.y - there.y) - (box.size.y + other.size.y) / 2;
            return Math.Max(gapX, gapY);
        }
    }
}
