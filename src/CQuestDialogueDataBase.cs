/*
 * Drives an NPC's branching quest dialogue on the shared dialogue UI owned by CGameManager. Awake
 * caches the manager and quest database and parses the default quest data into dialogue1.
 * ShowDialogue toggles the panel and shows story curentStoryIndex through LoadDialogue, which
 * types the text with LoadTextBySymbols and reveals up to six option buttons whose pre-commands
 * pass CheckIfCanAddOption. OptionClick runs the clicked option's comma-separated command blocks,
 * which can jump between stories, load new quest data, change quests, give or exchange items, and
 * show or hide linked objects. The loaded quest data and the story index are mirrored into
 * worldObject.parameters.
 */
using System.Collections;
using System.Collections.Generic;
using FMODUnity;
using UnityEngine;
using UnityEngine.UI;

public class CQuestDialogueDataBase : MonoBehaviour {

	/// <summary>
	/// Speech sound event path; Awake makes one instance of it, and LoadTextBySymbols starts that
	/// instance once per typed character.
	/// </summary>
	[FMODUnity.EventRef]
	public string FMODEvent_speech_sound;
	FMOD.Studio.EventInstance FMODEventInstance_speech_sound;

	CGameManager gameManager;

	public string npcName;

	/// <summary>
	/// Quest data parsed in Awake when it is non-empty.
	/// </summary>
	public string defaultQuestJson;
	[HideInInspector]
	public string currentQuestJson;
	[HideInInspector]
	public CQuestDataBase questDataBase;
	[HideInInspector]
	public GameObject recieverObject;
	[HideInInspector]
	public CQuestDialogue dialogue1;

	/// <summary>
	/// Targets of the hideObject and showObject commands, matched by objectID; every entry sharing
	/// that ID is affected.
	/// </summary>
	public List<CQuestDialogueInteractiveObject> questObjects;

	/// <summary>
	/// Holds persisted state: parameters.stringVarible01 keeps the quest data last loaded, and
	/// intVarible01 keeps the story reached by move or exchange.
	/// </summary>
	public CWorldObjectBase worldObject;

	/// <summary>
	/// Story on screen, whose option commands OptionClick reads; it stays null until LoadDialogue
	/// finds a matching id, so clicks before that do nothing.
	/// </summary>
	JSONQuestDataItem currentStory;

	/// <summary>
	/// Story shown when the panel opens; CloseDialogue resets it to 1.
	/// </summary>
	int curentStoryIndex = 1;

	public List<CQuestStatusDialogue> storySwitchers = new List<CQuestStatusDialogue>();

	/// <summary>
	/// Optional; told to start speaking when the panel opens and to stop when it closes.
	/// </summary>
	public CAIBase npc;

	public void OnEnable () {
	}

	public void Awake () {

		// Looks up the manager by GameObject name, so the scene needs an object called GAMEMANAGER
		// carrying a CGameManager.
		gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();

		questDataBase = gameManager.questDataBase;
		recieverObject = gameManager.questDataBase.gameObject;

		FMODEventInstance_speech_sound = RuntimeManager.CreateInstance(FMODEvent_speech_sound);

		dialogue1 = new CQuestDialogue();

		// Every instance shares this UI, so each Awake hides the panel and all six option buttons.
		gameManager.uiQuestDialogue.SetActive(false);
        gameManager.uiQuestDialogueOption1.SetActive(false);
        gameManager.uiQuestDialogueOption2.SetActive(false);
        gameManager.uiQuestDialogueOption3.SetActive(false);
        gameManager.uiQuestDialogueOption4.SetActive(false);
        gameManager.uiQuestDialogueOption5.SetActive(false);
        gameManager.uiQuestDialogueOption6.SetActive(false);

		// An empty default leaves dialogue1 unloaded until LoadQuestDialogue or ShowDialogue
		// supplies data.
		if (defaultQuestJson.Length > 0) {
			LoadQuestDialogue (defaultQuestJson);
		}
	}

