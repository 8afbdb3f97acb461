/// <summary>
/// Base row for ranking lists that binds its widgets by child name. SetObj stores the row object
/// through ItemBase. Bind then creates an OPLogicBase rooted at that object and looks up each label
/// and sprite. These are exposed as public fields for subclasses such as PlayerRankItem to fill.
/// </summary>
public class RankItem : ItemBase
    {
        public UILabel rankLbl;
        public UILabel nameLbl;
        public UILabel regionLbl;
        public UILabel killcountLbl;
        public UILabel deadcountLbl;
        public UILabel goldcountLbl;
        public UILabel pointLbl;
        /// <summary>
        /// Kept as a GameObject rather than a component, because subclasses attach a click handler
        /// to it.
        /// </summary>
        public UnityEngine.GameObject friend;

        public UILabel goldBeanLbl;
        public UILabel scoreLbl;
        public UISprite heroBG;
        public UISprite otherBG;
        public UISprite onesp;
        public UISprite twosp;
        public UISprite threesp;
        public UISprite userIcon;
        public UILabel continuousLbl;
        public UISprite mvpSp;
        public UISprite godSp;

        public override void SetObj(UnityEngine.GameObject obj)
        {
            base.SetObj(obj);
            // Bind depends on itemObj, which base.SetObj has just set.
            Bind();
        }

        public void Bind()
        {
            // Each Bind creates a fresh lookup helper, replacing the one from any earlier call.
            opLogicBase = new OPLogicBase();
            opLogicBase.SetPanelRoot(itemObj);
            // Child names come from the row object and do not always match the field names, e.g.
            // continuouscount and goldBeans.
            rankLbl = opLogicBase.GetGameObject("rank").GetComponent<UILabel>();
            nameLbl = opLogicBase.GetGameObject("name").GetComponent<UILabel>();
            regionLbl = opLogicBase.GetGameObject("region").GetComponent<UILabel>();
            killcountLbl = opLogicBase.GetGameObject("killcount").GetComponent<UILabel>();
            deadcountLbl = opLogicBase.GetGameObject("deadcount").GetComponent<UILabel>();
            goldcountLbl = opLogicBase.GetGameObject("goldcount").GetComponent<UILabel>();
            pointLbl = opLogicBase.GetGameObject("point").GetComponent<UILabel>();
            friend = opLogicBase.GetGameObject("friend");
            heroBG = opLogicBase.GetGameObject("heroBG").GetComponent<UISprite>();
            otherBG = opLogicBase.GetGameObject("otherBG").GetComponent<UISprite>();
            onesp = opLogicBase.GetGameObject("onesp").GetComponent<UISprite>();
            twosp = opLogicBase.GetGameObject("twosp").GetComponent<UISprite>();
            threesp = opLogicBase.GetGameObject("threesp").GetComponent<UISprite>();
            userIcon = opLogicBase.GetGameObject("userIcon").GetComponent<UISprite>();
            continuousLbl = opLogicBase.GetGameObject("continuouscount").GetComponent<UILabel>();
            mvpSp = opLogicBase.GetGameObject("mvpSp").GetComponent<UISprite>();
            godSp = opLogicBase.GetGameObject("godSp").GetComponent<UISprite>();
            goldBeanLbl = opLogicBase.GetGameObject("goldBeans").GetComponent<UILabel>();
            scoreLbl = opLogicBase.GetGameObject("score").GetComponent<UILabel>();
        }
    }
