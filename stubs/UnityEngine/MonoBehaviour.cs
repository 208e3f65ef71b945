// Stand-in for the Unity engine: behaviours, coroutines, time and the frame loop that the host runs.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            if (!coroutine.Step())
            {
                coroutines.Remove(coroutine);
            }
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            coroutines.Clear();
        }

        // Awake, Start and Update are private in the scripts, so they are found by name.
        internal void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(this, null);
        }
    }

    public class Coroutine
    {
        private readonly IEnumerator routine;
        private double resumeTime;
        private int resumeFrame;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        // A wait ends in the frame that reaches its time; the tolerance absorbs the float steps' rounding.
        internal bool Ready { get { return Time.frameCount >= resumeFrame && Time.timeAsDouble + 1e-6 >= resumeTime; } }

        // Runs the routine up to its next yield; false once it has ended.
        internal bool Step()
        {
            if (!routine.MoveNext())
            {
                return false;
            }
            resumeFrame = Time.frameCount + 1;
            resumeTime = Time.timeAsDouble + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }

        // Kept across scene loads.
        public static float timeScale { get; set; } = 1f;

        public static double timeAsDouble { get; private set; }

        public static double unscaledTimeAsDouble { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            timeAsDouble += deltaTime;
            unscaledTimeAsDouble += step;
        }
    }

    // What the engine does each frame; the host calls RunFrame once a frame.
    public static class PlayerLoop
    {
        public static void RunFrame(float step)
        {
            Time.Advance(step);
            List<MonoBehaviour> behaviours = SceneManager.Components<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(Runs))
            {
                behaviour.Call("Update");
            }
            foreach (MonoBehaviour behaviour in SceneManager.Components<MonoBehaviour>().ToList())
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    // A coroutine stopped by one that ran before it in this pass does not resume.
                    if (Runs(behaviour) && behaviour.coroutines.Contains(coroutine) && coroutine.Ready && !coroutine.Step())
                    {
                        behaviour.coroutines.Remove(coroutine);
                    }
                }
            }
            foreach (GameObject destroyed in SceneManager.objects.Where(o => o.destroyed).ToList())
            {
                destroyed.transform.parent = null;
                SceneManager.objects.Remove(destroyed);
            }
            Input.keysDown.Clear();
            SceneManager.EndFrame();
        }

        // Awake once for each behaviour of these objects that is active in the hierarchy.
        internal static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (MonoBehaviour behaviour in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }
    }
}
