/*
 * Runs the local player's side of the game loop on a shared partial manager class: what happens on
 * waking, changes to health, stamina and status buffs, experience gains, fainting and the scripted
 * revival at the home island, attack and defence values, quick-slot selection, and every inventory
 * change. Most methods change the player's character data first and then refresh the HUD,
 * character graphics and controller to match. The inventory methods end by raising
 * NS_OnInventoryChanged so other code can react. Fields such as gameState, lastQuickSlotUsed and
 * the last spawn point are shared between these methods and decide what later calls are allowed to
 * do.
 */
using MyScripts.Achievements;
using MyScripts.DialogSystem;
using MyScripts.GameCore;
using MyScripts.GameDesign.CameraSystem;
using MyScripts.GameDesign.DiarySystem;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.GameDesign.Vehicles;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager : JokerBehaviour
    {
        /// <summary>
        /// Finishes any quest phase that needs a night's sleep, then returns the player, HUD,
        /// weather clock and time scale to normal play. The quest pass is skipped while the
        /// new-story sequence runs. The save happens after the player is marked awake, so the saved
        /// state is not a sleeping one.
        /// </summary>
        private void PlayerWakeUp()
        {
            if (!CoreManager.Instance.IsNewStoryRunning)
            {
                // Quests already completed are skipped; for the others, the inner loop only looks
                // for the phase index equal to the saved running phase and breaks on it, so at
                // most one phase per quest is finished.
                for (int i = 0; i < GetSavedDataWorld.GetQuestsList.Count; i++)
                {
                    QuestSaveData tempSave = GetSavedDataWorld.GetQuestsList[i];

                    if (!tempSave.IsCompleted)
                    {
                        QuestData tempQuest = QuestManager.Instance.GetQuestBasedOnId(tempSave.GetQuestId);

                        for (int j = 0; j < tempQuest.GetQuestPhases.Length; j++)
                        {
                            if (tempSave.GetPhaseRunning == j)
                            {
                                if (tempQuest.GetQuestPhases[j].GetSleepToComplete)
                                {
                                    tempQuestData = tempQuest;
                                    // The phase is passed one-based (j + 1) and is also kept in
                                    // the tempQuestData and tempQuestPhase fields for other quest
                                    // code to read.
                                    tempQuestPhase = j + 1;
                                    Quest_FinishPhase(tempQuestData.GetQuestId, tempQuestPhase, true);
                                }
                                break;
                            }
                        }
                    }
                }
            }

            playerIsSleeping = false;
            localPlayerController.SleepingWakeUp();
            CursorToggle(true);
            playerHud.SleepingHoursWokeUp();
            timeWeatherManager.PlayerSleepToggle(false);

            // doNotSaveAfterSleep lets a caller skip the automatic save that would otherwise
            // follow every wake-up.
            if (!doNotSaveAfterSleep)
            {
                Game_Save(false);
            }

            Game_ChangeTimeScale(false, false);

            // In multiplayer the list of players waiting to sleep is reset so the next night
            // starts with nobody counted as ready.
            if (IsMultiplayer)
            {
                _multiplayerMatch.ResetPlayersWaitingToSleep();
            }

            Online_DisableSleepWarnings();
        }

        public void PlayerSetControlled()
        {
            playerCharacterHandler.SetPlayerControlled();
        }

        /// <summary>
        /// Applies a health change and starts the faint sequence when health reaches zero or below.
        /// Only negative amounts are blocked, and in two cases: the debug immortal toggle is on, or
        /// the player has already fainted. The second case stops damage that arrives during the
        /// revive sequence from starting the faint sequence again.
        /// </summary>
        public void PlayerUpdateHealth(float amount)
        {
            if (debugPlayerImmortal.isOn && amount < 0)
            {
                return;
            }

            if (gameState == GameState.PlayerFainted && amount < 0)
            {
                return;
            }

            playerCharacterData.UpdateHealth(amount);

            if (playerCharacterData.GetCurrentHealth <= 0)
            {
                PlayerFaintedOrDied();
            }
        }

        public void PlayerUpdateStamina(float amount)
        {
            playerCharacterData.UpdateStamina(amount);
        }

        /// <summary>
        /// Applies one tick of buff changes; buffs[i] is read with the same index as the
        /// character's buffer list, so the array must have at least that many entries.
        /// </summary>
        public void PlayerUpdateAllBuffs(float[] buffs)
        {
            for (int i = 0; i < playerCharacterData.GetBuffersList.Length; i++)
            {
                PlayerBuffs buff = (PlayerBuffs)i;

                // Hunger and thirst do not change while a game event is running.
                if (buff == PlayerBuffs.Hungry || buff == PlayerBuffs.Thirsty)
                {
                    if (!_gameEventsManager.IsEventRunning)
                    {
                        playerCharacterData.UpdateBufferStat(buff, buffs[i]);
                    }
                }
                else if (buff == PlayerBuffs.Tired)
                {
                    // Tiredness does not grow while sleeping or during an event. When the buffer
                    // at index 5 is above zero the change is divided by 1.3, so a tick of 1.3
                    // becomes 1.0.
                    if (gameState != GameState.SleepMode)
                    {
                        if (!_gameEventsManager.IsEventRunning)
                        {
                            if (playerCharacterData.GetBuffersList[5] > 0) // Well Rested
                            {
                                playerCharacterData.UpdateBufferStat(buff, buffs[i] / 1.3f);
                            }
                            else
                            {
                                playerCharacterData.UpdateBufferStat(buff, buffs[i]);
                            }
                        }
                    }
                }
                else if (buff == PlayerBuffs.Poisoned || buff == PlayerBuffs.WellFed || buff == PlayerBuffs.WellRested)
                {
                    // These three status buffers only change while they are already above zero. A
                    // status that has run out therefore stays at zero until something sets it
                    // directly.
                    if (playerCharacterData.GetBuffersList[i] > 0)
                    {
                        playerCharacterData.UpdateBufferStat(buff, buffs[i]);
                    }
                }
            }

            PlayerCheckBuffsIcons();
        }

        public void PlayerUpdateBuff(PlayerBuffs buff, float amount)
        {
            playerCharacterData.UpdateBufferStat(buff, amount);
            PlayerCheckBuffsIcons();
        }

        /// <summary>
        /// Refreshes the six buff icons. A need icon counts as active above 85, while the three
        /// statuses count as active above 1. Indices 1 to 3 are always shown whatever their value.
        /// Buffs beyond index 5 get no icon.
        /// </summary>
        private void PlayerCheckBuffsIcons()
        {
            for (int i = 0; i < 6; i++)
            {
                float check = 85;

                if (i == (int)PlayerBuffs.Poisoned || i == (int)PlayerBuffs.WellFed || i == (int)PlayerBuffs.WellRested)
                {
                    check = 1;
                }

                playerHud.UpdateBuffIcon((PlayerBuffs)i, (i >= 1 && i <= 3) || playerCharacterData.GetBuffersList[i] > check, playerCharacterData.GetBuffersList[i], check);
            }
        }

        /// <summary>
        /// AddXpPoint reports the result as a code: 0 or any other value means nothing levelled up,
        /// 1 means a player level, 2 means a skill level, and 3 means both. Only a player level
        /// restores health.
        /// </summary>
        public void PlayerAddXpPoints(int xp, SkillType skillRelated = SkillType.NoSkill)
        {
            int playerLvlUp = playerCharacterData.AddXpPoint(xp, skillRelated);

            if (playerLvlUp == 1) // player lvl up
            {
                playerHud.NewLevelUpShow();
                localPlayerController.PlayerLevelUp();
                // 9999 is a positive amount, so neither guard in PlayerUpdateHealth can block it.
                PlayerUpdateHealth(9999); // With Lvl up, recover all energy
            }
            else if (playerLvlUp == 2) // Skill lvl up
            {
                playerHud.NewSkillUpShow(skillRelated);
                localPlayerController.PlayerLevelUp();
            }
            else if (playerLvlUp == 3) // player and skill lvl up
            {
                playerHud.NewLevelUpShow();
                playerHud.NewSkillUpShow(skillRelated);
                localPlayerController.PlayerLevelUp();
                PlayerUpdateHealth(9999);
            }

            if (GetShowXp)
            {
                playerHud.UiMessage_ShowXp(xp, skillRelated);
            }

            // Check if is top training...
            int numberOfSKillsTop = 0;
            // Each of the ten skills at level 5 or higher unlocks the achievement whose id is the
            // skill index plus one. When all ten are at level 5, Skills_top is unlocked too. This
            // runs again on every XP gain, so SetAchievement is called again for skills already
            // unlocked.
            for (int i = 0; i < 10; i++)
            {
                if (playerCharacterData.GetSkillListLevel[i] >= 5) // check if is skill TOP up
                {

                    AchievementId tempAchievement = (AchievementId)(i + 1);
                    AchievementsManager.Instance.SetAchievement(tempAchievement);
                    numberOfSKillsTop++;
                }
            }

            if (numberOfSKillsTop >= 10)
            {
                AchievementsManager.Instance.SetAchievement(AchievementId.Skills_top);
            }

            UpdateMyStats();
        }

        /// <summary>
        /// Puts the player into the fainted state and starts the revive coroutine. The fainted
        /// state is set here, before the coroutine starts, so further damage is ignored at once.
        /// </summary>
        void PlayerFaintedOrDied()
        {
            Debug.Log("GameManager: Player FAINTED!");

            InventoryRemoveAnyItemEquipped(ItemType.Weapon);

            UpdatePlayerHudFrequently();

            SetGameState(GameState.PlayerFainted);
            // faintedLostCoins is negated so that PlayerAddOrRemoveCoinsPercent removes that
            // percentage of coins instead of adding it.
            PlayerAddOrRemoveCoinsPercent(faintedLostCoins * -1, FinanceTransaction.DebitMisc);
            PlayerAddNewStats(PlayerStat.TimesFainted, 1);

            StartCoroutine(PlayerReviveProcess());
        }

        /// <summary>
        /// Revival sequence. Music fades, the screen fades in, the scene changes to the player's
        /// island, the player is placed at the last spawn point, the screen fades out, and the
        /// player recovers. Each yield waits for the previous visual step to finish before the next
        /// one starts.
        /// </summary>
        IEnumerator PlayerReviveProcess()
        {
            StartCoroutine(Game_AudioMusicSmoothChange(true));

            yield return CoroutineVeryLongWait;

            StartCoroutine(playerHud.RevivePlayerFadeIn());

            yield return CoroutineLongWait;

            // The scene transition is awaited here because the spawn point transforms read below
            // belong to the loaded play area.
            yield return StartCoroutine(Game_RunTransitionScene(WorldScenesAndPoints.PlayerIsland));

            ChatIconSet(0);

            // Play area was loaded, need to move player to correct position
            Transform sceneNewPos = playerSpawnList[(int)lastWorldScenePoint].SpawnPointsTransform[lastSpawnId];
            // In multiplayer the non-master client is placed one unit back along z, so the two
            // players do not spawn on the same spot.
            if (IsMultiplayer)
            {
                if (IsMasterClient)
                {
                    localPlayerController.MovePlayerToPosition(sceneNewPos.position);
                }
                else
                {
                    localPlayerController.MovePlayerToPosition(sceneNewPos.position + new Vector3(0, 0, -1));
                }
            }
            else
            {
                localPlayerController.MovePlayerToPosition(sceneNewPos.position);
            }

            CameraController.Instance.MoveToPosition(localPlayerController.transform.position);
            timeWeatherManager.IndoorSceneToggle(playerSpawnList[(int)lastWorldScenePoint].SpawnSceneAmbientType[lastSpawnId]);
            // The fainted state is set again after the transition, so the player stays blocked
            // from damage and normal play until recovery.
            SetGameState(GameState.PlayerFainted);

            yield return CoroutineLongWait;

            Game_ChangeTimeScale(false, false);
            StartCoroutine(playerHud.RevivePlayerFadeOut());

            yield return CoroutineVeryLongWait;

            PlayerRecoverFromFaintedOrDeath();
        }

        /// <summary>
        /// Brings the player back with full stamina, every buffer reset to its good value and 25
        /// health added. The state is set to Playing before the heal, and a positive amount passes
        /// PlayerUpdateHealth in either state.
        /// </summary>
        private void PlayerRecoverFromFaintedOrDeath()
        {
            Debug.Log("GameManager: Player recovered from fainted... ");
            Game_ChangeTimeScale(false, false);
            playerHud.TransitionMapsToggle(false);
            VfxSystem.Instance.CallVFx(3, localPlayerController.transform.position, Quaternion.identity);
            localPlayerController.RevivePlayer();

            playerCharacterData.UpdateStamina(100);
            playerCharacterData.UpdateBufferStatToAllGood();
            PlayerCheckBuffsIcons();

            PlayerCheckBuffsIcons();

            SetGameState(GameState.Playing);

            PlayerUpdateHealth(25);
            playerHud.MiniMapToggle(true);

            DiaryManager.Instance.AddNewEntry(DiaryEntryId.diary_firstTimeDead);
        }

        /// <summary>
        /// Stat changes go straight to the player save data, and UpdateMyStats is then called so
        /// the displayed stats stay in step.
        /// </summary>
        public void PlayerAddNewStats(PlayerStat statId, int amount = 1)
        {
            GetSavedDataPlayer.AddNewStats(statId, amount);

            UpdateMyStats();
        }

        public void PlayerSetStats(PlayerStat statId, int setValue)
        {
            GetSavedDataPlayer.SetStats(statId, setValue);

            UpdateMyStats();
        }

        public void PlayerShowUiMessage(string msg)
        {
            playerHud.UiMessage_ShowAny(msg);
        }

        public void PlayerStartDriving(VehicleSaveData tempData)
        {
            playerHud.VehicleHud_ShowHud(tempData);
        }

        public void PlayerDrivingUpdate()
        {
            playerHud.VehicleHud_Update();
        }

        public void PlayerEndsDriving()
        {
            playerHud.VehicleHud_CloseHud();
        }

        public void PlayerRotateTo(Transform target)
        {
            playerCharacterHandler.SetTargetToRotateTo(target);
        }

        public void PlayerForceChangeClothes(int clothesId)
        {
            playerCharacterHandler.ItemClothes_Set(GetSavedDataPlayer.GetCharacterData.GetGender, clothesId);
        }

        /// <summary>
        /// Both checks pass the number of town NPCs to the world save data, which does the
        /// counting.
        /// </summary>
        bool PlayerMetAllNpcs()
        {
            return GetSavedDataWorld.NpcMetAllTownNpcs(npcManager.GetQtyTownNpcs);
        }

        bool PlayerMaxedOutRelationshipsWithNpcs()
        {
            return GetSavedDataWorld.NpcAllRelationsMaxed(npcManager.GetQtyTownNpcs);
        }

        /// <summary>
        /// The health-accessory flag is true only while the worn accessory has item data id 225.
        /// With no accessory, or any other one, it is false. The HUD is refreshed because this flag
        /// can change what it shows.
        /// </summary>
        void PlayerUpdateIfUsingAccessoryForHealth()
        {
            ItemSaveData tempAccessory = playerCharacterData.GetWearingItemByType(ItemType.Accessory);

            if (tempAccessory != null)
            {
                playerCharacterData.SetUsingAccessoryForHealth(tempAccessory.GetItemDataId == 225);
            }
            else
            {
                playerCharacterData.SetUsingAccessoryForHealth(false);
            }

            UpdatePlayerHudFrequently();
        }

        /// <summary>
        /// Returns the attack value of the item in hand, or 0 with empty hands. DebugSuperDamage
        /// multiplies it by 1000.
        /// </summary>
        public float GetPlayerDamage()
        {
            if (localPlayerController.GetItemOnHandsInUse == null)
            {
                return 0;
            }

            float damage = localPlayerController.GetItemOnHandsInUse.GetDamageRange * (DebugSuperDamage ? 1000 : 1);

            // the "Hands" items is not a weapon, the damage is divided, and if is <1 set to 1
            if (localPlayerController.GetItemOnHandsInUse.GetItemType != ItemType.Weapon)
            {
                // Example for a non-weapon: a damage range of 3 is halved to 1.5 and stays above
                // the floor; a range of 1 gives 0.5, which is raised to 1.
                damage = damage / 2;
                if (damage < 1)
                {
                    damage = 1;
                }
            }

            // The skill at index 6 adds a rounded bonus: 40% at level 5, 30% at 4 and 20% at 3. A
            // weapon of 10 becomes 14, 13 or 12. For 1.5 at level 4, Mathf.Round(0.45) is 0, so
            // the value stays 1.5.
            if (playerCharacterData.GetSkillListLevel[6] >= 5)
            {
                damage = damage + Mathf.Round(damage * 0.4f);
            }
            else if (playerCharacterData.GetSkillListLevel[6] >= 4)
            {
                damage = damage + Mathf.Round(damage * 0.3f);
            }
            else if (playerCharacterData.GetSkillListLevel[6] >= 3)
            {
                damage = damage + Mathf.Round(damage * 0.2f);
            }

            return damage;
        }

        /// <summary>
        /// Returns the held item's minimum damage as it is, with no skill bonus and no halving.
        /// </summary>
        public float GetPlayerMinDamage()
        {
            if (localPlayerController.GetItemOnHandsInUse == null)
            {
                return 0;
            }

            return localPlayerController.GetItemOnHandsInUse.GetDamageMin;
        }

        /// <summary>
        /// Applies the same skill-6 bonus as GetPlayerDamage to the held item's maximum damage.
        /// This path has no halving for non-weapons and no debug multiplier.
        /// </summary>
        public float GetPlayerMaxDamage()
        {
            if (localPlayerController.GetItemOnHandsInUse == null)
            {
                return 0;
            }

            float damage = localPlayerController.GetItemOnHandsInUse.GetDamageMax;

            if (playerCharacterData.GetSkillListLevel[6] >= 5)
            {
                damage = damage + Mathf.Round(damage * 0.4f);
            }
            else if (playerCharacterData.GetSkillListLevel[6] >= 4)
            {
                damage = damage + Mathf.Round(damage * 0.3f);
            }
            else if (playerCharacterData.GetSkillListLevel[6] >= 3)
            {
                damage = damage + Mathf.Round(damage * 0.2f);
            }

            return damage;
        }

        public float GetPlayerDefense() // Calculates the total player defense from his clothes, hat, accessory and boots
        {
            float total = 0;

            ItemSaveData tempClothes = playerCharacterData.GetWearingItemByType(ItemType.Clothes);
            ItemSaveData tempHat = playerCharacterData.GetWearingItemByType(ItemType.Hat);
            ItemSaveData tempAccessory = playerCharacterData.GetWearingItemByType(ItemType.Accessory);
            ItemSaveData tempBoots = playerCharacterData.GetWearingItemByType(ItemType.Boots);

            // For example, clothes of power 2 and boots of power 3 that can give defence, plus a
            // hat that cannot, give a total of 5. An empty slot adds nothing.
            if (tempClothes != null)
            {
                ItemData tempItemData = ItemManager.Instance.GetItemDataById(tempClothes.GetItemDataId);
                if (tempItemData.CanGiveDefense)
                {
                    total += tempItemData.GetBasePower;
                }
            }

            if (tempHat != null)
            {
                ItemData tempItemData = ItemManager.Instance.GetItemDataById(tempHat.GetItemDataId);
                if (tempItemData.CanGiveDefense)
                {
                    total += tempItemData.GetBasePower;
                }
            }

            if (tempAccessory != null)
            {
                ItemData tempItemData = ItemManager.Instance.GetItemDataById(tempAccessory.GetItemDataId);
                if (tempItemData.CanGiveDefense)
                {
                    total += tempItemData.GetBasePower;
                }
            }

            if (tempBoots != null)
            {
                ItemData tempItemData = ItemManager.Instance.GetItemDataById(tempBoots.GetItemDataId);
                if (tempItemData.CanGiveDefense)
                {
                    total += tempItemData.GetBasePower;
                }
            }

            return total;
        }

        /// <summary>
        /// Picks the item in a quick slot (1 to 9) and puts it in the player's hands.
        /// lastQuickSlotUsed is updated even when the slot is empty.
        /// </summary>
        public void QuickSlotToggle(int slotNr)
        {
            ItemSaveData tempItemSaved = playerCharacterData.GetItemOnQuickSlot(slotNr);

            lastQuickSlotUsed = slotNr;

            // For an empty slot the weapon is taken off and the method returns early, so the HUD
            // selection and the touch quick slots are not updated.
            if (tempItemSaved == null)
            {
                InventoryRemoveAnyItemEquipped(ItemType.Weapon);
                return;
            }
            else
            {
                ItemData tempItemData = ItemManager.Instance.GetItemDataById(tempItemSaved.GetItemDataId);

                playerCharacterData.SetItemEquippedOnHands(tempItemSaved.GetUniqueSystemId);

                // Only items with a character graphic (id above -1) are drawn on the model. The
                // third argument tells the model whether the item still has resistance left.
                if (tempItemData.GetCharacterGraphicId > -1)
                {
                    playerCharacterHandler.ItemSetEquipped(tempItemData.GetItemType, tempItemData.GetCharacterGraphicId, tempItemSaved.GetResistanceLeft > 0, tempItemData.GetAudioClip);
                }

                localPlayerController.ItemSetEquippedOnHands(tempItemSaved, tempItemData);
                UpdateInventoryHud();
            }

            playerHud.UpdateQuickSlotSelected(slotNr);

            Debug.Log("QuickSlotToggle " + slotNr);

            if (TouchQuickSlotsHandler.instance != null)
            {
                // The touch handler counts slots from zero, so slot 1 becomes index 0.
                TouchQuickSlotsHandler.instance.ToggleTouchQuickSlot(slotNr - 1, tempItemSaved);
            }
        }

        /// <summary>
        /// Moves the quick-slot selection forward or back, wrapping between 1 and 9, and skips
        /// empty slots by calling itself again. For example, at slot 9 with positive input it moves
        /// to 10, which wraps to 1; if slot 1 is empty it recurses to 2.
        /// </summary>
        public void QuickSlotChangeByAxis(float axisInput)
        {
            // Without this check every slot would be empty and the recursion would only end
            // through the attempt counter.
            if (!playerCharacterData.GetIfThereIsAnyQuickSlots())
            {
                return;
            }

            if (axisInput > 0)
            {
                lastQuickSlotUsed++;
            }
            else
            {
                lastQuickSlotUsed--;
            }

            if (lastQuickSlotUsed < 1)
            {
                lastQuickSlotUsed = 9;
            }

            if (lastQuickSlotUsed > 9)
            {
                lastQuickSlotUsed = 1;
            }

            if (playerCharacterData.GetItemOnQuickSlot(lastQuickSlotUsed) == null)
            {
                // quickSlotMoveTentative limits how many empty slots are skipped. It is reset only
                // when an occupied slot is selected.
                if (quickSlotMoveTentative < 9)
                {
                    QuickSlotChangeByAxis(axisInput);
                }
                quickSlotMoveTentative++;
            }
            else
            {
                QuickSlotToggle(lastQuickSlotUsed);
                quickSlotMoveTentative = 0;
            }
        }

        public void QuickSlotSelectLast()
        {
            QuickSlotToggle(lastQuickSlotUsed);
        }

        /// <summary>
        /// After the assignment, a confirm or refuse sound plays depending on the result. The last
        /// slot is then selected again, so the hands and attack and defence stats reflect any
        /// change to that slot.
        /// </summary>
        public void QuickSlotAssignItem(ItemSaveData itemToAssign, int slotNr)
        {
            if (playerCharacterData.AssignQuickSlot(itemToAssign, slotNr))
            {
                playerHud.GetAudioItemSelect.Play();
            }
            else
            {
                playerHud.GetAudioItemCantUse.Play();
            }

            UpdateInventoryHud();
            QuickSlotSelectLast();
            playerHud.UpdatePlayerAtkDefStats();
        }

        /// <summary>
        /// Adds an item to the inventory, or turns it into coins, and then updates graphics,
        /// achievements, quests and listeners. resistance sets the new entry's durability.
        /// </summary>
        public void InventoryAddItem(ItemData originalItem, int qty, float resistance, bool collectedFromGround = true)
        {
            if (originalItem == null)
            {
                Debug.LogError("ERROR GameManager: item is blank!");
                return;
            }

            // Coin items never reach the inventory: qty is added as coins, and the method returns
            // before any achievement, quest or inventory-changed step runs.
            if (originalItem.GiveCoinsAndConsume)
            {
                PlayerAddOrRemoveCoins(qty, FinanceTransaction.IncomeMisc);
                UpdateInventoryHud();
                UpdatePlayerHudFrequently();

                if (collectedFromGround)
                {
                    playerHud.ItemCollected_Show(originalItem, qty);
                }

                return;
            }

            // Add this new item
            ItemSaveData tempSavedItem = PlayerManager.Instance.ItemCopyFromReference(GetSavedDataWorld.GetUniqueItemIdAndSetNext(), originalItem, qty, timeWeatherManager.GetCurrentDate, resistance);
            playerCharacterData.AddNewItem(originalItem, qty, tempSavedItem);

            if (collectedFromGround)
            {
                playerHud.ItemCollected_Show(originalItem, qty);
            }

            if (originalItem.GetCharacterGraphicId > -1)
            {
                // Clothes, hats and bags are drawn on the character here only when the save entry
                // comes back marked as worn.
                if (originalItem.GetItemType == ItemType.Clothes || originalItem.GetItemType == ItemType.Hat || originalItem.GetItemType == ItemType.Bag)
                {
                    if (tempSavedItem.IsEquippedInBody)
                    {
                        playerCharacterHandler.ItemSetEquipped(originalItem.GetItemType, originalItem.GetCharacterGraphicId, false, originalItem.GetAudioClip);
                    }
                }
            }

            AchievementsManager.Instance.AddItemCollected(originalItem);
            PlayerUpdateIfUsingAccessoryForHealth();
            UpdateInventoryHud();
            // Quests are checked after the item is stored, so quests that need collected items can
            // count it.
            Quest_CheckIfCanCompleteByItemCollect();
            Quest_ReadPinedList();
            NS_OnInventoryChanged?.Invoke();
        }

        /// <summary>
        /// Drops some or all of a stack next to the player. Worn items, unknown items and
        /// drop-locked items are refused with a log message and change nothing.
        /// </summary>
        public void InventoryDropItem(ItemSaveData itemSaved, bool dropAll, int qty)
        {
            ItemData tempItemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

            if (tempItemData != null && itemSaved.IsEquippedInBody)
            {
                Debug.LogError("GameManager: ERROR: You are wearing this item, cant drop!");
                return;
            }

            if (tempItemData == null)
            {
                Debug.LogError("ERROR GameManager: Item CANNOT be null to drop!");
                return;
            }

            if (tempItemData.IsDropLocked)
            {
                Debug.Log("GameManager: WARNING: Item CANNOT be dropped!");
                return;
            }

            // If it is equipped on hands, remove equipment from hands.
            InventoryRemoveItemEquipped(tempItemData.GetItemType, itemSaved.GetUniqueSystemId, tempItemData.GetCharacterGraphicId);

            // Set position to be dropped
            Transform playerDropPosition = playerCharacterHandler.transform;

            // Drop in world this item
            CreateItemInScene(tempItemData, playerDropPosition.position, dropAll ? itemSaved.GetQuantity : qty, true, itemSaved.GetResistanceLeft, true);

            // Remove from inventory this item
            playerCharacterData.RemoveItem(itemSaved.GetUniqueSystemId, dropAll, qty);

            UpdateInventoryHud();
            NS_OnInventoryChanged?.Invoke();
        }

        /// <summary>
        /// Uses one unit of an item and returns false when it is refused, which leaves the item
        /// untouched. Each type has its own check first: not hungry enough, not thirsty enough,
        /// already at full health, not sick, or a treasure map that could not be placed.
        /// </summary>
        public bool InventoryConsumeItem(ItemSaveData itemSaved)
        {
            ItemData tempItemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);
            int itemId = itemSaved.GetUniqueSystemId;
            // The unique id and graphic id are read before removal so they can still be used after
            // the entry is gone.
            int graphId = tempItemData.GetCharacterGraphicId;

            if (tempItemData.GetItemType == ItemType.Food && tempItemData.IsConsumable)
            {
                // A hunger value of 5 or less refuses food. The HUD is still refreshed, so the
                // inventory UI goes back to its normal state.
                if (playerCharacterData.GetBuffersList[(int)PlayerBuffs.Hungry] <= 5) // too little value
                {
                    playerHud.GetAudioItemCantUse.Play();
                    localPlayerController.ShowUi3dMessage(Language_GetTextById("charMsg_notHungry"));
                    UpdateInventoryHud();
                    return false;
                }

                playerCharacterData.UpdateBufferStat(PlayerBuffs.Hungry, tempItemData.GetBasePower);

                // Food that restores energy uses GetBasePowerExtra for tiredness further down.
                // Other food uses it as a health gain.
                if (tempItemData.GetBasePowerExtra > 0 && !tempItemData.CanRestoreEnergy)
                {
                    PlayerUpdateHealth(tempItemData.GetBasePowerExtra);
                    VfxSystem.Instance.CallVFx(5, localPlayerController.transform.position, Quaternion.identity);
                }

                // The eating animation plays only in normal play. In any other state just the
                // eating sound plays.
                if (gameState == GameState.Playing)
                {
                    playerCharacterHandler.SetCharacterInteraction(CharacterInteraction.Eating, 0, null, tempItemData.GetCharacterGraphicId);
                }
                else
                {
                    playerCharacterHandler.GetAudioEating.Play();
                }

                playerHud.UiMessage_ShowAny(Language_GetTextById("youFeelLessHungry"));

                // This runs after hunger was updated, so the meal has to bring hunger below 10 for
                // a meal-trigger item to set WellFed to 90.
                if (playerCharacterData.GetBuffersList[(int)PlayerBuffs.Hungry] < 10 && tempItemData.IsMealTrigger)
                {
                    playerCharacterData.UpdateBufferStat(PlayerBuffs.WellFed, 90);
                }

                if (tempItemData.GetCanCureSickness)
                {
                    playerCharacterData.UpdateBufferStat(PlayerBuffs.Poisoned, -100);
                }

                if (tempItemData.CanRestoreEnergy)
                {
                    playerCharacterData.UpdateBufferStat(PlayerBuffs.Tired, tempItemData.GetBasePowerExtra);
                }

                PlayerCheckBuffsIcons();
            }
            else if (tempItemData.GetItemType == ItemType.Drink && tempItemData.IsConsumable)
            {
                // Energy drinks skip the thirst check, so they can be drunk even when the player
                // is not thirsty.
                if (!tempItemData.CanRestoreEnergy)
                {
                    if (playerCharacterData.GetBuffersList[(int)PlayerBuffs.Thirsty] <= 5) // too little
                    {
                        playerHud.GetAudioItemCantUse.Play();
                        localPlayerController.ShowUi3dMessage(Language_GetTextById("charMsg_notThirsty"));
                        UpdateInventoryHud();
                        return false;
                    }
                }

                playerCharacterData.UpdateBufferStat(PlayerBuffs.Thirsty, tempItemData.GetBasePower);

                if (tempItemData.CanRestoreEnergy)
                {
                    playerCharacterData.UpdateBufferStat(PlayerBuffs.Tired, tempItemData.GetBasePowerExtra);
                }

                if (tempItemData.GetItemDataId == 153)
                {
                    // Mathf.Abs makes this a heal whatever the sign of the item's extra power.
                    PlayerUpdateHealth(Mathf.Abs(tempItemData.GetBasePowerExtra)); // This is water, but has extra health restore
                    VfxSystem.Instance.CallVFx(5, localPlayerController.transform.position, Quaternion.identity);
                }

                if (gameState == GameState.Playing)
                {
                    playerCharacterHandler.SetCharacterInteraction(CharacterInteraction.Drinking, 0, null, tempItemData.GetCharacterGraphicId);
                }
                else
                {
                    playerCharacterHandler.GetAudioDrinking.Play();
                }

                playerHud.UiMessage_ShowAny(Language_GetTextById("youFeelLessThirsty"));

                PlayerCheckBuffsIcons();
            }
            else if (tempItemData.GetItemType == ItemType.Medicine && tempItemData.IsConsumable)
            {
                // Items that cannot cure sickness heal by their base power. They are refused only
                // when health is exactly at its maximum.
                if (!tempItemData.GetCanCureSickness) // HEALTH POTION type
                {
                    if ((playerCharacterData.GetMaxHealth - playerCharacterData.GetCurrentHealth) == 0) // player already has max hp
                    {
                        playerHud.GetAudioItemCantUse.Play();
                        localPlayerController.ShowUi3dMessage(Language_GetTextById("charMsg_notHurt"));
                        UpdateInventoryHud();
                        return false;
                    }
                    playerCharacterData.UpdateHealth(tempItemData.GetBasePower);
                }
                else // CURE
                {
                    // A Poisoned value of 1 or less refuses the cure. This matches the threshold
                    // of 1 used for the status icon.
                    if (playerCharacterData.GetBuffersList[(int)PlayerBuffs.Poisoned] <= 1) // Sick is <1 icon show
                    {
                        playerHud.GetAudioItemCantUse.Play();
                        localPlayerController.ShowUi3dMessage(Language_GetTextById("charMsg_notSick"));
                        UpdateInventoryHud();
                        return false;
                    }

                    playerCharacterData.UpdateBufferStat(PlayerBuffs.Poisoned, -100);
                }

                if (gameState == GameState.Playing)
                {
                    playerCharacterHandler.SetCharacterInteraction(CharacterInteraction.Drinking, 0, null, tempItemData.GetCharacterGraphicId);
                }
                else
                {
                    playerCharacterHandler.GetAudioDrinking.Play();
                }

                PlayerCheckBuffsIcons();
            }
            else if (tempItemData.IsMapTreasure)
            {

                // If no treasure place can be activated, the map is kept. A non-master client then
                // waits for the host's answer, with menus locked so the map cannot be used again
                // in the meantime.
                if (!_treasurePlaceManager.ActivateRandomTreasurePlace())
                {
                    if (IsMultiplayer && !IsMasterClient)
                    {
                        SetGameState(GameState.Online_WaitingTreasureFeedback);
                        playerHud.PlayerMenusToggle(2); // to lock the Treasure Map
                        return false;
                    }
                    else
                    {
                        return false;
                    }

                }
            }

            // Items that leave something behind, such as a container, spawn it at the player's
            // feet with its base resistance.
            if (tempItemData.GetItemToRetrieve != null)
            {
                CreateItemInScene(tempItemData.GetItemToRetrieve, localPlayerController.transform.position, 1, false, tempItemData.GetItemToRetrieve.GetBaseResistance, false);
            }

            // Items that match none of the branches above reach this point directly and are still
            // consumed. RemoveItem returns -1 when the entry is missing and 1 when the hands must
            // be cleared of this item.
            int actionAfterConsume = playerCharacterData.RemoveItem(itemId, false, 1);

            if (actionAfterConsume == -1)
            {
                Debug.LogError("GameManager: ERROR: item NOT FOUND to use");
            }
            else if (actionAfterConsume == 1)
            {
                InventoryRemoveItemEquipped(tempItemData.GetItemType, itemId, graphId);
            }

            // The use-time action runs only in normal play.
            if (gameState == GameState.Playing)
            {
                StartCoroutine(PlayerExecutingAction(tempItemData.GetUseTime));
            }

            UpdateInventoryHud();
            UpdateMyStats();
            NS_OnItemConsumed?.Invoke(tempItemData);
            NS_OnInventoryChanged?.Invoke();
            return true;
        }

        /// <summary>
        /// Puts on or takes off a worn item. Equipping replaces any other worn item of the same
        /// type, and bags must fit the items they hold.
        /// </summary>
        public void InventoryWearItemToggle(ItemSaveData itemSaved, bool equip)
        {
            if (itemSaved.IsEquippedInBody && equip)
            {
                Debug.LogError("GameManager: ERROR: Already wearing item!");
                return;
            }

            ItemData tempItemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

            if (tempItemData.GetItemType == ItemType.Bag && !equip)
            {
                // A bag can only be taken off when the bag holds no more than inventoryMinSlots
                // items.
                if (GetPlayerCharacterData.GetNumberOfItemsInsideBag > inventoryMinSlots)
                {
                    playerHud.GetAudioItemCantUse.Play();
                    return;
                }
            }

            if (tempItemData.GetItemType == ItemType.Bag && equip)
            {
                // A bag's base power is its extra slot count. For example, with 10 minimum slots,
                // a bag of power 5 and 16 items in the bag, 15 is less than 16, so the bag is
                // refused.
                if (tempItemData.GetBasePower + inventoryMinSlots < GetPlayerCharacterData.GetNumberOfItemsInsideBag)
                {
                    playerHud.GetAudioItemCantUse.Play();
                    return;
                }
            }

            if (equip)
            {
                ItemSaveData tempWornItem = GetPlayerCharacterData.GetWearingItemByType(tempItemData.GetItemType);

                if (tempWornItem != null)
                {
                    if (tempWornItem.GetUniqueSystemId != itemSaved.GetUniqueSystemId)
                    {
                        // The other worn item of this type only has its worn flag cleared here.
                        // Its graphic is replaced by the ItemSetEquipped call below.
                        tempWornItem.SetEquippedBody = false;
                    }
                }
            }

            // SetWearingItem is told whether the item is a bag and is given its rounded base
            // power, so it can adjust the slot count.
            if (!playerCharacterData.SetWearingItem(itemSaved.GetUniqueSystemId, equip, tempItemData.GetItemType == ItemType.Bag, (int)Mathf.Round(tempItemData.GetBasePower)))
            {
                Debug.LogError("GameManager: ERROR: item not found to wear/un-wear!");
            }
            else
            {
                // Only one bag of a stack is worn. The rest are split off into a new entry with
                // base resistance through InventoryAddItem, which raises its own inventory events,
                // and the worn stack is then set to 1.
                if (tempItemData.GetItemType == ItemType.Bag && equip && itemSaved.GetQuantity > 1)
                {
                    InventoryAddItem(tempItemData, itemSaved.GetQuantity - 1, tempItemData.GetBaseResistance, false);
                    itemSaved.SetQuantity = 1;
                }

                // Set graphics accordly
                if (tempItemData.GetCharacterGraphicId > -1)
                {
                    if (equip)
                    {
                        playerCharacterHandler.ItemSetEquipped(tempItemData.GetItemType, tempItemData.GetCharacterGraphicId, false, tempItemData.GetAudioClip);
                    }
                    else
                    {
                        playerCharacterHandler.ItemRemoveEquipped(tempItemData.GetItemType, tempItemData.GetCharacterGraphicId);
                    }
                }
            }

            PlayerUpdateIfUsingAccessoryForHealth();
            UpdateInventoryHud();
            NS_OnInventoryChanged?.Invoke();
        }

        /// <summary>
        /// Removes qty units of an entry without dropping anything in the world. Worn items are
        /// refused. If the removal reports 1, the item is also cleared from the hands.
        /// </summary>
        public void InventoryDeleteItem(ItemSaveData itemSaved, int qty = 1)
        {
            ItemData tempItemData = ItemManager.Instance.GetItemDataById(itemSaved.GetItemDataId);

            if (tempItemData != null && itemSaved.IsEquippedInBody)
            {
                Debug.LogError("GameManager: ERROR: You are wearing this item, cant delete!");
                return;
            }

            Debug.Log("Removing item: " + itemSaved.GetUniqueSystemId + ", qty: " + qty);

            int itemId = itemSaved.GetUniqueSystemId;
            int actionAfterDelete = playerCharacterData.RemoveItem(itemId, false, qty);

            if (actionAfterDelete == -1)
            {
                Debug.LogError("GameManager: ERROR: item NOT FOUND to use");
            }
            else if (actionAfterDelete == 1)
            {
                InventoryRemoveItemEquipped(tempItemData.GetItemType, itemId, tempItemData.GetCharacterGraphicId);
            }

            UpdateInventoryHud();
            NS_OnInventoryChanged?.Invoke();
        }

        /// <summary>
        /// Does nothing unless this item is the one in the hands. Model and controller graphics are
        /// removed only for items that have a graphic (id 0 or higher), but the hand slot is always
        /// cleared to -1 and the health-accessory flag is rechecked.
        /// </summary>
        void InventoryRemoveItemEquipped(ItemType iType, int itemUniqueId, int itemGraphicsOnCharacter)
        {
            if (playerCharacterData.GetItemUniqIdEquippedOnHands != itemUniqueId)
            {
                return;
            }

            if (itemGraphicsOnCharacter >= 0)
            {
                playerCharacterHandler.ItemRemoveEquipped(iType, itemGraphicsOnCharacter);
                localPlayerController.ItemRemoveEquippedOnHands();
            }

            playerCharacterData.SetItemEquippedOnHands(-1);
            PlayerUpdateIfUsingAccessoryForHealth();
            NS_OnInventoryChanged?.Invoke();
        }
    }
}
