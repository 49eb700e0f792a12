/*
 * Renders part of the scene into its own RenderTexture through an orthographic camera and keeps
 * instances in a static registry keyed by object name. Awake creates the texture and registers the
 * object, Start adds and configures the camera and moves it to its own x position, and
 * addAUse/clearAUse count users to switch the object on and off. OnDestroy releases the texture
 * and unregisters the instance.
 */
using UnityEngine;

public class ExclusiveCamera : MonoBehaviour
{
    private RenderTexture _texture;
    private int _count;
    public int size = 1;
    public Vector2 wh = new Vector2(50f, 50f);
    private int countUse;

public RenderTexture texture
    {
        get { return _texture; }
    }

    private static int index = 0;

    private static System.Collections.Generic.Dictionary<string, ExclusiveCamera> dressObjects = new System.Collections.Generic.Dictionary<string, ExclusiveCamera>();

    /// <summary>
    /// addAUse activates the object on every call; clearAUse deactivates it once the count reaches
    /// zero or below.
    /// </summary>
    public void addAUse()
    {
        countUse++;
        this.gameObject.SetActive(true);
    }

    public void clearAUse()
    {
        countUse--;
        if (countUse <= 0)
        {
            this.gameObject.SetActive(false);
        }
    }

    private void Awake()
    {
        // The texture size is read from wh at Awake, with a 24-bit depth buffer, so wh must be set
        // before then.
        _texture = new RenderTexture((int)wh.x, (int)wh.y, 24);
        // A later object with the same name replaces the earlier entry.
        dressObjects[this.name] = this;
    }

    void Start()
    {
        var camera = gameObject.AddComponent<Camera>();
        camera.enabled = false;
        camera.backgroundColor = Color.clear;
        // The camera shares this GameObject's transform, so this position is overwritten by the
        // placement at the end of Start.
        camera.transform.position = Vector3.zero;
        camera.cullingMask = 1 ;
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.orthographic = true;
        camera.orthographicSize = size;
        camera.nearClipPlane = -100f;
        camera.farClipPlane = 100f;
        camera.targetTexture = _texture;
        camera.enabled = true;

        // Each camera gets its own x offset from the static counter, e.g. with wh.x at 50 the
        // first sits at x 2000 and the second at 2050.
        transform.position = new Vector3(2000 + index * wh.x, 0);
        index++;
    }
    private void OnDestroy()
    {
        Destroy(_texture);
        foreach (var pair in dressObjects)
        {
            if (pair.Value == this)
            {
                dressObjects.Remove(pair.Key);
                // Breaking right after Remove is required because a Dictionary changed during
                // foreach throws on the next enumeration step.
                break;
            }
        }
    }
}
