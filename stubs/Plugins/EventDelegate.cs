// Stands in for NGUI's EventDelegate: calls a method by name on a target component, with optional arguments.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    // Arguments in the method's order; a GameObject given for a component parameter passes that component.
    public UnityEngine.Object[] parameters;

    public bool isValid { get { return target != null && !string.IsNullOrEmpty(methodName); } }

    public bool Execute()
    {
        if (!isValid) return false;
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
            return false;
        }
        ParameterInfo[] infos = method.GetParameters();
        object[] args = new object[infos.Length];
        for (int i = 0; i < infos.Length; i++)
        {
            object arg = parameters != null && i < parameters.Length ? parameters[i] : null;
            GameObject go = arg as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(infos[i].ParameterType))
                arg = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes)
                    .MakeGenericMethod(infos[i].ParameterType).Invoke(go, null);
            args[i] = arg;
        }
        method.Invoke(target, args);
        return true;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        // A delegate may change the list while it runs.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null) del.Execute();
        }
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list == null) return false;
        foreach (EventDelegate del in list)
        {
            if (del != null && del.isValid) return true;
        }
        return false;
    }
}