	/// <summary>
	/// Parses the given quest data into dialogue1 and writes it to worldObject, so the next
	/// ShowDialogue reloads the same data; the story index is left as it is.
	/// </summary>
	public void LoadQuestDialogue (string jsonFile) {
		currentQuestJson = jsonFile;

		dialogue1.LoadFromJson(currentQuestJson);

		worldObject.parameters.stringVarible01 = currentQuestJson;
	}

	/// <summary>
	/// Unlocks the mouse raycast, stops the NPC speaking and hides the dialogue and quest UI; the
	/// index reset means reopening starts from story 1.
	/// </summary>
	public void CloseDialogue () {
        gameManager.playerInteraction.LockMouseRaycast(false);
		if (npc) {
			npc.InitiateSpeak (false, null);
		}
		gameManager.uiQuestDialogue.SetActive(false);
		gameManager.playerInventory.CloseQuests();

		curentStoryIndex = 1;
	}

	/// <summary>
	/// Works as a toggle: a call while the panel is visible closes it, and a call while it is
	/// hidden opens it.
	/// </summary>
	public void ShowDialogue () {
		if (npc) {
			npc.InitiateSpeak (true, this);
		}

		// The quest data persisted on worldObject takes precedence and is re-parsed on every call,
		// closing included.
		if (worldObject.parameters.stringVarible01.Length > 0) {
			LoadQuestDialogue (worldObject.parameters.stringVarible01);
		}

		if (gameManager.uiQuestDialogue.activeInHierarchy) {
            gameManager.playerInteraction.LockMouseRaycast(false);
            CloseDialogue ();
		} else {
            gameManager.playerInteraction.LockMouseRaycast(true);
            gameManager.uiQuestDialogue.SetActive(true);
			LoadDialogue (curentStoryIndex);
            // The panel is shared between NPCs, so all six option control objects are pointed at
            // this instance.
            gameManager.uiQuestDialogueControls1.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueControls2.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueControls3.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueControls4.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueControls5.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueControls6.currentQuestDialogueBase = this;
            gameManager.uiQuestDialogueNameText.text = npcName;
		}
	}

	/// <summary>
	/// Shows the story whose id equals storyId. All options are hidden first, then the text starts
	/// typing. Each option is shown only if its text is non-empty, its command is not "disabled",
	/// and its pre-command passes CheckIfCanAddOption.
	/// </summary>
	public void LoadDialogue (int storyId) {
        gameManager.uiQuestDialogueOption1.SetActive(false);
        gameManager.uiQuestDialogueOption2.SetActive(false);
        gameManager.uiQuestDialogueOption3.SetActive(false);
        gameManager.uiQuestDialogueOption4.SetActive(false);
        gameManager.uiQuestDialogueOption5.SetActive(false);
        gameManager.uiQuestDialogueOption6.SetActive(false);

        JSONQuestDataItem story = null;

        // The first story with a matching id wins.
        foreach(JSONQuestDataItem questDataItem in dialogue1.quest.stories) {
            if (questDataItem.id == storyId) {
                story = questDataItem;
                break;
            }
        }

        // On an unknown id the options stay hidden while the previous text and currentStory
        // remain, so a later click still runs the old story's commands.
        if (story == null) {
            return;
        }

        currentStory = story;

		// Stops any typing still running, so two coroutines never write the story text at once.
		StopAllCoroutines ();
        StartCoroutine(LoadTextBySymbols(gameManager.uiQuestDialogueStoryText, story.story));
        if (story.option1story.Length > 0 && !story.option1command.Equals("disabled") && CheckIfCanAddOption (story.option1precommand)) {
            gameManager.uiQuestDialogueOption1Text.text = story.option1story;
            gameManager.uiQuestDialogueOption1.SetActive(true);
        }
        if (story.option2story.Length > 0 && !story.option2command.Equals("disabled") && CheckIfCanAddOption (story.option2precommand)) {
            gameManager.uiQuestDialogueOption2Text.text = story.option2story;
            gameManager.uiQuestDialogueOption2.SetActive(true);
        }
        if (story.option3story.Length > 0 && !story.option3command.Equals("disabled") && CheckIfCanAddOption (story.option3precommand)) {
            gameManager.uiQuestDialogueOption3Text.text = story.option3story;
            gameManager.uiQuestDialogueOption3.SetActive(true);
        }
        if (story.option4story.Length > 0 && !story.option4command.Equals("disabled") && CheckIfCanAddOption (story.option4precommand)) {
            gameManager.uiQuestDialogueOption4Text.text = story.option4story;
            gameManager.uiQuestDialogueOption4.SetActive(true);
        }
        if (story.option5story.Length > 0 && !story.option5command.Equals("disabled") && CheckIfCanAddOption (story.option5precommand)) {
            gameManager.uiQuestDialogueOption5Text.text = story.option5story;
            gameManager.uiQuestDialogueOption5.SetActive(true);
        }
        if (story.option6story.Length > 0 && !story.option6command.Equals("disabled") && CheckIfCanAddOption (story.option6precommand)) {
            gameManager.uiQuestDialogueOption6Text.text = story.option6story;
            gameManager.uiQuestDialogueOption6.SetActive(true);
        }
	}

