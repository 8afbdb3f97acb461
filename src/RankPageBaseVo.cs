using UnityEngine;

    public class RankBaseVo
    {
        public int type;
        public int rank;
        public string uid;
        public string userName;
        public int sex;
        public int headIcon;
        public int headImage;
        public int headVer;

        public RankBaseVo()
        {
        }

        public virtual int ParseJson(int[] indexs, LitJson.JsonData json)
        {
            int len = 0;
            rank = int.Parse(json[indexs[len++]].ToString());
            uid = json[indexs[len++]].ToString();
            userName = json[indexs[len++]].ToString();
            sex = int.Parse(json[indexs[len++]].ToString());
            headIcon = int.Parse(json[indexs[len++]].ToString());
            headImage = int.Parse(json[indexs[len++]].ToString());
            headVer = int.Parse(json[indexs[len++]].ToString());
            return len;
        }
    }

    public class RankFansVo : RankBaseVo
    {
        public int value;
        public int total;
        public RankFansVo()
        {
        }
        public override int ParseJson(int[] indexs, LitJson.JsonData json)
        {
            int len = base.ParseJson(indexs,json);
            value = int.Parse(json[indexs[len++]].ToString());
            total = int.Parse(json[indexs[len++]].ToString());
            return len;
        }
    }

    public class RankLevelVo : RankBaseVo
    {
        public int star;

        public RankLevelVo()
        {
        }

        public override int ParseJson(int[] indexs, LitJson.JsonData json)
        {
            int len = base.ParseJson(indexs,json);
            star = int.Parse(json[indexs[len++]].ToString());
            return len;
        }
    }
