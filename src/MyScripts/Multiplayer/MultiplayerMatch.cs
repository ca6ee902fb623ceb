using JetBrains.Annotations;
using MyScripts.GameCore;
using MyScripts.GameDesign.Creatures;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.TreasureSystem;
using MyScripts.Utilities;
using Photon.Pun;
using UnityEngine;

namespace MyScripts.Multiplayer
{
    /// <summary>
    /// The running online match: every Send_ method casts one game event as a PUN RPC on this object's PhotonView,
    /// and the matching [PunRPC] Receive_ method applies it on the clients it reaches, mostly through the
    /// GameManager's Online_Receive_ methods. Events already applied by the caller go to the others; requests
    /// that only the master client can answer (new unique ids, creations by a client) go to the master client.
    /// </summary>
    [RequireComponent(typeof(PhotonView))]
    public class MultiplayerMatch : MonoBehaviourPun
    {
        #region Setup
        [Header("======== SETUP")]
        [Tooltip("Player prefab (under Resources) spawned over the network for each player.")]
        [SerializeField] private GameObject _playerPrefab;
        [Tooltip("Treasure places to sync between the players.")]
        [SerializeField] private TreasurePlaceManager _treasurePlaceManager;
        #endregion

        #region In-Game
        [Header("======== IN-GAME")]
        [Tooltip("Where the other player is, told by its region sync.")]
        [SerializeField, ReadOnly] private WorldScenesAndPoints _otherPlayerWorldScene;
        [Tooltip("Players that confirmed to sleep this night.")]
        [SerializeField, ReadOnly] private int _playersWaitingToSleep;
        [Tooltip("Shortest sleep chosen by the players waiting to sleep.")]
        [SerializeField, ReadOnly] private float _hoursToSleep;
        [Tooltip("Players whose world is ready to play.")]
        [SerializeField, ReadOnly] private int _playersReady;
        [Tooltip("Players that asked to finish the game event (counted by the master client).")]
        [SerializeField, ReadOnly] private int _playersFinishingEvent;
        #endregion

        #region Getters
        public int MyPlayerId => PhotonNetwork.LocalPlayer.ActorNumber;
        public bool IsMasterClient => PhotonNetwork.IsMasterClient;
        public bool IsConnectedAndInRoom => PhotonNetwork.IsConnected && PhotonNetwork.InRoom;
        public WorldScenesAndPoints GetOtherPlayerWorldScene => _otherPlayerWorldScene;
        public int GetPlayersWaitingToSleep => _playersWaitingToSleep;
        private int PlayersInRoom => PhotonNetwork.PlayerList.Length;

        public string GetNetworkData =>
            "State: " + PhotonNetwork.NetworkClientState +
            "\nRoom: " + (PhotonNetwork.InRoom ? PhotonNetwork.CurrentRoom.Name : "-") +
            "\nPlayers: " + PlayersInRoom +
            "\nMy id: " + MyPlayerId + (IsMasterClient ? " (master)" : "") +
            "\nOther player at: " + _otherPlayerWorldScene +
            "\nWaiting to sleep: " + _playersWaitingToSleep;

        public void ResetPlayersWaitingToSleep() => _playersWaitingToSleep = 0;
        #endregion

        #region NETWORK OBJECTS
        public GameObject Send_CreatePlayer(Vector3 position, Quaternion rotation)
        {
            return PhotonNetwork.Instantiate(_playerPrefab.name, position, rotation);
        }

        public void Send_CreateNpc(string prefabName, Vector3 position)
        {
            PhotonNetwork.Instantiate(prefabName, position, Quaternion.identity);
        }

        public GameObject Send_CreateThrowableItem(string prefabName, Vector3 position)
        {
            return PhotonNetwork.Instantiate(prefabName, position, Quaternion.identity);
        }

