/*
 * Queues pop-up banner messages and shows them one at a time, reusing the UI items that display
 * them. Callers add messages through the two ShowMsg overloads, and each Update call takes at most
 * one queued message, gets a pooled or new item of its PopType, fills it with InitData and calls
 * Show. When an item's animation ends, the item calls ReturnPopObject, which takes it off the UI
 * and stores it in the per-type pool for the next message of that type. Shows start at least 1
 * second apart, and two Kill messages in a row at least 3 seconds apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = System.Object;

	public class PopMessageItemMgr:Singleton<PopMessageItemMgr>
	{
		/// <summary>
		/// 弹幕所有item 缓存dictionary
		/// </summary>
		private Dictionary<PopType, List<UIPopItemBase>> _uiPopItemDict;
		/// <summary>
		/// 弹幕数据列表
		/// </summary>
		private List<PopDataModel> _dataModels;
		/// <summary>
		/// 记录上次弹幕的时间
		/// </summary>
        private float _lastShowTime;

        /// <summary>
        /// The message most recently taken from the queue; Update compares its PopType with the
        /// next message's to decide whether the longer gap between Kill messages applies.
        /// </summary>
        private PopDataModel _lastPopDataModel;
		public PopMessageItemMgr()
		{
			_uiPopItemDict=new Dictionary<PopType, List<UIPopItemBase>>();
			_dataModels=new List<PopDataModel>();
		}

		/// <summary>
		/// cs调用 需要在大厅播放的弹幕
		/// </summary>
		/// <param name="content"></param>
		/// <param name="popType"></param>
		public void ShowMsg(string content,PopType popType=PopType.Common)
		{
			// Kill messages are only queued through the other overload, which builds a
			// PopKillDataModel.
			if (string.IsNullOrEmpty(content)||popType==PopType.Kill)
			{
				return;
			}

		    // Duplicates are checked only against messages still waiting, so once a message has
		    // been shown and dequeued the same content can be queued again.
		    for (int i = 0; i < _dataModels.Count; i++)
		    {
		        if (_dataModels[i].Key == content)
		        {
		            return;
		        }
		    }

			PopDataModel popDataModel=new PopMessageDataModel(content,content,popType);
			_dataModels.Add(popDataModel);
		}


    /// <summary>
    /// 游戏内playingUi播放的弹幕
    /// PopType 为Kill
    /// </summary>
    /// <param name="killerName"></param>
    /// <param name="deadName"></param>
    /// <param name="res"></param>
    /// <param name="sound"></param>
        public void ShowMsg(string key, string killerName, string deadName, string res, string sound)
        {
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            for (int i = 0; i < _dataModels.Count; i++)
            {
                if (_dataModels[i].Key == key)
                {
                    return;
                }
            }

            PopDataModel popDataModel = new PopKillDataModel(key, killerName, deadName, res, sound);
            _dataModels.Add(popDataModel);
        }


		public void Update()
		{
			if (_dataModels.Count==0)
			{
				return;
			}

			var time=Time.time-_lastShowTime;
			if (time<1)
			{
				return;
			}
            // Example: a Kill shown at Time.time 10 makes a following Kill wait until 13, while a
            // Common message at the head would go at 11.
            if (_lastPopDataModel!=null&&_lastPopDataModel.PopType==PopType.Kill&&_dataModels[0].PopType==PopType.Kill && time<3)
            {
                return;
            }
            // The message is dequeued before an item is created, so if no item comes back the
            // message is dropped and _lastShowTime stays unchanged.
            _lastPopDataModel = _dataModels[0];
			_dataModels.RemoveAt(0);
			UIPopItemBase uiPopItemBase=CreatePopItemByType(_lastPopDataModel);
			if (uiPopItemBase==null)
			{
				Debug.LogWarning("[PopMessageItemMgr.ShowMsg() => 未找类型为"+_lastPopDataModel.PopType+"对应的提示界面逻辑!!!]");
				return;
			}
			uiPopItemBase.Show();
			_lastShowTime = Time.time;
			
		}
		/// <summary>
		/// 回收Pop物体
		/// </summary>
		/// <param name="item"></param>
		public void ReturnPopObject(UIPopItemBase item)
		{
			List<UIPopItemBase> _uiPopItemList;
			if (!_uiPopItemDict.TryGetValue(item.ItemPopType,out _uiPopItemList))
			{
				_uiPopItemList=new List<UIPopItemBase>();
				_uiPopItemDict.Add(item.ItemPopType,_uiPopItemList);
			}
			_uiPopItemList.Add(item);
			UIManager.Instance.RemoveChild(item.DisplayObject);
		}

		/// <summary>
		/// 根据Pop类型获取不同的显示界面
		/// </summary>
		/// <param name="popDataModel"></param>
		/// <returns></returns>
		private UIPopItemBase CreatePopItemByType(PopDataModel popDataModel)
		{
			UIPopItemBase uiPopItemBase = null;
			List<UIPopItemBase> itemList = null;
			_uiPopItemDict.TryGetValue(popDataModel.PopType,out itemList);
		    var popType = popDataModel.PopType;
			// A pooled item of the same type is reused first; otherwise a new item is built, and
			// its constructor loads the prefab for its type.
			if (itemList!=null&&itemList.Count>0)
			{
				uiPopItemBase=itemList[0];
				itemList.RemoveAt(0);
			}
			else if (popType==PopType.Common)
			{
				uiPopItemBase = new UICommonPopItem(popDataModel);
			}
			else if (popType == PopType.Warning)
			{
				uiPopItemBase = new UIWarningPopItem(popDataModel);
			}
			else if (popType == PopType.KillTips)
			{
				uiPopItemBase = new UIKillPopItem(popDataModel);
			}
			else if (popType == PopType.Kill)
			{
				uiPopItemBase = new UIKillExPopItem(popDataModel);
			}
			
			uiPopItemBase.InitData(popDataModel);
			return uiPopItemBase;
		}

        /// <summary>
        /// 游戏销毁的时候清除字典数据
        /// </summary>
        public void Clear()
        {
            // Only the pending queue is emptied; pooled items stay in _uiPopItemDict.
            _dataModels.Clear();
        }
	}
