/*
 * Each time this object is about to be drawn, it copies the render queue of bindTarget's draw call
 * onto its own renderer's material, or onto every child renderer's material when includeChidren is
 * set, so the object sorts together with that widget. Start caches the renderers once, and
 * OnWillRenderObject reads drawCall.renderQueue into renderQueue_ReadOnly and then writes it to
 * each material. Renderers listed in _ignoreRenderers keep their own queue. With hasSubMesh set,
 * only the material at subMeshIndex is changed.
 */
using UnityEngine;

/// <summary>
/// 将指定widget的drawcall信息绑定到该物体上
/// </summary>
public class BindRenderQueueToWidget : MonoBehaviour
{
    public UIWidget bindTarget;
    public int renderQueue_ReadOnly;
    public bool includeChidren;
    public bool hasSubMesh;
    public int subMeshIndex;
    public Renderer[] _ignoreRenderers;

    Renderer _renderer;
    Renderer[] _renderers;

    void Start()
    {
        // Renderers are looked up only once, so renderers added after Start are never updated.
        if (includeChidren)
        {
            _renderers = this.gameObject.GetComponentsInChildren<Renderer>();
        }
        else
        {
            _renderer = this.gameObject.GetComponent<Renderer>();
        }
    }

    /// <summary>
    /// Unity calls this for each camera that is about to render the object, so the queue follows
    /// the widget's draw call every visible frame.
    /// </summary>
    void OnWillRenderObject()
    {
        if (bindTarget == null || bindTarget.drawCall == null)
        {
            return;
        }

        if (includeChidren)
        {
            if (_renderers == null || _renderers.Length == 0)
            {
                return;
            }

            // If any cached child renderer is gone or has no material, none of the renderers is
            // updated in this frame.
            for (int i = 0; i < _renderers.Length; i++)
            {
                if (_renderers[i] == null || _renderers[i].material == null)
                {
                    return;
                }
            }

            renderQueue_ReadOnly = bindTarget.drawCall.renderQueue;
            for (int i = 0; i < _renderers.Length; i++)
            {
                var isIgnore = false;
                // _ignoreRenderers has to be assigned here; an empty array means no renderer is
                // skipped.
                for (int j = 0; j < _ignoreRenderers.Length; j++)
                {
                    if (_renderers[i] == _ignoreRenderers[j])
                    {
                        isIgnore = true;
                        break;
                    }
                }
                if (isIgnore)
                {
                    continue;
                }
                if (hasSubMesh)
                {
                    // A renderer with too few materials is skipped: with subMeshIndex 2 and two
                    // materials, nothing changes.
                    if (_renderers[i].materials.Length > subMeshIndex)
                        _renderers[i].materials[subMeshIndex].renderQueue = renderQueue_ReadOnly;
                }
                else
                {
                _renderers[i].material.renderQueue = renderQueue_ReadOnly;
                }
            }
        }
        else
        {
            if (_renderer == null || _renderer.material == null)
            {
                return;
            }

            renderQueue_ReadOnly = bindTarget.drawCall.renderQueue;
            if (hasSubMesh)
            {
                if (_renderer.materials.Length > subMeshIndex)
                    _renderer.materials[subMeshIndex].renderQueue = renderQueue_ReadOnly;
            }
            else
            {
            _renderer.material.renderQueue = renderQueue_ReadOnly;
            }
        }
    }
}
