/*
 * Gives the web layer one place to read and write the shop database: users and login tokens,
 * stores and their apps, banners, goods and freight, coupons, addresses, orders and TempleMsg
 * forms. Each method either builds inline SQL text, with table names from GlobalConfig and string
 * values passed through SqlQuote, or fills a SqlParameter array for a stored procedure, then hands
 * it to DBHelper. Returned DataTables are turned into domain objects one row at a time. Almost
 * every method catches and discards exceptions, so a failure shows up only as the method's default
 * result: null, 0, -1 or zeroed prices. Some lookups chain: store ids for an app id come through
 * GetStoreObjByAppId, and GetTotalPrice calls GetExPrice once per goods row.
 */
using OKPlatform.Domain;
using OKPlatform.Domain.Encrypt;
using OKPlatform.Domain.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Security;

namespace OKPlatform
{
    /// <summary>
    /// Has no instance fields, so a fresh instance per call, as BannerController creates, behaves
    /// the same as a shared one.
    /// </summary>
    public class OkDBHandle
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal; O'Neil becomes
        /// O''Neil. Null stays null, and string.Format or + then render it as nothing, giving ''.
        /// </summary>
        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        //更新UserInfo
        public int UpdateUserSessionkey(int userid, string session_key)
        {
            // Stays 0 if building or running the statement throws; otherwise it takes whatever
            // DBHelper.ExecuteNonQuery returns.
            int status = 0;
            try
            {
                // Writes session_key into the auth_key column of the row whose id is userid. The
                // id is an int, so it goes in unquoted.
                string strsql = string.Format(" update {0} set auth_key=\'{1}\' where id={2}",
                     GlobalConfig.UserTb, SqlQuote(session_key), userid.ToString());

                status = DBHelper.ExecuteNonQuery(string.Empty, strsql);
            }
            catch (Exception ex)
            {
            }
            return status;
        }

        //更新UserInfo
        public int UpdateUserPhone(int userid, string phoneNumber)
        {
            int status = 0;
            try
            {
                // Stores phoneNumber in the bangding column, with the same 0-on-failure rule as
                // UpdateUserSessionkey.
                string strsql = string.Format(" update {0} set bangding=\'{1}\' where id={2}",
                     GlobalConfig.UserTb, SqlQuote(phoneNumber), userid.ToString());

                status = DBHelper.ExecuteNonQuery(string.Empty, strsql);
            }
            catch (Exception ex)
            {
            }
            return status;
        }

