/*
 * Drives the world-selection menu by keeping one UISelectWorldEntry row per saved world, matched
 * by position to WorldInfoManager.worldInfoList. Show builds any missing rows from the prefab,
 * resets the mode and refreshes every row. Rows must exist before RefreshWorldList, SelectWorld or
 * DeleteWorld can find anything. Selecting, creating and deleting all work through a list index,
 * and entering a world copies its settings into GlobalData before the interlude scene is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuSelect : NewUIBase	
{
    /// <summary>
    /// Passed to each row through SetInfo; ChangeMode flips between the two values and Show puts it
    /// back to Normal.
    /// </summary>
    public enum SelectMode
    {
        Normal,
        Edit,
    }

	[UnityEngine.Serialization.FormerlySerializedAs("imgEdit")]
	public UISprite editImager = null; //编辑Mode的标志

	[UnityEngine.Serialization.FormerlySerializedAs("normalSpriteName")]
	public string unselectSpriteName;
	[UnityEngine.Serialization.FormerlySerializedAs("editSpriteName")]
	public string selectSpriteName;

	[UnityEngine.Serialization.FormerlySerializedAs("worldList")]
	public UIScrollView listWord_ts = null; //存储列表的list

	[UnityEngine.Serialization.FormerlySerializedAs("listFirstPos")]
	public Transform firstPosition;

	[UnityEngine.Serialization.FormerlySerializedAs("listSecondPos")]
	public Transform secondPosition;

	public float listOffset;

	/// <summary>
	/// Row i here stands for world i everywhere in this class. Rows are only ever added, never
	/// destroyed, so after a deletion this list can be longer than the world list.
	/// </summary>
	private List<UISelectWorldEntry> uiWorldEntrys = new List<UISelectWorldEntry>();

	[UnityEngine.Serialization.FormerlySerializedAs("worldEntryPrefab")]
	public GameObject worldPre = null;//prefab 保存
    public SelectMode mode = SelectMode.Normal;

    //是否是第一次进入游戏
    public static int IsFirstEnterWorld = 0;

    public GameObject NewFinger = null;

    public UIButton btClose;
    public UIButton btShowAd;
    public UIButton btDailyBouns;
    public UIButton achievement;
    public UIButton btEdit;
    public UIButton btSelect;

    public GameObject Nulltext;



    /// <summary>
    /// The rows are redrawn right after the switch so each one receives the new mode.
    /// </summary>
    public void ChangeMode()
    {
		MonoInstance<ButtonSoundController>.instance.Play();
        if (mode == SelectMode.Normal)
        {
            mode = SelectMode.Edit;
           
        }
        else if (mode == SelectMode.Edit)
        {
            mode = SelectMode.Normal;
            
        }

        RefreshWorldList();
    }

	//新建按钮
	public void CreateNewWorld()
	{
		MonoInstance<ButtonSoundController>.instance.Play();
		// If this returns null, the PlayerPrefs mark and the scene change are skipped, but the
		// first-game flags below are still cleared.
		var worldInfo = WorldInfoManager.CreateNewWorld();
		if (worldInfo != null) {
			// This is the same WORLD plus id key that EnterWorld reads into IsFirstEnterWorld.
			PlayerPrefs.SetInt ("WORLD" + worldInfo.id, 1);
		}

		PlayerPrefs.SetInt ("FIRSTGAME", 0);
		MonoInstance<S_MainMenuController>.instance.FirstGamePlay = 0;

		if (worldInfo != null) {
			EnterWorld (worldInfo);
		}
	}

	//删除地图
	public void DeleteWorld(UISelectWorldEntry entry)
	{
		MonoInstance<ButtonSoundController>.instance.Play();
		for (int i = 0; i < uiWorldEntrys.Count; i++)
		{
			// uiWorldEntrys 保存的是预设实例化对象;
			if(uiWorldEntrys[i] != entry)
				continue;

            // The matching row's index is passed as the world index, which only holds while rows
            // and worldInfoList keep the same order.
            WorldInfoManager.DeleteWorld(i);
            // With three worlds, deleting index 1 leaves two, so rows 0 and 1 take the shifted
            // worlds and row 2 is hidden.
            RefreshWorldList();

            // Blanks the big select view with empty strings when an instance exists.
            if(MonoInstance<CytarenClass_BigSelect>.instance != null)
            {
                MonoInstance<CytarenClass_BigSelect>.instance.setWorldInfo(string.Empty,string.Empty,string.Empty);
            }

			// Stops at the first match because the world list has just changed under the loop.
			return;
		}
	}
		
	private void EnterWorld (WorldInfo worldInfo)
	{
        PlayerPrefs.SetInt("FirstRate", 1);
        HomeKey.handAd = true;

			GlobalData.GameDifficulty = worldInfo.GameDifficulty;
			GlobalData.GameModel = worldInfo.GameMode;
			GlobalData.worldID = worldInfo.id;  //世界的ID

            // Reads 1 when no key exists for this id.
            IsFirstEnterWorld = PlayerPrefs.GetInt("WORLD"+worldInfo.id, 1);

			GlobalData.interludeType = GlobalData.InterludeType.ToGame;
			GlobalData.isTutorial = false;
			Application.LoadLevel("interlude");
        Platform.CloseFeatureView();
	}
    public override void Hide()
    {
        base.Hide();
        Platform.CloseFeatureView();
    }

    private void InstanceItems()
    {
		var worldInfoList = WorldInfoManager.worldInfoList;
		// New rows are made only when there are fewer rows than worlds. Otherwise nothing is
		// added, and RefreshWorldList hides the surplus rows.
		if (uiWorldEntrys.Count < worldInfoList.Count) 
		{
			var begin = uiWorldEntrys.Count;
			var end = worldInfoList.Count;
			// Each row is stacked downward from firstPosition, listOffset apart, at slot i +
			// begin; with begin 0 and listOffset 100, i = 2 sits 200 units below the first.
			for (int i = 0; i < end; i++) 
			{
				//获取prefab实例化的对象WorldEntry.prefab；
				var child = NGUITools.AddChild(listWord_ts.gameObject, worldPre);

				//实例的对象的scale
				child.transform.localScale = new Vector3(0.5f,0.5f,1.0f);

				//在Panel所在平面的位置！
				child.transform.localPosition = firstPosition.localPosition + new Vector3(0, -listOffset * (i + begin), 0);

				var result = child.GetComponent<UISelectWorldEntry>();
				result.uiSelect = this;
				
				uiWorldEntrys.Add(result);
			}
		} 
    }
    //各种刷新
    private void RefreshWorldList()
    {
		var worldInfoList = WorldInfoManager.worldInfoList;
		// The loop walks rows, not worlds: a row with a matching world gets that world and the
		// current mode and is shown, while extra rows are hidden.
		for (int i = 0; i < uiWorldEntrys.Count; i++)
		{
			if (i < worldInfoList.Count)
			{
				uiWorldEntrys[i].SetInfo(worldInfoList[i], mode);
				uiWorldEntrys[i].Show();
			}
			else
			{
				uiWorldEntrys[i].Hide();
			}
		}
    }

    /// <summary>
    /// A row that is not in the list matches nothing, so no world is entered.
    /// </summary>
    public void SelectWorld(UISelectWorldEntry entry)
	{
		var worldInfoList = WorldInfoManager.worldInfoList;
		MonoInstance<ButtonSoundController>.instance.Play();
        for (var i = 0; i < uiWorldEntrys.Count; i++)
        {
			if (uiWorldEntrys[i] != entry)
                continue;
            EnterWorld(worldInfoList[i]);
            break;
        }
    }
   

    /// <summary>
    /// The empty-state styling is chosen from the rows that exist at the moment Start runs, and
    /// only Show fills that list.
    /// </summary>
    public void Start()
   {
        if (uiWorldEntrys.Count == 0)
        {
			Debug.Log("bainhcneghuise==================================");
            btSelect.GetComponent<UIButton>().enabled = false;
            btEdit.GetComponent<UISprite>().color = new Color(0, 0, 0,0.5725f);
            btSelect.GetComponent<UISprite>().color = new Color(0, 0, 0, 0.5725f);
            Nulltext.SetActive(true);
        }
        else
        {
			Debug.Log("bianchengbaise=====================================");
            btSelect.GetComponent<UIButton>().enabled = true;
            Nulltext.SetActive(false);
			Debug.Log("btselect.color===================" + btSelect.GetComponent<UISprite>().color);
            btEdit.GetComponent<UISprite>().color = new Color(180 / 255f, 179 / 255f, 69 / 255f, 216 / 255f);
            btSelect.GetComponent<UISprite>().color = new Color(180/255f,179/255f,69/255f,216/255f);
        }
    }

   private void EnterMyWorld()
   {
       // GetInt returns 0 for a missing key, so the first call creates and enters a new world, and
       // later calls enter the first listed world.
       if (PlayerPrefs.GetInt("EnterMyWorld") == 0)
       {
           //新版本打开会进入引导地图序列1-6，重开一个自己的地图进行游戏
           PlayerPrefs.SetInt("EnterMyWorld", 1);
           CreateNewWorld();
       }
       else
       {
           //不是新版本就直接进入地图列表第一个。
           var worldInfoList = WorldInfoManager.worldInfoList;
           if (worldInfoList == null || worldInfoList.Count < 1)
           {
               Debug.Log("worldInfoList is error!!!!");
               return;
           }
           EnterWorld(worldInfoList[0]);
           Debug.Log("enter the first world!!!!!!!!!!");
       }
    }

    //新的选择地图方法
    public void NewSelectWorld()
    {
		// The row to enter comes from the CytarenClass_BigSelect instance rather than from a click
		// argument.
		var selectEntry = MonoInstance<CytarenClass_BigSelect>.instance.uISelectWorldEntry;

		var worldInfoList = WorldInfoManager.worldInfoList;

		MonoInstance<ButtonSoundController>.instance.Play();

        // With no rows, both buttons are greyed and nothing is entered.
        if (uiWorldEntrys.Count == 0)
        {
            btSelect.GetComponent<UISprite>().color = Color.gray;
            btEdit.GetComponent<UISprite>().color = Color.gray;
            return;
        }

		for (int i = 0; i < uiWorldEntrys.Count; i++)
		{
			if (uiWorldEntrys[i] != selectEntry)
				continue;
			
			EnterWorld(worldInfoList[i]);
			break;
		}
	}

	public override void Show()
	{
		// Rows are built before base.Show. They are refreshed after the mode reset, so every
		// visible row starts in Normal mode.
		InstanceItems();


		base.Show();
		mode = SelectMode.Normal;

		RefreshWorldList();
		listWord_ts.ResetPosition();
        Platform.ShowFeatureView(0);
        // These three buttons are hidden every time the menu opens.
        btDailyBouns.gameObject.SetActive(false);
        achievement.gameObject.SetActive(false);
        btShowAd.gameObject.SetActive(false);
    }

    public void ToCreateNewWorldPn()
    {
        // The overridden Hide also closes the feature view before the create-world panel is
        // activated.
        Hide();
        MonoInstance<S_MainMenuController>.instance.pnCreateNewWorld.gameObject.SetActive(true);
    }
}
