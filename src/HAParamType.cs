/// <summary>
/// Collects string keys for event parameters as compile-time constants, and every value begins with
/// "$". The class has no state and no methods. Callers pass these names wherever a parameter key
/// string is expected, so only the value text reaches them and the C# name never does.
/// </summary>
public static class HAParamType
{
    /// <summary>
    /// Each value is const, so it is copied into every calling assembly at compile time, and
    /// changing a string here means those assemblies must be rebuilt.
    /// </summary>
    public const string STORENAME = "$StoreName";//店铺名称
    public const string BRAND = "$Brand";//品牌名称
    public const string CATEGORY = "$Category";//商品分类
    public const string PRODUCTID = "$ProductId";//商品ID
    public const string PRODUCTNAME = "$ProductName";//商品名称
    public const string PRODUCTFEATURE = "$ProductFeature";//商品标签
    /// <summary>
    /// Price is per unit and Revenue is the total: 3 items at 10 each would give Price 10, Quantity
    /// 3 and Revenue 30.
    /// </summary>
    public const string PRICE = "$Price";//商品单价
    public const string QUANTITY = "$Quantity";//商品数量
    public const string REVENUE = "$Revenue";//总价
    public const string CURRNAME = "$CurrName";//币种
    /// <summary>
    /// PLACEID and DESTINATION share the same note, but they are separate keys, "$PlaceId" and
    /// "$Destination".
    /// </summary>
    public const string PLACEID = "$PlaceId";//目的地
    public const string DESTINATION = "$Destination";//目的地描述
    /// <summary>
    /// ENDDATE pairs with BEGINDATE ("$BeginDate") further down, which sits next to
    /// ORIGINATINGPLACE, so a trip range uses two distinct keys.
    /// </summary>
    public const string ENDDATE = "$EndDate";//结束日期
    public const string BOOKINGDAYS = "$BookingDays";//预定天数
    public const string PASSENGERSNUMBER = "$PassengersNumber";//预定人数
    public const string BOOKINGROOMS = "$BookingRooms";//预定房间数量
    public const string ORIGINATINGPLACE = "$OriginatingPlace";//出发地
    public const string BEGINDATE = "$BeginDate";//出发日期
    /// <summary>
    /// TRANSACTIONID ("$TransactionId") is kept apart from ORDERID ("$OrderId"), which holds a
    /// third-party order id, and the two strings cannot replace each other.
    /// </summary>
    public const string TRANSACTIONID = "$TransactionId";//订单ID
    public const string CLASS = "$Class";//类别
    public const string CLICKID = "$ClickId";//坑位ID
    public const string PROMOTIONNAME = "$PromotionName";//推广位名称
    public const string CONTENT = "$Content";//内容或结果
    public const string EXTENDPARAM = "$ExtendParam";//扩展参数
    public const string MATERIALNAME = "$MaterialName";//物料名称
    public const string MATERIALSLOT = "$MaterialSlot";//物料坑位信息
    public const string MEDIUM = "$Medium";//广告媒介
    public const string SOURCE = "$Source";//广告来源
    public const string KEYWORDS = "$Keywords";//广告关键字
    public const string OPTION = "$Option";//选项
    /// <summary>
    /// Because steps start at 1, the third step of a flow is sent as 3, not 2.
    /// </summary>
    public const string STEP = "$Step";//步骤 从1开始
    public const string VIRTUALCURRNAME = "$VirtualCurrName";//游戏币种名称
    /// <summary>
    /// The singular "$Voucher" and the plural "$Vouchers" in VOUCHERS are different strings, so the
    /// two keys never match each other.
    /// </summary>
    public const string VOUCHER = "$Voucher";//代金券
    public const string PLACE = "$Place";//手机端订单所在的层级，如“首页-弹窗”、“商品详情页”等
    public const string SHIPPING = "$Shipping";//运送费
    public const string TAXFEE = "$TaxFee";//税费
    public const string USERGROUPID = "$UserGroupId";//公会ID
    public const string LEVELNAME = "$LevelName";
    public const string RESULT = "$Result";
    public const string ROLENAME = "$RoleName";
    public const string LEVELID = "$LevelId";
    public const string CHANNEL = "$Channel";
    public const string SCORE = "$Score";
    public const string SEARCHKEYWORDS = "$SearchKeywords";//搜索关键词
    public const string CONTENTTYPE = "$ContentType";//内容类型
    public const string ACHIEVEMENTID = "$AchievementId";//成就ID
    public const string FLIGHTNO = "$FlightNo";//航班号
    public const string POSITIONID = "$PositionId";//坐席ID
    public const string PRODUCTLIST = "$ProductList";//复合商品，其中数组主要包含商品ID、商品名称、商品价格、商品数量
    /// <summary>
    /// String equality with == is exact, so callers should use this constant instead of retyping
    /// "$AcountType", and any other spelling is a different key.
    /// </summary>
    public const string ACOUNTTYPE = "$AcountType";
    public const string OCCURREDDATE = "$OccurredDate"; //事件发生日期
    public const string EVTRESULT = "$EvtResult";//事件结果
    public const string PREVLEVEL = "$PrevLevel";//原等级
    /// <summary>
    /// Pairs with PREVLEVEL: a rise from level 4 to 5 puts 4 under "$PrevLevel" and 5 under
    /// "$CurrvLevel".
    /// </summary>
    public const string CURRVLEVEL = "$CurrvLevel";//现等级
    public const string VOUCHERS = "$Vouchers";//代金券

