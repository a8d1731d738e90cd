// Stand-in for the Unity engine: MonoBehaviour (messages found by name, coroutines, Invoke by method name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, enabledState;
        internal List<Coroutine> coroutines;
        internal List<InvokeEntry> invokes;

        internal sealed class InvokeEntry
        {
            public string method;
            public double next;
            public float rate;
        }

        internal sealed class Message
        {
            static readonly Dictionary<(Type, string), Message> cache = new Dictionary<(Type, string), Message>();
            public MethodInfo method;
            public int arity;

            public static Message Find(Type type, string name)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(flags))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition) continue;
                        var arity = m.GetParameters().Length;
                        if (arity > 1) continue;
                        found = new Message { method = m, arity = arity };
                        break;
                    }
                }
                cache[(type, name)] = found;
                return found;
            }
        }

        internal override void OnAttach() { PlayerLoop.behaviours.Add(this); }

        internal override void EnabledChanged() { RefreshEnabled(); }

        internal void RefreshEnabled()
        {
            var desired = awoken && enabledFlag && !dying && !destroyed && gameObject.hierActive;
            if (desired == enabledState) return;
            enabledState = desired;
            if (desired)
            {
                if (!started) PlayerLoop.pendingStart.Add(this);
                Send("OnEnable");
            }
            else
            {
                Send("OnDisable");
            }
        }

        internal object Send(string name, object arg = null)
        {
            var message = Message.Find(GetType(), name);
            if (message == null) return null;
            try
            {
                return message.method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, message.arity == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, this);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            (coroutines ?? (coroutines = new List<Coroutine>())).Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            if (coroutines == null) return;
            foreach (var c in coroutines.ToArray()) c.Finish();
        }

        internal void StepCoroutines()
        {
            if (coroutines == null || coroutines.Count == 0) return;
            foreach (var c in coroutines.ToArray())
            {
                if (c.steppedFrame != Time.frameCount) c.Step();
            }
        }

        /// <summary>
        /// In this stub any repeat rate is accepted, and with a rate of zero `next` never moves
        /// past the current frame time, so every `RunInvokes` pass calls the method again; Unity
        /// instead throws when the repeat rate is not above a small positive minimum.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            (invokes ?? (invokes = new List<InvokeEntry>())).Add(new InvokeEntry { method = methodName, next = Time.frameTime + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes?.Clear();
        }

        internal void RunInvokes()
        {
            if (invokes == null || invokes.Count == 0) return;
            foreach (var entry in invokes.ToArray())
            {
                if (entry.next > Time.frameTime || destroyed || !invokes.Contains(entry)) continue;
                entry.next += entry.rate;
                if (Message.Find(GetType(), entry.method) == null)
                    Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + entry.method + " couldn't be called.");
                else
                    Send(entry.method);
            }
        }
    }
}