	/// <summary>
	/// An empty pre-command allows the option. Otherwise the comma-separated blocks are scanned,
	/// and the first block of the form ifquest:N or ifquestdone:N with an integer N decides. For
	/// example, "ifquest:4,ifquestdone:7" depends only on quest 4. If no block decides, the option
	/// is hidden.
	/// </summary>
	bool CheckIfCanAddOption (string optionPreCommand) {
		if (optionPreCommand.Length == 0) {
			return true;
		}

		string[] commandBlocks = optionPreCommand.Split (',');
		for (int b = 0; b < commandBlocks.Length; b++) {
			string[] commandParams = commandBlocks [b].Split (':');

			if (commandParams [0].Equals ("ifquest") && commandParams.Length == 2) {
				int questID = -1;
				if (int.TryParse (commandParams [1], out questID)) {
					return questDataBase.IsQuestActiveOrComplete (questID);
				}
			} else if (commandParams [0].Equals ("ifquestdone") && commandParams.Length == 2) {
				int questId = -1;
				if (int.TryParse (commandParams [1], out questId)) {
					return questDataBase.IsQuestDone (questId);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Reveals the text one more character per loop step and keeps the answers container hidden
	/// until 0.3 s after the last character.
	/// </summary>
	IEnumerator LoadTextBySymbols (Text field, string text) {
        gameManager.uiQuestDialogueAnswersContainer.SetActive(false);
		// symbols counts the characters still hidden; for "Hi" the field shows "H" and then "Hi".
		int symbols = text.Length;
		bool openTag = false;
		int openTagCount = 0;
		int each3 = 3;
		while(symbols > 0) {
			symbols--;
			field.text = text.Substring(0, text.Length - symbols);
            FMODEventInstance_speech_sound.start();
			// A '<' opens a tagged span, and the span ends only at its second '>'. In "<b>ok</b>"
			// that is the '>' closing "</b>". The loop never yields inside a span, so the tag pair
			// and its contents appear in a single frame and no frame shows a half-typed tag.
			if (!openTag && field.text.Length > 0) {
				if (field.text [field.text.Length - 1].Equals ('<')) {
					openTag = true;
					openTagCount = 0;
				}
			}

			if (openTag && field.text.Length > 0) {
				if (field.text [field.text.Length - 1].Equals ('>')) {
					if (openTagCount >=1) {
						openTag = false;
					} else {
						openTagCount++;
					}
				}
			}

			// each3 starts at 3, and a pause happens once it drops below 0, after which it resets
			// to 2. The first 0.01 s pause therefore comes after 4 characters and later ones after
			// every 3; after a tag span the pause comes right at its end.
			each3--;
			if (!openTag && each3 < 0) {
				each3 = 2;
				yield return new WaitForSeconds (0.01f);
			}

		}

		yield return new WaitForSeconds (0.3f);
        gameManager.uiQuestDialogueAnswersContainer.SetActive(true);
	}

	/// <summary>
	/// Runs the command of option opt (1 to 6) from currentStory; any other value gives an empty
	/// command that matches nothing. Blocks separated by commas run left to right, each split on
	/// colons into a name and its arguments. For example, "move:3,exit" loads story 3 and then
	/// closes the panel, which resets the index to 1.
	/// </summary>
	public void OptionClick (int opt) {
		if (currentStory == null) {
			return;
		}

		string sourceCommand = string.Empty;
		switch(opt) {
		case 1:
			sourceCommand = currentStory.option1command;
			break;
		case 2:
			sourceCommand = currentStory.option2command;
			break;
		case 3:
			sourceCommand = currentStory.option3command;
			break;
		case 4:
			sourceCommand = currentStory.option4command;
			break;
		case 5:
			sourceCommand = currentStory.option5command;
			break;
		case 6:
			sourceCommand = currentStory.option6command;
			break;
		}

		string[] commandBlocks = sourceCommand.Split (',');
		for (int b = 0; b < commandBlocks.Length; b++) {
			string[] commandParams = commandBlocks [b].Split (':');
			if (commandParams.Length > 0) {
				Debug.Log ("COMMAND:" + commandParams [0]);
				// move:N jumps to story N and stores N on worldObject; a non-integer N is ignored.
				if(commandParams [0].Equals ("move")) {
					if (commandParams.Length > 1) {
						Debug.Log ("TO:" + commandParams [1]);
						try{
							int storyWhereToMove = int.Parse (commandParams [1]);
							curentStoryIndex = storyWhereToMove;
							LoadDialogue (curentStoryIndex);
							worldObject.parameters.intVarible01 = curentStoryIndex;
						} catch (System.Exception) {
						}
					}
				} else if (commandParams [0].Equals ("exit")) {
					CloseDialogue ();
				} else if (commandParams [0].Equals ("nextstory")) {
					if (commandParams.Length > 1) {
						currentQuestJson = commandParams [1];

						dialogue1.LoadFromJson (commandParams [1]);

						worldObject.parameters.stringVarible01 = currentQuestJson;
					}
				} else if (commandParams [0].Equals ("addquest")) {
					if (commandParams.Length > 1) {
						recieverObject.SendMessage ("AddQuest", commandParams [1]);
						if (commandParams.Length > 2) {
							currentQuestJson = commandParams [2];

							dialogue1.LoadFromJson (commandParams [2]);

							worldObject.parameters.stringVarible01 = currentQuestJson;
						}
					}
				} else if (commandParams [0].Equals ("questcomplete")) {
					if (commandParams.Length > 1) {
						int questId = 0;
						if(int.TryParse(commandParams[1], out questId)) {
							questDataBase.QuestComplete(questId);
						}
					}
				} else if (commandParams [0].Equals ("checkquest")) {
					if (commandParams.Length > 1) {
						int questId = 0;
						int storyId = 0;
						int elseStoryId = 0;
						if (int.TryParse (commandParams [1], out questId) && int.TryParse (commandParams [2], out storyId) && int.TryParse (commandParams [3], out elseStoryId)) {
							if (questDataBase.IsQuestDone (questId) || questDataBase.IsQuestComplete(questId)) {
								curentStoryIndex = storyId;
								LoadDialogue (storyId);
							} else {
								curentStoryIndex = elseStoryId;
								LoadDialogue (elseStoryId);
							}
						}
					}
				} else if (commandParams [0].Equals ("checkquestdone")) {
					if (commandParams.Length > 1) {
						int questId = 0;
						int storyId = 0;
						int elseStoryId = 0;
						if (int.TryParse (commandParams [1], out questId) && int.TryParse (commandParams [2], out storyId) && int.TryParse (commandParams [3], out elseStoryId)) {
							if (questDataBase.IsQuestDone (questId)) {
								curentStoryIndex = storyId;
								LoadDialogue (storyId);
							} else {
								curentStoryIndex = elseStoryId;
								LoadDialogue (elseStoryId);
							}
						}
					}
				} else if (commandParams [0].Equals ("additem")) {
					if (commandParams.Length > 1) {
						int itemId = 0;
						if (int.TryParse (commandParams [1], out itemId)) {
							BIItem gameItem = gameManager.objectsCollection.GetItemById (itemId);
                            int itemCount = 1;
							if (commandParams.Length > 2) {
                                int.TryParse(commandParams[2], out itemCount);
							}
                            gameItem.count = itemCount;
                            gameItem.durabilityCurrent = gameItem.durability;
							gameManager.playerInventory.Additem (gameItem);

							// If gameItem.count is still above zero after Additem, a pickable copy
							// carrying that count is spawned at the player's position.
							if (gameItem.count > 0) {
								//instantiate worldObject
								if (gameItem.worldRepresentationPrefab) {
									GameObject pickableObject = Instantiate (gameItem.worldRepresentationPrefab);
									pickableObject.transform.position = gameManager.playerObjectTransform.position;
									CPickableItem pickableComponent = pickableObject.GetComponent<CPickableItem> ();
									if (pickableComponent) {
										pickableComponent.item.CopyValuesFrom (gameItem);
										pickableComponent.itemId = gameItem.id;
										pickableComponent.itemCount = gameItem.count;
									} else {
										Debug.LogError ("And we spawned not pickable item");
									}
								} else {
									Debug.LogError ("And no prefab to spawn item");
								}
							}
                            // Restores the requested count before building the reward list,
                            // because the count checked above can differ from it after Additem.
                            gameItem.count = itemCount;
							List<BIItem> rewardItems = new List<BIItem> ();
							rewardItems.Add (gameItem);
							gameManager.playerInventory.AddRewardAndShow (rewardItems);
						}
					}
				} else if (commandParams [0].Equals ("lockMove")) {
                    int lockOptionId = 0;
                    if (int.TryParse(commandParams[1], out lockOptionId))
                    {
                        LockOptionsWithMoveTo(lockOptionId);
                    }
                } else if (commandParams [0].Equals ("hideObject")) {
					int objectID = -1;
					if (int.TryParse (commandParams [1], out objectID)) {
						foreach (CQuestDialogueInteractiveObject obj in questObjects) {
							if (obj.objectID == objectID && obj.worldObject) {
								CWorldObjectBase wobjscript = obj.worldObject.GetComponent<CWorldObjectBase> ();
								if (wobjscript) {
									Debug.Log ("HIDE " + obj.worldObject.name);
									wobjscript.parameters.destroyNeeded = true;
									wobjscript.parameters.boolVarible01 = false;
								}
								obj.worldObject.SetActive (false);
							}
						}
					}
				} else if (commandParams [0].Equals ("showObject")) {
					int objectID = 0;
					if (int.TryParse (commandParams [1], out objectID)) {
						foreach (CQuestDialogueInteractiveObject obj in questObjects) {
							if (obj.objectID == objectID && obj.worldObject) {
								obj.worldObject.SetActive (true);

								CWorldObjectBase wobjscript = obj.worldObject.GetComponent<CWorldObjectBase> ();
								if (wobjscript) {
									wobjscript.parameters.boolVarible01 = true;
								}
							}
						}
					}
				} else if (commandParams [0].Equals ("exchange")) {
					//exchange:ITEM1:COUNT1:ITEM2:COUNT2:goto_next_success:goto_next_fail
					if (commandParams.Length >= 7) {
						// Both items are copies taken from the collection and given the requested
						// counts, and both ids must be above zero. Item1 is taken from the
						// backpack if it holds it, otherwise from the quickbar. Item2 always goes
						// into the backpack.
						int itemId1 = 0;
						int count1 = 0;
						int itemId2 = 0;
						int count2 = 0;

						bool success = false;

						if (int.TryParse (commandParams [1], out itemId1) && int.TryParse (commandParams [2], out count1) && int.TryParse (commandParams [3], out itemId2) && int.TryParse (commandParams [4], out count2)) {
							BIItem item1 = new BIItem ();
							item1.CopyValuesFrom (CGameManager.manager.objectsCollection.GetItemById (itemId1));
							item1.count = count1;
							BIItem item2 = new BIItem ();
							item2.CopyValuesFrom (CGameManager.manager.objectsCollection.GetItemById (itemId2));
							item2.count = count2;

							if (item1.id > 0 && item2.id > 0) {
								if (CGameManager.manager.playerInventory.inventoryBackpack.CheckIfHasItem (item1)) {
									CGameManager.manager.playerInventory.inventoryBackpack.TakeItem (item1, 0);
									CGameManager.manager.playerInventory.inventoryBackpack.PutItem (item2, false);
									success = true;
								} else if (CGameManager.manager.playerInventory.inventoryQuickbar.CheckIfHasItem (item1)) {
									CGameManager.manager.playerInventory.inventoryQuickbar.TakeItem (item1, 0);
									CGameManager.manager.playerInventory.inventoryBackpack.PutItem (item2, false);
									success = true;
								}
							}
						}

						// Argument 5 names the story on success; argument 6 names it on failure,
						// which includes unparsable numbers. Either way the index is set and
						// stored on worldObject when one is assigned.
						if (success) {
							int nextStory = int.Parse (commandParams [5]);
							curentStoryIndex = nextStory;
							LoadDialogue (nextStory);
							if (worldObject) {
								worldObject.parameters.intVarible01 = curentStoryIndex;
							}
						} else {
							int nextStoryFail = int.Parse (commandParams [6]);
							curentStoryIndex = nextStoryFail;
							LoadDialogue (nextStoryFail);
							if (worldObject) {
								worldObject.parameters.intVarible01 = curentStoryIndex;
							}
						}
					}
				}
			}
		}
	}

    /// <summary>
    /// Checks all six option commands of every story and replaces a whole command with "disabled"
    /// when any of its blocks is move:lockId, which makes LoadDialogue hide that option. The match
    /// is textual: for lockId 5, "move:5" matches but "move:05" does not. Nothing happens when no
    /// quest data is loaded.
    /// </summary>
    public void LockOptionsWithMoveTo(int lockId)
    {
        if (dialogue1.quest != null)
        {
            foreach (JSONQuestDataItem q in dialogue1.quest.stories)
            {
                string[] optionCommands = q.option1command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option1command = "disabled";
                        break;
                    }
                }

                optionCommands = q.option2command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option2command = "disabled";
                        break;
                    }
                }

                optionCommands = q.option3command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option3command = "disabled";
                        break;
                    }
                }

                optionCommands = q.option4command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option4command = "disabled";
                        break;
                    }
                }

                optionCommands = q.option5command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option5command = "disabled";
                        break;
                    }
                }

                optionCommands = q.option6command.Split(',');
                foreach (string op in optionCommands)
                {
                    string[] cntrl = op.Split(':');
                    if (cntrl[0] == "move" && cntrl[1] == lockId.ToString())
                    {
                        q.option6command = "disabled";
                        break;
                    }
                }
            }
        }
    }

	public void AnalyzeOption (int option) {
	}

	/// <summary>
	/// CloseDialogue also resets the index, so the next ShowDialogue starts from story 1.
	/// </summary>
	public void DropCurrentDialogueToStart () {
		CloseDialogue ();
	}

}
