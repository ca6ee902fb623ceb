/*
 * Singleton component that holds the game in progress as one player record and one world record,
 * caches every save slot's data, and writes the selected slot back to disk. Start and LoadProfiles
 * read two PlayerPrefs flags to pick the save-file table, then fill per-slot single-player and
 * multiplayer caches, falling back to empty data when a file is missing or unreadable. SetSaveSlot
 * stores the slot index and copies that slot's cached records into savedDataPlayer and
 * savedDataWorld. SaveGame, DeleteProfile, the new-game setup and the quest methods then read and
 * change those two records. A new game runs SetupNewGamePlayer before the PrepareNewGameProps
 * coroutine, which reads the starting island and draws ids from the world record the setup
 * created.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.IO;
using UnityEngine;
using MyScripts.GameCore;
using MyScripts.GameDesign.Quests;
using MyScripts.Utilities;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Characters;

namespace MyScripts.GameDesign.GameLogic
{
	/// <summary>
	/// Load and save data game system (player stats, inventory, equipments, etc.).
	/// </summary>
	public class PlayerManager : JokerBehaviour
	{ 	public static PlayerManager Instance { get; private set; }

		/// <summary>
		/// PlayerPrefs key read by CheckProfilesForNewStoryFiles; a stored non-zero int turns
		/// new-story mode on, and a missing key leaves it off.
		/// </summary>
		[Header("======== NEW STORY FILES")]
		[Tooltip("We are using this pref to toggle between normal saves and dlc save files.")]
		[SerializeField] private string _playerPrefNewStoryFiles = "NewStoryFiles";
		/// <summary>
		/// PlayerPrefs key read by CheckProfilesForDlc; a stored non-zero int selects _dlcSaveFiles
		/// instead of _normalSaveFiles.
		/// </summary>
		[Header("======== DLC SAVE FILE")]
		[Tooltip("We are using this pref to toggle between normal saves and dlc save files.")]
		[SerializeField] private string _playerPrefDlcSaveFile = "DlcSaveFile";

		/// <summary>
		/// Both flags are overwritten from PlayerPrefs in Start and LoadProfiles, so values set in
		/// the Inspector do not last.
		/// </summary>
		[SerializeField] private bool _newStoryActivated = default;
		[SerializeField] private bool _dlcActivated = default;

		[Header("======== DEBUG")]
		[Tooltip("Mark this if you are starting your game from Map Global.")]
		[SerializeField] private bool startingGameFromMapGlobal = default;
		[Tooltip("Start multiplayer game from map global. " +
				 "ONLY for development, disable before building the game.")]
		[SerializeField] private bool startMultiplayerGameFromGlobal = default;
		/// <summary>
		/// Only read through IsLoadingSavedGame and written through SetLoadingSavedGame; this class
		/// does not act on it itself.
		/// </summary>
		[Tooltip("This should be changed automatically in Main Menu, but do it manually " +
		         "to test in Global Map scene.")] 
		[SerializeField] private bool loadSavedGame = default;
		/// <summary>
		/// Cached integer form of the saved version; 0 means not computed yet, and GetVersionAsInt
		/// fills it on first use.
		/// </summary>
		[SerializeField][ReadOnly] int _definedGameVersion = default;
		
		/// <summary>
		/// Player and world records of the game in progress; replaced by Start, SetupNewGamePlayer,
		/// LoadGame, DeleteProfile and SetWorldDataDirectly.
		/// </summary>
		[Header("======== SETUP")]
		[SerializeField] private SaveDataPlayer savedDataPlayer = default;
		[SerializeField] private SaveDataWorld savedDataWorld = default;
		/// <summary>
		/// Index into _saveFiles and the four cache arrays; the path getters without a slot
		/// argument and DeleteProfile use it, so it must stay below _saveFiles.Length.
		/// </summary>
		[Tooltip("Save slot used for saving and loading a game.")]
		[SerializeField] private int saveSlotSelected = default;
		[Tooltip("What is the date players needs to start?")]
		[SerializeField] DateData startingGameDate = default;
		/// <summary>
		/// Assigned at the end of PrepareNewGameProps, after the starting items are added.
		/// </summary>
		[Tooltip("Amount of coins (money in-game) the player starts with.")]
		[SerializeField] private int startingCoins = 200;
		/// <summary>
		/// PrepareNewGameProps adds each entry once, with quantity 1.
		/// </summary>
		[Tooltip("Items to start a new game (it will auto add to the character in a new game).")]
		[SerializeField] private ItemData[] startingItems = default;

		/// <summary>
		/// Added on top of the island props only when PrepareNewGameProps runs with isOnline true.
		/// </summary>
		[Header("======== PLAYER ISLANDS - ALL ISLANDS")]
		[Tooltip("All props that the player will start with, for Multiplayer. Only for new games.")]
		[SerializeField] private GameObject _startingPropsForMultiplayer = default;

		/// <summary>
		/// Used when the new world's starting island id is 0.
		/// </summary>
		[Header("======== PLAYER ISLANDS - DEFAULT ISLAND")]
		[Tooltip("All props that the player will start with, for Single player. Only for new games.")]
		[SerializeField] private GameObject _startingPropsForAllPlayers = default;

		/// <summary>
		/// Used for any starting island id other than 0.
		/// </summary>
		[Header("======== PLAYER ISLANDS - NEW STARTING 1")]
		[Tooltip("No need for extra resources, since this one is totally new and updated.")]
		[SerializeField] private GameObject _startingPropsForIsland2 = default;

		/// <summary>
		/// Joined with the character name to form the world data name in SetupNewGamePlayer.
		/// </summary>
		[Header("======== SAVE DATA")]
		[Tooltip("The world extension name for each player profile.")]
		[SerializeField][ReadOnly] private string _worldExtensionName = "World_";
		/// <summary>
		/// One entry per save slot; each entry names the single-player, multiplayer and both world
		/// files.
		/// </summary>
		[Tooltip("Save files for single player, multiplayer and worlds.")]
		[SerializeField] private SaveFileStructure[] _normalSaveFiles = default;
		[Tooltip("Save files for single player, multiplayer and worlds, but using DLC.")]
		[SerializeField] private SaveFileStructure[] _dlcSaveFiles = default;
		/// <summary>
		/// Passed to every new SaveDataPlayer and reapplied to loaded profiles through
		/// ReDoStatsAmount.
		/// </summary>
		[Tooltip("If this is changed (for more), the game will fix the array amount :)")]
		[SerializeField][ReadOnly] private int numberOfPlayerStats = 16;
		[Tooltip("WARNING: If this is changed, a new game needs to be created by the player.")]
		[SerializeField][ReadOnly] private int numberOfBuffers = 6;
		[Tooltip("WARNING: If this is changed, a new game needs to be created by the player.")]
		[SerializeField][ReadOnly] private int numberOfSkills = 10;
		/// <summary>
		/// Passed into new player data and reapplied to every loaded profile by
		/// ProfileReloadSomeData.
		/// </summary>
		[Tooltip("XP required for player to go to next level, multiplied per level. " +
		         "Saved games are affected if you change this, so it can be used to game polishing.")]
		[SerializeField] private int xpCharacterPerLevel = 500;
		/// <summary>
		/// Besides the level thresholds, this is also the XP each infancy choice grants per skill
		/// in SetupNewGamePlayer.
		/// </summary>
		[Tooltip("XP required for player to go to next SKILL level, multiplied per level. " +
		         "Saved games are affected if you change this, so it can be used to game polishing. Also, " +
				 "first level ONLY is now 50% less, set in CharacterData, to make it easier for players.")]
		[SerializeField] private int xpSkillPerLevel = 100;
		/// <summary>
		/// Per-slot caches, one element per _saveFiles entry; LoadProfiles fills them, LoadGame
		/// copies from them and DeleteProfile resets the selected element.
		/// </summary>
		[Tooltip("Temporary single player saved data (loaded)")]
		[SerializeField] private SaveDataPlayer[] tempSpSavedPlayerData = default;
		[Tooltip("Temporary single player saved world data (loaded)")]
		[SerializeField] private SaveDataWorld[] tempSpSavedWorldData = default;
		[Tooltip("Temporary multiplayer saved data (loaded)")]
		[SerializeField] private SaveDataPlayer[] tempMpSavedPlayerData = default;
		[Tooltip("Temporary multiplayer saved world data (loaded)")]
		[SerializeField] private SaveDataWorld[] tempMpSavedWorldData = default;
		/// <summary>
		/// Holds the same array object as _dlcSaveFiles or _normalSaveFiles, so the UpdateTo calls
		/// change that array's own entries.
		/// </summary>
		[SerializeField] [ReadOnly] private SaveFileStructure[] _saveFiles;

		/// <summary>
		/// Deadline given to an open quest when QuestAddOrUpdate adds it or opens it again.
		/// </summary>
		[Tooltip("How many days needed to complete open quests?")]
		[SerializeField] private int daysToCompleteOpenQuests = 3;

		[Header("======== MISC DATA")]
		[SerializeField] Color[] colorFullOptions = default;

		public string GetPlayerPrefNewStoryFiles => _playerPrefNewStoryFiles;
		public string GetPlayerPrefDlcSaveFile => _playerPrefDlcSaveFile;

		public bool IsStartingGameFromMapGlobal => startingGameFromMapGlobal;
		
		public bool IsStartingMultiplayerGameFromGlobal => startMultiplayerGameFromGlobal;

		public int GetSaveSlotSelected => saveSlotSelected;

		/// <summary>
		/// Keeps the first instance as Instance and destroys any later copy, so the kept object and
		/// its loaded data carry over across scene loads.
		/// </summary>
		void Awake()
		{ if (Instance != null)
			{ Destroy(gameObject);
				return; }

			Instance = this;
			DontDestroyOnLoad(gameObject);
		}

		/// <summary>
		/// DLC must be checked before new-story files, because CheckProfilesForNewStoryFiles
		/// selects _saveFiles from _dlcActivated.
		/// </summary>
		void Start()
		{ CheckProfilesForDlc();
			CheckProfilesForNewStoryFiles();
			
			savedDataPlayer = GetEmptySavedPlayerData();
			savedDataWorld = GetEmptySavedWorldData();

			// The caches are sized only here; LoadProfiles later indexes them with the slot count
			// of the array it selects, so that count must not exceed this length.
			tempSpSavedPlayerData = new SaveDataPlayer[_saveFiles.Length];
			tempSpSavedWorldData = new SaveDataWorld[_saveFiles.Length];
			tempMpSavedPlayerData = new SaveDataPlayer[_saveFiles.Length];
			tempMpSavedWorldData = new SaveDataWorld[_saveFiles.Length];

			// Every slot starts with empty data, so LoadGame and the public cache getters find an
			// object in each slot even before LoadProfiles runs.
			for (int i = 0; i < _saveFiles.Length; i++)
			{ tempSpSavedPlayerData[i] = GetEmptySavedPlayerData();
				tempSpSavedWorldData[i] = GetEmptySavedWorldData();
				tempMpSavedPlayerData[i] = GetEmptySavedPlayerData();
				tempMpSavedWorldData[i] = GetEmptySavedWorldData();
			}
		}

		/// <summary>
		/// Empty profile stamped with the running version text and sized by the configured stat,
		/// skill and buffer counts.
		/// </summary>
		SaveDataPlayer GetEmptySavedPlayerData()
		{ return new SaveDataPlayer(CoreManager.Instance.GameVersionTxt, numberOfPlayerStats, 
				numberOfSkills, numberOfBuffers, xpCharacterPerLevel, xpSkillPerLevel);
		}

		/// <summary>
		/// The arguments match SetupNewGamePlayer's tutorialOn and isGamePlus, so an empty world
		/// has the tutorial on and is not a game-plus world.
		/// </summary>
		SaveDataWorld GetEmptySavedWorldData()
		{ return new SaveDataWorld(true, false);
		}

		/// <summary>
		/// Builds a new profile in memory only; nothing reaches disk until SaveGame. The XP grants
		/// below are added to the passed character, so calling this twice with the same object adds
		/// them twice.
		/// </summary>
		public void SetupNewGamePlayer(CharacterData playerCharacter, GameMode gameMode, bool tutorialOn,
			bool isGamePlus, string propertyName, string townName, string regionName, int startIslandId)
		{ savedDataPlayer = GetEmptySavedPlayerData();
			savedDataPlayer.SetPlayerDataName = playerCharacter.GetCharacterName;
			savedDataWorld = new SaveDataWorld(tutorialOn, isGamePlus);
			// With the default prefix, a character named Hero gets the world data name World_Hero.
			savedDataWorld.SetWorldDataName = _worldExtensionName + playerCharacter.GetCharacterName;
			savedDataWorld.SetGameModeProfile = gameMode;
			savedDataWorld.SetPropertyName = propertyName;
			savedDataWorld.SetTownName = townName;
			savedDataWorld.SetRegionName = regionName;
			savedDataWorld.SetStartingIsland = startIslandId;

			// Extra XP for skills, based on infancy.
			Debug.Log("Set new game starting skill points...");
			// Infancy 0 to 4 each give one full skill level of XP to two skills; with
			// xpSkillPerLevel 100 that is 200 XP in total.
			if (playerCharacter.GetInfancy == 0)
			{ playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Farming);
				playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Mining);
			} else if (playerCharacter.GetInfancy == 1)
			{ playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Foraging);
				playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Combat);
			} else if (playerCharacter.GetInfancy == 2)
			{ playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Cooking);
				playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Fishing);
			} else if (playerCharacter.GetInfancy == 3)
			{ playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Exploration);
				playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Social);
			} else if (playerCharacter.GetInfancy == 4)
			{ playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Crafting);
				playerCharacter.AddXpPoint(xpSkillPerLevel, SkillType.Electronics);
			} else
			{ int skillValue = (int)Mathf.Round(xpSkillPerLevel / 3f);
				playerCharacter.AddXpPoint(skillValue, SkillType.Farming);
				playerCharacter.AddXpPoint(skillValue, SkillType.Mining);
				playerCharacter.AddXpPoint(skillValue, SkillType.Foraging);
				playerCharacter.AddXpPoint(skillValue, SkillType.Combat);
				playerCharacter.AddXpPoint(skillValue, SkillType.Cooking);
				playerCharacter.AddXpPoint(skillValue, SkillType.Fishing);
				playerCharacter.AddXpPoint(skillValue, SkillType.Exploration);
				playerCharacter.AddXpPoint(skillValue, SkillType.Social);
				playerCharacter.AddXpPoint(skillValue, SkillType.Crafting);
				playerCharacter.AddXpPoint(skillValue, SkillType.Electronics);
			}

			// Stored after the grants, so the saved character data includes them.
			savedDataPlayer.SetCharacterData = playerCharacter;
		}

		/// <summary>
		/// Coroutine for a new game; run it after SetupNewGamePlayer, since it reads the starting
		/// island and draws prop and item ids from savedDataWorld. Each props step is awaited
		/// before items and coins are added.
		/// </summary>
		public IEnumerator PrepareNewGameProps(bool isOnline)
		{ Debug.Log("Creating new game props...");

			// After this wait, island 0 takes the default props parent and any other id takes the
			// island-2 parent.
			yield return new WaitForFixedUpdate();
			
			// Create prop instances.
			// ---------------------------------------------
			if (GetSavedDataWorld.GetStartingIslandId == 0)
			{ yield return StartCoroutine(Game_PrepareStartingProps(_startingPropsForAllPlayers, startingGameDate));
			} else
			{ yield return StartCoroutine(Game_PrepareStartingProps(_startingPropsForIsland2, startingGameDate));
			}

			// Create prop instances, but only is Multiplayer is activated.
			// ---------------------------------------------
			if (isOnline)
			{ yield return new WaitForFixedUpdate();
				// Multiplayer props draw ids from the same world counter, so their ids follow
				// those of the island props.
				yield return StartCoroutine(Game_PrepareStartingProps(_startingPropsForMultiplayer, startingGameDate));
			}

			// ---------------------------------------------
			// Add any items the player might have to start with.

			for (int i = 0; i < startingItems.Length; i++)
			{ ItemSaveData copiedItem = ItemCopyFromReference(savedDataWorld.GetUniqueItemIdAndSetNext(),
					startingItems[i], 1, startingGameDate, startingItems[i].GetBaseResistance);
				// Each item gets a fresh unique id from the world counter, quantity 1, the
				// starting date and the item's base resistance.
				savedDataPlayer.GetCharacterData.AddNewItem(startingItems[i], 1, copiedItem);
			}
			
			// We are using player coin reference. Compare with other Props to
			// find examples.
			savedDataPlayer.GetCharacterData.SetCoins = startingCoins;
		}

		/// <summary>
		/// Prepare the props that the player will get when starting a new game.
		/// </summary>
		/// <param name="startingProps">Parent of used props.</param>
		/// <param name="dateToSave">Date to save as starting props date.</param>
		IEnumerator Game_PrepareStartingProps(GameObject startingProps, DateData dateToSave)
		{ InteractionHandler[] propsInteractionHandler = startingProps.GetComponentsInChildren<InteractionHandler>();
			
			// GetComponentsInChildren is called without includeInactive, so handlers on inactive
			// objects are not registered.
			for (int i = 0; i < propsInteractionHandler.Length; i++)
			{ // Unique Id to the prop
				// The counter advances once per prop, so prop ids stay unique within this world.
				int uniqueOwnedId = GetSavedDataWorld.GetUniqueOwnedPropIdAndSetNext();
				PropSaveData createdPropData = GetSavedDataWorld.AddNewCreatedProp(uniqueOwnedId,
					propsInteractionHandler[i].GetPrefabInstanceId, dateToSave, propsInteractionHandler[i].transform);
				
				// Mark the prop as created to be saved. This is to make sure the prop will save every time
				// the player moves away and back to the Global Map.
				propsInteractionHandler[i].SetOwnedByPlayer(createdPropData);

				// Only a storage marked as a treasure chest passes its treasure id to the saved
				// prop; every other prop stops here.
				if (propsInteractionHandler[i].GetComponentStorage == null) continue;
				if (!propsInteractionHandler[i].GetComponentStorage.IsTreasureChest) continue;
				
				createdPropData.SetTreasureIdFrom(propsInteractionHandler[i]
					.GetComponentStorage.GetTreasureIdDataToGet);
			}
			
			yield return new WaitForFixedUpdate();
		}

		/// <summary>
		/// Computed from the current player data's original version on first call, then cached;
		/// only DefineGameVersion sets the cache, so a later load keeps the first result.
		/// </summary>
		public int GetVersionAsInt()
		{ if (_definedGameVersion == 0) DefineGameVersion();
			return _definedGameVersion;
		}

		void DefineGameVersion()
		{ string gameVersionString = GetSavedDataPlayer.GetOriginalVersionSaved;

			// Example: "1.3.2" splits into three parts and becomes 132. Parts are joined without
			// padding, so "1.10.0" gives 1100.
			string[] verNrSplit = gameVersionString.Split('.');

			// just in case...
			if (verNrSplit.Length < 3)
			{ Debug.Log("ERROR version as int: version is wrong, it was checking - " + gameVersionString);
				// With fewer than three parts this fixed value is stored instead of parsing.
				_definedGameVersion = 1000; 
				return; }

			string gameVerMerged = "";

			for (int i = 0; i < verNrSplit.Length; i++)
			{ gameVerMerged += verNrSplit[i]; }

			// A part that contains non-digit characters makes int.Parse throw FormatException
			// here.
			_definedGameVersion = int.Parse(gameVerMerged);
		}

		/// <summary>
		/// A missing pref means no DLC. Picks the save-file table that every path getter uses and,
		/// in a demo build, renames its entries.
		/// </summary>
		void CheckProfilesForDlc()
		{ _dlcActivated = false;
			
			if (PlayerPrefs.HasKey(GetPlayerPrefDlcSaveFile))
			{ _dlcActivated = PlayerPrefs.GetInt(GetPlayerPrefDlcSaveFile) != 0;
			}
			
			_saveFiles = _dlcActivated ? _dlcSaveFiles : _normalSaveFiles;

			if (IsGameDemo)
			{ for (int i = 0; i < _saveFiles.Length; i++)
				{ _saveFiles[i].UpdateToGameDemoNames();
				}
			}
		}
		
		/// <summary>
		/// Check if the array will be new story (1.3 version) or older version.
		/// </summary>
		void CheckProfilesForNewStoryFiles()
		{ _newStoryActivated = false;
			
			if (PlayerPrefs.HasKey(GetPlayerPrefNewStoryFiles))
			{ _newStoryActivated = PlayerPrefs.GetInt(GetPlayerPrefNewStoryFiles) != 0;
			}
			
			// Selected again from _dlcActivated, so this method depends on CheckProfilesForDlc
			// having run first.
			_saveFiles = _dlcActivated ? _dlcSaveFiles : _normalSaveFiles;
			
			CoreManager.Instance.SetNewStoryRunning(_newStoryActivated);

			// File names switch only when CoreManager reports new story after being given the
			// flag; the flag then picks new or old names.
			if (CoreManager.Instance.IsItTheNewStory)
			{ for (int i = 0; i < _saveFiles.Length; i++)
				{ if (_newStoryActivated)
					{_saveFiles[i].UpdateToNewStoryMode();
					} else
					{ _saveFiles[i].UpdateToOldStoryMode();
					}
				}
			}
		}

		/// <summary>
		/// Rereads both prefs, then loads each slot's single-player and multiplayer files into the
		/// caches. A missing player file resets both entries to empty even if a world file exists;
		/// a missing world file beside a player file leaves that world entry as it was.
		/// </summary>
		public void LoadProfiles()
		{ CheckProfilesForDlc();
			CheckProfilesForNewStoryFiles();

			for (int i = 0; i < _saveFiles.Length; i++)
			{ string filePlayerSp = GetCurrentSavePlayerPath(i, false);
				string fileWorldSp = GetCurrentSaveWorldPath(i, false);

				Debug.Log(string.Format("Loading PLAYER Slot {0}: {1}", i, filePlayerSp));
				Debug.Log(string.Format("Loading WORLD Slot {0}: {1}", i, fileWorldSp));
				
				if (File.Exists(filePlayerSp))
				{ try
					{ BinaryFormatter s1formatter = new BinaryFormatter { Binder = new SaveFileBinder() };
						SaveDataPlayer s1playerData;
						using (FileStream s1fileC = File.Open(filePlayerSp, FileMode.Open))
						{ s1playerData = (SaveDataPlayer)s1formatter.Deserialize(s1fileC);
							s1fileC.Close(); }

						tempSpSavedPlayerData[i] = s1playerData;
					} catch (System.Exception spPlayerError)
					{ Debug.LogError("ERROR: SP Player file might be corrupted. \n" + spPlayerError);
						// Any exception, including a failed cast from a file of another type, ends
						// here and the slot gets an empty profile; the stats refresh still runs on
						// it.
						tempSpSavedPlayerData[i] = GetEmptySavedPlayerData();
					}

					// Recalculate stats, if needed, because the game might have been updated.
					ProfileReloadSomeData(tempSpSavedPlayerData[i]);

					// This player needs to create a world to play.
					if (File.Exists(fileWorldSp))
					{ try
						{ BinaryFormatter s2formatter = new BinaryFormatter { Binder = new SaveFileBinder() };
							SaveDataWorld s2worldData;
							using (FileStream s2fileC = File.Open(fileWorldSp, FileMode.Open))
							{ s2worldData = (SaveDataWorld)s2formatter.Deserialize(s2fileC);
								s2fileC.Close(); }

							tempSpSavedWorldData[i] = s2worldData;
						} catch (System.Exception spWorldError)
						{ Debug.LogError("ERROR: SP World file might be corrupted. \n" + spWorldError);
							// A corrupt world file is replaced by an empty world, while the player
							// profile read above is kept.
							tempSpSavedWorldData[i] = GetEmptySavedWorldData();
						}
					} else
					{ Debug.LogError("ERROR: World NOT FOUND for SP" + tempSpSavedWorldData[i].GetWorldDataName);
					}
				} else
				{ tempSpSavedPlayerData[i] = GetEmptySavedPlayerData();
					tempSpSavedWorldData[i] = GetEmptySavedWorldData();
				}

				// ### MULTIPLAYER PROFILE NOW.
				// -------------------------------

				string filePlayerMp = GetCurrentSavePlayerPath(i, true);
				// The same steps as the single-player block, applied to the slot's multiplayer
				// files and the Mp caches.
				string fileWorldMp = GetCurrentSaveWorldPath(i, true);
				
				if (File.Exists(filePlayerMp))
				{ try
					{ BinaryFormatter m1formatter = new BinaryFormatter { Binder = new SaveFileBinder() };
						SaveDataPlayer m1playerData;
						using (FileStream m1fileC = File.Open(filePlayerMp, FileMode.Open))
						{ m1playerData = (SaveDataPlayer)m1formatter.Deserialize(m1fileC);
							m1fileC.Close(); }

						tempMpSavedPlayerData[i] = m1playerData;
					} catch (System.Exception mpPlayerError)
					{ Debug.LogError("ERROR: MP Player file might be corrupted. \n" + mpPlayerError);
						tempMpSavedPlayerData[i] = GetEmptySavedPlayerData();
					}

					// Recalculate stats, if needed, because the game might have been updated.
					ProfileReloadSomeData(tempMpSavedPlayerData[i]);

					// This player needs to create a world to play.
					if (File.Exists(fileWorldMp))
					{ try
						{ BinaryFormatter m2formatter = new BinaryFormatter { Binder = new SaveFileBinder() };
							SaveDataWorld m2worldData;
							using (FileStream m2fileC = File.Open(fileWorldMp, FileMode.Open))
							{ m2worldData = (SaveDataWorld)m2formatter.Deserialize(m2fileC);
								m2fileC.Close(); }

							tempMpSavedWorldData[i] = m2worldData;
						} catch (System.Exception mpWorldError)
						{ Debug.LogError("ERROR: MP world file might be corrupted. \n" + mpWorldError);
							tempMpSavedWorldData[i] = GetEmptySavedWorldData();
						}
					} else
					{ Debug.LogError("ERROR: World NOT FOUND for MP " + tempMpSavedWorldData[i].GetWorldDataName);
					}
				} else
				{ tempMpSavedPlayerData[i] = GetEmptySavedPlayerData();
					tempMpSavedWorldData[i] = GetEmptySavedWorldData();
				}
			}
		}

		/// <summary>
		/// Brings a loaded profile in line with current settings: resizes stats to
		/// numberOfPlayerStats and reapplies both XP-per-level values, then re-equips the worn bag
		/// with its base power.
		/// </summary>
		void ProfileReloadSomeData(SaveDataPlayer svDataPlayer)
		{ CharacterData characterData = svDataPlayer.GetCharacterData;
			svDataPlayer.ReDoStatsAmount(numberOfPlayerStats);
			characterData.SetLevelXpPerLevelRequired(xpCharacterPerLevel, xpSkillPerLevel);
			
			// ##### OLD FIXES
			// ##### PLAYER BAG
			ItemSaveData newBag = characterData.GetItemsInventory.Find(t => 
				t.GetItemType == ItemType.Bag && t.IsEquippedInBody);
			// List.Find returns the first bag equipped on the body, or null, in which case nothing
			// more happens.
			if (newBag != null)
			{ ItemData _itemReference = ItemManager.Instance.GetItemDataById(newBag.GetItemDataId);
				// An id unknown to ItemManager logs an error and skips the bag; the stat and XP
				// updates above are already applied.
				if (_itemReference == null)
				{ Debug.LogError("ERROR: no item found to reload data in PlayerManager");
					return; }

				characterData.SetWearingItem(newBag.GetUniqueSystemId, true, true, (int)_itemReference.GetBasePower);
			}
		}

		/// <summary>
		/// Stores the slot before loading, so SaveGame, DeleteProfile and the slotless path getters
		/// then use it.
		/// </summary>
		public void SetSaveSlot(int nr)
		{ saveSlotSelected = nr;

			// LoadGame copies this slot's cached entries for the current mode, chosen by
			// IsMultiplayer; an entry whose name is null or empty is replaced by fresh empty data.
			// It reads the caches only, so disk data shows only after LoadProfiles.
			LoadGame(nr);
		}

		/// <summary>
		/// Writes the selected slot's player file for the current mode, replacing any existing
		/// file, and stamps the last saved version just before serializing.
		/// </summary>
		public void SaveGame(bool hostOwner)
		{ BinaryFormatter fileFormatter = new BinaryFormatter();
			using (FileStream fileC = File.Create(GetCurrentSavePlayerPath(IsMultiplayer)))
			{ savedDataPlayer.SetLastVersionSaved = CoreManager.Instance.GameVersionTxt;
			
				fileFormatter.Serialize(fileC, savedDataPlayer);
				fileC.Close(); }
			
			// Only Single or Host / Online will save this.
			if (hostOwner)
			{ BinaryFormatter fileFormatterWorld = new BinaryFormatter();
				// With hostOwner false the world file on disk is left unchanged.
				using (FileStream fileWorldC = File.Create(GetCurrentSaveWorldPath(IsMultiplayer)))
				{ fileFormatterWorld.Serialize(fileWorldC, savedDataWorld);
					fileWorldC.Close(); }
			}

			if (hostOwner)
			{ Debug.Log("PLAYER AND WORLD SAVED - " + (IsMultiplayer ? "ONLINE" : "SP"));
			} else
			{ Debug.Log("PLAYER SAVED! World can only be saved by the host.");
			}
		}

		/// <summary>
		/// Load a saved game.
		/// </summary>
		void LoadGame(int slotNr)
		{ if (!IsMultiplayer)
			{ if (!string.IsNullOrEmpty(tempSpSavedPlayerData[slotNr].GetPlayerDataName))
				{ savedDataPlayer = tempSpSavedPlayerData[slotNr];
				} else
				{ savedDataPlayer = GetEmptySavedPlayerData();
				}

				if (!string.IsNullOrEmpty(tempSpSavedWorldData[slotNr].GetWorldDataName))
				{ savedDataWorld = tempSpSavedWorldData[slotNr];
				} else
				{ savedDataWorld = GetEmptySavedWorldData();
				}
			} else
			{ if (!string.IsNullOrEmpty(tempMpSavedPlayerData[slotNr].GetPlayerDataName))
				{ savedDataPlayer = tempMpSavedPlayerData[slotNr];
				} else
				{ savedDataPlayer = GetEmptySavedPlayerData();
				}

				if (!string.IsNullOrEmpty(tempMpSavedWorldData[slotNr].GetWorldDataName))
				{ savedDataWorld = tempMpSavedWorldData[slotNr];
				} else
				{ savedDataWorld = GetEmptySavedWorldData();
				}
			}
		}
		
		/// <summary>
		/// Deletes the selected slot's files for the current mode and resets the in-memory and
		/// cached records. The world file is only checked when the player file existed, so a lone
		/// world file stays; only IOException is caught.
		/// </summary>
		public void DeleteProfile()
		{ try
			{ if (File.Exists(GetCurrentSavePlayerPath(IsMultiplayer)))
				{ File.Delete(GetCurrentSavePlayerPath(IsMultiplayer));
					savedDataPlayer = GetEmptySavedPlayerData();
					
					// Update the profile information in-game instantly.
					if (IsMultiplayer)
					{ tempMpSavedPlayerData[saveSlotSelected] = savedDataPlayer;
					} else
					{ tempSpSavedPlayerData[saveSlotSelected] = savedDataPlayer;
					}
					
					Debug.Log("Player Profile deleted!");

					if (File.Exists(GetCurrentSaveWorldPath(IsMultiplayer)))
					{ File.Delete(GetCurrentSaveWorldPath(IsMultiplayer));
						savedDataWorld = GetEmptySavedWorldData();
						
						// Update the profile information in-game instantly.
						if (IsMultiplayer)
						{ tempMpSavedWorldData[saveSlotSelected] = savedDataWorld;
						} else
						{ tempSpSavedWorldData[saveSlotSelected] = savedDataWorld;
						}
						
						Debug.Log("WORLD Profile deleted!");
					} else
					{ Debug.Log("Could not delete the world profile!");
					}
				} else
				{ Debug.Log("Could not delete the player profile!");
				}
			} catch (IOException err)
			{ Debug.Log("ERROR deleting file: " + err.Message);
			}
		}

		public SaveDataPlayer[] GetTempSpSavedPlayerData => tempSpSavedPlayerData;
		
		public SaveDataPlayer[] GetTempMpSavedPlayerData => tempMpSavedPlayerData;

		public SaveDataWorld[] GetTempSpSavedWorldData => tempSpSavedWorldData;

		public SaveDataWorld[] GetTempMpSavedWorldData => tempMpSavedWorldData;

		/// <summary>
		/// Replaces the current world record without touching the caches or disk.
		/// </summary>
		public void SetWorldDataDirectly(SaveDataWorld tempWorld)
		{ savedDataWorld = tempWorld;
			Debug.Log("New temporary world set: Property name: " + savedDataWorld.GetPropertyName);
		}

		public int GetNumberOfPlayerStats => numberOfPlayerStats;

		public int GetNumberOfBuffers => numberOfBuffers;

		public int GetNumberOfSkills => numberOfSkills;

		public int GetXpCharacterPerLevel => xpCharacterPerLevel;

		public int GetXpSkillPerLevel => xpSkillPerLevel;

		public SaveDataPlayer GetSavedDataPlayer => savedDataPlayer;

		public SaveDataWorld GetSavedDataWorld => savedDataWorld;

		public bool IsLoadingSavedGame => loadSavedGame;

		public Color[] GetColorFullOptions => colorFullOptions;

		/// <summary>
		/// Paths are Application.persistentDataPath plus the slot's file name for the mode;
		/// overloads without a slot use saveSlotSelected.
		/// </summary>
		string GetCurrentSavePlayerPath(bool isOnline)
		{ return Application.persistentDataPath + "/" + (isOnline ? _saveFiles[saveSlotSelected].MultiplayerName 
				: _saveFiles[saveSlotSelected].SinglePlayerName);
		}

		string GetCurrentSavePlayerPath(int slotNr, bool isOnline)
		{ return Application.persistentDataPath + "/" + (isOnline ? _saveFiles[slotNr].MultiplayerName 
				: _saveFiles[slotNr].SinglePlayerName);
		}

		public string GetCurrentSaveWorldPath(bool isOnline)
		{ return Application.persistentDataPath + "/" + (isOnline ? _saveFiles[saveSlotSelected].WorldNameMp 
				: _saveFiles[saveSlotSelected].WorldNameSp);
		}

		string GetCurrentSaveWorldPath(int slotNr, bool isOnline)
		{ return Application.persistentDataPath + "/" + (isOnline ? _saveFiles[slotNr].WorldNameMp 
				: _saveFiles[slotNr].WorldNameSp);
		}

		public bool SetLoadingSavedGame
		{ set => loadSavedGame = value;
		}

		/// <summary>
		/// Builds the saved form of one item from its definition and the caller's unique id; an
		/// item counts as a fish when its fish difficulty is above 0.
		/// </summary>
		public ItemSaveData ItemCopyFromReference(int uniqueId, ItemData refItem, int quantity, DateData dtCreated, float resistance)
		{ ItemSaveData serializedItem = new ItemSaveData
				{ SetAlias = refItem.GetLocalizationNameId,
					SetUniqueSystemId = uniqueId,
					SetItemDataId = refItem.GetItemDataId,
				};
			serializedItem.SetResistance(resistance);
			serializedItem.SetQuantity = quantity;
			serializedItem.SetItemType = refItem.GetItemType;
			serializedItem.SetSubType = refItem.GetItemSubType;
			serializedItem.SetDateCreated = dtCreated;
			serializedItem.SetCanSpoil = refItem.CanSpoil;
			serializedItem.SetIsFish = refItem.GetFishDifficulty > 0f;
			serializedItem.SetIsInsect = refItem.IsInsect;
			serializedItem.SetIsWorm = refItem.IsWorm;
			return serializedItem;
		}

		/// <summary>
		/// Updates the first quest with a matching id, or adds it when absent. An open quest
		/// toggles: a completed one reopens unless openQuestFailed is set; otherwise it is closed
		/// and counted as completed, or as failed when openQuestFailed is set.
		/// </summary>
		public void QuestAddOrUpdate(QuestData questToCheck, int phaseToCheck, bool openQuestFailed = false)
		{ Debug.Log("PlayerManager: quest added or updated: " + questToCheck.GetQuestId);
			
			for (int i = 0; i < savedDataWorld.GetQuestsList.Count; i++)
			{ if (savedDataWorld.GetQuestsList[i].GetQuestId != questToCheck.GetQuestId) continue;
				
				QuestSaveData questAlreadyInTheList = savedDataWorld.GetQuestsList[i];

				// Every open-quest branch below also removes the id from the waiting list.
				if (questToCheck.GetQuestType == QuestType.OpenQuest)
				{ if (questAlreadyInTheList.IsCompleted && !openQuestFailed)
					{ questAlreadyInTheList.SetCompleted = false;
						questAlreadyInTheList.SetPhaseRunning = phaseToCheck;
						questAlreadyInTheList.SetPined(true);
						questAlreadyInTheList.SetQuestType(QuestType.OpenQuest);
						questAlreadyInTheList.SetDaysLeftToComplete(daysToCompleteOpenQuests);

						Debug.Log("OPEN Quest " + questToCheck.name + " phase " + phaseToCheck 
						          + " opening again to play. Number of times finished: " 
						          + questAlreadyInTheList.GetTimesCompletedSameQuest);
						
						OpenQuestRemoveFromWaitingList(questToCheck.GetQuestId);

						return;
					} else
					{ questAlreadyInTheList.SetCompleted = true;
						// Closing sets the running phase to -1 and unpins the quest.
						questAlreadyInTheList.SetPhaseRunning = -1;
						questAlreadyInTheList.SetPined(false);
						// Open quests are always infinite, but we need to know how
						// many times the player completed it.

						if (!openQuestFailed)
						{ questAlreadyInTheList.AddTimesCompletedSameQuest();
						} else
						{ questAlreadyInTheList.AddTimesFailedSameQuest();
						}

						Debug.Log("OPEN Quest " + questToCheck.name + " phase " + (phaseToCheck - 1) 
						          + " has been finished. [Completed: " + questAlreadyInTheList.GetTimesCompletedSameQuest
						          + "], [Failed: " + questAlreadyInTheList.GetTimesFailedSameQuest + "]");
						
						OpenQuestRemoveFromWaitingList(questToCheck.GetQuestId);

						return;
					}
				} else if (questToCheck.GetQuestPhases.Length - 1 == phaseToCheck)
				{ questAlreadyInTheList.SetCompleted = true;
					questAlreadyInTheList.SetPhaseRunning = phaseToCheck;
					questAlreadyInTheList.SetPined(false);
					Debug.Log("Quest " + questToCheck.name + " phase " + phaseToCheck + " has been finished.");
					return;
				} else
				{ questAlreadyInTheList.SetPhaseRunning = phaseToCheck;
					Debug.Log("Quest " + questToCheck.name + " has been updated, phase " + phaseToCheck);
					return; }
			}

			// A failed quest not yet in the list is never added; for an open quest its waiting
			// entry is still removed.
			if (openQuestFailed)
			{ if (questToCheck.GetQuestType == QuestType.OpenQuest)
				{ OpenQuestRemoveFromWaitingList(questToCheck.GetQuestId);
				}

				return;
			}
			
			// Otherwise, check the list and add it to the already reached quest list.
			QuestSaveData questToAdd = new QuestSaveData();
			// A new quest starts pinned and not completed; only open quests get the day limit.
			questToAdd.SetQuestId = questToCheck.GetQuestId;
			questToAdd.SetCompleted = false;
			questToAdd.SetPhaseRunning = phaseToCheck;
			questToAdd.SetPined(true);
			questToAdd.SetQuestType(questToCheck.GetQuestType);

			if (questToCheck.GetQuestType == QuestType.OpenQuest)
			{ questToAdd.SetDaysLeftToComplete(daysToCompleteOpenQuests);
			}

			// Some stuff to check when trying to close this local quest
			questToAdd.SetCanCompleteByItemCollect(questToCheck.CheckCompletePhaseByItemCollect);
			questToAdd.SetCanCompleteByBuildSomething(questToCheck.CheckCompletePhaseWhenBuildSomething);
			
			savedDataWorld.GetQuestsList.Add(questToAdd);

			Debug.Log("A quest has been added: ID " + questToCheck.GetQuestId + ", " + questToCheck.name);
			
			// Once an open quest is in the quest list, its waiting-list entry is removed.
			if (questToCheck.GetQuestType == QuestType.OpenQuest)
			{ OpenQuestRemoveFromWaitingList(questToCheck.GetQuestId);
			}
		}

		/// <summary>
		/// Completed quests are always unpinned, others flip their pin; only the first entry with
		/// the id is touched.
		/// </summary>
		public void QuestPinToggle(QuestData questToCheck)
		{ for (int i = 0; i < savedDataWorld.GetQuestsList.Count; i++)
			{ if (savedDataWorld.GetQuestsList[i].GetQuestId != questToCheck.GetQuestId) continue;

				if (!savedDataWorld.GetQuestsList[i].IsCompleted)
				{ savedDataWorld.GetQuestsList[i].SetPined(!savedDataWorld.GetQuestsList[i].IsPined);
				} else
				{ savedDataWorld.GetQuestsList[i].SetPined(false);
				}

				break;
			}
		}

		/// <summary>
		/// Sets the pin of the first matching quest whatever its completion state; an unknown id
		/// changes nothing.
		/// </summary>
		public void QuestPinSet(bool set, QuestData questToCheck)
		{ for (int i = 0; i < savedDataWorld.GetQuestsList.Count; i++)
			{ if (savedDataWorld.GetQuestsList[i].GetQuestId != questToCheck.GetQuestId) continue;

				savedDataWorld.GetQuestsList[i].SetPined(set);

				break;
			}
		}

		/// <summary>
		/// Returns false for both unknown and unfinished quests.
		/// </summary>
		public bool QuestCheckIfCompleted(int questId)
		{ for (int i = 0; i < savedDataWorld.GetQuestsList.Count; i++)
			{ if (savedDataWorld.GetQuestsList[i].GetQuestId != questId) continue;

				return savedDataWorld.GetQuestsList[i].IsCompleted;
			}

			return false;
		}

		/// <summary>
		/// Queues an open quest with its prop reference and day limit; if the id is already waiting
		/// it returns false and changes nothing.
		/// </summary>
		public bool OpenQuestAddToWaitingList(QuestData questToCheck, int phaseToCheck, int propIdReference, int days)
		{ for (int i = 0; i < savedDataWorld.GetOpenQuestsWaitingList.Count; i++)
			{ if (savedDataWorld.GetOpenQuestsWaitingList[i].GetQuestId == questToCheck.GetQuestId)
				{ Debug.Log("PlayerManager: WARNING: open quest ID already in the waiting list");
					return false;
				} 
			}

			// Otherwise, check the list and add it to the already reached quest list.
			QuestSaveData questToAdd = new QuestSaveData();
			questToAdd.SetQuestId = questToCheck.GetQuestId;
			questToAdd.SetCompleted = false;
			questToAdd.SetPhaseRunning = phaseToCheck;
			questToAdd.SetQuestType(QuestType.OpenQuest);
			questToAdd.SetPropIdReference(propIdReference);
			questToAdd.SetDaysLeftToComplete(days);
			
			savedDataWorld.GetOpenQuestsWaitingList.Add(questToAdd);

			Debug.Log("PlayerManager: An OPEN Quest type has been added: ID " + questToCheck.GetQuestId + ", phase " + phaseToCheck);

			return true;
		}

		/// <summary>
		/// Removes only the first entry with the id; a missing id only logs.
		/// </summary>
		void OpenQuestRemoveFromWaitingList(int questId)
		{ for (int i = 0; i < savedDataWorld.GetOpenQuestsWaitingList.Count; i++)
			{ if (savedDataWorld.GetOpenQuestsWaitingList[i].GetQuestId != questId) continue;

				savedDataWorld.GetOpenQuestsWaitingList.RemoveAt(i);
				return;
			}
			
			Debug.Log("PlayerManager: Open Quest ID " + questId + " NOT found to remove.");
		}
	}
}
