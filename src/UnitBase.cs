/*
 * Base class for scene units. The constructor creates an empty container GameObject, subclasses
 * set a born position and a pooled model in InitData, and LoadModel parents that model under the
 * container. Position reads and writes go through the container and fall back to the stored born
 * position once the container is gone, while rotation and forward use the model's cached
 * transform. Dispose hands the model back to GameResPool and destroys the container.
 */
using UnityEngine;
using System;

/// <summary>
/// 单元基类
/// </summary>
public class UnitBase : IDisposable
{
    public UnitBase( UnitType type )
    {
        _type = type;
        // Every unit gets its own container as soon as it is constructed, before any model is
        // loaded; only Dispose destroys it.
        _modelContainer = new GameObject();
        _modelContainerTF = _modelContainer.transform;
        m_bornPosition = Vector3.zero;
    }

    public string m_resName
    {
        get;
        protected set;
    }

    public Vector3 m_bornPosition
    {
        get;
        protected set;
    }

    public bool m_blIsAlive
    {
        get;
        protected set;
    }

    /// <summary>
    /// 获取类型
    /// </summary>
    public UnitType Type
    {
        get { return _type; }
    }

    /// <summary>
    /// get unit res
    /// </summary>
    public GameObject ResModel
    {
        get { return _resModel; }
    }

    /// <summary>
    /// 获得单位模型容器
    /// </summary>
    public Transform modelContainerTF
    {
        get { return _modelContainerTF; }
    }

    public virtual Vector3 position
    {
        get 
        {
            // After Dispose clears the container, position falls back to the last born position.
            if (_modelContainerTF == null)
            {
                return m_bornPosition;
            }
            return _modelContainerTF.position;
        }
        set 
        {
            if (_modelContainerTF != null)
            {
                _modelContainerTF.position = value;
            }
            // The setter also records the value as the born position, so a read after disposal
            // still returns it.
            m_bornPosition = value;
        }
    }

    public virtual Quaternion rotation
    {
        get
        {
            if (this.ResModelTransform == null)
            {
                return Quaternion.identity;
            }
            return ResModelTransform.rotation;
        }
        set
        {
            if (this.ResModelTransform == null)
            {
                return;
            }
            ResModelTransform.rotation = value;
        }
    }

    public Vector3 forward
    {
        get
        {
            if (this.ResModelTransform == null)
            {
                // Without a model, forward returns Vector3.one rather than a unit-length
                // direction.
                return Vector3.one;
            }
            return ResModelTransform.forward;
        }
    }

    /// <summary>
    /// 模型的Transform
    /// </summary>
    public Transform ResModelTransform
    {
        get
        {
            // The model transform is looked up once, on the first access after a model exists, and
            // the cached value is reused after that.
            if (this._resModelTF == null && _resModel != null)
            {
                this._resModelTF = _resModel.transform;
            }

            return this._resModelTF;
        }
    }
    /// <summary>
    /// 基础数据
    /// </summary>
    protected virtual void InitBase()
    {

    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="arg"></param>
    public virtual void InitData<T>(T arg)
    {

    }

    /// <summary>
    /// 加载模型
    /// </summary>
    protected virtual void LoadModel()
    {
        AddResModelToContainer();
    }

    /// <summary>
    /// Update
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 销毁自己
    /// </summary>
    public virtual void Dispose()
    {
        // return model res
        ReturnResToPool();

        if (_modelContainerTF != null)
        {
            // The container is detached from its parent before DestroyImmediate, and both
            // references are nulled so that a second Dispose skips this block.
            _modelContainerTF.parent = null;
            GameObject.DestroyImmediate(_modelContainer);
            _modelContainer = null;
            _modelContainerTF = null;
        }
    }
    /// <summary>
    /// 将模型资源返还给资源池
    /// </summary>
    protected virtual void ReturnResToPool()
    {
        if (_resModel != null)
        {
            // The pool receives the whole unit, not just the model; clearing _resModel afterwards
            // means repeated calls hand it back only once.
            Singleton<GameResPool>.Instance.ReturnUnitRes(this);
            _resModel = null;
        }
    }

    /// <summary>
    /// 当加载model load_ok之后,可以调用本函数
    /// 作用是将mode资源添加到container中
    /// </summary>
    protected void AddResModelToContainer(float scale = 1, float rotAngle = 0)
    {
        if (_resModel == null)
            return;

        // The model is reset to the container origin with uniform scale and a yaw of rotAngle
        // degrees; for example, scale 2 and rotAngle 90 give a localScale of (2,2,2) and
        // localEulerAngles of (0,90,0).
        _resModel.transform.parent = _modelContainerTF;

        _resModel.transform.localPosition = Vector3.zero;
        _resModel.transform.localScale = Vector3.one * scale;
        _resModel.transform.localEulerAngles = Vector3.up * rotAngle;

        // A unit counts as alive only once a model is attached; with no model, m_blIsAlive is left
        // as it was.
        m_blIsAlive = true;
    }

    /// <summary>
    /// Sets the layer on rootTF and on all of its descendants, depth first.
    /// </summary>
    protected void SetLayer(Transform rootTF, int layer)
    {
        if (rootTF == null)
        {
            return;
        }

        rootTF.gameObject.layer = layer;
        Transform childTF = null;
        for (int i = 0; i < rootTF.childCount; i++)
        {
            childTF = rootTF.GetChild(i);
            SetLayer(childTF, layer);
        }
    }

    /// <summary>
    /// Model Transform变量
    /// </summary>
    protected Transform _modelContainerTF;
    /// <summary>
    /// Unit Transform变量
    /// </summary>
    protected Transform _resModelTF;
    /// <summary>
    /// 模型容器
    /// </summary>
    protected GameObject _modelContainer;
    /// <summary>
    /// 资源显示模型
    /// </summary>
    protected GameObject _resModel;
    /// <summary>
    /// 类型
    /// </summary>
    protected UnitType _type;
}