    /// <summary>
    /// MATERIALSLOTTYPE ("$MaterialSlotType") is a separate key from MATERIALSLOT
    /// ("$MaterialSlot"), so slot details and slot type travel as two entries.
    /// </summary>
    public const string MATERIALSLOTTYPE = "$MaterialSlotType"; //物料坑位类型
    public const string LISTID = "$ListId";//列表ID
    public const string FILTERS = "$Filters";//已使用的筛选器
    public const string SORTS = "$Sorts";//已使用的排序器
    public const string ORDERID = "$OrderId";//第三方订单ID
    public const string PAYTYPE = "$PayType";//付款方式
    public const string REASON = "$Reason";//取消原因
    /// <summary>
    /// EXPIREDATE ("$ExpireDate") covers vouchers, and VIPEXPIREDATE ("$VIPExpireDate") below is
    /// its own key, so one does not stand in for the other.
    /// </summary>
    public const string EXPIREDATE = "$ExpireDate";//代金券过期时间
    public const string VOUCHERTYPE = "$VoucherType";//代金券类型
    public const string SERVICETYPE = "$ServiceType";//服务类型
    public const string DETAILS = "$Details";//详情
    public const string COMMENTTYPE = "$CommentType";//评论类型
    public const string REGISTMETHOD = "$RegistMethod";//登录/注册的方式
    /// <summary>
    /// DURATION ("$Duration") is distinct from BINDDURATION ("$BindDuration") further down, even
    /// though both hold lengths of time.
    /// </summary>
    public const string DURATION = "$Duration";//视频时长
    public const string LEVEL = "$Level";//当前账号的等级
    public const string PURCHASEENTRY = "$PurchaseEntry";//充值方式

