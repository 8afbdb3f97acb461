using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

    public class AddressBookPopPanel : Mediator
    {
        private GameObject closeBtn;
        private GameObject blockBtn;
        private GameObject allBtn;
        private GameObject invitedBtn;
        private UIGridItemList<AddressBookListItem> allList;
        private UIGridItemList<AddressBookRewardListItem> invitedList;

        private List<PcPhoneAddressVo> dataList;
        private Dictionary<string, PcPhoneAddressVo> dataMap;
        private int tabIndex;
        public AddressBookPopPanel()
        {
        }


        public override void Init()
        {
            this.showMode = UIShowMode.destroy;
            blockBtn = GetChild("Block");
            closeBtn = GetChild("frame/closeBtn");
            allBtn = GetChild("frame/frame/allBtn");
            invitedBtn = GetChild("frame/frame/invitedBtn");
            allList = new UIGridItemList<AddressBookListItem>(GetChild("frame/frame/allList/Grid"));
            invitedList = new UIGridItemList<AddressBookRewardListItem>(GetChild("frame/frame/invitedList/Grid"));
            dataMap = new Dictionary<string, PcPhoneAddressVo>();
        }

        protected override void OnShow()
        {
            base.OnShow();
            UIEventListener.Get(closeBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(blockBtn).onClick = this.OnCloseBtnClick;
            UIEventListener.Get(allBtn).onClick = this.OnAllBtnClick;
            UIEventListener.Get(invitedBtn).onClick = this.OnInvitedBtnClick;

            if (dataList == null)
            {
                dataList = GetAddressBook();
                for (int i = 0, len = dataList.Count; i < len; i++)
                {
                    var vo = dataList[i];
                    vo.isInvited = PlayerPrefs.GetInt(vo.phoneNumber) == 1;
                    if (dataMap.ContainsKey(vo.phoneNumber))
                    {
                        vo.isValid = false;
                    }
                    else
                    {
                        dataMap.Add(vo.phoneNumber, vo);
                    }
                }
            }

            OnAllBtnClick(null);
        }

        public static List<PcPhoneAddressVo> GetAddressBook()
        {
            string strData = ImplUtil.GetAddressBook();
            Debug.Log("ImplUtil.GetAddressBook()" + strData);
            List<PcPhoneAddressVo> list = new List<PcPhoneAddressVo>();
            if (!string.IsNullOrEmpty(strData))
            {
                string[] strArray = strData.Split(';');
                for (int i = 0, len = strArray.Length; i < len; i++)
                {
                    if (!string.IsNullOrEmpty(strArray[i]))
                    {
                        PcPhoneAddressVo vo = new PcPhoneAddressVo();
                        vo.ParseText(strArray[i]);
                        if (!string.IsNullOrEmpty(vo.phoneNumber))
                            list.Add(vo);
                    }
                }
            }
            return list;
        }

        protected override void OnHide()
        {
            base.OnHide();
            UIEventListener.Get(closeBtn).onClick = null;
            UIEventListener.Get(blockBtn).onClick = null;
            UIEventListener.Get(allBtn).onClick = null;
            UIEventListener.Get(invitedBtn).onClick = null;
        }

        protected override void OnDispose()
        {
            allList.Dispose();
            invitedList.Dispose();
            base.OnDispose();
            closeBtn = null;
            blockBtn = null;
            allBtn = null;
            invitedBtn = null;
            allList = null;
            invitedList = null;
            dataList = null;
        }

        private void OnAllBtnClick(GameObject go)
        {
            tabIndex = 0;
            allList.SetActive(false);
            invitedList.SetActive(false);
            allList.SetDataList<PcPhoneAddressVo>(dataList);
            string str = string.Empty;
            for (int i = 0, len = dataList.Count; i < len; i++)
            {
                var vo = dataList[i];
                if(vo.isValid)
                {
                    if(string.IsNullOrEmpty(str))
                    {
                        str = vo.phoneNumber;
                    }
                    else
                    {
                        str += "," + vo.phoneNumber;
                    }
                }
            }
            NetworkUpdater.Instance.HttpReqAddressAllList(OnAllResult, str);
        }

        private void OnInvitedBtnClick(GameObject go)
        {
            tabIndex = 1;
            allList.SetActive(false);
            invitedList.SetActive(false);
            string str = string.Empty;
            for (int i = 0, len = dataList.Count; i < len; i++)
            {
                var vo = dataList[i];
                if (vo.isInvited)
                {
                    if (string.IsNullOrEmpty(str))
                    {
                        str = vo.phoneNumber;
                    }
                    else
                    {
                        str += "," + vo.phoneNumber;
                    }
                }
            }
            NetworkUpdater.Instance.HttpReqAddressInvitedList(OnInvitedResult, str);
        }

        private void OnAllResult(JsonData json)
        {
            int result = int.Parse(json["result"].ToString());
            if (result == 1)
            {
                if(tabIndex == 0 && !allList.isActived)
                {
                    allList.SetActive(true);
                }
                var list = json["list"];
                for(int i = 0, len = list.Count; i < len; i++)
                {
                    var data = list[i];
                    string phone = data["phone"].ToString();
                    if(dataMap.ContainsKey(phone))
                    {
                        var vo = dataMap[phone];
                        vo.ParseJson(data);
                    }
                }
                allList.Refresh();
            }
        }
        private void OnInvitedResult(JsonData json)
        {
            int result = int.Parse(json["result"].ToString());
            if (result == 1)
            {
                if (tabIndex == 1 && !invitedList.isActived)
                {
                    invitedList.SetActive(true);
                }
                var list = json["list"];
                List<PcPhoneAddressVo> dataList = new List<PcPhoneAddressVo>();
                for (int i = 0, len = list.Count; i < len; i++)
                {
                    var data = list[i];
                    string phone = data["phone"].ToString();
                    if (dataMap.ContainsKey(phone))
                    {
                        var vo = dataMap[phone];
                        vo.status = int.Parse(data["status"].ToString()); 
                        dataList.Add(vo);
                    }
                }
                invitedList.SetDataList<PcPhoneAddressVo>(dataList);
            }
        }
    }
