// Stand-in for UnityEngine.MonoBehaviour: a script component; the engine sends it Awake/OnEnable/Start/Update... by reflection.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;
        internal bool inAwake;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, true);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            return Coroutines.Start(this, routine, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.routine == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.methodName == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { Coroutines.Start(this, Delayed(methodName, time, -1f), "Invoke:" + methodName); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Coroutines.Start(this, Delayed(methodName, time, repeatRate), "Invoke:" + methodName); }
        public void CancelInvoke() { Coroutines.Stop(this, c => c.methodName != null && c.methodName.StartsWith("Invoke:")); }
        public void CancelInvoke(string methodName) { Coroutines.Stop(this, c => c.methodName == "Invoke:" + methodName); }
        public bool IsInvoking(string methodName) { return Coroutines.Any(this, c => c.methodName == "Invoke:" + methodName); }

        IEnumerator Delayed(string methodName, float time, float repeatRate)
        {
            if (time > 0f) yield return new WaitForSeconds(time);
            do
            {
                MethodInfo m = Messages.Find(GetType(), methodName, false);
                if (m != null) m.Invoke(this, null);
                if (repeatRate >= 0f) yield return new WaitForSeconds(repeatRate);
            }
            while (repeatRate >= 0f);
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
