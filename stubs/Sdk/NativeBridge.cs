// Stand-in for the native side of the platform SDKs (the Android/iOS plug-ins): it answers the game as they
// do, by a Unity message "infoType|result|info0|info1..." to the object and method the game named through
// PlatformAPI.SetCallBack, delivered on the next frame.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Result codes of the SDK answers.</summary>
public enum RESULT
{
    DLG_OK = 0,
    DLG_ERROR = 1
}

static class NativeBridge
{
    static string receiver, method;
    static readonly Queue<string> pending = new Queue<string>();
    static Pump pump;

    internal static void SetReceiver(string gameObjectName, string methodName)
    {
        receiver = gameObjectName;
        method = methodName;
    }

    internal static void Answer(string infoType, RESULT result, params string[] info)
    {
        string message = infoType + "|" + (int)result;
        foreach (string s in info)
            message += "|" + s;
        lock (pending)
            pending.Enqueue(message);
        if (pump == null)
        {
            GameObject go = new GameObject("PlatformSdk");
            Object.DontDestroyOnLoad(go);
            pump = go.AddComponent<Pump>();
        }
    }

    class Pump : MonoBehaviour
    {
        void Update()
        {
            while (true)
            {
                string message;
                lock (pending)
                {
                    if (pending.Count == 0)
                        return;
                    message = pending.Dequeue();
                }
                GameObject go = receiver == null ? null : GameObject.Find(receiver);
                if (go == null)
                    Debug.LogWarning("PlatformSdk: nobody receives " + message);
                else
                    go.SendMessage(method, message);
            }
        }
    }
}
