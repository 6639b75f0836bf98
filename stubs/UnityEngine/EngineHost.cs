// Stand-in for the Unity engine, which can't run here. The host's side: what Unity's player and editor do
// and no project file calls: the scene's objects, assets under Resources paths, the scenes in the build,
// the data folder, and the frame loop with its coroutines and message calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static List<GameObject> sceneObjects = new List<GameObject>();
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> nextFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        private static List<KeyValuePair<MonoBehaviour, IEnumerator>> endOfFrame = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        public static HashSet<string> scenesInBuild = new HashSet<string>();

        public static void setPersistentDataPath(string folder) { Application.persistentDataPath = folder; }

        /* a registered object is an asset: taken out of the scene, and loaded by its path */
        public static void registerResource(string path, Object asset)
        {
            makeAsset(asset);
            Resources.assets[path] = asset;
        }

        /* what an inspector field points at: an asset outside the scene */
        public static void makeAsset(Object asset)
        {
            if (asset is GameObject go)
            {
                sceneObjects.Remove(go);
                foreach (Transform child in go.transform.children) makeAsset(child.gameObject);
            }
        }

        /* the scene's objects go; assets stay */
        public static void unloadScene()
        {
            foreach (GameObject go in sceneObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            sceneObjects.Clear();
            nextFrame.Clear();
            endOfFrame.Clear();
        }

        /* one frame: Start once before a behaviour's first Update, then Update and LateUpdate, then the end of the frame */
        public static void runFrame()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in sceneObjects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b && b.enabled) behaviours.Add(b);
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b)
                {
                    b.started = true;
                    call(b, method(b.GetType(), "Start", null), null);
                }
            }
            foreach (string step in new[] { "Update", "LateUpdate" })
            {
                foreach (MonoBehaviour b in behaviours)
                {
                    if (b && b.gameObject.activeInHierarchy) call(b, method(b.GetType(), step, null), null);
                }
                if (step == "Update") resumeAll(nextFrame);
            }
            resumeAll(endOfFrame);
            SceneManager.loadPending();
        }

        private static void resumeAll(List<KeyValuePair<MonoBehaviour, IEnumerator>> waiting)
        {
            KeyValuePair<MonoBehaviour, IEnumerator>[] routines = waiting.ToArray();
            waiting.Clear();
            foreach (KeyValuePair<MonoBehaviour, IEnumerator> routine in routines)
            {
                if (routine.Key) resume(routine.Key, routine.Value);
            }
        }

        internal static void resume(MonoBehaviour owner, IEnumerator routine)
        {
            try
            {
                if (!routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.Log(e);
                return;
            }
            (routine.Current is WaitForEndOfFrame ? endOfFrame : nextFrame).Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
        }

        /* the method of that name, public or private, taking nothing or the value */
        internal static MethodInfo method(Type type, string name, object value)
        {
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] p = m.GetParameters();
                    if (m.Name == name && (p.Length == 0 || (p.Length == 1 && value != null && p[0].ParameterType.IsInstanceOfType(value)))) return m;
                }
            }
            return null;
        }

        /* as in Unity, an exception in a script is logged and the game goes on */
        internal static void call(Component target, MethodInfo m, object value)
        {
            if (m == null) return;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }
    }
}
