/// <summary>
/// Base for list items bound to a scene object: SetObj stores the object and its transform for
/// subclasses to build on, and Refresh, Update and Destroy are empty overridable hooks.
/// </summary>
public class ItemBase
    {
        protected internal UnityEngine.GameObject itemObj;
        protected internal UnityEngine.Transform itemTF;

        protected OPLogicBase opLogicBase;

        public virtual void SetObj(UnityEngine.GameObject obj)
        {
            itemObj = obj;
            itemTF = obj.transform;
        }

        public virtual void Refresh()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void Destroy()
        {
        }
    }
