/*
 * Single scene-wide manager that spawns the town NPCs and keeps lookups to them, with slot 0 of
 * every list left for the player. Awake sizes the controller array to match npcList. NpcPrepare
 * then instantiates each prefab at the spawn point with the same index, and each spawned
 * NpcController registers itself back through AddControllerToList, which also sets up a married
 * NPC and hands the pilot to the airship trade. The manager also answers birthday,
 * wedding-anniversary, gift and avatar queries. On every GameManager.OnDayPassed it checks whether
 * the pilot should be moved to a new spawn point once a quest is done.
 */
using System.Collections.Generic;
using UnityEngine;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameCore;
using MyScripts.Utilities;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Airship;
using System.Linq;
using Zalbeto.GraphFlow.DataContainers;
using Zalbeto.GraphFlow;
using MyScripts.Multiplayer;
using MyScripts.GameDesign.QuestSystem;
using MyScripts.GameEditor;
using MyScripts.GameDesign.GameEvents;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// General NPC manager, order and references.
    /// </summary>
    public class NpcManager : JokerBehaviour
    {
        /// <summary>
        /// During the new story, CheckToMovePilotNpc reads the state of task _questPilotIdToHill
        /// inside this graph's task list.
        /// </summary>
        [Header("======== NEW STORY")]
        [Tooltip("Quest for pilot to appear on the hill.")]
        [SerializeField] GraphFlowContainer _questForPilot;

        [Header("======== MULTIPLAYER")]
        [Tooltip("Script for multiplayer match")]
        [SerializeField] MultiplayerMatch _multiplayerMatch;

        [Header("======== SETUP")]
        [Tooltip("Npc list to spawn, routes and more. Order should be the same from CharacterIds enum. Leave blank for the slot 0, since it is the player.")]
        [SerializeField] private List<NpcLogicData> npcList;
        [Tooltip("Where all NPCs should spawn first. Leave blank for the slot 0, since it is the player.")]
        [SerializeField] private Transform[] npcSpawnStart;
        [Tooltip("It will be added when spawned, do not manually fill this.")]
        [SerializeField] [ReadOnly] private NpcController[] npcControllers;

        /// <summary>
        /// Fields that control where the pilot is placed once the required quest or task is
        /// complete.
        /// </summary>
        [Header("======== SPECIAL")]    
        [SerializeField] int _questPilotIdToHill = 3;
        [Tooltip("Quest ID to make the pilot to move to the final place.")]
        [SerializeField] int _questIdForPilot = 1;
        [SerializeField] Transform _pilotNewSpawnPoint;
        Transform _npcPilotSpawnPlace;
        /// <summary>
        /// Becomes true once the pilot has been placed at _pilotNewSpawnPoint, either at spawn in
        /// NpcPrepare or by CheckToMovePilotNpc; while it is true, the daily check exits early.
        /// </summary>
        bool _pilotNotMovedAlready;

        public static NpcManager Instance { get; private set; }
        /// <summary>
        /// Example: a list of 18 slots gives 17 town NPCs. Every slot after 0 is counted, including
        /// slots skipped in the demo.
        /// </summary>
        public int GetQtyTownNpcs => npcList.Count - 1; // do not count the player

        #region SETUP ROUTINE //|

        /// <summary>
        /// OnDisable removes the same handler, so a disabled manager gets no day-passed calls.
        /// </summary>
        private void OnEnable()
        {
            GameManager.OnDayPassed += CheckToMovePilotNpc;
        }
        private void OnDisable()
        {
            GameManager.OnDayPassed -= CheckToMovePilotNpc;
        }
        void Awake()
        {
            if (Instance != null)
            {
                // Only the first instance keeps running; a later copy destroys its own GameObject
                // and skips the setup below.
                Destroy(gameObject);        // there should only be a single instance of this script.
                return;
            }

            Instance = this;
            // Sized from npcList so that AddControllerToList can store each controller at its
            // CharacterIds index. This has to happen before any spawned NPC registers.
            npcControllers = new NpcController[npcList.Count];
        }
        /// <summary>
        /// Call all NPCs to be in scene.
        /// </summary>
        public void NpcPrepare()
        {
            // Needs one spawn transform per list slot, including the player's slot 0; if the
            // counts differ, no NPC is spawned.
            if (npcSpawnStart.Length != npcList.Count)
            {
                Debug.LogError("ERROR: wrong npc spawn starting points.");
                return;
            }

            Debug.Log("Creating town NPCs...");

            for (int i = 0; i < npcList.Count; i++)
            {
                if (npcList[i] == null) continue;   // leave blank for Player, so the control number 0 is the player each line.

                if (IsGameDemo)
                {
                    Debug.Log("WARNING: demo content ONLY!");

                    // In the demo only slots 4 and 7 pass: break leaves the switch and spawning
                    // goes on, while default skips to the next slot.
                    switch (i)
                    {
                        case 4: break;  // Leibrary
                        case 7: break;  // Chatty girl
                        default: continue;
                    }
                }

                // Only the Y angle of this rotation is used when instantiating in single player,
                // so the NPC stands upright even if the spawn point is tilted.
                Transform npcSpawn = npcSpawnStart[i];
                Vector3 npcSpawnRot = npcSpawn.rotation.eulerAngles;

                if(!CoreManager.Instance.IsNewStoryRunning)
                {
                    // Outside the new story, slot 16 spawns directly at _pilotNewSpawnPoint once
                    // quest _questIdForPilot is complete, and the flag stops the daily check from
                    // moving it again.
                    if (i == 16 && GameManager.Instance.Quest_CheckIfHasQuestCompleted(_questIdForPilot))
                    {
                        npcSpawn = _pilotNewSpawnPoint;
                        _pilotNotMovedAlready = true;
                    }
                }

                if (IsMultiplayer)
                {
                    // This is a return, not a continue, so a non-master client leaves the whole
                    // loop at the first NPC it would spawn.
                    if(!IsMasterClient) return; // only master client can spawn NPCs since it is using the Photon 3D resources

                    // Multiplayer section
                    _multiplayerMatch.Send_CreateNpc(npcList[i].GetNpcPrefab.name, npcSpawn.position);
                }
                else // Single player
                {
                    // Spawned NPCs are not stored here; their controllers arrive later through
                    // AddControllerToList.
                    Instantiate(npcList[i].GetNpcPrefab, npcSpawn.position, Quaternion.Euler(new Vector3(0, npcSpawnRot.y, 0)));
                }
            }
        }
        /// <summary>
        /// NPC will call this script and they will be added to a reference list.
        /// </summary>
        public void AddControllerToList(NpcController npc)
        {
            // Indexes by the NPC's enum value, so that value must be below the npcList count used
            // in Awake.
            npcControllers[(int)npc.GetNpcIdType] = npc;
            MarriedNpcCheck(npc);

            if(npc.GetNpcIdType == CharacterIds.Pilot)
            {
                // The pilot's controller is also passed to AirshipTradeManager.
                AirshipTradeManager.Instance.SetPilotNpc(npc);
            }
        }

        #endregion //|

        #region SCRIPTS //|

        #region GET

        /// <summary>
        /// Direct index by enum value, which relies on npcList following CharacterIds order;
        /// CharacterIds.Player maps to the empty slot 0.
        /// </summary>
        public NpcLogicData NpcGetNpcLogicData(CharacterIds npcId) => npcList[(int)npcId];
        public NpcController GetNpcController(CharacterIds npcId) => npcControllers[(int)npcId];
        /// <summary>
        /// Get NPC avatar, if FaceOrder is None, return null.
        /// </summary>
        /// <param name="npcId">NPC ID.</param>
        /// <param name="faceOrder">Face order, it is an array, position chosen by order.</param>
        /// <returns></returns>
        public Sprite GetNpcAvatarByFaceId(CharacterIds npcId, FaceTextureOrder faceOrder)
        {
            // The player and the player's parents have no avatar here.
            if (npcId == CharacterIds.Player || npcId == CharacterIds.PlayerParents) return null;
            if (faceOrder == FaceTextureOrder.None) return null;

            // Unlike the index lookups, this search matches on each asset's own npcId and skips
            // empty slots.
            for (int i = 0; i < npcList.Count; i++)
            {
                if (npcList[i] == null) continue;   // Player

                if(npcList[i].GetNpcId == npcId)
                {
                    return npcList[i].GetChatAvatars[(int)faceOrder];
                }
            }

            return null;
        }
        public NpcLogicData GetNpcLogicData(int npcArrayId) => npcList[npcArrayId];
        public bool CheckIfItIsNpcBirthday(CharacterIds npcId)
        {
            // Indexes npcList by the enum value, so npcId must name a slot holding an asset, not
            // the empty player slot.
            GameEventData eventBirthday = npcList[(int)npcId].GetBirthdayEvent;
            DateData date = GameManager.Instance.GetCurrentDate;   

            if(eventBirthday == null)
            {
                Debug.LogError("NpcManager ERROR: no npc event found to check!");
                return false;
            }

            // Compares only month and day, so it is true on that date every year; an event set for
            // month 3, day 12 matches any year's 3/12.
            return eventBirthday.MonthToHappen == date.month && eventBirthday.DayToHappen == date.day;
        }
        public bool CheckFavoriteBirthdayPresent(CharacterIds npcId, GiftPackageType present)
        {
            return npcList[(int)npcId].GetFavoriteGift == present;
        }

        #endregion

        #region SET

        /// <summary>
        /// Runs on each day passed.
        /// </summary>
        void CheckToMovePilotNpc()
        {
            if(IsMultiplayer && !IsMasterClient) return; // only master client can use this script to spawn NPCs, since it is using Photon.

            // Once the pilot has been moved, nothing else in this method runs.
            if (_pilotNotMovedAlready) return;

            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                if (GameManager.Instance.Quest_CheckIfHasQuestCompleted(_questIdForPilot)) // do I need to move the pilot?
                {
                    // The pilot is placed by setting its transform position directly.
                    GetNpcController(CharacterIds.Pilot).transform.position = _pilotNewSpawnPoint.position;

                    // The guard above means the flag is still false here, so the first move always
                    // sets it and plays the effect at the new point.
                    if (!_pilotNotMovedAlready)
                    {
                        _pilotNotMovedAlready = true;
                        VfxSystem.Instance.CallVFx(3, _pilotNewSpawnPoint.position);
                        return;
                    }
                }
            }
            else
            {
                // quest id 3 - go to the final place

                if(_questForPilot.data.taskStackDataList[_questPilotIdToHill].state == (int)TaskState.Complete)
                {
                    // In the new story, the move depends on the graph task state instead of the
                    // saved quest list.
                    GetNpcController(CharacterIds.Pilot).transform.position = _pilotNewSpawnPoint.position;

                    if (!_pilotNotMovedAlready)
                    {
                        _pilotNotMovedAlready = true;
                        VfxSystem.Instance.CallVFx(3, _pilotNewSpawnPoint.position);
                    }
                }
            }
        }
        /// <summary>
        /// The NPC the player married lives at the player's home, in its married routine.
        /// </summary>
        public void MarriedNpcCheck(NpcController npc)
        {
            // Acts only when the player is married and this controller belongs to the spouse.
            if (!GameManager.Instance.IsPlayerMarried() || GameManager.Instance.GetSavedDataPlayer.GetMarriedToNpc != npc.GetNpcIdType) return;

            npc.SetMarriedHome(GameManager.Instance.GetMarriedNpcSpawnPoint.position);
            // Needs an NpcMarriedController on the same GameObject, which starts the married home
            // routine.
            npc.GetComponent<NpcMarriedController>().ActivateMarriedNpc();
        }
        public bool CheckWeddingBirthday(CharacterIds npcId)
        {
            if (!GameManager.Instance.GetSavedDataPlayer.IsMarried) return false; // not married
            if (npcId != GameManager.Instance.GetSavedDataPlayer.GetMarriedToNpc) return false; // not npc married

            int month = GameManager.Instance.GetSavedDataPlayer.GetWeddingMonth;
            int day = GameManager.Instance.GetSavedDataPlayer.GetWeddingDay;
            DateData date = GameManager.Instance.GetCurrentDate;

            // Like the birthday check, only month and day are compared, so this matches each year
            // on the wedding date.
            return (month == date.month && day == date.day);
        }
        #endregion

        #endregion //|
    }
}
