// Stand-in for NGUI (Tasharen Entertainment): EventDelegate, a callback or a serialized
// target + method name (+ arguments) that the scene wires and Execute calls by reflection.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    public MonoBehaviour target;
    public string methodName;
    public Object[] args;

    Callback callback;

    public EventDelegate() { }

    public EventDelegate(Callback call) { callback = call; }

    public EventDelegate(MonoBehaviour target, string methodName, params Object[] args)
    {
        this.target = target;
        this.methodName = methodName;
        this.args = args;
    }

    public void Execute()
    {
        if (callback != null)
        {
            callback();
            return;
        }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        int count = args != null ? args.Length : 0;
        var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
        if (method == null)
            Debug.LogError("EventDelegate: " + target.GetType().Name + "." + methodName + " not found");
        else
            method.Invoke(target, count > 0 ? args : null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // This stub has no one-shot entries and removes nothing from the list, unlike NGUI, which
        // drops a delegate marked oneShot after running it.
        for (int i = 0; i < list.Count; ++i)
            if (list[i] != null) list[i].Execute();
    }

    public override bool Equals(object obj)
    {
        var other = obj as EventDelegate;
        if (other == null) return false;
        if (callback != null || other.callback != null) return callback == other.callback;
        return target == other.target && methodName == other.methodName;
    }

    public override int GetHashCode() { return methodName != null ? methodName.GetHashCode() : 0; }
}
