/*
 * Runs a tutorial as an ordered list of Tutorial steps for the world given by GlobalData.worldID.
 * In a tutorial world, Start builds six initializors and Initialize runs the matching one, which
 * fills tutorialList, then sets the index to -1. Once the scene has run two seconds and the world
 * is loaded, Update enters step 0. After that it polls the current step's CheckComplete and, when
 * it returns true, calls OnComplete and then Enter on the next step. Two seconds after the last
 * step, the quit menu is shown and the manager disables itself, and Continue or EnterNext then
 * resume play. Other game code reports dug and placed blocks, compounds and building events here
 * so the current step can read them.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoInstance<TutorialManager>
{
	private const float TIME_LIMIT = 2f;

	public InputHandler inputHandler;

	public Transform trTutorialPanel;

	public UISprite arrowUp;

	public UISprite arrowRight;

	public GameObject objBlackMask;

	public GameObject objCutoutMask;

	public Transform trCutoutMask;

	public GameObject imgFinger;

	public GameObject imgCircle;

	public GameObject imgArrow;

	public GameObject objPressWave;

	public GameObject indicateLight;

	public GameObject objIndicateArrow;

	public Transform trIndicateArrow;

	public Animation tutorialAnimation;

	private List<Tutorial> _tutorialList;

	/// <summary>
	/// Holds -1 before the first step and tutorialList.Count after the last. The range checks in
	/// the forwarding methods and in Update depend on both of these ends.
	/// </summary>
	private int currentTutorialIndex;

	public GameObject forbidPlanePrefab;

	public List<GameObject> forbidPlaneList;

	public EntityLiving entityEnemy;

	public EntityLiving entityToBeTamed;

	public EntityLiving entitySummoned;

	public GameObject quitMenu;

	public GameObject quitMenu_10_30;

	public GameObject btSkip;

	public MockInput mockInput = new MockInput();

	/// <summary>
	/// Holds each dug block type once, until ClearBlockList is called. It stays null until
	/// Initialize runs.
	/// </summary>
	private List<BlockType> diggedBlocks;

	private List<BlockType> placedBlocks;

	/// <summary>
	/// Only the latest compound is kept. SelectCompound and AddCompoundToQueue overwrite these
	/// values, and CheckCompound and CheckConverterCompound compare them by itemTo.
	/// </summary>
	private Compound selectedCompound;

	private Compound addedCompound;

	private List<ITutorialInitializor> tutorialInitializorList;

	private float lastTutorialChangeTime;

	public bool fullDropProbability;

	public bool unlockPortal;

	public bool forbidFurnance;

	public bool EnableUpdate { get; set; }

	public List<Tutorial> tutorialList
	{
		get
		{
			return _tutorialList;
		}
		set
		{
			_tutorialList = value;
		}
	}

	public Vector3i WheatPos { get; set; }

	public Vector3i OvenPos { get; set; }

	public bool IsFeeded { get; set; }

	public bool IsEated { get; set; }

	public bool IsSummoned { get; set; }

	public bool IsConverterFinished { get; set; }

	public bool IsPloughed { get; set; }

	public bool IsFuelOK { get; set; }

	public bool IsFeedOK { get; set; }

	public bool IsTamed { get; set; }

	public void AddCompoundToQueue(Compound c)
	{
		addedCompound = c;
	}

	/// <summary>
	/// Forwards the call only when the current step is a TutorialWheatGrowth. For any other step,
	/// or an index out of range, the call does nothing.
	/// </summary>
	public void ChangeAfterDark()
	{
		if (currentTutorialIndex >= 0 && currentTutorialIndex < _tutorialList.Count)
		{
			TutorialWheatGrowth tutorialWheatGrowth = _tutorialList[currentTutorialIndex] as TutorialWheatGrowth;
			if (tutorialWheatGrowth != null)
			{
				tutorialWheatGrowth.GrowUp();
			}
		}
	}

	public void CheckAndRevert(Vector3i position)
	{
		if (currentTutorialIndex < 0 || currentTutorialIndex >= _tutorialList.Count)
		{
			return;
		}
		TutorialCompleteBuilding tutorialCompleteBuilding = _tutorialList[currentTutorialIndex] as TutorialCompleteBuilding;
		if (tutorialCompleteBuilding != null)
		{
			tutorialCompleteBuilding.CheckAndRevert(position);
		}
		TutorialPortalComplete tutorialPortalComplete = _tutorialList[currentTutorialIndex] as TutorialPortalComplete;
		if (tutorialPortalComplete != null)
		{
			tutorialPortalComplete.CheckAndRevert(position);
		}
		TutorialPortalCoreComplete tutorialPortalCoreComplete = _tutorialList[currentTutorialIndex] as TutorialPortalCoreComplete;
		if (tutorialPortalCoreComplete != null)
		{
			tutorialPortalCoreComplete.CheckAndRevert(position);
		}
	}

	public bool CheckBlock(BlockType type)
	{
		for (int i = 0; i < diggedBlocks.Count; i++)
		{
			if (diggedBlocks[i] == type)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns true when the index is out of range or the current step is none of these types. A
	/// TutorialCompleteBuilding step is notified, but the method still returns true; only the two
	/// portal steps decide the result.
	/// </summary>
	public bool CheckBuildingComplete(BlockType blockType, Vector3i position)
	{
		if (currentTutorialIndex >= 0 && currentTutorialIndex < _tutorialList.Count)
		{
			TutorialCompleteBuilding tutorialCompleteBuilding = _tutorialList[currentTutorialIndex] as TutorialCompleteBuilding;
			if (tutorialCompleteBuilding != null)
			{
				tutorialCompleteBuilding.CheckBuildingComplete(blockType, position);
				return true;
			}
			TutorialPortalComplete tutorialPortalComplete = _tutorialList[currentTutorialIndex] as TutorialPortalComplete;
			if (tutorialPortalComplete != null)
			{
				return tutorialPortalComplete.CheckBuildingComplete(blockType, position);
			}
			TutorialPortalCoreComplete tutorialPortalCoreComplete = _tutorialList[currentTutorialIndex] as TutorialPortalCoreComplete;
			if (tutorialPortalCoreComplete != null)
			{
				return tutorialPortalCoreComplete.CheckBuildingComplete(blockType, position);
			}
		}
		return true;
	}

	public bool CheckCompound(int id)
	{
		return selectedCompound != null && selectedCompound.itemTo == id;
	}

	public bool CheckConverterCompound(int id)
	{
		return addedCompound != null && addedCompound.itemTo == id;
	}

	public bool CheckPlacedBlock(BlockType type)
	{
		for (int i = 0; i < placedBlocks.Count; i++)
		{
			if (placedBlocks[i] == type)
			{
				return true;
			}
		}
		return false;
	}

	public void ClearBlockList()
	{
		diggedBlocks.Clear();
	}

	public void ClearPlacedBlockList()
	{
		placedBlocks.Clear();
	}

	/// <summary>
	/// Undoes QuitTutorial: it resumes time, hides the quit menu and shows the playing UI. The
	/// player can then move and rotate but cannot interact or dig.
	/// </summary>
	public void Continue()
	{
		MonoInstance<TimeManager>.instance.Resume();
		NGUITools.SetActive(quitMenu, false);
		NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, true);
		ShowUIPlaying();
		Platform.FlurryTutorialStay(GlobalData.worldID);
		inputHandler.isMovable = true;
		inputHandler.isRotatable = true;
		inputHandler.isInteractable = false;
		inputHandler.isDiggable = false;
		btSkip.GetComponent<TweenScale>().enabled = true;
	}

	/// <summary>
	/// From world 5 the next id is 6, which returns to the title instead of loading a level.
	/// Otherwise, for example world 2 becomes 3, tutorial mode stays on, and the interlude scene is
	/// loaded.
	/// </summary>
	public void EnterNext()
	{
		MonoInstance<TimeManager>.instance.Resume();
		int num = GlobalData.worldID + 1;
		Platform.FlurryTutorialNext(num);
		if (num >= 6)
		{
			MonoInstance<GameSceneController>.instance.BackToTitle();
			return;
		}
		GlobalData.worldID = num;
		GlobalData.interludeType = GlobalData.InterludeType.ToGame;
		GlobalData.isTutorial = true;
		Application.LoadLevel("interlude");
	}

	public void HidePressFinger()
	{
		MonoInstance<TutorialManager>.instance.imgFinger.active = false;
		MonoInstance<TutorialManager>.instance.StopAnimation();
	}

	/// <summary>
	/// An out-of-range worldID, such as -1 or 9, falls back to the first initializor, but the raw
	/// id is still reported. The block lists are created here, so block tracking needs Initialize
	/// to have run first.
	/// </summary>
	public void Initialize()
	{
		int worldID = GlobalData.worldID;
		if (worldID < 0 || worldID >= tutorialInitializorList.Count)
		{
			tutorialInitializorList[0].Initialize();
		}
		else
		{
			tutorialInitializorList[worldID].Initialize();
		}
		Platform.FlurryTutorialEnter(worldID);
		currentTutorialIndex = -1;
		diggedBlocks = new List<BlockType>();
		placedBlocks = new List<BlockType>();
	}

	/// <summary>
	/// A type is added only if it is not already listed, so repeated digs of one type leave a
	/// single entry.
	/// </summary>
	public void InsertBlock(BlockType type)
	{
		if (!CheckBlock(type))
		{
			diggedBlocks.Add(type);
		}
	}

	public void InsertPlacedBlock(BlockType type)
	{
		if (!CheckPlacedBlock(type))
		{
			placedBlocks.Add(type);
		}
	}

	public void PlayAnimation(string animName)
	{
		tutorialAnimation.Play(animName);
	}

	/// <summary>
	/// Stops time and hides the playing UI behind the quit menu. Unlike Initialize, OnQuit runs
	/// only for an in-range worldID and has no fallback.
	/// </summary>
	private void QuitTutorial()
	{
		MonoInstance<TimeManager>.instance.Stop();
		NGUITools.SetActive(quitMenu, true);
		NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, false);
		MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
		int worldID = GlobalData.worldID;
		if (worldID >= 0 && worldID < tutorialInitializorList.Count)
		{
			tutorialInitializorList[worldID].OnQuit();
		}
	}

	public void RecordTutorialQuit()
	{
		Platform.FlurryTutorialQuit(GlobalData.worldID);
	}

	public void SelectCompound(Compound c)
	{
		selectedCompound = c;
	}

	public void ShowPressFinger(Vector3 position)
	{
		MonoInstance<TutorialManager>.instance.imgFinger.active = true;
		MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = position;
		MonoInstance<TutorialManager>.instance.PlayAnimation("fingerPress");
	}

	public void ShowUIPlaying()
	{
		NGUITools.SetActive(MonoInstance<TutorialManager>.instance.btSkip, true);
		MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.btPause.gameObject.active = true;
		// Only after the last step are the joystick restored and any open portal interface hidden.
		// While a step is running, the joystick is left as that step set it.
		if (currentTutorialIndex >= _tutorialList.Count)
		{
			MonoInstance<GameSceneController>.instance.uiPlaying.joyStick.Show();
			MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
			MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
			if (MonoInstance<GameSceneController>.instance.uiPortal.gameObject.active)
			{
				MonoInstance<GameSceneController>.instance.HidePortalInterface();
			}
		}
	}

	private void Start()
	{
		if (MonoInstance<World>.instance.isTutorial)
		{
			// The order of the Add calls decides which worldID each initializor serves, from index
			// 0 for basic to index 5 for mount.
			tutorialInitializorList = new List<ITutorialInitializor>();
			tutorialInitializorList.Add(new TutorialBasicInitializor());
			tutorialInitializorList.Add(new TutorialBuildInitializor());
			tutorialInitializorList.Add(new TutorialCombatInitializor());
			tutorialInitializorList.Add(new TutorialPlantAndFoodInitializor());
			tutorialInitializorList.Add(new TutorialPortalInitializor());
			tutorialInitializorList.Add(new TutorialMountInitializor());
			Initialize();
		}
		else
		{
			// Outside a tutorial world the component turns itself off, so Update never runs and
			// the step list stays null.
			base.enabled = false;
		}
	}

	public void StopAnimation()
	{
		tutorialAnimation.Stop();
	}

	private void Update()
	{
		if (!(MonoInstance<TimeManager>.instance.sceneTime >= 2f) || !MonoInstance<World>.instance.isLoaded || _tutorialList == null)
		{
			return;
		}
		// Past the last step: after two seconds have passed since the final change, the quit menu
		// is shown, and disabling the component keeps it from being shown again.
		if (currentTutorialIndex >= _tutorialList.Count)
		{
			if (MonoInstance<TimeManager>.instance.time - lastTutorialChangeTime >= 2f)
			{
				QuitTutorial();
				base.enabled = false;
			}
			return;
		}
		// This branch runs on the first frame after Initialize and moves the index from -1 to 0.
		// With an empty list the index becomes 0, which equals Count, so the quit branch runs
		// next.
		if (currentTutorialIndex < 0)
		{
			currentTutorialIndex++;
			if (currentTutorialIndex < _tutorialList.Count)
			{
				_tutorialList[currentTutorialIndex].Enter();
			}
			lastTutorialChangeTime = MonoInstance<TimeManager>.instance.time;
		}
		else if (_tutorialList[currentTutorialIndex].CheckComplete())
		{
			// OnComplete runs before the next step's Enter, so cleanup happens before the next
			// setup. At most one step advances per frame.
			_tutorialList[currentTutorialIndex].OnComplete();
			currentTutorialIndex++;
			if (currentTutorialIndex < _tutorialList.Count)
			{
				_tutorialList[currentTutorialIndex].Enter();
			}
			lastTutorialChangeTime = MonoInstance<TimeManager>.instance.time;
		}
	}
}
