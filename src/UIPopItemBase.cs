/*
 * Base for pop-up banner items. The constructor calls the virtual OnInitDisplayObject, so each
 * subclass override sets _resName and _popType before calling the base version, which loads the
 * prefab and caches its transform. Show adds the object to the UI and tweens it from
 * _startPosition to _targetPosition over _animationTime with ease-out, and when the tween finishes
 * ShowEnd hands the item back to PopMessageItemMgr for pooling.
 */
using System;
using UnityEngine;

	public class UIPopItemBase:IDisplayOjbect
	{
		protected GameObject _displayObject;
		protected PopType _popType;
		protected String _resName;
		protected Transform _transform;
		protected Vector3 _startPosition;
		protected Vector3 _targetPosition;
		protected float _animationTime;
		protected PopDataModel popDataModel;

		public UIPopItemBase()
		{
			OnInitDisplayObject();
		}

		public GameObject DisplayObject
		{
			get { return _displayObject; }
			set { _displayObject = value; }
		}

		public PopType ItemPopType
		{
			get { return _popType; }
		}

		public virtual void InitData(PopDataModel popDataModel)
		{
			this.popDataModel = popDataModel;
		}

		protected virtual void OnInitDisplayObject()
		{
		    // An empty resource name logs a warning and leaves _displayObject and _transform null.
		    if (string.IsNullOrEmpty(_resName))
		    {
                Debug.LogWarning("[UIPopItemBase.OnInitDisplayObject() => Pop资源名为空!!!]");
                return;
		    }


		    _displayObject = GameResMgr.Instance.GetUIPrefabByName(_resName);
			if (_displayObject==null)
			{
				return;
			}
			_transform = _displayObject.transform;

		}

		public virtual void Show()
		{
			UIManager.Instance.AddChild(DisplayObject);
			StartAnimation();
		}

		protected virtual void StartAnimation()
		{
			_transform.localPosition = _startPosition;
			TweenPosition tp=TweenPosition.Begin(DisplayObject,_animationTime, _targetPosition);
			tp.method=UITweener.Method.EaseOut;
			tp.SetOnFinished(ShowEnd);
		}

		protected virtual void ShowEnd()
		{
			PopMessageItemMgr.Instance.ReturnPopObject(this);
		}
	}
