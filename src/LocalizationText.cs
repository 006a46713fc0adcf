/*
 * Holds one process-wide table that maps source display strings, mostly English with some
 * Cyrillic, to Chinese text, and resolves strings through it. InitText selects Language_ZH and
 * fills the table through PutValueIndictionary. The two GetLocalizeTextByKey overloads then read
 * the same static dictionary, so they only find entries after that fill has run. Everything is
 * static, so the table and the current language are shared by every instance and by any caller,
 * with no component reference needed. A lookup matches keys exactly, including letter case and
 * surrounding spaces.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// The class derives from MonoBehaviour, but all its members are static. Its data therefore does
/// not depend on any attached instance or on which scene is loaded, and nothing here needs an
/// instance to run.
/// </summary>
public class LocalizationText : MonoBehaviour
{
    /// <summary>
    /// Language choices understood by PutValueIndictionary: Language_ZH loads the full table, and
    /// Language_EN adds a single entry.
    /// </summary>
    public enum GameLanguage
    {
        Language_ZH,
        Language_EN
    };
    /// <summary>
    /// Language last selected by InitText; neither lookup method reads it, because both read
    /// dictionary1 directly.
    /// </summary>
    public static GameLanguage Curlanguage;
    public static TextAsset[] languageFiles;
    /// <summary>
    /// Single shared table from source string to translated string, created empty when the class is
    /// first used. It uses the default string comparer, which is ordinal and case-sensitive, so
    /// 'zombie meat' and 'Zombie meat' are separate keys and a lookup of 'play' does not find
    /// 'PLAY'.
    /// </summary>
    public static Dictionary<string, string> dictionary1 = new Dictionary<string, string>();
    /// <summary>
    /// Sets the language to Language_ZH and loads its table. Calling it more than once does no
    /// harm: after the first call dictionary1 is non-empty, so the guard in PutValueIndictionary
    /// skips the Chinese block, and the Language_EN branch does not match, leaving the table
    /// unchanged.
    /// </summary>
    public static void InitText()
    {
        // The language is assigned before the fill, so Curlanguage reads Language_ZH even when the
        // guard skips the fill.
        Curlanguage = GameLanguage.Language_ZH;
        PutValueIndictionary(Curlanguage);

    }
    /// <summary>
    /// Fills dictionary1 for the given language. Dictionary.Add throws ArgumentException when a key
    /// is already present, so every key in a block must be distinct and a block must not run twice
    /// against the same table. The Chinese block checks for an empty table first; the English block
    /// has no such check.
    /// </summary>
    public static void PutValueIndictionary(GameLanguage lan)
    {
        // The Chinese entries load only while the table is empty. Example: the first InitText call
        // sees Count 0 and adds every pair below. A later call sees a Count above zero and skips
        // this block, and because lan is not Language_EN the else branch is skipped too.
        if (lan == GameLanguage.Language_ZH && dictionary1.Count == 0)
        {
            // Button and menu captions come first. Their keys are the exact on-screen strings, so
            // 'MAIN  MENU' needs both of its spaces to match.
            dictionary1.Add("Exit", "退出");
            dictionary1.Add("PLAY", "开始");
            dictionary1.Add("RESUME", "继续");
            dictionary1.Add("MAIN  MENU", "主菜单");
            dictionary1.Add("PAUSE", "暂停");
            dictionary1.Add("REVIVE", "恢复");
            dictionary1.Add("WATCHVIDEO", "观看视频");
            // Some keys are Cyrillic text. They are matched character for character like every
            // other key, so callers must pass the same string with the same spacing and letter
            // case.
            dictionary1.Add("КАЖЕТСЯ Я ЧТО ТО СЛЫШАЛ", "什么声音？");
            dictionary1.Add("Who's there?", "谁在那儿？");
            // Leading and trailing spaces are part of this key, so a trimmed string passed to a
            // lookup misses it.
            dictionary1.Add(" ЧТО ТО СЛОМАЛОСЬ ", "什么东西坏了");
            dictionary1.Add("не стоит вызывать тут питомца", "我们应该好好养它");
            dictionary1.Add("Я ТАК И УМЕРЕТЬ МОГУ...", "我不行了...");
            dictionary1.Add("МНЕ БЫ ПОЕСТЬ И ПОПИТЬ...", "我要吃和喝");
            dictionary1.Add("МНЕ БЫ ПОЕСТЬ...", "我想吃点东西...");
            dictionary1.Add("МНЕ БЫ ПОПИТЬ...", "我想喝一杯");
            dictionary1.Add(" ПАТРОНОВ НЕТ ", "没有子弹");
            dictionary1.Add("Oh, the moon!", "哦！月亮！");
            // The trailing space belongs to the key here as well, and the value also ends with a
            // space, so it comes back with a trailing space.
            dictionary1.Add("Where is the statue?... ", "雕像在哪里？。。。 ");
            dictionary1.Add("Yes, that's it", "是的,就是这样");
            dictionary1.Add("Its collapse!", "它坏掉了!");
            dictionary1.Add("OK, where is everything?! ", "好吧,这世界怎么了?!");
            dictionary1.Add("Close..", "关闭..");
            dictionary1.Add("They put the mattress?", "垫子怎么了?");
            dictionary1.Add("... TO BE CONTINUED", "...继续游戏");
            dictionary1.Add("No further!", "接下来干嘛!");
            dictionary1.Add("White floats", "白狼");
            dictionary1.Add("Baseball bat?", "棒球棒?");
            dictionary1.Add("Blood?", "血?");
            dictionary1.Add("What's wrong? How can I be on the floor?", "怎么回事,我怎么躺在地上?");
            dictionary1.Add("Oh, meat bag! ", "哦,肉袋!");
            dictionary1.Add("Are you all right?", "你还好吗?");
            dictionary1.Add("Stay away from me!", "离我远点!");
            dictionary1.Add("Do you have anything to drink?", "你有喝的东西吗?");
            dictionary1.Add("Did you see the beer?", "你有没有看到啤酒?");
            dictionary1.Add("I have to go now.", "我得走了");
            dictionary1.Add("Where is the stewardess?", "空姐在哪里?");
            dictionary1.Add("Oh, water.", "哦!水");
            // From here, an item name is often followed by its description line. Each is an
            // independent key, so a name and a description with the same wording would collide in
            // Add.
            dictionary1.Add("tree", "树");
            dictionary1.Add("stone", "石头");
            dictionary1.Add("Raw wood", "未加工的木头");
            dictionary1.Add("Raw stone", "未加工的石块");
            dictionary1.Add("coal", "煤炭");
            dictionary1.Add("It's as dark as a zombie's heart.", "他们黑的像僵尸的心脏一样");
            dictionary1.Add("iron", "铁");
            dictionary1.Add("Unprocessed metal", "未加工的金属");
            dictionary1.Add(" нужно ударить сильнее ", "你要更努力才行");
            dictionary1.Add(" что то хрустнуло ", "什么东西发出刺耳的声音");
            dictionary1.Add("МНЕ НЕКУДА ПЛЫТЬ", "我不知道去哪");
            // This key starts with a space, so only text that includes that space resolves to its
            // value.
            dictionary1.Add(" хп", " 血量");
            dictionary1.Add("ingot iron", "铁锭");
            dictionary1.Add("Processed iron", "加工过的铁");
            dictionary1.Add("gunpowder", "火药");
            dictionary1.Add("The ignition powder", "点火粉");
            dictionary1.Add("string", "绳子");
            dictionary1.Add("Rope", "绳索");
            dictionary1.Add("Textile", "织物");
            dictionary1.Add("A simple and reliable substance.", "一种简单可靠的物质.");
            dictionary1.Add("Don't eat it. ", "不要吃它");
            dictionary1.Add("Canned food", "罐头食物");
            dictionary1.Add("Bolt", "螺栓");
            dictionary1.Add("Pry the lock.", "撬开锁.");
            dictionary1.Add("Ground spine", "地刺");
            dictionary1.Add("Automatic trap.", "自动陷阱");
            dictionary1.Add("thorn", "刺");
            dictionary1.Add("A fence with thorns.", "带刺的篱笆");
            dictionary1.Add("Place", "放置");
            dictionary1.Add("Delicious Christmas Candy ", "美味的圣诞糖果");
            dictionary1.Add("Fir tree toy", "树玩偶");
            dictionary1.Add("It looks like someone needs toys in the dustbin.", "有人好像需要垃圾箱里的玩具.");
            dictionary1.Add("Wooden pick", "木镐");
            dictionary1.Add("Simple quarrying tools", "简单的采石工具");
            dictionary1.Add("", "");
            dictionary1.Add("Just a chain", "只是一条链子");
            dictionary1.Add("It's just a rope", "只是一根绳子");            
            dictionary1.Add("material", "布料");
            dictionary1.Add("Simple and reliable material", "简单可靠的物质");
            // These two keys differ only in their first letter. With the case-sensitive comparer,
            // both entries are needed for either spelling to resolve, and both map to the same
            // value.
            dictionary1.Add("zombie meat", "僵尸肉");
            dictionary1.Add("Zombie meat", "僵尸肉");
            dictionary1.Add("You shouldn't eat it.", "你不应该吃它。");
            dictionary1.Add("Berry", "浆果");
            dictionary1.Add("Sweet and ripe", "甜蜜而成熟");
            dictionary1.Add("can", "罐头");
            dictionary1.Add("They are old, but very nutritious.", "它们很旧，但很有营养。");
            dictionary1.Add("pumpkin", "西瓜");
            dictionary1.Add("If it's not October, it's food.", "如果不是十月，那就是食物。");
            dictionary1.Add("a bottle of water", "一瓶水");
            dictionary1.Add("clean water", "干净的水");
            dictionary1.Add("carrot", "胡萝卜");
            dictionary1.Add("Fresh vitamin source", "新鲜维生素来源");
            dictionary1.Add("grass", "草");
            dictionary1.Add("It's not as green as it used to be.", "不像以前那么绿了。");
            dictionary1.Add("bandage", "绷带");
            dictionary1.Add("A way to mend a wound", "一种修补伤口的方法");
            dictionary1.Add("pick a lock", "开锁器");
            dictionary1.Add("Used to clink.", "用来撬锁");
            dictionary1.Add("carrot soup", "胡萝卜汤");
            dictionary1.Add("Interesting taste", "有趣的味道");
            dictionary1.Add("scrip", "纸条");
            dictionary1.Add("Some notes", "一些笔记");
            dictionary1.Add("blackboard", "木板");
            dictionary1.Add("It's made of wood", "用木板做的");
            dictionary1.Add("fish", "鱼");
            dictionary1.Add("Fish in a marsh", "沼泽地里的鱼");
            dictionary1.Add("Fishing grid", "渔网");
            dictionary1.Add("It looks like he wants to go there.", "看起来他想去那.");
            dictionary1.Add("first-aid case", "急救箱");
            dictionary1.Add("Reliable treatment", "可靠的治疗方法");
            dictionary1.Add("mushroom", "蘑菇");
            dictionary1.Add("It looks like an edible fungus.", "看起来像可食用的真菌。");
            dictionary1.Add("meat", "肉");
            dictionary1.Add("Fresh meat", "新鲜的肉");
            dictionary1.Add("steak", "牛排");
            dictionary1.Add("A steak", "一份牛排");
            dictionary1.Add("empty bottle", "空瓶子");
            dictionary1.Add("You can put water in such a bottle.", "你可以在这样的瓶子里放水。");
            dictionary1.Add("medicinal plant", "药用植物");
            dictionary1.Add("Just as effective as the highway.", "就像高速公路一样有效。");
            dictionary1.Add("Inedible slime", "不能食用的黏液");
            dictionary1.Add("I'm not sure it's worth eating.", "我不确定这是否值得吃。");
            dictionary1.Add("mushroom soup", "蘑菇汤");
            dictionary1.Add("The delicious soup", "美味的汤");
            dictionary1.Add("candies", "糖果");
            dictionary1.Add("Delicious Christmas cream", "美味的圣诞奶油");
            dictionary1.Add("decoration", "装饰品");
            dictionary1.Add("Looks like someone in the bunker needs it.", "看来地堡里有人需要。");
            dictionary1.Add("christmas trees", "圣诞树");
            dictionary1.Add("It is green in winter and summer", "冬天和夏天都是绿色的");
            dictionary1.Add("Wooden kirk", "木镐");
            dictionary1.Add("Simple mining tool", "简单采矿工具");
            dictionary1.Add("axe", "斧头");
            dictionary1.Add("A simple wooden axe.", "一个简单的木制斧头。");
            dictionary1.Add("bat", "棒子");
            dictionary1.Add("Baseball bat", "棒球棒");
            dictionary1.Add("Prepare zombies.", "准备揍僵尸");
            dictionary1.Add("I'm not ready for a zombie.", "我还没准备好迎接僵尸。");
            dictionary1.Add("backsword", "木剑");
            dictionary1.Add("We used to do this when we were kids.", "我们小时候经常这样玩。");
            dictionary1.Add("torch", "火炬");
            dictionary1.Add("Good light source less", "光源好少");
            dictionary1.Add("bulldog", "左轮手枪");
            dictionary1.Add("This is great.", "这东西真棒。");
            dictionary1.Add("slug", "左轮手枪子弹");
            dictionary1.Add("Iron jian", "铁剑");
            dictionary1.Add("Chop, chop, chop", "砍啊砍啊砍");
            dictionary1.Add("Shh.", "嘘.");
            // Dots and punctuation are compared literally too, and the value keeps the same
            // pattern of dots around the translated word.
            dictionary1.Add(".... crack .... ....", ".... 裂缝 .... ....");
            dictionary1.Add("... warning !...", "... 警告 !...");
            dictionary1.Add("skating", "滑冰");
            dictionary1.Add("Katana", "武士刀");
            dictionary1.Add("incisive", "锋利的");
            dictionary1.Add("Sharp as a razor", "像剃刀一样锋利");
            dictionary1.Add("rake", "耙子");
            dictionary1.Add("Weapons like this", "像这样的武器");
            dictionary1.Add("hammer", "锤");
            dictionary1.Add("Can destroy buildings", "可以破坏建筑物");
            dictionary1.Add("Candy broken", "糖果碎");
            dictionary1.Add("Sticky blows!", "黏糊糊的打击!");
            dictionary1.Add("big box", "大箱子");
            dictionary1.Add("Medium Wooden Chest", "存储媒介");
            dictionary1.Add("A place to store things.", "一个存放东西的地方。");
            dictionary1.Add("Wooden walls", "木墙");
            dictionary1.Add("An easy way to protect yourself", "保护自己的简单方法");
            dictionary1.Add("Wooden door hole", "木制门框");
            dictionary1.Add("Wooden window", "木质窗户");
            dictionary1.Add("Just a simple window", "只是一扇简单的窗子");
            dictionary1.Add("smelt", "冶炼");
            dictionary1.Add("You can make some gold bars from ore: fuel", "你可以从矿石中提取一些金条：燃料物");
            dictionary1.Add("campfire", "篝火");
            dictionary1.Add("It's just a bonfire. Avoid zombie", "只是一堆篝火。避免僵尸");
            dictionary1.Add("Floor stab", "落地式刺");
            dictionary1.Add("automatic trigger", "自动触发");
            dictionary1.Add("roadblock", "路障");
            dictionary1.Add("A fence with brambles", "带着荆棘的围栏");          
            dictionary1.Add("raft", "木筏");
            dictionary1.Add("Easy way to swim across the cove", "游过小海湾的简单方法");
            dictionary1.Add("trap", "陷阱");
            dictionary1.Add("Homemade trap", "自制陷阱");
            dictionary1.Add("A campfire with a pan", "带平底锅的篝火");
            dictionary1.Add("You can use it to make food.", "你可以用它来做食物。");
            dictionary1.Add("workbench", "工作台");
            dictionary1.Add("Tools to make finer things", "制作更精细东西的工具");
            dictionary1.Add("Used to make things", "用来制作东西的");
            dictionary1.Add("timber door", "木门");
            dictionary1.Add("Just a simple door", "只是一扇简单的门");
            dictionary1.Add("just a simple window", "只是一个简单的窗口");
            dictionary1.Add("Simple light for dark nights", "为黑夜准备的简单灯光");
            dictionary1.Add("Wooden Sword", "木刀");
            dictionary1.Add("When you were a kid. ", "童年回忆");
            dictionary1.Add("Cloth", "布");
            dictionary1.Add("Bandage", "绷带");
            dictionary1.Add("Easy way to heal yourself", "治愈自己的简单方法");
            dictionary1.Add("Good light for dark nights", "适合黑夜照明");
            dictionary1.Add("We can do something", "我们可以做一些东西");
            dictionary1.Add("agnail", "倒刺");
            dictionary1.Add("Barbed fence,", "带刺的栅栏,");
            dictionary1.Add("A knife a knife", "一刀一刀");
            dictionary1.Add("water purifier", "净水器");
            dictionary1.Add("Water full of empty bottles. Only in the swamp. Fuel: wood.", "装满空瓶子的水。只在沼泽地里。燃料：木材。");
            dictionary1.Add("a bottle of wine", "一瓶酒");
            dictionary1.Add("I think I can have a drink.", "我想我可以喝一杯。");
            dictionary1.Add("Scientific documents", "科学文件");
            dictionary1.Add("There are a lot of formulas that you don't quite understand.", "有很多公式，你不太明白。");
            // These keys, like some earlier ones, share a value with other differently spelled
            // keys. Many keys mapping to one value is allowed because only keys must be unique.
            dictionary1.Add("Dire Wolf", "白狼");
            dictionary1.Add("White Wolf", "白狼");
            dictionary1.Add("The white Wolf is man's best friend", "白狼是人类最好的朋友");
            dictionary1.Add("Will fill the empty bottle", "将装满空瓶子");
            dictionary1.Add("Number of the cases", "中号木箱");
            dictionary1.Add("pickaxe", "鹤嘴锄");
            dictionary1.Add("Just a pickaxe", "只是一个鹤嘴锄");            
            dictionary1.Add("Just a simple wall", "只是一堵简单的墙");
            dictionary1.Add("Wooden Wall", "木制墙壁");
            dictionary1.Add("Wooden Door", "木屋门");
            dictionary1.Add("Campfire", "营地");
            dictionary1.Add("fabric", "织物");
            dictionary1.Add("Smelter", "冶炼厂");
            dictionary1.Add("You can make some ingots.", "你可以制造一些金属锭");
            dictionary1.Add("Simple and reliable cushion", "简单可靠的垫子");
            dictionary1.Add("Memories of the past ...", "过去的记忆 ...");            
            // Entries from here on cover title, menu and settings screens.
            dictionary1.Add("TAP TO START", "点击开始游戏");
            dictionary1.Add("Mind your brains", "像素枪战—大漠求生");
            dictionary1.Add("Start New Game", "开始新游戏");
            dictionary1.Add("Load Game", "加载游戏");
            dictionary1.Add("Option", "设置");
            dictionary1.Add("Rate Us", "联系我们");
            dictionary1.Add("More Game", "更多游戏");
            dictionary1.Add("Sounds", "声音");
            dictionary1.Add("Picture quality", "图像画质");
            dictionary1.Add("Animation filter", "动画过滤器");
            dictionary1.Add("Do You have Archive?Select Your Archive", "你有存档吗?选择你的存档");
            dictionary1.Add("Choose your Character", "选择你的角色");
            dictionary1.Add("Do You Wanna Start a newGame?Or Load The History?", "你想开始新的游戏吗?还是想加载存档?");
            dictionary1.Add("TIPS!", "小贴士");
            dictionary1.Add("Welcome to play our game, hope you have a good game experience.have a good time", "欢迎玩我们的游戏，希望你有一个好的游戏体验。玩得开心");
            dictionary1.Add("Choose your archive!", "选择你的存档!");
            // Save-slot labels carry the slot number inside the key, so each slot needs its own
            // entry; a fourth slot would need a fourth key.
            dictionary1.Add("SURVIVED 1", "存档 1");
            dictionary1.Add("SURVIVED 2", "存档 2");
            dictionary1.Add("SURVIVED 3", "存档 3");
            dictionary1.Add("LOADING...", "加载中...");            
            // An entire paragraph serves as one key. A lookup succeeds only if the caller passes
            // the whole paragraph unchanged, punctuation and ellipsis included.
            dictionary1.Add("Если вы читаете это сообщение, то я скорее всего не выжила. ОНИ каким то образом пробрались на борт, я попытаюсь изолировать их в носовой части салона, но похоже мы обречены, пилоты не отвечают на сообщения, вероятно и до них добрались...", "如果你读过这个消息，我可能活不下来了。我试图把他们隔离在机舱的头部，但它看起来像是注定的，飞行员不回答的消息，他可能已经成为了他们…");
            dictionary1.Add("DontStayPut", "别呆在原地");
            dictionary1.Add("Survival", "生存");
            dictionary1.Add("CREATIVE", "建造");
            dictionary1.Add("Landing site", "着陆点");
            dictionary1.Add("Start new game", "开始新游戏");
            dictionary1.Add("Load History", "加载存档");
            dictionary1.Add("Discovery:", "发现:");
            // Fragment keys like this one keep their surrounding spaces and commas, so they
            // resolve only when passed exactly as written, not after trimming.
            dictionary1.Add(" , day : ", " , 天数 : ");
            dictionary1.Add("Appliance", "用具");
            dictionary1.Add("knapsack", "背包");
            dictionary1.Add("Container", "箱子");
            dictionary1.Add("To pursue", "更高的追求");
            dictionary1.Add("All", "所有");
            dictionary1.Add("Division", "分开");
            dictionary1.Add("Abandon", "丢弃");
            dictionary1.Add("Delete", "删除");
            dictionary1.Add("Utilize", "使用");
            dictionary1.Add("Food", "食物");
            dictionary1.Add("Arms", "武器");
            dictionary1.Add("Structure", "构造");
            dictionary1.Add("Task", "任务");
            dictionary1.Add("Resources", "资源");
            dictionary1.Add("Kraft formula", "克拉夫塔的配方");
            dictionary1.Add("Prescription", "建造配方");
            dictionary1.Add("Empty", "空白");
            dictionary1.Add("Treatment :", "治疗 :");
            dictionary1.Add("Water", "水");
            dictionary1.Add("Battle Losses", "战斗损失");
            dictionary1.Add("Mining Efficiency", "开采效率");
            dictionary1.Add("Need", "需要");
            dictionary1.Add("Workbench", "工作台");
            dictionary1.Add("Write", "制造");
            dictionary1.Add("Build", "建造");
            dictionary1.Add("Search on map ...", "在地图上搜索 ...");
            dictionary1.Add("Positive tasks", "积极任务");
            dictionary1.Add("Completed", "完整");
            dictionary1.Add("walk", "行走");
            dictionary1.Add("Connected :", "相关的 :");
            // Identifier-style keys with no spaces, such as this one, 'DontStayPut', 'WATCHVIDEO'
            // and 'ToUnlockThisFunction', are matched the same way as display sentences.
            dictionary1.Add("SaveGameAndMenu", "保存并返回主界面");
            dictionary1.Add("Save", "保存");
            dictionary1.Add("New task! ", "新任务!");
            dictionary1.Add("You can't survive :(", "你生存失败了 :(");
            dictionary1.Add("Back to Menu", "返回主页面");
            dictionary1.Add("You live on the island: ", "你在这个岛上活了: ");
            dictionary1.Add("Vanish", "消逝");
            dictionary1.Add("Call a Pet", "叫宠物");
            dictionary1.Add("Recall Pets", "召回宠物");
            dictionary1.Add("Pets", "宠物");
            dictionary1.Add("Shop", "商店");
            dictionary1.Add("Support developers, buy a pet! ", "观看视频免费获得宠物");
            dictionary1.Add("White wolf", "白狼");
            // The rich-text color tag is part of the key, so a lookup must include the tag. The
            // value carries no tag, so the returned text has no color markup.
            dictionary1.Add("Pets are added to account <color=yellow>Always</color>, start a new game or rearrange the app, do not need to buy again! When you die, you have to wait for a while before you call him. Your pet list can be viewed from the menu. ", "观看三次视频即可免费获得一只宠物，当你被击败的时候，你需要等待一段时间后，才可以重新召唤宠物。宠物名单可以从菜单中查看。");
            dictionary1.Add("You're sure you're ready. Leave the map?", "你确定你准备好了.离开地图?");
            dictionary1.Add("Purchase complete", "购买完成");
            dictionary1.Add("Thank you for buying our products!", "感谢你支持我们的游戏");
            dictionary1.Add("About a month ago", "大概一个月前");
            dictionary1.Add("candy", "糖果");
            dictionary1.Add("Место крушения", "失事地点");
            dictionary1.Add("Военный бункер", "军用矿厂");
            dictionary1.Add("Старый магазин", "老店");
            dictionary1.Add("Закусочная DIN'R", "快餐店");
            dictionary1.Add("List", "列表");
            dictionary1.Add("Remove tag from screen", "从屏幕上删除标记");
            dictionary1.Add("ship", "船");
            dictionary1.Add("funnel", "基地");
            dictionary1.Add("Jack", "杰克");
            dictionary1.Add("aircraft", "飞机");
            dictionary1.Add("Home", "家");
            dictionary1.Add("Warehouse", "仓库");
            dictionary1.Add("Get all", "全部拿走");
            dictionary1.Add("Чемодан", "箱子");
            dictionary1.Add("Case", "箱子");
            dictionary1.Add("Barre", "把杆");
            dictionary1.Add("Positioning rod", "定位棒");
            dictionary1.Add("Move the lock to the left", "向左移动");
            dictionary1.Add("Move the lock to the right", "向右移动");
            dictionary1.Add("Unlocker remaining: ", "开锁器剩余: ");
            dictionary1.Add("Description", "说明");
            dictionary1.Add("received: ", "收到: ");
            // Key and value are identical here, so the lookup hits and returns the same English
            // text rather than falling back to a default.
            dictionary1.Add("It's impossible to save on this map.", "It's impossible to save on this map.");
            // Quest titles and their longer description paragraphs follow; each description is
            // keyed by its full text.
            dictionary1.Add("Scientists ask you to find five pieces of zombie meat for research purposes. Find and kill zombies, put their meat. (In the dark night, there is a chance to find higher zombies)", "科学家要求你找到五块僵尸肉用于研究。找到并杀死僵尸，放他们的肉。（在黑暗的夜晚，有机会找到更高的僵尸）");
            dictionary1.Add("Find the scientist.", "找到科学家");
            dictionary1.Add("There seems to be a scientific base nearby, which is a military bunker, and we should find it. (On the map) ", "附近似乎有一个科学基地，那是一个军事掩体，我们应该找到它。(在地图上)");
            dictionary1.Add("Let Jack have a drink. (Supplementary)", "让杰克喝一杯。（补充）");
            dictionary1.Add("Jack, I met on the roof of a house and asked him for a special drink. I agreed. I don't know what kind of drink is unique and where to find it.", "杰克，我在一栋房子的屋顶上遇见他，要他喝一杯特别的酒。我同意了。我不知道哪种饮料是独一无二的，在哪里能找到。");
            dictionary1.Add("Find the first aid kit.", "找到急救箱");
            dictionary1.Add("At the site of your crash, you found a wrecked convoy of scientists. One of them is still alive. (Please give him a first aid kit. )", "在你坠机的地方，你发现了一支遇难的科学家车队。其中一个还活着。（请给他一个急救箱。）");
            dictionary1.Add("Make a bonfire", "生一堆火");
            dictionary1.Add("The wounded scientist asked you to turn on the bonfire to keep warm. (In order to disperse the campfire, you need to go into the building menu and put the campfire on the ground)", "受伤的科学家让你打开篝火取暖。（为了驱散营火，你需要进入建筑菜单，把营火放在地上）");
            dictionary1.Add("Find the secret file.", "找到秘密文件");
            dictionary1.Add("The scientists took me from an airliner and I was going to the crash site. ", "科学家们把我从一架飞机上带到坠机地点。");
            dictionary1.Add("With Jack. ", "拜访杰克");
            dictionary1.Add("Scientists asked me and Jack Norton to defend against zombies.", "科学家让我和杰克·诺顿对抗僵尸。");
            dictionary1.Add("Set up fortifications.", "建立防御工事。");
            dictionary1.Add("Build the defenses that Liek taught you. (you need to put at least 4 wooden bappikadb)", "建立列克教你的防御系统。（至少需要放置4个木制的栅栏）");
            dictionary1.Add("Destroy zombie wave.", "消灭僵尸波");
            dictionary1.Add("To the bunker moving crowds of zombies, destroy them all. (each wave will be marked on the map)", "去掩体里移动的僵尸，把他们全部摧毁。（每波都会在地图上标出）");
            dictionary1.Add("Picking trees", "采摘树木");
            dictionary1.Add("A man in elvish costume asked you to get a Christmas tree on a nearby island, so scientists can celebrate the new year. A boat to the south.", "一个穿着精灵服装的男人让你在附近的岛上买一棵圣诞树，这样科学家们就可以庆祝新年了。向南航行的船。");
            dictionary1.Add("Get the toys", "去拿玩具");
            dictionary1.Add("A man in elvish clothes asked you to buy Christmas tree toys on a nearby island. A boat to the south.", "一个穿着精灵服装的男人让你在附近的一个岛上买圣诞树玩具。向南航行的船。");
            dictionary1.Add("Watch TV :", "观看视频 :");
            dictionary1.Add("MAX. ", "最大值. ");
            dictionary1.Add("* hoarse *", "* 嘶哑声 *");
            dictionary1.Add("* hoarse * Anyone Hlep me！", "* 嘶哑声 * 可有人 ! ");
            dictionary1.Add(".. Anyone ..", ".. 有人吗 ..");
            dictionary1.Add("... AAAA ...", "... 啊啊啊 ...");
            dictionary1.Add(".. A-Ah ..", " .. 啊-啊啊 .. ");
            dictionary1.Add("Where did the snowman get you?", "从哪里来的?");
            // These keys are padded with runs of spaces on both sides, and two different padded
            // keys map to the same value. The padding must match exactly for either key to
            // resolve.
            dictionary1.Add("    УГОЛЬНЫЙ КАМЕНЬ     ", "石头");
            dictionary1.Add("    КАМЕНЬ С МЕТАЛЛОМ     ", "金属");
            dictionary1.Add("    ДЕРЕВО!   ", "木头");
            dictionary1.Add("    КАМЕНЬ   ", "石头");
            dictionary1.Add("Sandbox mode", "创造和生存");
            dictionary1.Add("Do you wanna delete your history?", "你想要删除以前的记录吗?");
            // 'NULL' and 'HAVE' are ordinary string keys, not null values; a lookup with the
            // four-letter text 'NULL' finds this entry.
            dictionary1.Add("NULL", "无记录");
            dictionary1.Add("HAVE", "有");
            dictionary1.Add("Survival mode", "任务与剧情");
            dictionary1.Add("Double Click to enable or disable fly mode.", "双击即可体验飞行");
            dictionary1.Add("Food Preference:", "最爱的食物:");
            dictionary1.Add("Revive nearby will cost you", "购买宠物需要付出以下代价");
            dictionary1.Add("CANCEL", "取消");
            // Short uppercase captions such as OK, CANCEL and BUY sit among longer sentences.
            // Insertion order has no effect on lookup.
            dictionary1.Add("OK", "好的");
            dictionary1.Add("BUY", "购买");
            dictionary1.Add("MENU", "菜单");
            dictionary1.Add("Zombie Gromla", "僵尸格罗姆拉");
            dictionary1.Add("Weak zombie", "弱僵尸");
            // This key contains a long run of inner spaces after its first token; the whole
            // string, spaces included, is the key.
            dictionary1.Add("05.06                                          Наш научный отряд выдвинулся к радиомаяку. Нам необходимо провести починку и передать важное сообщение от наших ученых на континент. Бункер с учеными сейчас безопасен.", "05.06                                          我们的科学团队已经向信标.我们需要修理和发送一个重要的消息从我们的科学家到非洲大陆.与科学家的掩体是安全的.");            
            dictionary1.Add("Division x", "分开 x");
            dictionary1.Add("VILLAGE NAME:", "玩家:");
            dictionary1.Add("HARD", "困难");
            dictionary1.Add("WORLD  NAME", "我的世界名字");
            dictionary1.Add("PEACE", "和平");
            dictionary1.Add("EASY", "简单");
            dictionary1.Add("USUAL", "通常");
            dictionary1.Add("CREATE  WORLD", "创造一个世界");
            dictionary1.Add("SELECT", "选择");
            dictionary1.Add("CREATE", "创建");
            dictionary1.Add("EDIT", "编辑");
            dictionary1.Add("NOT CREATED", "没有建造");
            dictionary1.Add("Watching advertisements", "观看广告可以获得资源");
            dictionary1.Add("The mount will cost you", "购买宠物需要花费");
            dictionary1.Add("Click to unlock function", "看视频解锁飞行");
            dictionary1.Add("CRAFT", "选择");
            dictionary1.Add("OR", "或者");
            dictionary1.Add("You don't have enough ", "你没有足够的");
            dictionary1.Add("Lack of favorability.", "宠物缺乏好感度");
            dictionary1.Add("No mount selected yet.", "尚未选择宠物");
            dictionary1.Add("You can't summon mount in dungeons.", "你不能在地下城选择宠物");
            dictionary1.Add("Watch Ad to get the function", "观看视频解锁创造功能");
            dictionary1.Add("ToUnlockThisFunction", "次解锁功能");
            // This is the last pair of the Chinese block. After it the table holds every entry,
            // and further InitText calls leave it untouched.
            dictionary1.Add("Your Village Name.", "我的世界名字");
        }
        else if (lan == GameLanguage.Language_EN)
        {
            // The English branch adds only this one pair and has no emptiness check. With a fresh
            // table it becomes the only entry. If the Chinese block has already added 'Watching
            // advertisements', or this branch runs a second time, Add throws ArgumentException
            // because the key exists.
            dictionary1.Add("Watching advertisements", "Watching advertisements can get a lot of resources");            
        }
    }          
    /// <summary>
    /// 获取对应文本
    /// </summary>
    public static string GetLocalizeTextByKey(string key, string defValue)
    {
        // Looks up key and falls back to defValue. Example after InitText: key 'PLAY' hits and
        // returns its mapped value, while key 'Play' misses because matching is case-sensitive, so
        // defValue comes back.
        string text = defValue;

        // IsNullOrEmpty short-circuits before TryGetValue, which throws ArgumentNullException on a
        // null key. When TryGetValue misses, it overwrites text with null, so text no longer holds
        // defValue after a miss.
        if (!string.IsNullOrEmpty(key) && dictionary1.TryGetValue(key, out text))
        {
            return text;
        }
        // Diagnostic logging runs on every miss. This line repeats the lookup, guarded by key !=
        // null for the same null-key reason. The next two lines print the key and the current
        // text, which is null after a miss on a non-empty key.
        Debug.Log("33333333333" + (key != null && dictionary1.TryGetValue(key, out text)));
        Debug.Log("44444" + key);
        Debug.Log("55555" + text);
        // Returns defValue directly rather than text, because TryGetValue may have reset text to
        // null.
        return defValue;
    }
    /// <summary>
    /// 获取对应文本
    /// </summary>
    public static string GetLocalizeTextByKey(string key)
    {
        // Overload without a fallback: a null or empty key skips the dictionary and returns
        // string.Empty.
        string text = string.Empty;

        // On a hit, text holds the mapped value and is returned. On a miss with a non-empty key,
        // TryGetValue sets text to null, so the caller receives null rather than string.Empty.
        if (!string.IsNullOrEmpty(key) && dictionary1.TryGetValue(key, out text))
        {
            return text;
        }
        // Reached only on a miss. The result is string.Empty when key was null or empty, and null
        // when a non-empty key was not found.
        return text;
    }
}
