using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app afresh, with its own empty persistent data folder.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "arcard-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Engine.Reset();
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
    }

    /// <summary>Sends an NGUI message (OnClick, OnPress, OnHover) to a component's object.</summary>
    protected static void Send(Component c, string message, object value = null)
    {
        c.gameObject.SendMessage(message, value);
    }

    /// <summary>Builds an inactive object with T, lets the test set its fields, then activates it.</summary>
    protected static T Make<T>(Action<T> setup = null) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    protected static GameObject Obj(string name = "obj", bool active = true)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    protected static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
    }
}
