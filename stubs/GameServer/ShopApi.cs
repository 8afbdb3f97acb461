// Part of the stand-in for the game's account/social server: money and the Magic Room goods.
using System.Linq;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Prices, star conditions and goods types come from GoodsConfig.xml. Owned goods are answered
    /// with end_time in Unix seconds (as MathUtil.GetTimeStamp), 0 for permanent goods.
    /// </summary>
    public class ShopApi
    {
        Server server;
        Store store;

        public ShopApi(Server server)
        {
            this.server = server;
            store = server.Store;
            server.Route("social/get_money", GetMoney);
            server.Route("social/get_goods_list_by_type", GetGoodsList);
            server.Route("social/buy_goods", BuyGoods);
            server.Route("social/use_goods", req => UseGoods(req, true));
            server.Route("social/unuse_goods", req => UseGoods(req, false));
        }

        JsonData GetMoney(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            JsonData d = Reply.Ok();
            d["bean"] = a.Bean;
            d["sweet"] = a.Sweet;
            return d;
        }

        int TypeOf(int goodsId, int sent)
        {
            GoodsItem g;
            return server.Data.Goods.TryGetValue(goodsId, out g) ? g.Type : sent;
        }

        /// <summary>type 0 lists every owned goods; another type only that tab's.</summary>
        JsonData GetGoodsList(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            int type = req.Int("type", 0);
            JsonData list = Reply.Array();
            foreach (int id in a.Goods.Keys.OrderBy(k => k))
            {
                int goodsType = TypeOf(id, 0);
                if (!store.Owns(a, id) || (type != 0 && goodsType != type))
                {
                    continue;
                }
                JsonData row = new JsonData();
                row["goods_id"] = id;
                row["end_time"] = a.Goods[id];
                row["status"] = store.EquippedOf(a, goodsType) == id ? 1 : 0;
                list.Add(row);
            }
            JsonData d = Reply.Ok();
            d["list"] = list;
            return d;
        }

        JsonData BuyGoods(Request req)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            GoodsItem g;
            if (!server.Data.Goods.TryGetValue(req.Int("goods_id", 0), out g))
            {
                return Reply.Fail(Codes.GoodsUnknown);
            }
            int stamp = Store.UnixTime(store.Now);
            if (g.StartTime > 0 && g.EndTime > 0 && (stamp < g.StartTime || stamp > g.EndTime))
            {
                return Reply.Fail(Codes.GoodsNotOnSale);
            }
            if (store.Owns(a, g.Id))
            {
                return Reply.Fail(Codes.GoodsOwned);
            }
            if (a.Star < g.NeedStar)
            {
                return Reply.Fail(Codes.StarTooLow);
            }
            if (g.CostType == 2)
            {
                if (a.Sweet < g.CostNum)
                {
                    return Reply.Fail(Codes.NotEnoughSweet);
                }
                a.Sweet -= g.CostNum;
            }
            else
            {
                if (a.Bean < g.CostNum)
                {
                    return Reply.Fail(Codes.NotEnoughBean);
                }
                a.Bean -= g.CostNum;
            }
            a.Goods[g.Id] = g.ExpireDays > 0 ? stamp + g.ExpireDays * 86400 : 0;
            JsonData d = Reply.Ok();
            d["goods_id"] = g.Id;
            d["end_time"] = a.Goods[g.Id];
            d["bean"] = a.Bean;
            d["sweet"] = a.Sweet;
            return d;
        }

        /// <summary>Equipping replaces what was equipped for that goods type (the config's type, else the one sent).</summary>
        JsonData UseGoods(Request req, bool use)
        {
            Account a = store.FindAccount(req.Str("uid"));
            if (a == null)
            {
                return Reply.Fail(Codes.NoUser);
            }
            int id = req.Int("goods_id", 0);
            int type = TypeOf(id, req.Int("type", 0));
            if (!store.Owns(a, id))
            {
                return Reply.Fail(Codes.GoodsNotOwned);
            }
            if (use)
            {
                a.Equipped[type] = id;
            }
            else if (store.EquippedOf(a, type) == id)
            {
                a.Equipped.Remove(type);
            }
            JsonData d = Reply.Ok();
            d["goods_id"] = id;
            d["type"] = type;
            d["status"] = use ? 1 : 0;
            return d;
        }
    }
}