        /// <summary> Spawns the item for everyone, then tells every client which item data it holds. </summary>
        public void Send_CreateItem(string prefabName, Vector3 position, int itemId, float resLeft, int amount,
            bool droppedFromPlayer, Vector3 playerPosition)
        {
            GameObject itemObj = PhotonNetwork.Instantiate(prefabName, position, Quaternion.identity);
            if (itemObj == null) return;

            photonView.RPC(nameof(Receive_CreateItem), RpcTarget.All, itemObj.GetComponent<PhotonView>().ViewID,
                itemId, resLeft, amount, droppedFromPlayer, playerPosition);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_CreateItem(int viewId, int itemId, float resLeft, int amount, bool droppedFromPlayer,
            Vector3 playerPosition)
        {
            PhotonView itemView = PhotonView.Find(viewId);
            if (itemView == null)
            {
                Debug.LogError("Online ERROR: item to set up not found, view id " + viewId);
                return;
            }

            InteractionHandler interaction = itemView.GetComponent<InteractionHandler>();
            interaction.GetComponentItem.SetItemData(ItemManager.Instance.GetItemDataById(itemId));
            interaction.GetComponentItem.SetResistanceLeft(resLeft);
            interaction.GetComponentItem.DropItem(amount, playerPosition, droppedFromPlayer);
        }

        /// <summary> Networked objects are destroyed by their owner or the master client, others ask the master. </summary>
        public void DestroyGameObject(GameObject objToDestroy)
        {
            PhotonView view = objToDestroy.GetComponent<PhotonView>();
            if (view == null)
            {
                Destroy(objToDestroy);
                return;
            }

            if (view.IsMine || IsMasterClient)
            {
                PhotonNetwork.Destroy(view);
                return;
            }

            Send_DestroyGameObject(view.ViewID);
        }

        public void Send_DestroyGameObject(int onlineObjId)
        {
            photonView.RPC(nameof(Receive_DestroyGameObject), RpcTarget.MasterClient, onlineObjId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_DestroyGameObject(int onlineObjId)
        {
            PhotonNetwork.Destroy(PhotonView.Find(onlineObjId));
        }
        #endregion

        #region MATCH FLOW
        /// <summary> The match starts for everyone once every player in the room is ready. </summary>
        public void Send_PlayerReady()
        {
            photonView.RPC(nameof(Receive_PlayerReady), RpcTarget.All);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PlayerReady()
        {
            _playersReady++;
            if (_playersReady < PlayersInRoom) return;

            GameManager.Instance.Online_StartPlaying();
        }

        public void Send_GameToSave()
        {
            photonView.RPC(nameof(Receive_GameToSave), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_GameToSave()
        {
            GameManager.Instance.Game_Save(false);
        }

        /// <summary> The master client closes the game event for everyone once every player asked to. </summary>
        public void Send_GameEvent_TryToFinish()
        {
            photonView.RPC(nameof(Receive_GameEvent_TryToFinish), RpcTarget.MasterClient);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_GameEvent_TryToFinish()
        {
            _playersFinishingEvent++;
            if (_playersFinishingEvent < PlayersInRoom) return;

            _playersFinishingEvent = 0;
            photonView.RPC(nameof(Receive_GameEvent_Finish), RpcTarget.All);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_GameEvent_Finish()
        {
            GameManager.Instance.GameEventFinishExecute();
        }
        #endregion

        #region SLEEPING MODE
        /// <summary> Everyone sleeps, for the shortest time chosen, once every player confirmed to sleep. </summary>
        public void Send_SetToSleepToOthers(float hoursToSleep)
        {
            photonView.RPC(nameof(Receive_SetToSleepToOthers), RpcTarget.All, hoursToSleep);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_SetToSleepToOthers(float hoursToSleep)
        {
            _hoursToSleep = _playersWaitingToSleep == 0 ? hoursToSleep : Mathf.Min(_hoursToSleep, hoursToSleep);
            _playersWaitingToSleep++;
            if (_playersWaitingToSleep < PlayersInRoom)
            {
                GameManager.Instance.Online_Receive_SetToSleepToOthers();
                return;
            }

            GameManager.Instance.PlayerHoursToSleep = _hoursToSleep;
            GameManager.Instance.PlayerSleepExecute();
        }

        public void Send_ResetPlayersWaitingToSleep()
        {
            photonView.RPC(nameof(Receive_ResetPlayersWaitingToSleep), RpcTarget.All);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ResetPlayersWaitingToSleep()
        {
            ResetPlayersWaitingToSleep();
        }
        #endregion

        #region REGION SYNC
        /// <summary> Only the world scene is kept: it tells where the other player is. </summary>
        public void Send_Region_PlayerSync(WorldScenesAndPoints worldScene, int spawnPointId)
        {
            photonView.RPC(nameof(Receive_Region_PlayerSync), RpcTarget.Others, (int)worldScene);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Region_PlayerSync(int worldScene)
        {
            _otherPlayerWorldScene = (WorldScenesAndPoints)worldScene;
            GameManager.Instance.Online_Receive_Region_PlayerSync();
        }

        /// <summary> Sync type 0: a prop was interacted with; 1: a scenery prop was destroyed. </summary>
        public void Send_Region_PropSync(int syncType, int sceneryPropId)
        {
            photonView.RPC(nameof(Receive_Region_PropSync), RpcTarget.Others, syncType, sceneryPropId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Region_PropSync(int syncType, int sceneryPropId)
        {
            switch (syncType)
            {
                case 0:
                    GameManager.Instance.PropAddAsInteracted_OnlineReceive(sceneryPropId);
                    break;
                case 1:
                    GameManager.Instance.PropSceneryAddAsDestroyed_Set(sceneryPropId, false);
                    break;
            }
        }
        #endregion

        #region DAY CYCLE DATE
        public void Send_DayCycle_SetDay(DateData date)
        {
            photonView.RPC(nameof(Receive_DayCycle_SetDay), RpcTarget.Others, date.day, date.month, date.year);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_DayCycle_SetDay(int day, int month, int year)
        {
            GameManager.Instance.Online_Receive_DayCycle_SetDay(day, month, year);
        }
        #endregion

        #region UNIQUE ID REQUESTS (answered by the master client to the asking player)
        public void Send_PropRequestIdToCreate()
        {
            photonView.RPC(nameof(Receive_PropRequestIdToCreate), RpcTarget.MasterClient);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropRequestIdToCreate(PhotonMessageInfo info)
        {
            int newId = GameManager.Instance.GetSavedDataWorld.GetUniqueOwnedPropIdAndSetNext();
            photonView.RPC(nameof(Receive_PropNewUniqueIdToCreate), info.Sender, newId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropNewUniqueIdToCreate(int newUniqueId)
        {
            GameManager.Instance.Online_Receive_PropNewUniqueIdToCreate(newUniqueId);
        }

        public void Send_LandVehicle_RequestIdToCreate()
        {
            photonView.RPC(nameof(Receive_LandVehicle_RequestIdToCreate), RpcTarget.MasterClient);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_RequestIdToCreate(PhotonMessageInfo info)
        {
            int newId = GameManager.Instance.GetSavedDataWorld.GetUniqueOwnedVehicleIdAndSetNext();
            photonView.RPC(nameof(Receive_LandVehicle_NewUniqueIdToCreate), info.Sender, newId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_NewUniqueIdToCreate(int newUniqueId)
        {
            GameManager.Instance.Online_Receive_LandVehicle_NewUniqueIdToCreate(newUniqueId);
        }
        #endregion

        #region CREATIONS (enums travel as int)
        public void Send_PropCreateFromCreationMode(int propOrderId, Vector3 pos, Quaternion rot, int ownedId)
        {
            photonView.RPC(nameof(Receive_PropCreateFromCreationMode), RpcTarget.Others, propOrderId, pos, rot.eulerAngles, ownedId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropCreateFromCreationMode(int propOrderId, Vector3 pos, Vector3 rot, int ownedId)
        {
            GameManager.Instance.Online_Receive_PropCreateFromCreationMode(propOrderId, pos, rot, ownedId);
        }

        public void Send_Animal_Create(int playerId, int uniqueId, AnimalIds animalId, bool isAdult, string aName, int homePropId)
        {
            photonView.RPC(nameof(Receive_Animal_Create), RpcTarget.Others, playerId, uniqueId, (int)animalId, isAdult, aName, homePropId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_Create(int playerId, int uniqueId, int animalType, bool isAdult, string aName, int homePropId)
        {
            GameManager.Instance.Online_Receive_Animal_Create(playerId, uniqueId, animalType, isAdult, aName, homePropId);
        }

        public void Send_Animal_CreationByClient(AnimalData animalData, string savedName)
        {
            photonView.RPC(nameof(Receive_Animal_CreationByClient), RpcTarget.MasterClient, MyPlayerId, (int)animalData.GetAnimalId, savedName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_CreationByClient(int playerId, int animalType, string savedName)
        {
            GameManager.Instance.Online_Receive_Animal_CreateByClient(playerId, animalType, savedName);
        }

        public void Send_Pet_Create(int playerId, int uniqueId, PetId petId, bool isAdult, string aName, int homePropId)
        {
            photonView.RPC(nameof(Receive_Pet_Create), RpcTarget.Others, playerId, uniqueId, (int)petId, isAdult, aName, homePropId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_Create(int playerId, int uniqueId, int petType, bool isAdult, string aName, int homePropId)
        {
            GameManager.Instance.Online_Receive_Pet_Create(playerId, uniqueId, petType, isAdult, aName, homePropId);
        }

        public void Send_Pet_CreationByClient(PetData petData, string savedName)
        {
            photonView.RPC(nameof(Receive_Pet_CreationByClient), RpcTarget.MasterClient, MyPlayerId, (int)petData.GetPetId, savedName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_CreationByClient(int playerId, int petType, string savedName)
        {
            GameManager.Instance.Online_Receive_Pet_CreateByClient(playerId, petType, savedName);
        }

        public void Send_Staff_CreationByClient(int gender, string savedName)
        {
            photonView.RPC(nameof(Receive_Staff_CreationByClient), RpcTarget.MasterClient, MyPlayerId, gender, savedName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_CreationByClient(int playerId, int gender, string savedName)
        {
            GameManager.Instance.Online_Receive_Staff_CreateByClient(playerId, gender, savedName);
        }

        public void Send_LandVehicle_Create(int uniqueId, VehicleType vType, Vector3 pos, int homePropId)
        {
            photonView.RPC(nameof(Receive_LandVehicle_Create), RpcTarget.Others, uniqueId, (int)vType, pos, homePropId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_Create(int uniqueId, int vehicleType, Vector3 pos, int homePropId)
        {
            GameManager.Instance.Online_Receive_LandVehicle_Create(uniqueId, vehicleType, pos, homePropId);
        }
        #endregion

        #region TOURIST BEHAVIOUR
        /// <summary> A beach id other than -1 sends the tourist to that beach. </summary>
        public void Send_Tourist_NpcBehaviour(int touristId, int behaviourId, int beachId)
        {
            photonView.RPC(nameof(Receive_Tourist_NpcBehaviour), RpcTarget.Others, touristId, behaviourId, beachId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_NpcBehaviour(int touristId, int behaviourId, int beachId)
        {
            if (beachId == -1)
            {
                GameManager.Instance.Online_Receive_Tourist_NpcBehaviour(touristId, behaviourId);
                return;
            }

            GameManager.Instance.Online_Receive_Tourist_NpcGoToBeach(touristId, behaviourId, beachId);
        }
        #endregion

        #region QUESTS
        /// <summary> Quest steps run on every client; the player who asked runs the quest, and stops waiting. </summary>
        public void Send_Quest_ActivateOpenQuest(int questIdReference, int questPhaseId, int propOwnedId)
        {
            photonView.RPC(nameof(Receive_Quest_ActivateOpenQuest), RpcTarget.All, MyPlayerId, questIdReference, questPhaseId, propOwnedId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_ActivateOpenQuest(int playerId, int questIdReference, int questPhaseId, int propOwnedId)
        {
            GameManager.Instance.Quest_ActivateQuest(playerId, questIdReference, questPhaseId, propOwnedId, castOnline: false);
            QuestManager.Instance.MultiplayerCancelWaitingRequest();
        }

        public void Send_Quest_ActivateOtherQuests(int questIdReference, int questPhaseId, int propOwnedId, bool askItemsForQuest,
            bool lockNpcToWaitForAction, bool completeWhenTalkToNpc, bool talkNpcAndComplete)
        {
            photonView.RPC(nameof(Receive_Quest_ActivateOtherQuests), RpcTarget.All, MyPlayerId, questIdReference, questPhaseId,
                propOwnedId, askItemsForQuest, lockNpcToWaitForAction, completeWhenTalkToNpc, talkNpcAndComplete);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_ActivateOtherQuests(int playerId, int questIdReference, int questPhaseId, int propOwnedId,
            bool askItemsForQuest, bool lockNpcToWaitForAction, bool completeWhenTalkToNpc, bool talkNpcAndComplete)
        {
            GameManager.Instance.Quest_ActivateQuest(playerId, questIdReference, questPhaseId, propOwnedId, askItemsForQuest,
                lockNpcToWaitForAction, completeWhenTalkToNpc, talkNpcAndComplete, false);
            QuestManager.Instance.MultiplayerCancelWaitingRequest();
        }

        public void Send_Quest_FinishPhase(int questIdReference, int questPhaseId)
        {
            photonView.RPC(nameof(Receive_Quest_FinishPhase), RpcTarget.All, questIdReference, questPhaseId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_FinishPhase(int questIdReference, int questPhaseId)
        {
            GameManager.Instance.Quest_FinishPhase(questIdReference, questPhaseId, false);
            QuestManager.Instance.MultiplayerCancelWaitingRequest();
        }

        public void Send_Quest_CancelQuest(int questIdReference, int questPhaseId, bool showUiMsg)
        {
            photonView.RPC(nameof(Receive_Quest_CancelQuest), RpcTarget.All, questIdReference, questPhaseId, showUiMsg);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_CancelQuest(int questIdReference, int questPhaseId, bool showUiMsg)
        {
            GameManager.Instance.Quest_Failed(QuestManager.Instance.GetQuestBasedOnId(questIdReference), questPhaseId, showUiMsg, false);
            QuestManager.Instance.MultiplayerCancelWaitingRequest();
        }

        /// <summary> The master client created this open quest; the others create the same one. </summary>
        public void Send_Quest_CreateOpenQuest(int questListId, int questNewId, int phaseId, int propIdToReference)
        {
            photonView.RPC(nameof(Receive_Quest_CreateOpenQuest), RpcTarget.Others, questListId, questNewId, phaseId, propIdToReference);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_CreateOpenQuest(int questListId, int questNewId, int phaseId, int propIdToReference)
        {
            GameManager.Instance.Quest_CreateOpenQuest(questListId, questNewId, phaseId, propIdToReference);
        }

        public void Send_Quest_SimpleAdd(int questIdReference, int questPhaseId)
        {
            photonView.RPC(nameof(Receive_Quest_SimpleAdd), RpcTarget.Others, questIdReference, questPhaseId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Quest_SimpleAdd(int questIdReference, int questPhaseId)
        {
            GameManager.Instance.Quest_CreateSideQuest(QuestManager.Instance.GetQuestBasedOnId(questIdReference), questPhaseId, false);
        }
        #endregion

        #region TREASURE HUNT (the master client owns the treasure places)
        public void Send_TreasureActivate()
        {
            photonView.RPC(nameof(Receive_TreasureActivate), RpcTarget.MasterClient);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureActivate()
        {
            _treasurePlaceManager.Online_RequestToActivateMap();
        }

        public void Send_TreasureCouldNotActivate()
        {
            photonView.RPC(nameof(Receive_TreasureCouldNotActivate), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureCouldNotActivate()
        {
            _treasurePlaceManager.Online_MasterCouldNotActivateMap();
        }

        public void Send_TreasureSpotId(int treasureSpotArrayId)
        {
            photonView.RPC(nameof(Receive_TreasureSpotId), RpcTarget.Others, treasureSpotArrayId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureSpotId(int treasureSpotArrayId)
        {
            _treasurePlaceManager.ActivateSpotId(treasureSpotArrayId);
        }

        /// <summary> A client's hit goes to the master client, which counts it and sends the others its count. </summary>
        public void Send_TreasureDigHit(int treasureArrayId)
        {
            photonView.RPC(nameof(Receive_TreasureDigHit), RpcTarget.MasterClient, treasureArrayId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureDigHit(int treasureArrayId)
        {
            _treasurePlaceManager.Online_DigHit(treasureArrayId);
        }

        public void Send_TreasureSyncHit(int treasureArrayId, int hitsTaken)
        {
            photonView.RPC(nameof(Receive_TreasureSyncHit), RpcTarget.Others, treasureArrayId, hitsTaken);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureSyncHit(int treasureArrayId, int hitsTaken)
        {
            _treasurePlaceManager.Online_SyncHit(treasureArrayId, hitsTaken);
        }

        public void Send_TreasureTrySpawnItems(int propId)
        {
            photonView.RPC(nameof(Receive_TreasureTrySpawnItems), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_TreasureTrySpawnItems(int propId)
        {
            GameManager.Instance.Online_Receive_TreasureTrySpawnItems(propId);
        }
        #endregion

        #region WEATHER AND DAY CYCLE
        public void Send_WeatherCall(bool rainOrSnowToggle)
        {
            photonView.RPC(nameof(Receive_WeatherCall), RpcTarget.Others, rainOrSnowToggle);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_WeatherCall(bool rainOrSnowToggle)
        {
            GameManager.Instance.Online_Receive_WeatherCall(rainOrSnowToggle);
        }

        public void Send_WeatherThunderSend()
        {
            photonView.RPC(nameof(Receive_WeatherThunderSend), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_WeatherThunderSend()
        {
            GameManager.Instance.Online_Receive_WeatherThunderReceive();
        }

        public void Send_DayCycleForceDayChange()
        {
            photonView.RPC(nameof(Receive_DayCycleForceDayChange), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_DayCycleForceDayChange()
        {
            GameManager.Instance.Online_Receive_DayCycleForceDayChange();
        }

        public void Send_DayCycleForceMonthChange()
        {
            photonView.RPC(nameof(Receive_DayCycleForceMonthChange), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_DayCycleForceMonthChange()
        {
            GameManager.Instance.Online_Receive_DayCycleForceMonthChange();
        }

        public void Send_DayCycleCurrentTimeOfDay(float newTime)
        {
            photonView.RPC(nameof(Receive_DayCycleCurrentTimeOfDay), RpcTarget.Others, newTime);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_DayCycleCurrentTimeOfDay(float newTime)
        {
            GameManager.Instance.Online_Receive_DayCycleCurrentTimeOfDay(newTime);
        }
        #endregion
        #region MESSAGES
        public void Send_AddNewMessage(int letterId)
        {
            photonView.RPC(nameof(Receive_AddNewMessage), RpcTarget.Others, letterId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_AddNewMessage(int letterId)
        {
            GameManager.Instance.Online_Receive_AddNewMessage(letterId);
        }
        #endregion
        #region PROPS
        public void Send_PropCropSetWatered(int propOwnerId)
        {
            photonView.RPC(nameof(Receive_PropCropSetWatered), RpcTarget.Others, propOwnerId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropCropSetWatered(int propOwnerId)
        {
            GameManager.Instance.Online_Receive_PropCropSetWatered(propOwnerId);
        }

        public void Send_PropHealthChange(int playerId, bool isPlayerOwned, int propId, float healthValue, bool cameFromExplosion)
        {
            photonView.RPC(nameof(Receive_PropHealthChange), RpcTarget.Others, playerId, isPlayerOwned, propId, healthValue, cameFromExplosion);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropHealthChange(int playerId, bool isPlayerOwned, int propId, float healthValue, bool cameFromExplosion)
        {
            GameManager.Instance.Online_Receive_PropHealthChange(playerId, isPlayerOwned, propId, healthValue, cameFromExplosion);
        }

        public void Send_PropInteracted(bool isPlayerOwned, int propId)
        {
            photonView.RPC(nameof(Receive_PropInteracted), RpcTarget.Others, isPlayerOwned, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropInteracted(bool isPlayerOwned, int propId)
        {
            GameManager.Instance.Online_Receive_PropInteracted(isPlayerOwned, propId);
        }

        public void Send_PropDoorToggle(bool isPlayerOwned, int propId)
        {
            photonView.RPC(nameof(Receive_PropDoorToggle), RpcTarget.Others, isPlayerOwned, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropDoorToggle(bool isPlayerOwned, int propId)
        {
            GameManager.Instance.Online_Receive_PropDoorToggle(isPlayerOwned, propId);
        }

        public void Send_PropPlantSeeds(int propId, int itemId, int daysToHarvest)
        {
            photonView.RPC(nameof(Receive_PropPlantSeeds), RpcTarget.Others, propId, itemId, daysToHarvest);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropPlantSeeds(int propId, int itemId, int daysToHarvest)
        {
            GameManager.Instance.Online_Receive_PropPlantSeeds(propId, itemId, daysToHarvest);
        }

        public void Send_PropFertilizeCrop(int propId, bool upgraded)
        {
            photonView.RPC(nameof(Receive_PropFertilizeCrop), RpcTarget.Others, propId, upgraded);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropFertilizeCrop(int propId, bool upgraded)
        {
            GameManager.Instance.Online_Receive_PropFertilizeCrop(propId, upgraded);
        }

        public void Send_PropHarvestCrop(int propId)
        {
            photonView.RPC(nameof(Receive_PropHarvestCrop), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropHarvestCrop(int propId)
        {
            GameManager.Instance.Online_Receive_PropHarvestCrop(propId);
        }

        public void Send_PropIsBusy(int propId, bool isBusy)
        {
            photonView.RPC(nameof(Receive_PropIsBusy), RpcTarget.Others, propId, isBusy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropIsBusy(int propId, bool isBusy)
        {
            GameManager.Instance.Online_Receive_PropIsBusy(propId, isBusy);
        }

        public void Send_PropStorageAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            photonView.RPC(nameof(Receive_PropStorageAddItem), RpcTarget.Others, propId, itemRefId, quantity, resLeft);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropStorageAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            GameManager.Instance.Online_Receive_PropStorageAddItem(propId, itemRefId, quantity, resLeft);
        }

        public void Send_PropStorageRemoveItem(int propId, int itemRefId, float resLeft, bool removeAll, int qty)
        {
            photonView.RPC(nameof(Receive_PropStorageRemoveItem), RpcTarget.Others, propId, itemRefId, resLeft, removeAll, qty);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropStorageRemoveItem(int propId, int itemRefId, float resLeft, bool removeAll, int qty)
        {
            GameManager.Instance.Online_Receive_PropStorageRemoveItem(propId, itemRefId, resLeft, removeAll, qty);
        }

        public void Send_PropStorageChangeName(int propId, string newName)
        {
            photonView.RPC(nameof(Receive_PropStorageChangeName), RpcTarget.Others, propId, newName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropStorageChangeName(int propId, string newName)
        {
            GameManager.Instance.Online_Receive_PropStorageChangeName(propId, newName);
        }

        public void Send_PropStorageUnlock(int propId)
        {
            photonView.RPC(nameof(Receive_PropStorageUnlock), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropStorageUnlock(int propId)
        {
            GameManager.Instance.Online_Receive_PropStorageUnlock(propId);
        }

        public void Send_PropStorageRemoveAllItems(int propId)
        {
            photonView.RPC(nameof(Receive_PropStorageRemoveAllItems), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropStorageRemoveAllItems(int propId)
        {
            GameManager.Instance.Online_Receive_PropStorageRemoveAllItems(propId);
        }

        public void Send_PropShopAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            photonView.RPC(nameof(Receive_PropShopAddItem), RpcTarget.Others, propId, itemRefId, quantity, resLeft);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopAddItem(int propId, int itemRefId, int quantity, float resLeft)
        {
            GameManager.Instance.Online_Receive_PropShopAddItem(propId, itemRefId, quantity, resLeft);
        }

        public void Send_PropShopRemoveItem(int propId, int itemRefId, float resLeft, int qty, bool removeAll)
        {
            photonView.RPC(nameof(Receive_PropShopRemoveItem), RpcTarget.Others, propId, itemRefId, resLeft, qty, removeAll);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopRemoveItem(int propId, int itemRefId, float resLeft, int qty, bool removeAll)
        {
            GameManager.Instance.Online_Receive_PropShopRemoveItem(propId, itemRefId, resLeft, qty, removeAll);
        }

        public void Send_PropShopOpenToggle(int propId, bool toggle)
        {
            photonView.RPC(nameof(Receive_PropShopOpenToggle), RpcTarget.Others, propId, toggle);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopOpenToggle(int propId, bool toggle)
        {
            GameManager.Instance.Online_Receive_PropShopOpenToggle(propId, toggle);
        }

        public void Send_PropShopUpdateDetails(int propId, int detailId, int detailNumber)
        {
            photonView.RPC(nameof(Receive_PropShopUpdateDetails), RpcTarget.Others, propId, detailId, detailNumber);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopUpdateDetails(int propId, int detailId, int detailNumber)
        {
            GameManager.Instance.Online_Receive_PropShopUpdateDetails(propId, detailId, detailNumber);
        }

        public void Send_PropShopItemSold(int propId, int itemId, int qtySold, int coinsGained)
        {
            photonView.RPC(nameof(Receive_PropShopItemSold), RpcTarget.Others, propId, itemId, qtySold, coinsGained);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopItemSold(int propId, int itemId, int qtySold, int coinsGained)
        {
            GameManager.Instance.Online_Receive_PropShopItemSold(propId, itemId, qtySold, coinsGained);
        }

        public void Send_PropShopChangeCoins(int propId, int coinsToChange)
        {
            photonView.RPC(nameof(Receive_PropShopChangeCoins), RpcTarget.Others, propId, coinsToChange);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropShopChangeCoins(int propId, int coinsToChange)
        {
            GameManager.Instance.Online_Receive_PropShopChangeCoins(propId, coinsToChange);
        }

        public void Send_PropCraftingStartItem(int propId, int itemId, int totalAmount, int realAmount)
        {
            photonView.RPC(nameof(Receive_PropCraftingStartItem), RpcTarget.Others, propId, itemId, totalAmount, realAmount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropCraftingStartItem(int propId, int itemId, int totalAmount, int realAmount)
        {
            GameManager.Instance.Online_Receive_PropCraftingStartItem(propId, itemId, totalAmount, realAmount);
        }

        public void Send_PropCraftingReset(int propId)
        {
            photonView.RPC(nameof(Receive_PropCraftingReset), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropCraftingReset(int propId)
        {
            GameManager.Instance.Online_Receive_PropCraftingReset(propId);
        }

        public void Send_PropAnimalItemReset(int propId)
        {
            photonView.RPC(nameof(Receive_PropAnimalItemReset), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAnimalItemReset(int propId)
        {
            GameManager.Instance.Online_Receive_PropAnimalItemReset(propId);
        }

        public void Send_PropAnimalAddWater(int propId, float amount)
        {
            photonView.RPC(nameof(Receive_PropAnimalAddWater), RpcTarget.Others, propId, amount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAnimalAddWater(int propId, float amount)
        {
            GameManager.Instance.Online_Receive_PropAnimalAddWater(propId, amount);
        }

        public void Send_PropAnimalAddFood(int propId, float amount)
        {
            photonView.RPC(nameof(Receive_PropAnimalAddFood), RpcTarget.Others, propId, amount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAnimalAddFood(int propId, float amount)
        {
            GameManager.Instance.Online_Receive_PropAnimalAddFood(propId, amount);
        }

        public void Send_PropAnimalSyncWaterAndFood(int propId, float food, float water)
        {
            photonView.RPC(nameof(Receive_PropAnimalSyncWaterAndFood), RpcTarget.Others, propId, food, water);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAnimalSyncWaterAndFood(int propId, float food, float water)
        {
            GameManager.Instance.Online_Receive_PropAnimalSyncWaterAndFood(propId, food, water);
        }

        public void Send_PropGoToMilkStanchion(int propId)
        {
            photonView.RPC(nameof(Receive_PropGoToMilkStanchion), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropGoToMilkStanchion(int propId)
        {
            GameManager.Instance.Online_Receive_PropGoToMilkStanchion(propId);
        }

        public void Send_PropAnimalIsInMilkStanchion(int propId, int animalUniqueId)
        {
            photonView.RPC(nameof(Receive_PropAnimalIsInMilkStanchion), RpcTarget.Others, propId, animalUniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAnimalIsInMilkStanchion(int propId, int animalUniqueId)
        {
            GameManager.Instance.Online_Receive_PropAnimalIsInMilkStanchion(propId, animalUniqueId);
        }

        public void Send_PropGetMilk(int propId)
        {
            photonView.RPC(nameof(Receive_PropGetMilk), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropGetMilk(int propId)
        {
            GameManager.Instance.Online_Receive_PropGetMilk(propId);
        }

        public void Send_PropAddFuelToPowerGenerator(int propId, float amount)
        {
            photonView.RPC(nameof(Receive_PropAddFuelToPowerGenerator), RpcTarget.Others, propId, amount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropAddFuelToPowerGenerator(int propId, float amount)
        {
            GameManager.Instance.Online_Receive_PropAddFuelToPowerGenerator(propId, amount);
        }

        public void Send_PropWaterPump(bool isPlayerOwned, int propId)
        {
            photonView.RPC(nameof(Receive_PropWaterPump), RpcTarget.Others, isPlayerOwned, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropWaterPump(bool isPlayerOwned, int propId)
        {
            GameManager.Instance.Online_Receive_PropWaterPump(isPlayerOwned, propId);
        }

        public void Send_PropRebase(bool playerOwned, int propId, bool isBusy)
        {
            photonView.RPC(nameof(Receive_PropRebase), RpcTarget.Others, playerOwned, propId, isBusy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropRebase(bool playerOwned, int propId, bool isBusy)
        {
            GameManager.Instance.Online_Receive_PropRebase(playerOwned, propId, isBusy);
        }

        public void Send_PropSetNewPosition(bool playerOwned, int propId, Vector3 newPos, Vector3 newRot)
        {
            photonView.RPC(nameof(Receive_PropSetNewPosition), RpcTarget.Others, playerOwned, propId, newPos, newRot);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropSetNewPosition(bool playerOwned, int propId, Vector3 newPos, Vector3 newRot)
        {
            GameManager.Instance.Online_Receive_PropSetNewPosition(playerOwned, propId, newPos, newRot);
        }

        public void Send_PropItemCreationCraftReset(int propId)
        {
            photonView.RPC(nameof(Receive_PropItemCreationCraftReset), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropItemCreationCraftReset(int propId)
        {
            GameManager.Instance.Online_Receive_PropItemCreationCraftReset(propId);
        }

        public void Send_PropDestroyOwnedByPlayer(int idToDestroy)
        {
            photonView.RPC(nameof(Receive_PropDestroyOwnedByPlayer), RpcTarget.Others, idToDestroy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropDestroyOwnedByPlayer(int idToDestroy)
        {
            GameManager.Instance.RemoveOwnedPropFromScene(idToDestroy, false);
        }
        #endregion
        #region ANIMALS
        public void Send_Animal_Delete(int uniqueId)
        {
            photonView.RPC(nameof(Receive_Animal_Delete), RpcTarget.Others, uniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_Delete(int uniqueId)
        {
            GameManager.Instance.Online_Receive_Animal_Delete(uniqueId);
        }

        public void Send_Animal_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            photonView.RPC(nameof(Receive_Animal_AiSetRandomWp), RpcTarget.Others, animalUniqueId, setPosition);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            GameManager.Instance.Online_Receive_Animal_AiSetRandomWp(animalUniqueId, setPosition);
        }

        public void Send_Animal_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            photonView.RPC(nameof(Receive_Animal_AiSetSleep), RpcTarget.Others, animalUniqueId, willSleep);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            GameManager.Instance.Online_Receive_Animal_AiSetSleep(animalUniqueId, willSleep);
        }

        public void Send_Animal_GoToMilkStanchion(int animalUniqueId, int propId, Vector3 destination)
        {
            photonView.RPC(nameof(Receive_Animal_GoToMilkStanchion), RpcTarget.Others, animalUniqueId, propId, destination);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_GoToMilkStanchion(int animalUniqueId, int propId, Vector3 destination)
        {
            GameManager.Instance.Online_Receive_Animal_GoToMilkStanchion(animalUniqueId, propId, destination);
        }

        public void Send_Animal_RemoveFromMilkStanchion(int animalUniqueId, int propId, Vector3 destination, bool consumeMilk)
        {
            photonView.RPC(nameof(Receive_Animal_RemoveFromMilkStanchion), RpcTarget.Others, animalUniqueId, propId, destination, consumeMilk);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_RemoveFromMilkStanchion(int animalUniqueId, int propId, Vector3 destination, bool consumeMilk)
        {
            GameManager.Instance.Online_Receive_Animal_RemoveFromMilkStanchion(animalUniqueId, propId, destination, consumeMilk);
        }

        public void Send_Animal_IsBusy(int animalUniqueId, bool isBusy)
        {
            photonView.RPC(nameof(Receive_Animal_IsBusy), RpcTarget.Others, animalUniqueId, isBusy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_IsBusy(int animalUniqueId, bool isBusy)
        {
            GameManager.Instance.Online_Receive_Animal_IsBusy(animalUniqueId, isBusy);
        }

        public void Send_Animal_ChangeName(int animalUniqueId, string newName)
        {
            photonView.RPC(nameof(Receive_Animal_ChangeName), RpcTarget.Others, animalUniqueId, newName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Animal_ChangeName(int animalUniqueId, string newName)
        {
            GameManager.Instance.Online_Receive_Animal_ChangeName(animalUniqueId, newName);
        }
        #endregion
        #region BUILD MODE
        public void Send_Build_CantCreate(int playerId)
        {
            photonView.RPC(nameof(Receive_Build_CantCreate), RpcTarget.Others, playerId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Build_CantCreate(int playerId)
        {
            GameManager.Instance.Online_Receive_Build_CantCreate(playerId);
        }
        #endregion
        #region TOURISTS
        public void Send_Tourist_SetToIsland(int numberOfTourists)
        {
            photonView.RPC(nameof(Receive_Tourist_SetToIsland), RpcTarget.Others, numberOfTourists);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_SetToIsland(int numberOfTourists)
        {
            GameManager.Instance.Online_Receive_Tourist_SetToIsland(numberOfTourists);
        }

        public void Send_Tourist_BoatDestiny(int boatDestiny)
        {
            photonView.RPC(nameof(Receive_Tourist_BoatDestiny), RpcTarget.Others, boatDestiny);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_BoatDestiny(int boatDestiny)
        {
            GameManager.Instance.Online_Receive_Tourist_BoatDestiny(boatDestiny);
        }

        public void Send_Tourist_NpcToShop(int touristId, Vector3 shopLocation)
        {
            photonView.RPC(nameof(Receive_Tourist_NpcToShop), RpcTarget.Others, touristId, shopLocation);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_NpcToShop(int touristId, Vector3 shopLocation)
        {
            GameManager.Instance.Online_Receive_Tourist_NpcToShop(touristId, shopLocation);
        }

        public void Send_Tourist_NpcCancelShopping(int touristId, Vector3 destination)
        {
            photonView.RPC(nameof(Receive_Tourist_NpcCancelShopping), RpcTarget.Others, touristId, destination);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_NpcCancelShopping(int touristId, Vector3 destination)
        {
            GameManager.Instance.Online_Receive_Tourist_NpcCancelShopping(touristId, destination);
        }

        public void Send_Tourist_NpcInspectItem(int touristId, Vector3 fixPosition, Vector3 shopPosition)
        {
            photonView.RPC(nameof(Receive_Tourist_NpcInspectItem), RpcTarget.Others, touristId, fixPosition, shopPosition);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_NpcInspectItem(int touristId, Vector3 fixPosition, Vector3 shopPosition)
        {
            GameManager.Instance.Online_Receive_Tourist_NpcInspectItem(touristId, fixPosition, shopPosition);
        }

        public void Send_Tourist_NpcRndVisual(int touristId, string rndVisual)
        {
            photonView.RPC(nameof(Receive_Tourist_NpcRndVisual), RpcTarget.Others, touristId, rndVisual);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_NpcRndVisual(int touristId, string rndVisual)
        {
            GameManager.Instance.Online_Receive_Tourist_NpcRndVisual(touristId, rndVisual);
        }

        public void Send_Tourist_SendNames(string namesList)
        {
            photonView.RPC(nameof(Receive_Tourist_SendNames), RpcTarget.Others, namesList);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_SendNames(string namesList)
        {
            GameManager.Instance.Online_Receive_Tourist_SendNames(namesList);
        }

        public void Send_Tourist_ToParkAttraction(int touristId, Vector3 parkLocation)
        {
            photonView.RPC(nameof(Receive_Tourist_ToParkAttraction), RpcTarget.Others, touristId, parkLocation);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_ToParkAttraction(int touristId, Vector3 parkLocation)
        {
            GameManager.Instance.Online_Receive_Tourist_ToParkAttraction(touristId, parkLocation);
        }

        public void Send_Tourist_CancelParkAttraction(int touristId, Vector3 destination)
        {
            photonView.RPC(nameof(Receive_Tourist_CancelParkAttraction), RpcTarget.Others, touristId, destination);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Tourist_CancelParkAttraction(int touristId, Vector3 destination)
        {
            GameManager.Instance.Online_Receive_Tourist_CancelAttraction(touristId, destination);
        }
        #endregion
        #region VEHICLES
        public void Send_Vehicle_BuyNewBoat(int boatArrayId)
        {
            photonView.RPC(nameof(Receive_Vehicle_BuyNewBoat), RpcTarget.Others, boatArrayId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Vehicle_BuyNewBoat(int boatArrayId)
        {
            GameManager.Instance.Online_Receive_Vehicle_BuyNewBoat(boatArrayId);
        }

        public void Send_LandVehicle_Delete(int uniqueId)
        {
            photonView.RPC(nameof(Receive_LandVehicle_Delete), RpcTarget.Others, uniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_Delete(int uniqueId)
        {
            GameManager.Instance.Online_Receive_LandVehicle_Delete(uniqueId);
        }

        public void Send_LandVehicle_HealthChange(int uniqueId, float amountChanged)
        {
            photonView.RPC(nameof(Receive_LandVehicle_HealthChange), RpcTarget.Others, uniqueId, amountChanged);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_HealthChange(int uniqueId, float amountChanged)
        {
            GameManager.Instance.Online_Receive_LandVehicle_HealthChange(uniqueId, amountChanged);
        }

        public void Send_LandVehicle_Respawn(int uniqueId)
        {
            photonView.RPC(nameof(Receive_LandVehicle_Respawn), RpcTarget.Others, uniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_LandVehicle_Respawn(int uniqueId)
        {
            GameManager.Instance.Online_Receive_LandVehicle_Respawn(uniqueId);
        }
        #endregion
        #region PEDESTAL
        public void Send_PedestalIsBusy(int pedestalId, bool isBusy)
        {
            photonView.RPC(nameof(Receive_PedestalIsBusy), RpcTarget.Others, pedestalId, isBusy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PedestalIsBusy(int pedestalId, bool isBusy)
        {
            GameManager.Instance.Online_Receive_PedestalIsBusy(pedestalId, isBusy);
        }

        public void Send_PedestalSetItem(int pedestalId, int itemId)
        {
            photonView.RPC(nameof(Receive_PedestalSetItem), RpcTarget.Others, pedestalId, itemId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PedestalSetItem(int pedestalId, int itemId)
        {
            GameManager.Instance.Online_Receive_PedestalSetItem(pedestalId, itemId);
        }
        #endregion
        #region STAFF
        public void Send_Staff_CreateNew(int playerId, int uniqueId, int gender, string sName)
        {
            photonView.RPC(nameof(Receive_Staff_CreateNew), RpcTarget.Others, playerId, uniqueId, gender, sName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_CreateNew(int playerId, int uniqueId, int gender, string sName)
        {
            GameManager.Instance.Online_Receive_Staff_CreateNew(playerId, uniqueId, gender, sName);
        }

        public void Send_Staff_FireByUniqueId(int uniqueId)
        {
            photonView.RPC(nameof(Receive_Staff_FireByUniqueId), RpcTarget.Others, uniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_FireByUniqueId(int uniqueId)
        {
            GameManager.Instance.Online_Receive_Staff_Fire(uniqueId);
        }

        public void Send_Staff_FireByOrderId(int orderId)
        {
            photonView.RPC(nameof(Receive_Staff_FireByOrderId), RpcTarget.MasterClient, orderId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_FireByOrderId(int orderId)
        {
            GameManager.Instance.Online_Receive_Staff_Fire(orderId);
        }

        public void Send_Staff_SetBehaviour(int staffId, int behaviourId, int propId)
        {
            photonView.RPC(nameof(Receive_Staff_SetBehaviour), RpcTarget.Others, staffId, behaviourId, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_SetBehaviour(int staffId, int behaviourId, int propId)
        {
            GameManager.Instance.Online_Receive_Staff_SetBehaviour(staffId, behaviourId, propId);
        }

        public void Send_Staff_FireAll()
        {
            photonView.RPC(nameof(Receive_Staff_FireAll), RpcTarget.Others);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_FireAll()
        {
            GameManager.Instance.Online_Receive_Staff_FireAll();
        }

        public void Send_Staff_ChangeJob(int staffId, int jobId)
        {
            photonView.RPC(nameof(Receive_Staff_ChangeJob), RpcTarget.Others, staffId, jobId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Staff_ChangeJob(int staffId, int jobId)
        {
            GameManager.Instance.Online_Receive_Staff_ChangeJob(staffId, jobId);
        }
        #endregion
        #region VACANCY
        public void Send_Vacancy_SetTourist(int propId, bool isInside)
        {
            photonView.RPC(nameof(Receive_Vacancy_SetTourist), RpcTarget.Others, propId, isInside);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Vacancy_SetTourist(int propId, bool isInside)
        {
            GameManager.Instance.Online_Receive_Vacancy_SetTourist(propId, isInside);
        }
        #endregion
        #region PETS
        public void Send_Pet_Delete(int uniqueId)
        {
            photonView.RPC(nameof(Receive_Pet_Delete), RpcTarget.Others, uniqueId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_Delete(int uniqueId)
        {
            GameManager.Instance.Online_Receive_Pet_Delete(uniqueId);
        }

        public void Send_Pet_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            photonView.RPC(nameof(Receive_Pet_AiSetRandomWp), RpcTarget.Others, animalUniqueId, setPosition);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_AiSetRandomWp(int animalUniqueId, Vector3 setPosition)
        {
            GameManager.Instance.Online_Receive_Pet_AiSetRandomWp(animalUniqueId, setPosition);
        }

        public void Send_Pet_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            photonView.RPC(nameof(Receive_Pet_AiSetSleep), RpcTarget.Others, animalUniqueId, willSleep);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_AiSetSleep(int animalUniqueId, bool willSleep)
        {
            GameManager.Instance.Online_Receive_Pet_AiSetSleep(animalUniqueId, willSleep);
        }

        public void Send_Pet_IsBusy(int animalUniqueId, bool isBusy)
        {
            photonView.RPC(nameof(Receive_Pet_IsBusy), RpcTarget.Others, animalUniqueId, isBusy);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_IsBusy(int animalUniqueId, bool isBusy)
        {
            GameManager.Instance.Online_Receive_Pet_IsBusy(animalUniqueId, isBusy);
        }

        public void Send_Pet_ChangeName(int animalUniqueId, string newName)
        {
            photonView.RPC(nameof(Receive_Pet_ChangeName), RpcTarget.Others, animalUniqueId, newName);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_ChangeName(int animalUniqueId, string newName)
        {
            GameManager.Instance.Online_Receive_Pet_ChangeName(animalUniqueId, newName);
        }

        public void Send_Pet_AddHappiness(int animalUniqueId, float hapAmount)
        {
            photonView.RPC(nameof(Receive_Pet_AddHappiness), RpcTarget.Others, animalUniqueId, hapAmount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_AddHappiness(int animalUniqueId, float hapAmount)
        {
            GameManager.Instance.Online_Receive_AddHappiness(animalUniqueId, hapAmount);
        }

        public void Send_Pet_SyncBall(int animalUniqueId, bool toggle)
        {
            photonView.RPC(nameof(Receive_Pet_SyncBall), RpcTarget.Others, animalUniqueId, toggle);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_Pet_SyncBall(int animalUniqueId, bool toggle)
        {
            GameManager.Instance.Online_Receive_SyncBall(animalUniqueId, toggle);
        }

        public void Send_PropPetAddWater(int propId, float amount)
        {
            photonView.RPC(nameof(Receive_PropPetAddWater), RpcTarget.Others, propId, amount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropPetAddWater(int propId, float amount)
        {
            GameManager.Instance.Online_Receive_PropPetAddWater(propId, amount);
        }

        public void Send_PropPetAddFood(int propId, float amount)
        {
            photonView.RPC(nameof(Receive_PropPetAddFood), RpcTarget.Others, propId, amount);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropPetAddFood(int propId, float amount)
        {
            GameManager.Instance.Online_Receive_PropPetAddFood(propId, amount);
        }

        public void Send_PropPetSyncWaterAndFood(int propId, float food, float water)
        {
            photonView.RPC(nameof(Receive_PropPetSyncWaterAndFood), RpcTarget.Others, propId, food, water);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_PropPetSyncWaterAndFood(int propId, float food, float water)
        {
            GameManager.Instance.Online_Receive_PropPetSyncWaterAndFood(propId, food, water);
        }
        #endregion
        #region PARK ATTRACTIONS
        public void Send_ParkAttractionOpenToggle(int propId, bool toggle)
        {
            photonView.RPC(nameof(Receive_ParkAttractionOpenToggle), RpcTarget.Others, propId, toggle);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ParkAttractionOpenToggle(int propId, bool toggle)
        {
            GameManager.Instance.Online_Receive_ParkAttractionOpenToggle(propId, toggle);
        }

        public void Send_ParkAttractionUpdateColor(int propId, int colorId)
        {
            photonView.RPC(nameof(Receive_ParkAttractionUpdateColor), RpcTarget.Others, propId, colorId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ParkAttractionUpdateColor(int propId, int colorId)
        {
            GameManager.Instance.Online_Receive_ParkAttractionUpdateColor(propId, colorId);
        }

        public void Send_ParkAttractionChangeCoins(int propId, int coinsToChange)
        {
            photonView.RPC(nameof(Receive_ParkAttractionChangeCoins), RpcTarget.Others, propId, coinsToChange);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ParkAttractionChangeCoins(int propId, int coinsToChange)
        {
            GameManager.Instance.Online_Receive_ParkAttractionChangeCoins(propId, coinsToChange);
        }

        public void Send_ParkAttractionStartRide(int propId)
        {
            photonView.RPC(nameof(Receive_ParkAttractionStartRide), RpcTarget.Others, propId);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ParkAttractionStartRide(int propId)
        {
            GameManager.Instance.Online_Receive_ParkAttractionStartRide(propId);
        }

        public void Send_ParkAttractionMaintenance(int propId, bool isBroken)
        {
            photonView.RPC(nameof(Receive_ParkAttractionMaintenance), RpcTarget.Others, propId, isBroken);
        }

        [PunRPC, UsedImplicitly]
        private void Receive_ParkAttractionMaintenance(int propId, bool isBroken)
        {
            GameManager.Instance.Online_Receive_ParkAttractionMaintenance(propId, isBroken);
        }
        #endregion
    }
}