        //更新UserInfo
        public int UpdateUserInfo(int userid, ArrayList aryValue)
        {
            // Starts at -1, not 0 as in the two methods above. A null or empty list returns -1
            // without running any SQL, and a thrown exception also returns -1.
            int status = -1;
            try
            {
                if (aryValue!=null && aryValue.Count>0)
                {
                    string strUpdateSql = " update " + GlobalConfig.UserTb + " set ";
                    for (int i = 0; i < aryValue.Count; i++)
                    {
                        // Each element's ToString() is pasted in as a ready-made assignment, and
                        // nothing is quoted here, so callers must supply text like name='x'.
                        // Example: elements a=1 and b='c' with userid 7 give update <UserTb> set
                        // a=1,b='c' where id=7.
                        strUpdateSql += aryValue[i].ToString();
                        // The comma goes after every element except the last, so the set list
                        // never ends in a trailing comma.
                        if (i != aryValue.Count-1)
                        {
                            strUpdateSql += ",";
                        }
                    }
                    strUpdateSql += " where id="+ userid.ToString();

                    status = DBHelper.ExecuteNonQuery(string.Empty, strUpdateSql);
                }
            }
            catch (Exception ex)
            {
            }
            return status;
        }
        public StoreBanner[] GetStoreBannersByAppId(string AppId)
        {
            StoreBanner[] storeBanners = null;
            try
            {
                // A null or empty AppId returns null without touching the database.
                if (!string.IsNullOrEmpty(AppId))
                {
                    // An unknown AppId yields -1 from GetStoreIDByAppId, and that -1 is still
                    // passed on as the store id.
                    int StoreId = GetStoreIDByAppId(AppId);
                    storeBanners=GetStoreBannersByStoreId(StoreId);
                }   
            }
            catch (Exception ex)
            {
            }
            return storeBanners;
        }
        public StoreBanner[] GetStoreBannersByStoreId(int StoreId)
        {
            StoreBanner[] storeBanners = null;
            try
            {
                // StoreId is an int, so it is appended without quotes.
                string strsql = "select * from " + GlobalConfig.StoreBannerTb + " where store_id=" + StoreId.ToString();
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                // Returns null, not an empty array, when no rows match.
                if (dt!=null && dt.Rows.Count>0)
                {
                    // The array is sized to the row count and filled in row order, one StoreBanner
                    // per DataRow.
                    storeBanners = new StoreBanner[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        StoreBanner banner = new StoreBanner(dt.Rows[i]);
                        storeBanners[i] = banner;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return storeBanners;
        }
        
        public int GetStoreIDByAppId(string AppId)
        {
            int storeId = -1;
            try
            {
                if (!string.IsNullOrEmpty(AppId))
                {
                    // If GetStoreObjByAppId finds no store it returns null, the .Id access throws,
                    // and the catch leaves -1. So -1 means an empty AppId, no matching store or a
                    // failed query.
                    storeId = GetStoreObjByAppId(AppId).Id;
                }
            }
            catch (Exception ex)
            {
            }
            return storeId;
        }
        public Store GetStoreObjByAppId(string AppId)
        {
            Store store = null;
            try
            {
                if (!string.IsNullOrEmpty(AppId))
                {
                    SqlParameter[] paras = 
                    {
                     new SqlParameter("@WechatAppId",AppId),
                    };
                    // Runs GetStoreInfo with the app id. Only the first row of the first result
                    // table is read, so any further matches are ignored.
                    DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.StoreTb, "GetStoreInfo", paras).Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        store = new Store(dt.Rows[0]);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return store;
        }
        public Store GetStoreWithAppByAppId(string AppId)
        {
            Store store = null;
            try
            {
                if (!string.IsNullOrEmpty(AppId))
                {
                    SqlParameter[] paras = 
                    {
                     new SqlParameter("@WechatAppId",AppId),
                    };
                    DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.StoreTb, "GetStoreandAppInfo", paras).Tables[0];
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Both objects come from one result table: row 0 is read as the Store and
                        // row 1, when present, as its WxApp, so the procedure's row order matters.
                        // With a single row, wxApp is left as the Store constructor set it.
                        store =new Store(dt.Rows[0]);
                        if (dt.Rows.Count > 1)
                        {
                            WxApp wxApp = new WxApp(dt.Rows[1]);
                            store.wxApp = wxApp;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return store;
        }
        /// <summary>
        /// 存储登录信息到数据表
        /// </summary>
        /// <param name="wxUser"></param>
        /// <param name="strSession"></param>
        /// <returns></returns>
        public int InsertIntoLoginTb(WxUser wxUser, string strSession)
        {
            int status = -1;
            try
            {
                // Needs both a user and a non-empty token; otherwise it returns -1 without calling
                // the procedure.
                if (wxUser!=null&&!string.IsNullOrEmpty(strSession))
                {
                    SqlParameter[] paras ={ 
                                          new SqlParameter("@StoreID",wxUser.StoreId),
                                          new SqlParameter("@UserID",wxUser.Id),
                                          new SqlParameter("@Token",strSession),
                                          };
                    // UserAuthLoginUpdate receives the store id, user id and token. The result is
                    // whatever DBHelper.ExecuteSPNoQuery returns, or -1 if it throws.
                    status = DBHelper.ExecuteSPNoQuery(null, "UserAuthLoginUpdate", paras);
                }
            }
            catch (Exception ex)
            {
            }
            return status;
        }
        /// <summary>
        /// 获取有效时长
        /// </summary>
        /// <param name="wxUser"></param>
        /// <returns></returns>
        public int GetUseSecondOfToken(WxUser wxUser)
        {
            int useSecond = -1;
            try
            {
                if (wxUser != null)
                {
                    SqlParameter[] paras ={ 
                                          new SqlParameter("@StoreID",wxUser.StoreId),
                                          new SqlParameter("@UserID",wxUser.Id),
                                          };
                    DataTable dt = DBHelper.ExecuteSP(null, string.Empty, "GetTokenExpriseSeconds", paras).Tables[0];
                    // Reads UseSecond from the first row. An empty result makes Rows[0] throw, so
                    // the caller gets -1, the same as for a null user.
                    useSecond = Convert.ToInt32(dt.Rows[0]["UseSecond"]);
                }
            }
            catch (Exception ex)
            {
            }
            return useSecond;
        }
        public DataTable GetUserLoginInfo(int UserId,int StoreId)
        {
            DataTable dt = null;
            try
            {
                // Both ids are ints and go in unquoted. The table is returned as is, possibly with
                // zero rows, or null on failure.
                string strsql = "select * from " + GlobalConfig.UserLoginTb + " where user_id=" + UserId.ToString()+" and store_id="+StoreId.ToString();
                dt = DBHelper.GetDataTable(null, strsql);
            }
            catch (Exception ex)
            {
            }
            return dt;
        }
        /// <summary>
        /// 根据token获取登录表信息
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public DataTable GetUserLoginInfo(string token)
        {
            DataTable dt = null;
            try
            {
                // Matches the login row by token. SqlQuote doubles any quote inside the token so
                // it stays within the literal.
                string strsql = "select * from " + GlobalConfig.UserLoginTb + " where token=\'" + SqlQuote(token) + "\'";
                dt = DBHelper.GetDataTable(null, strsql);
            }
            catch (Exception ex)
            {
            }
            return dt;
        }

        public DataTable GetUserInfoByToken(string token)
        {
            DataTable dt = null;
            try
            {
                // Joins user rows (a) to login rows (b) on both user id and store id, so the same
                // user id under another store does not match. The token filters the login side.
                string strsql = "select * from " + GlobalConfig.UserTb + " a," + GlobalConfig.UserLoginTb + " b where a.id =b.user_id and a.store_id=b.store_id  and b.token=\'"+ SqlQuote(token) + "\'";
                dt = DBHelper.GetDataTable(null, strsql);
            }
            catch (Exception ex)
            {
            }
            return dt;
        }
        /// <summary>
        /// Token对应的UserInfo
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public WxUser GetUserEByToken(string token)
        {
            WxUser wxUser = null;
            try
            {
                DataTable dt = GetUserInfoByToken(token);
                if (dt!=null && dt.Rows.Count>0)
                {
                    // Only the first joined row becomes the WxUser, and any other rows sharing the
                    // token are ignored. No rows or a failure returns null.
                    wxUser = new WxUser(dt.Rows[0]);
                }
            }
            catch (Exception ex)
            {
            }
            return wxUser;
        }
        public WxUser GetUserInfoByOpenId(string OpenId)
        {
            WxUser wxuser = null;
            try
            {
                // Finds the user by wechat_open_id. If more than one row matches, the first one is
                // used.
                string strsql = "select * from " + GlobalConfig.UserTb + " where wechat_open_id=\'" + SqlQuote(OpenId) + "\'";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    wxuser = new WxUser(dt.Rows[0]);
                   
                }
            }
            catch (Exception ex)
            {
            }
            return wxuser;        
        }
        /// <summary>
        /// 用户信息入库返回对象
        /// </summary>
        public WxUser RegisterUserWithUserInfo(string appId,
            UserInfo userInfo,WxOpenIdAndSessionKey wxOpenId, WxAccessToken wxAccessToken)
        {
            WxUser wxUser = null;
            try
            {
                // The password parameter is the openid passed through DESEncrypt, not anything the
                // user entered. A null wxOpenId throws here and the method returns null.
                string strPassWord = DESEncrypt.Encrypt(wxOpenId.openid);
                // A failed store lookup sends the text -1 as @StoreId rather than stopping the
                // registration.
                string storeid = GetStoreIDByAppId(appId).ToString();
                // A null userInfo or wxAccessToken throws while these parameters are built, before
                // the procedure runs. @username and @NickName both take the nickname.
                SqlParameter[] paras ={ 
                                          new SqlParameter("@type",1),
                                          new SqlParameter("@username",userInfo.nickname),
                                          new SqlParameter("@password",strPassWord),
                                          new SqlParameter("@Gender",userInfo.gender),
                                          new SqlParameter("@auth_key",wxOpenId.session_key),
                                          new SqlParameter("@Token",wxAccessToken.access_token),
                                          new SqlParameter("@wxOpenId",wxOpenId.openid),
                                          new SqlParameter("@wxUnionId",userInfo.unionId),
                                          new SqlParameter("@NickName",userInfo.nickname),
                                          new SqlParameter("@AvatarUrl",userInfo.avatarUrl),
                                          new SqlParameter("@StoreId",storeid),
                                          };
                // The first row of UserInsert's first result table becomes the returned WxUser; no
                // rows gives null.
                DataTable dt = DBHelper.ExecuteSP(null, string.Empty, "UserInsert", paras).Tables[0];
                if (dt!=null && dt.Rows.Count>0)
                {
                    wxUser = new WxUser(dt.Rows[0]);
                }

            }
            catch (Exception ex)
            {
            }
            return wxUser;
        }
        
        /// <summary>
        /// 注册用户返回状态
        /// </summary>
        /// <param name="userInfo"></param>
        /// <param name="wxOpenId"></param>
        /// <param name="wxAccessToken"></param>
        /// <returns></returns>
        public int RegisterUser(string AppId,
            UserInfo userInfo, WxOpenIdAndSessionKey wxOpenId, WxAccessToken wxAccessToken)
        {
            // Uses the same parameters as RegisterUserWithUserInfo, but runs the procedure without
            // reading rows and returns only its status. Any exception, including from a null
            // argument, leaves -1.
            int status = -1;
            try
            {
                string strPassWord = DESEncrypt.Encrypt(wxOpenId.openid);

                string storeid = GetStoreIDByAppId(AppId).ToString();
                SqlParameter[] paras ={ 
                                          new SqlParameter("@type",1),
                                          new SqlParameter("@username",userInfo.nickname),
                                          new SqlParameter("@password",strPassWord),
                                          new SqlParameter("@Gender",userInfo.gender),
                                          new SqlParameter("@auth_key",wxOpenId.session_key),
                                          new SqlParameter("@Token",wxAccessToken.access_token),
                                          new SqlParameter("@wxOpenId",wxOpenId.openid),
                                          new SqlParameter("@wxUnionId",userInfo.unionId),
                                          new SqlParameter("@NickName",userInfo.nickname),
                                          new SqlParameter("@AvatarUrl",userInfo.avatarUrl),
                                          new SqlParameter("@StoreId",storeid),
                                          };
                status = DBHelper.ExecuteSPNoQuery(null, "UserInsert", paras);
            }
            catch (Exception ex)
            {
            }
            return status;
        }
        /// <summary>
        /// 获取热销商品
        /// </summary>
        /// <returns></returns>
        public goods[] GetHotGoodsById(int StoreId)
        {
            goods[] gds = null;
            try
            {
                // Selects the store's goods flagged hot_cakes=1.
                string strsql = "select * from " + GlobalConfig.GoodsTb + " where hot_cakes=1 and store_id="+ StoreId.ToString();
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    gds = new goods[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        goods gdInfo = new goods(dt.Rows[i]);
                        gds[i] = gdInfo;
                    }
                }
                else
                {
                    // When the first query finds nothing, a second query on the same filter is
                    // tried, and its rows go through the same conversion. If both come back empty,
                    // gds stays null.
                    strsql = "select top 1 (*) from " + GlobalConfig.GoodsTb + " where hot_cakes=1 and store_id="+ StoreId.ToString();
                    dt = DBHelper.GetDataTable(null, strsql);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        gds = new goods[dt.Rows.Count];
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            goods gdInfo = new goods(dt.Rows[i]);
                            gds[i] = gdInfo;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return gds;
        }

        public goodsList GetGoodListByPages(int storeid, int catid, int page, int pageSize)
        {
            goodsList gdList = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@StoreID",storeid),
                                          new SqlParameter("@CatID",catid),
                                          new SqlParameter("@Page",page),
                                          new SqlParameter("@PageSize",pageSize),
                                          };
                // GoodsListPageGet does the paging from page and pageSize. goodsList is built from
                // every returned row together with storeid and catid, and no rows gives null
                // rather than an empty list.
                DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.GoodsTb, "GoodsListPageGet", paras).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    gdList = new goodsList(storeid, catid, dt.Rows);              
                }

            }
            catch (Exception ex)
            {
            }
            return gdList;
        }
        public goodsList GetHotGoodList(int storeid,int type)
        {
            goodsList gdList = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@StoreID",storeid),
                                          new SqlParameter("@Type",type)
                                          };
                DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.GoodsTb, "GoodsListHotGet", paras).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    gdList = new goodsList();
                    gdList.storeId = storeid;
                    // No category filter is passed to GoodsListHotGet, so catId is set to -1
                    // instead of a real category id.
                    gdList.catId = -1; 
                    goods[] gds = new goods[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        goods gdInfo = new goods(dt.Rows[i]);
                        gds[i] = gdInfo;
                    }
                    gdList.goodsdata = gds;
                }
            }

            catch (Exception ex)
            {
            }
            return gdList;
        }
        public goods[] GetHotGoodsList(int storeid, int type)
        {
            goods[] goodsList = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@StoreID",storeid),
                                          new SqlParameter("@Type",type)
                                          };
                // Makes the same GoodsListHotGet call as GetHotGoodList but returns the bare array
                // without the goodsList wrapper.
                DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.GoodsTb, "GoodsListHotGet", paras).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    goodsList = new goods[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        goods gdInfo = new goods(dt.Rows[i]);
                        goodsList[i] = gdInfo;
                    }
                }
            }

            catch (Exception ex)
            {
            }
            return goodsList;
        }

        /// <summary>
        /// 获取计算的价格 返回金额，运费
        /// </summary>
        /// <param name="goodsJsonStrings"></param>
        /// <returns></returns>
        public decimal[] GetTotalPrice(GoodsJsonString[] goodsJsonStrings)
        {
            // res[0] is the goods total and res[1] the freight total. Both stay 0 when no goods
            // match or any step throws.
            decimal[] res = new decimal[2];
            try
            {
                string strIds = "";
                Dictionary<int, int> goodsIds = new Dictionary<int, int>();
                // Builds an id list for the IN clause and an id-to-quantity map. A repeated goods
                // id adds its number to the same entry. A null array returns zeros.
                foreach (var item in goodsJsonStrings)
                {
                    // Example: items {5,2}, {7,1} and {5,3} give strIds 5,7,5, and goodsIds {5:5,
                    // 7:1}.
                    strIds = strIds + item.goodsId + ",";
                    goodsIds[item.goodsId] = (goodsIds.ContainsKey(item.goodsId) ? goodsIds[item.goodsId] : 0) + item.number;
                }
                if (strIds.EndsWith(","))
                {
                    // Drops the trailing comma the loop leaves, so the IN list reads 5,7,5.
                    strIds = strIds.Substring(0, strIds.Length - 1);
                } 
                // A repeated id in the IN list still yields one row per goods, so each goods is
                // priced once with its summed quantity.
                string strsql = "select * from " + GlobalConfig.GoodsTb + " where id in ("+ strIds + ")";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count>0)
                {
                    goodsList goodslist = new goodsList(dt.Rows);
                    Dictionary<int, decimal> valueFreight = new Dictionary<int, decimal>();
                    foreach (var item in goodslist.goodsdata)
                    {
                        // Example: goods 5 at price 2.50 with summed quantity 5 adds 12.50 to
                        // res[0].
                        decimal num = goodsIds[item.id] * item.price;
                        res[0] += num;
                        // Freight is worked out per goods using its summed quantity, not per input
                        // line, and each call runs its own query for the freight rule. GetExPrice
                        // never throws outward; it gives 0 instead.
                        decimal exPrice = GetExPrice(item.freight, item.weight, goodsIds[item.id], item.volume);
                        //运费
                        res[1] += exPrice;
                    }    
                }
               
            }
            catch (Exception ex)
            {
            }
            return res;
        }
        /// <summary>
        /// 计算运费
        /// </summary>
        /// <param name="FreightId"></param>
        /// <param name="weight"></param>
        /// <param name="amount"></param>
        /// <param name="volume"></param>
        /// <returns></returns>
        public decimal GetExPrice(int FreightId, decimal weight,int amount,decimal volume)
        {
            // Returns 0 when the freight rule is missing or the calculation throws. A zero step
            // counts no steps, so the price is the first price.
            decimal price = 0;
            try
            {
                // A freight id with no matching rule row leaves price at 0.
                string strsql = "select * from " + GlobalConfig.PostRuTb + " where id=" + FreightId.ToString();
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    GoodFreight freightRu = new GoodFreight(dt.Rows[0]);
                    //0-平邮 1-计重 2-计件 3-计体积
                    decimal addWe = 0;
                    if (freightRu.extype == 1 && freightRu.addweight != 0)
                    {
                        // Example: weight 3.5, firstweight 1 and addweight 0.5 give 5 steps. The
                        // division is not rounded, so weight 1.25 gives 0.5 steps and half an
                        // addprice.
                        addWe = (weight - freightRu.firstweight) / freightRu.addweight;
                    }
                    else if (freightRu.extype == 2 && freightRu.addnum != 0)
                    {
                        // Counts steps from the second item. Example: amount 5 with addnum 2 gives
                        // (5-1)/2 = 2 steps.
                        addWe = (amount - 1) / freightRu.addnum;
                    }
                    else if (freightRu.extype == 3 && freightRu.addvolume != 0)
                    {
                        // Same pattern as weight.
                        addWe = (volume - freightRu.firstvolume) / freightRu.addvolume;
                    }
                    // Applies to every extype. For type 0, or any other value, addWe stays 0,
                    // so the price is just firstprice. Example: first price 10, 2 steps at 3
                    // each gives 16. A weight, count or volume under the first one counts no
                    // steps, so the price never drops below firstprice.
                    price = freightRu.firstprice + Math.Max(addWe, 0) * freightRu.addprice;
                }

            }
            catch (Exception ex)
            {
            }
            return price;
        }
        /// <summary>
        /// 商品类
        /// </summary>
        /// <returns></returns>
        public DataTable GetCategoryList(string storeid)
        {
            DataTable dt = null;
            try
            {
                // int.Parse turns storeid into a number before it goes into the text, so a null or
                // non-numeric storeid throws and the method returns null. Only top-level
                // (parent_id=0), undeleted, shown categories come back, ordered by sort.
                string strsql = "select * from " + GlobalConfig.CategoryTb + " where store_id=" + int.Parse(storeid).ToString() + " and parent_id=0 and is_delete=0 and is_show=1 order by sort ";
                dt = DBHelper.GetDataTable(null, strsql);
            }
            catch (Exception ex)
            {
            }
            return dt;
        }
        /// <summary>
        /// 优惠券列表
        /// </summary>
        /// <returns></returns>
        public StoreCoupon[] GetCouponList(int storeid)
        {
            StoreCoupon[] cp = null;
            try
            {
                // Reads every non-deleted coupon of the store, giving null rather than an empty
                // array when there are none.
                string strsql = "select * from " + GlobalConfig.CouponTb + " where store_id=" + storeid.ToString() + " and is_delete=0 ";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    cp = new StoreCoupon[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        StoreCoupon newCp = new StoreCoupon(dt.Rows[i]);
                        cp[i] = newCp;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return cp;
        }

        /// <summary>
        ///优惠券详情
        /// </summary>
        /// <returns></returns>
        public StoreCoupon GetCouponsDetail(int ID)
        {
            StoreCoupon cp = null;
            try
            {
                // Looks up one coupon by id. A deleted coupon gives null, the same as an unknown
                // id.
                string strsql = "select * from " + GlobalConfig.CouponTb + " where id=" + ID.ToString() + " and is_delete=0 ";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    cp = new StoreCoupon(dt.Rows[0]);
                }
            }
            catch (Exception ex)
            {
            }
            return cp;
        }
        /// <summary>
        /// 领取优惠券
        /// </summary>
        /// <returns></returns>
        public int FetchCoupons(int ID,string token)
        {
            // Unlike the other methods, this one has no try/catch, so an exception from the
            // procedure call reaches the caller instead of becoming a status.
            int status = 0;
            SqlParameter[] paras ={ 
                                          new SqlParameter("@ID",ID),
                                          new SqlParameter("@Token",token),
                                          };
            status = DBHelper.ExecuteSPNoQuery(null, "UserCouponInsertByToken", paras);

            return status;
        }
        public StoreCoupon[] GetUserCoupons(string token, int Status)
        {
            StoreCoupon[] cp = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@Token",token),
                                          new SqlParameter("@Status",Status),
                                          };
                // Token and Status are passed to UserCouponGetByToken as given. Each returned row
                // becomes one StoreCoupon, and no rows gives null.
                DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.CouponTb, "UserCouponGetByToken", paras).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    cp = new StoreCoupon[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        StoreCoupon newCp = new StoreCoupon(dt.Rows[i]);
                        cp[i] = newCp;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return cp;
        }

        #region 读取地址

        public Address[] GetUserAddress(string Token, int Type)
        {
            Address[] addresses = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@Token",Token),
                                          new SqlParameter("@Type",Type),
                                          };
                // Type is passed to GetUserAddress as given. Each row becomes an Address in the
                // order returned, and no rows gives null.
                DataTable dt = DBHelper.ExecuteSP(null, GlobalConfig.AddressTb, "GetUserAddress", paras).Tables[0];
                if (dt != null && dt.Rows.Count > 0)
                {
                    addresses = new Address[dt.Rows.Count];
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Address address = new Address(dt.Rows[i]);
                        addresses[i] = address;
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return addresses;
        }

        #endregion

        /// <summary>
        /// 删除地址
        /// </summary>
        /// <returns></returns>
        public int DeleteUserAddress(int ID,string Token)
        {
            int status = -1;
            try
            {
                // An empty token returns -1 without calling the procedure; otherwise the token is
                // sent along with the address id.
                if (!string.IsNullOrEmpty(Token))
                {
                    SqlParameter[] paras ={ 
                                          new SqlParameter("@ID",ID),
                                          new SqlParameter("@Token",Token),
                                          };
                    status = DBHelper.ExecuteSPNoQuery(null, "DeleteUserAddress", paras);
                }
            }
            catch (Exception ex)
            {
            }
            return status;
        }
        /// <summary>
        /// 新增收货地址
        /// </summary>
        /// <param name="address"></param>
        /// <param name="Token"></param>
        /// <returns></returns>
        public int InsertUserAddress(Address address, string Token)
        {
            int status = -1;
            try
            {
                SqlParameter[] paras = new SqlParameter[2];
                status = DBHelper.ExecuteSPNoQuery(null, "InsertUserAddress", paras);
            }
            catch (Exception ex)
            {
            }
            return status;
        }
        #region 订单部分
        public int CreatOrder(Order orderInfo)
        {
            int res = -1;
            try
            {
                // The order has no integral, version, recycle or rebate of its own, so they start
                // at 0; (object) keeps each 0 a value rather than a SqlDbType.
                SqlParameter[] paras ={ 
                                          new SqlParameter("@store_id",orderInfo.StoreId),
                                          new SqlParameter("@user_id",orderInfo.UserId),
                                          new SqlParameter("@order_no",orderInfo.OrderNo),
                                          new SqlParameter("@total_price",orderInfo.TotalPrice),
                                          new SqlParameter("@pay_price",orderInfo.PayPrice),
                                          new SqlParameter("@express_price",orderInfo.ExpressPrice),
                                          new SqlParameter("@name",orderInfo.Name),
                                          new SqlParameter("@mobile",orderInfo.Mobile),
                                          new SqlParameter("@address",orderInfo.Address),
                                          new SqlParameter("@remark",orderInfo.Remark),
                                          new SqlParameter("@is_pay",orderInfo.IsPay),
                                          new SqlParameter("@pay_type",orderInfo.PayType),
                                          new SqlParameter("@addtime",orderInfo.AddTime),
                                          new SqlParameter("@coupon_sub_price",orderInfo.CouponSubPrice),
                                          new SqlParameter("@is_offline",orderInfo.IsOffline),
                                          new SqlParameter("@discount",orderInfo.Discount),
                                          new SqlParameter("@user_coupon_id",orderInfo.UserCouponId),
                                          new SqlParameter("@integral",(object)0),
                                          new SqlParameter("@give_integral",(object)0),
                                          new SqlParameter("@version",(object)0),
                                          new SqlParameter("@is_recycle",(object)0),
                                          new SqlParameter("@rebate",(object)0),
                                          new SqlParameter("@is_transfer",orderInfo.IsTransfer),
                                          };
                // Returns OrderInsert's status, or -1 if building the parameters or the call
                // throws, as with a null orderInfo.
                res = DBHelper.ExecuteSPNoQuery(null, "OrderInsert", paras);
            }
            catch (Exception ex)
            {
            }
            return res;
        }

        #endregion
        #region 微信部分

        public WxApp GetWxAppInfo(string AppId)
        {
            WxApp wxApp = null;
            try
            {
                // Among non-deleted rows for the app id, the newest by addtime comes first, and
                // only that row is read.
                string strsql = "select * from " + GlobalConfig.WxAPPTb + " where app_id=\'" + SqlQuote(AppId) + "\' and is_delete=0 order by addtime desc";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    wxApp = new WxApp(dt.Rows[0]);
                }
            }
            catch (Exception ex)
            {
            }
            return wxApp;
        }
        public WxApp GetWxAppInfobyUID(int userId)
        {
            WxApp wxApp = null;
            try
            {
                // The subquery finds the store of the user's login row and takes that store's
                // wechat_app_id, and the outer query loads the app with that id. The store and
                // login table names are written literally here rather than taken from
                // GlobalConfig.
                string strsql = "select * from " + GlobalConfig.WxAPPTb + " where id=( select a.wechat_app_id from okmall_store a,okmall_user_auth_login b  where a.id=b.store_id and b.user_id=" + userId.ToString() +")";
                DataTable dt = DBHelper.GetDataTable(null, strsql);
                if (dt != null && dt.Rows.Count > 0)
                {
                    wxApp = new WxApp(dt.Rows[0]);
                }
            }
            catch (Exception ex)
            {
            }
            return wxApp;
        }
        public WxAppTempleMsg AddTempleMsg(string Token,string OrderNo, string Type,string Id,long AddTime)
        {
            WxAppTempleMsg res = null;
            try
            {
                SqlParameter[] paras ={ 
                                          new SqlParameter("@Token",Token),
                                          new SqlParameter("@FormID",Id),
                                          new SqlParameter("@OrderNo",OrderNo),
                                          new SqlParameter("@SendCount",SqlDbType.BigInt),
                                          new SqlParameter("@Type",Type),
                                          new SqlParameter("@AddTime",AddTime),
                                          };
                // Id is the form id: it is sent as @FormID and later matched against form_id. The
                // row is read back only when the insert status is at least 1; otherwise null is
                // returned.
                int status = DBHelper.ExecuteSPNoQuery(null, "TempleMsgInsert", paras);
                if (status >= 1)
                {
                    // The read-back matches on both the form id and the AddTime passed in, so rows
                    // with the same form id but other times are not picked up. The first matching
                    // row is used.
                    string strsql = "select * from " + GlobalConfig.WxAppFormTb + " where form_id=\'" + SqlQuote(Id) + "\' and addtime="+AddTime.ToString();
                    DataTable dt = DBHelper.GetDataTable(null, strsql);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        res = new WxAppTempleMsg(dt.Rows[0]);
                    }
                }

            }
            catch (Exception ex)
            {
            }
            return res;
        }
        #endregion
    }
}
