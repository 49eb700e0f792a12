// Stand-in for UnityEngine.SceneManagement: a scene is only a name. Loading one destroys the
// objects that DontDestroyOnLoad did not keep; an async load reaches 0.9 over three frames and
// waits there until its activation is allowed.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Scene _active = new Scene { name = "Loader" };
        internal static List<AsyncOperation> loading = new List<AsyncOperation>();

        public static Scene GetActiveScene()
        {
            return _active;
        }

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (!go.keep)
                    Object.Destroy(go);
            }
            _active.name = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { scene = sceneName };
            loading.Add(op);
            return op;
        }

        internal static void Step()
        {
            foreach (AsyncOperation op in loading.ToArray())
            {
                if (op.progress < 0.9f)
                {
                    op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                }
                else if (op.allowSceneActivation)
                {
                    LoadScene(op.scene);
                    op.progress = 1;
                    op.isDone = true;
                    loading.Remove(op);
                }
            }
        }
    }
}
