// The program's own task stations that WLJJTaskControler and XCZXTaskControler drive: Lua-scripted
// signs whose bridge (script, hooks, settaskactive) is EventBase2ToLua's.
using DalreNo;

public class WZhiNengGuanLilua : EventBase2ToLua { }

public class WJianShe5GTongXunlua : EventBase2ToLua { }

public class WHuoQuAnXinShiPinlua : EventBase2ToLua { }

public class WZhiNengHuanWeilua : EventBase2ToLua { }

public class WJiSuJiuYuanlua : EventBase2ToLua { }

public class WZhiNengZhiZaolua : EventBase2ToLua { }

public class WJianSheKuaHaiDaQiaolua : EventBase2ToLua { }

public class WYouGuiDianChelua : EventBase2ToLua { }

public class WJianSheChaoXiFaDianZhanlua : EventBase2ToLua { }

public class XZhiNengGuanLilua : EventBase2ToLua { }

public class XTouFangYuMiaolua : EventBase2ToLua { }
