using UnityEngine;

public class PooledObject : MonoBehaviour
{
    public GameObject prefab;

    public bool       Active;
    public bool       DisableRenderers;
    public MeshRenderer[] Renderers;
    public GameObject     gameObjCached;
    public Transform      transformCached;

    /// <summary>
    /// Caches only when transformCached is unset, so values assigned in the inspector are kept.
    /// </summary>
    private void Awake()
    {
        if (transformCached == null)
        {
            gameObjCached   = gameObject;
            transformCached = gameObjCached.transform;
        }
    }
}
