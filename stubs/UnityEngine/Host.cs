// Stand-in for the Unity engine's loop (not the engine): the host runs frames that start, update
// and late-update every active script and resume its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> scene = new List<GameObject>();
        private static List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>One frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            List<MonoBehaviour> scripts = scene.ToList().SelectMany(root => root.transform.allGameObjects())
                .SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => b.isActiveAndEnabled && !b.started))
            {
                b.started = true;
                IEnumerator routine = invoke(b, "Start") as IEnumerator;
                if (routine != null) b.StartCoroutine(routine);
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.isActiveAndEnabled && !b.destroyed))
                invoke(b, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.resume()) coroutines.Remove(c);
            foreach (MonoBehaviour b in scripts.Where(b => b.isActiveAndEnabled && !b.destroyed))
                invoke(b, "LateUpdate");
            string level = Application.levelToLoad;
            Application.levelToLoad = null;
            if (level != null && Application.loader != null)
                Application.loader(level);
        }

        public static void RunFor(float seconds, float dt = 1f / 30f)
        {
            for (float t = 0; t < seconds - 0.0001f; t += dt)
                Frame(dt);
        }

        /// <summary>Empties the scene; a level asked for is no longer waiting.</summary>
        public static void Clear()
        {
            scene.Clear();
            coroutines.Clear();
            Application.levelToLoad = null;
        }

        internal static object invoke(object target, string methodName, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                if (m == null) continue;
                try
                {
                    return m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            return null;
        }

        internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            if (c.step()) coroutines.Add(c);
            return c;
        }
    }

    public class Coroutine
    {
        private MonoBehaviour owner;
        private Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool resume()
        {
            // Only a destroyed owner or object ends the coroutine here; Unity also stops a
            // script's coroutines when its GameObject is deactivated, which this stub does not.
            if (!owner || !owner.gameObject) return false;
            return !ready() || step();
        }

        internal bool step()
        {
            while (stack.Count > 0)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                object current = stack.Peek().Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator)current);
                    continue;
                }
                ready = waitFor(current);
                return true;
            }
            return false;
        }

        private static Func<bool> waitFor(object instruction)
        {
            if (instruction is WaitForSeconds)
            {
                float until = Time.time + ((WaitForSeconds)instruction).seconds;
                return () => Time.time >= until - 0.0001f;
            }
            if (instruction is CustomYieldInstruction)
                return () => !((CustomYieldInstruction)instruction).keepWaiting;
            // WaitForEndOfFrame and any other value land here and resume next frame after Update,
            // whereas Unity resumes WaitForEndOfFrame at the end of the same frame.
            return () => true;
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitUntil : CustomYieldInstruction
    {
        private Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting { get { return !predicate(); } }
    }

    public class WaitWhile : CustomYieldInstruction
    {
        private Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting { get { return predicate(); } }
    }
}