    // Game
    public const string PROPS = "$Props";
    /// <summary>
    /// ENTRY ("$Entry") and ENTER ("$Enter") further down are separate strings, because C# string
    /// equality compares every character.
    /// </summary>
    public const string ENTRY = "$Entry";
    public const string INVITER = "$Inviter";
    /// <summary>
    /// VIP keys are not cased alike: "$VIPLevel", "$VIPType", "$VIPStatus" and "$VIPExpireDate" use
    /// upper case, while "$VipLocation" and "$VipMoney" do not. Ordinal == keeps these apart, so
    /// the exact casing matters.
    /// </summary>
    public const string VIPLEVEL = "$VIPLevel";
    public const string FIRSTSIGNIN = "$FirstSignIn";
    public const string DISCOUNT = "$Discount";
    public const string FIRSTPAY = "$FirstPay";
    public const string TASKID = "$TaskId";
    public const string FRIENDNUMBER = "$FriendNumber";
    public const string USERGROUPNAME = "$UserGroupName";
    public const string USERGROUPLEVEL = "$UserGroupLevel";
    public const string MEMBERS = "$Members";
    /// <summary>
    /// LEVELBEFORE ("$LevelBefore") and PREVLEVEL ("$PrevLevel") are distinct strings, so a value
    /// set under one is not found under the other.
    /// </summary>
    public const string LEVELBEFORE = "$LevelBefore";
    public const string MESSAGETYPE = "$MessageType";
    public const string ROLECOMBAT = "$RoleCombat";
    public const string ISTOPLEVEL = "$IsTopLevel";
    public const string ROLECLASS = "$RoleClass";
    public const string SKILLNAME = "$SkillName";
    /// <summary>
    /// Pairs with SKILLLEVELBEFORE: a skill raised from 2 to 3 puts 2 under "$SkillLevelBefore" and
    /// 3 under "$SkillLevel".
    /// </summary>
    public const string SKILLLEVEL = "$SkillLevel";
    public const string SKILLLEVELBEFORE = "$SkillLevelBefore";
    public const string EQUIPMENTID = "$EquipmentId";
    public const string EQUIPMENTNAME = "$EquipmentName";
    public const string EQUIPMENTLEVEL = "$EquipmentLevel";
    public const string CLASSLIMIT = "$ClassLimit";
    public const string LEVELLIMIT = "$LevelLimit";
    public const string ISFREE = "$IsFree";
    public const string TOTALAFTERCHANGE = "$TotalAfterChange";
    public const string QUALITY = "$Quality";
    public const string ENHANCETYPE = "$EnhanceType";
    /// <summary>
    /// NEWCLASS and OLDCLASS make a before-and-after pair: a change from class A to class B puts B
    /// under "$NewClass" and A under "$OldClass".
    /// </summary>
    public const string NEWCLASS = "$NewClass";
    public const string OLDCLASS = "$OldClass";
    public const string TASKTYPE = "$TaskType";
    public const string TASKNAME = "$TaskName";
    public const string REWARD = "$Reward";
    public const string ACTIVITYTYPE = "$ActivityType";
    public const string ACTIVITYNAME = "$ActivityName";
    public const string CUTSCENENAME = "$CutsceneName";
    public const string PETID = "$PetId";
    public const string PETDEFAULTNAME = "$PetDefaultName";
    public const string PETLEVEL = "$PetLevel";
    public const string MOUNTID = "$MountId";
    public const string MOUNTDEFAULTNAME = "$MountDefaultName";
    public const string MOUNTLEVEL = "$MountLevel";
    public const string ROLEGENDER = "$RoleGender";
    public const string SERVER = "$Server";
    public const string FIRSTCREATE = "$FirstCreate";
    public const string COMBAT = "$Combat";
    public const string BATTLETYPE = "$BattleType";
    public const string BATTLENAME = "$BattleName";
    public const string NUMBEROFCARDS = "$NumberOfCards";
    public const string CARDLIST = "$CardList";
    public const string PARTICIPANTS = "$Participants";
    public const string DIFFICULTY = "$Difficulty";
    public const string MVP = "$MVP";
    public const string DAMAGE = "$Damage";
    public const string RANKING = "$Ranking";
    public const string DUNGEONNAME = "$DungeonName";
    public const string WINREASON = "$WinReason";
    public const string BALANCE = "$Balance";
    public const string PACKAGETYPE = "$PackageType";
    /// <summary>
    /// AMOUNT ("$Amount") is separate from QUANTITY ("$Quantity") and REVENUE ("$Revenue") above,
    /// so each count or sum needs its matching key.
    /// </summary>
    public const string AMOUNT = "$Amount";
    public const string ITEMLIST = "$ItemList";
    public const string GIFTTYPE = "$GiftType";
    public const string GIFTNAME = "$GiftName";
    public const string TYPE = "$Type";
    /// <summary>
    /// OLDVALUE and NEWVALUE pair in the same way as the level keys: a setting changed from 5 to 8
    /// puts 5 under "$OldValue" and 8 under "$NewValue".
    /// </summary>
    public const string OLDVALUE = "$OldValue";
    public const string NEWVALUE = "$NewValue";
    public const string VIDEOTYPE = "$VideoType";
    public const string VIDEONAME = "$VideoName";
    public const string MESSAGETITLE = "$MessageTitle";
    public const string OPERATION = "$Operation";
    public const string NUMBEROFDRAWING = "$NumberOfDrawing";
    public const string LEFTPULLSFORGUARANTEE = "$LeftPullsForGuarantee";
    public const string VIPTYPE = "$VIPType";
    public const string VIPSTATUS = "$VIPStatus";
    public const string VIPEXPIREDATE = "$VIPExpireDate";
    public const string VIPLOCATION = "$VipLocation";
    public const string ENTER = "$Enter";
    public const string STARTDATE = "$StartDate";
    public const string EFFECTIVETIME = "$EffectiveTime";
    public const string NAME = "$Name";
    public const string MODE = "$Mode";
    public const string SUBJECT = "$Subject";
    public const string ACCURACY = "$Accuracy";
    public const string CONTENTLENGTH = "$ContentLength";
    public const string REMARK = "$Remark";
    public const string CONTENTNAME = "$ContentName";
    public const string SECTION = "$Section";
    public const string DAYS = "$Days";
    public const string POSTID = "$PostId";
    public const string INFORMATIONTYPE = "$InformationType";
    public const string INFORMATION = "$Information";
    public const string FEATURE = "$Feature";
    public const string ROOMS = "$Rooms";
    /// <summary>
    /// SALEPRICE ("$SalePrice") and RENTFEE ("$RentFee") are separate from the unit PRICE key
    /// ("$Price"), so a listing may carry more than one of them.
    /// </summary>
    public const string SALEPRICE = "$SalePrice";
    public const string RENTFEE = "$RentFee";
    public const string RENTTYPE = "$RentType";
    public const string PAGENAME = "$PageName";
    public const string SERIES = "$Series";
    public const string MODEL = "$Model";
    public const string DEVICETYPE = "$DeviceType";
    public const string DEVICENAME = "$DeviceName";
    public const string BINDDURATION = "$BindDuration";
    public const string DEALERNAME = "$DealerName";
    public const string ARRIVALDATE = "$ArrivalDate";
    public const string BUYERTYPE = "$BuyerType";
    public const string SEAT = "$Seat";
    public const string ENERGY = "$Energy";
    public const string CONFIGURATION = "$Configuration";
    public const string ISLOAN = "$IsLoan";
    public const string LOANPRODUCTNAME = "$LoanProductName";
    public const string LOANCHANNEL = "$LoanChannel";
    public const string REPAYMENTMETHOD = "$RepaymentMethod";
    /// <summary>
    /// USERID ends in upper-case "ID" ("$UserID"), while ID at the end of the class is "$Id", and
    /// the two strings differ.
    /// </summary>
    public const string USERID = "$UserID";
    public const string USERLEVEL = "$UserLevel";
    public const string VIPMONEY = "$VipMoney";
    public const string SOURCEPAGE = "$SourcePage";
    public const string SOURCELOCATION = "$SourceLocation";
    public const string PAGECATEGORY = "$PageCategory";
    public const string PLAYMODE = "$PlayMode";
    /// <summary>
    /// LISTS and ID close the class and work as a pair: one names the key-value set, and the other
    /// names the key inside it.
    /// </summary>
    public const string LISTS = "$Lists";//Value的 KV 对集合
    public const string ID = "$Id";//Value 的唯一标识
}
