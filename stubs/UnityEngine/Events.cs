// Stand-in for UnityEngine.Events: UnityAction and UnityEvent (a throwing listener is logged, the others still run).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.RemoveAll(c => c == call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
