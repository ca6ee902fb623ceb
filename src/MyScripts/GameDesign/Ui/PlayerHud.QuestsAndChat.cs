/*
 * Runs the quest and chat parts of the HUD. QuestSelect builds the details window text for one
 * quest phase, QuestPinedSet fills one of the pinned-quest slots, and the completed-quests toggle
 * switches the list through GameManager. Most quest methods end by calling QuestReadPinedIcons, so
 * the pin button matches whether lastSelectedQuest sits in an active pinned slot. Quest popups
 * hide themselves through Unity's string-based Invoke timers, and a pending close is cancelled
 * before a new one is scheduled. The chat, interaction icon, prop life bar and sleeping methods
 * show or hide their windows and pass player choices on to GameManager.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.Quests;
using MyScripts.Utilities;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using Object = UnityEngine.Object;
#pragma warning disable CS0618

namespace MyScripts.GameDesign.Ui
{
	/// <summary>
	///     This acts as an interface between In-Game Ui Elements and the rest of the system.
	///     It needs to get the references for its own Ui Elements functions.
	/// </summary>
	public partial class PlayerHud : JokerBehaviour
	{
		[SerializeField] private float _uiMapCameraOriginSize = 400f;
		[SerializeField] private float _uiMapCameraZoomSize = 170f;
		[SerializeField] private float _uiMapZoomLimitsPositiveX = 363f;
		[SerializeField] private float _uiMapZoomLimitsNegativeX = -299f;
		[SerializeField] private float _uiMapZoomLimitsOnZ = 195f;

		[SerializeField] private float _uiParkShopWindowWidth = 800f;
		[SerializeField] private float _uiParkShopWindowHeight = 295f;
		[SerializeField] private float _uiParkAttractionWindowHeight = 195f;
		/// <summary>
		/// Start overwrites this with GameManager's days per month before it creates any catalogue,
		/// wedding or calendar buttons, so the inspector value only matters until then.
		/// </summary>
		[SerializeField] [Tooltip("It will auto fill. Should be the same as Days per Month in TimeWeatherManager.")] [ReadOnly]
		private int uiCalendarDays = 30;

		/// <summary>
		/// Sizes of the item-collected and short-message popup pools. Start instantiates exactly
		/// this many prefabs for each pool and hides them all.
		/// </summary>
		[SerializeField] private int uiItemCollectedMax = 10;
		[SerializeField] private int uiMsgToShowMax = 10;

		#region Ui Elements references - should be filled from the UI Pieces manually

		/// <summary>
		/// Prefix joined with a number to form localization keys. QuestSelect appends the skill
		/// type cast to int, so "skill_" with type 2 looks up "skill_2".
		/// </summary>
		[Header("======== SKILLS")]
		[SerializeField] private string uiSkillTxtName = "skill_";
		[SerializeField] private string uiSkillTxtDescr = "skillDescr_";

		#region Messages System

		/// <summary>
		/// Start instantiates this many message prefabs under uiMsgCreateParent and keeps their
		/// Button and UiMsgHandler in two arrays of this length.
		/// </summary>
		[Tooltip("How many slots for messages? It will be some kind of pooling.")]
		[SerializeField] private int uiMsgsSlotsToCreate = 99;

		#endregion

		#endregion
		#region Running variables

		private int lastUniqueItemIdSelected = -1;
		private int lastItemIdSelected = -1;
		private int lastInvItemTypeSelected = -1;

		#region Quests System
		/// <summary>
		/// Start creates this many quest list buttons. The Button, its child text and its
		/// UiQuestHandler go into three parallel arrays of this length.
		/// </summary>
		[Tooltip("How many slots? It will be some kind of pooling.")]
		[SerializeField] private int uiQuestSlotsToCreate = 99;
		#endregion

		[Header("======== LOCALIZATION HELP")]
		[SerializeField] private string localizationItemTypeName = "itemType_";
		[SerializeField] private string localizationPlayerTitle = "playerTitle_";

		// ANIM
		private static readonly int AnimEnabled = Animator.StringToHash("Enabled");

		#endregion

		// A selection was made by the player for a quest in Ui. Shows its details.
		public void QuestSelect(QuestData questDetails, int phaseId, int timesFinished, int daysLeft)
		{
			// While a new story sequence is running, selection is ignored and the details window
			// keeps its current content.
			if (CoreManager.Instance.IsNewStoryRunning) {
				return;
			}

			// Stored before the null check, so a null selection also clears lastSelectedQuest, and
			// QuestReadPinedIcons then returns early.
			lastSelectedQuest = questDetails;

			if (lastSelectedQuest == null) {
				Debug.LogError("ERROR: quest NOT found to select!");
				return;
			}
			
			// NAME FIRST
			if (lastSelectedQuest.GetQuestType == QuestType.OpenQuest && phaseId == -1) {// SHORT VERSION
				// Short form, used only for open quests with phaseId -1. The title key is the name
				// code plus "title". The description becomes the solved label, then the NPC name
				// code with its codes replaced, then the finish count, for example "...: 3".
				uiQuestDetailsData.TxtQuestName.text = Language_GetQuestName(lastSelectedQuest.GetQuestNameCode + "title");
				// Codes are replaced after the localized lookup, so any codes inside the
				// translated text are resolved too, using the answer color.
				uiQuestDetailsData.TxtQuestName.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestDetailsData.TxtQuestName.text, GameManager.Instance.GetChatAnswerColor);

				// COMPLETED 
				uiQuestDetailsData.TxtDescription.text = Language_GetTextById("openQuest_solved") + " ";
				string _npcName = GameManager.Instance.GetNpcNameCodeByCharacterId(questDetails.GetCharacterId);
				uiQuestDetailsData.TxtDescription.text += GameManager.Instance.GetTextReplacedByCodes(true, _npcName, GameManager.Instance.GetChatAnswerColor);
				uiQuestDetailsData.TxtDescription.text += ": " + timesFinished;
				
			} else { // COMPLETE VERSION AND NPC NAME
				// The name key is the name code plus the phase number, so phase 2 uses code + "2".
				// A non-open quest with phaseId -1 looks up code + "-1".
				uiQuestDetailsData.TxtQuestName.text = Language_GetQuestName(lastSelectedQuest.GetQuestNameCode + phaseId);
				uiQuestDetailsData.TxtQuestName.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestDetailsData.TxtQuestName.text, GameManager.Instance.GetChatAnswerColor);
			}

			// PHASE DATA TO SHOW
			if (phaseId >= 0) {
				// Both texts are cleared because the loop below builds the description by putting
				// new text in front of what is already there.
				uiQuestDetailsData.TxtDescription.text = "";
				uiQuestDetailsData.TxtReward.text = "";
				
				// FOR EACH PHASE
				for (int i = 0; i < questDetails.GetQuestPhases.Length; i++) {

					// Only phases up to phaseId are visited, and the loop stops at the first later
					// one.
					if (i > phaseId) {
						break;
					}

					// Rewards are listed only for the current phase. Earlier phases contribute
					// only description text.
					if (i == phaseId) {
						QuestDataPhase _phase = lastSelectedQuest.GetQuestPhases[i];

						// TXT REWARD - EVERY PHASE
						if (_phase.GetReward.XpGeneral > 0) {
							// A reward part gets a ", " before it only when text is already
							// present. For example, 50 general XP and 20 coins give "+50 XP
							// (reputation), $20 coins", with the labels localized.
							uiQuestDetailsData.TxtReward.text = "+" + _phase.GetReward.XpGeneral + " XP (" + Language_GetTextById("reputation") + ")";
						}
						
						if (_phase.GetReward.SkillXpQty > 0) {
							if (!string.IsNullOrEmpty(uiQuestDetailsData.TxtReward.text)) {
								uiQuestDetailsData.TxtReward.text += ", ";
							}
							// The skill label key is uiSkillTxtName plus the SkillXpType enum cast
							// to int.
							uiQuestDetailsData.TxtReward.text += "+" + _phase.GetReward.SkillXpQty + " XP (" + Language_GetTextById(uiSkillTxtName + (int)_phase.GetReward.SkillXpType) + ")";
						}
						
						if (_phase.GetReward.RelPointsQty > 0) {
							if (!string.IsNullOrEmpty(uiQuestDetailsData.TxtReward.text)) {
								uiQuestDetailsData.TxtReward.text += ", ";
							}
							// charactersNames is indexed by the NpcRelPoints enum cast to int, so
							// the array has to follow that enum's order.
							uiQuestDetailsData.TxtReward.text += "+" + _phase.GetReward.RelPointsQty + " " + Language_GetTextById("relationship") + " (" + charactersNames[(int)_phase.GetReward.NpcRelPoints] + ")";
						}
						
						// Fixed coins are shown only when MakeCoinsFromItems is off. With it on,
						// the amount comes from ItemManager's reward value for the items this
						// phase's NPC target expects, and CoinsReward is not shown.
						if (_phase.GetReward.CoinsReward > 0 && !_phase.GetReward.MakeCoinsFromItems) {
							if (!string.IsNullOrEmpty(uiQuestDetailsData.TxtReward.text)) {
								uiQuestDetailsData.TxtReward.text += ", ";
							}
							uiQuestDetailsData.TxtReward.text += "$" + _phase.GetReward.CoinsReward + " " + Language_GetTextById("coins");
						} else if (_phase.GetReward.MakeCoinsFromItems) {
							if (!string.IsNullOrEmpty(uiQuestDetailsData.TxtReward.text)) {
								uiQuestDetailsData.TxtReward.text += ", ";
							}
							uiQuestDetailsData.TxtReward.text += "$" + ItemManager.Instance.GetRewardValueOfGivenItems(_phase.GetNpcAsTarget.ItemsToDeliver) + " " + Language_GetTextById("coins");
						}

						// ITEMS
						for (int r = 0; r < _phase.GetReward.ItemsToReward.Length; r++) {
							if (r > 0) {
								uiQuestDetailsData.TxtReward.text += ", ";
							}
							ItemDataQuantity _step = _phase.GetReward.ItemsToReward[r];
							// Each reward item appears as "+quantity name", localized with the
							// item's localization id and super seed flag.
							uiQuestDetailsData.TxtReward.text += "+" + _step.Quantity + " " + Language_GetItemName(_step.TheItem.GetLocalizationNameId, _step.TheItem.IsSuperSeed);
						}
					}
					
					// CAN'T COMPLETE YET MSG..
					if (questDetails.CantCompleteYet && questDetails.GetPhaseToShowDebugMsg == i) {
						// The can't-complete notice is put in front at the phase named by
						// GetPhaseToShowDebugMsg. Descriptions added in this and later iterations
						// then go above it.
						uiQuestDetailsData.TxtDescription.text = "<b>" + Language_GetTextById("cantCompleteQuestYet") + "</b><br><br>" + uiQuestDetailsData.TxtDescription.text;
					}
					
					// NAME AND DESCRIPTION - SIMPLIFY IF: 1) QUEST IS OPEN  2) HAS MORE THAN ONE PHASE
					if (questDetails.GetQuestType == QuestType.OpenQuest) {
						if (i == phaseId) {
							// Open quests show only the current phase's description, placed in
							// front of any text already built, such as the can't-complete notice.
							uiQuestDetailsData.TxtDescription.text = Language_GetQuestDescription(lastSelectedQuest.GetQuestNameCode + i) + "<br><br>" + uiQuestDetailsData.TxtDescription.text;
							uiQuestDetailsData.TxtDescription.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestDetailsData.TxtDescription.text, GameManager.Instance.GetChatAnswerColor );
						}
					} else {
						// Other quests add every visited phase in front of the text. The current
						// phase ends up on top with the answer color, and earlier phases follow
						// below it.
						if (i > 0) {
							if (i == phaseId) {
								uiQuestDetailsData.TxtDescription.text = Language_GetQuestDescription(lastSelectedQuest.GetQuestNameCode + i) + "<br><br>" + uiQuestDetailsData.TxtDescription.text;
								uiQuestDetailsData.TxtDescription.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestDetailsData.TxtDescription.text, GameManager.Instance.GetChatAnswerColor );
							} else {
								uiQuestDetailsData.TxtDescription.text = Language_GetQuestName(lastSelectedQuest.GetQuestNameCode + i) + "<br>" + Language_GetQuestDescription(lastSelectedQuest.GetQuestNameCode + i) + "<br><br>" + uiQuestDetailsData.TxtDescription.text;
								// Earlier phases show their name and description, and their codes
								// are replaced using the disabled color.
								uiQuestDetailsData.TxtDescription.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestDetailsData.TxtDescription.text, GameManager.Instance.GetChatDisabledColor );
							}
						} else {
							// Phase 0 is handled here whether or not it is the current phase. It
							// adds no "<br><br>" separator when nothing is built yet, and it is
							// the only call here that passes false as the first argument of
							// GetTextReplacedByCodes.
							uiQuestDetailsData.TxtDescription.text = Language_GetQuestName(lastSelectedQuest.GetQuestNameCode + i) + "<br>" + Language_GetQuestDescription(lastSelectedQuest.GetQuestNameCode + i) + (string.IsNullOrEmpty(uiQuestDetailsData.TxtDescription.text) ? "" : "<br><br>" + uiQuestDetailsData.TxtDescription.text);
							uiQuestDetailsData.TxtDescription.text = GameManager.Instance.GetTextReplacedByCodes(false, uiQuestDetailsData.TxtDescription.text, GameManager.Instance.GetChatDisabledColor );
						}
					}
					
					// ADD ON THE TOP IS IT HAS NPC ITEMS DELIVER
					if (questDetails.GetQuestPhases[i].GetNpcAsTarget.ShouldDeliverItems && i == phaseId) {
						// For a delivery phase, the required-items block is added last, so it sits
						// above everything else. It opens with the featured color and closes with
						// </color>, for example "itemsRequired: 3x A, 1x B</color><br>".
						string _itemsString = Language_GetTextById("itemsRequired") + ": " + GameManager.Instance.GetChatFeaturedColor;
						for (var index = 0; index < questDetails.GetQuestPhases[i].GetNpcAsTarget.ItemsToDeliver.Length; index++) {
							var _delivery = questDetails.GetQuestPhases[i].GetNpcAsTarget.ItemsToDeliver[index];
							string _txtAux = _delivery.Quantity + "x " + Language_GetItemName(_delivery.TheItem.GetLocalizationNameId, _delivery.TheItem.IsSuperSeed);
							if (index == 0) {
								_itemsString += _txtAux;
							} else {
								_itemsString += ", " + _txtAux;
							}
						}
						_itemsString += "</color><br>";

						if (questDetails.GetQuestType == QuestType.OpenQuest) {
							// Open quests also show the days left that the caller passed in.
							_itemsString += Language_GetTextById("daysLeft") + ": " + GameManager.Instance.GetChatFeaturedColor + daysLeft + "</color><br><br>";
						}
						
						uiQuestDetailsData.TxtDescription.text = _itemsString + uiQuestDetailsData.TxtDescription.text;
					}
				}
			}
			
			uiQuestDetailsWindow.SetActive(true);

			audioItemSelect.Play();
			// Updates the pin button for the newly selected quest.
			QuestReadPinedIcons();
		}

		// User is touch a UI Button and it is not momentary like a slider
		public void UITouchSelect(GameObject newObject)
		{
			// If null, do nothing. Then Unselect lastButton
			if (null != lastButtonSelected && newObject != lastButtonSelected.gameObject) {
				// The previous button is unselected only when a different object is touched, so
				// touching the same button again keeps it selected.
				lastButtonSelected.UiUnselect();
			}

			// Select current selectedButton
			newObject.GetComponent<UiButtonAnimator>().UiSelect();

			// Set currently selected button to lastButtonSelected
			lastButtonSelected = newObject.GetComponent<UiButtonAnimator>();
		}

		// A quest is received or completed - succes or fail
		public void ShowQuestMsgUi(string questName, bool isNewQuest = true, bool questCompleted = false)
		{
			uiQuestMsgShow.SetActive(true);
			uiQuestMsgName.text = questName;
			uiQuestMsgName.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestMsgName.text, GameManager.Instance.GetChatAnswerColor);

			// A completed quest takes priority over isNewQuest. Otherwise the title reads new
			// quest or quest updated, and only completion plays a sound.
			if (questCompleted) {
				uiQuestMsgTitle.text = Language_GetTextById("questCompleted");
				audioQuestComplete.Play();
			} else {
				uiQuestMsgTitle.text = isNewQuest ? Language_GetTextById("newQuest") : Language_GetTextById("questUpdated");
			}

			// Unity finds Invoke targets by name, so these strings must match the method names
			// exactly. This starts the pinned-list hide-and-show cycle 0.2 s later.
			Invoke("QuestFixBugUiOn", 0.2f);

			// The earlier close timer is cancelled first, so a second message shown within 4.9 s
			// keeps its full display time instead of closing early.
			if (IsInvoking("CloseQuestMsgUi")) {
				CancelInvoke("CloseQuestMsgUi");
			}
			Invoke("CloseQuestMsgUi", 4.9f);
		}

		// Fix bug - UI parent needs to be disabled, and enable after a while, because of scroll
		//	ACTION - Quest completed
		private void QuestFixBugUiOn()
		{
			// Hides the pinned list parent for 0.5 s, and QuestFixBugUiOff turns it back on.
			uiQuestPinedParent.gameObject.SetActive(false);
			Invoke("QuestFixBugUiOff", 0.5f);
		}
		
		private void QuestFixBugUiOff()
		{
			uiQuestPinedParent.gameObject.SetActive(true);
		}

		// Quest message ui received or completed - finishes
		private void CloseQuestMsgUi()
		{
			uiQuestMsgShow.SetActive(false);
		}

		// Quest failed message
		public void ShowQuestFailedMsgUi(string questName)
		{
			// Uses the same close timer as ShowQuestMsgUi, but without the pinned-list
			// hide-and-show cycle.
			uiQuestMsgShow.SetActive(true);
			uiQuestMsgName.text = questName;
			uiQuestMsgName.text = GameManager.Instance.GetTextReplacedByCodes(true, uiQuestMsgName.text, GameManager.Instance.GetChatAnswerColor);
			uiQuestMsgTitle.text = Language_GetTextById("questFailed");
			audioQuestFailed.Play();
			if (IsInvoking("CloseQuestMsgUi")) {
				CancelInvoke("CloseQuestMsgUi");
			}
			Invoke("CloseQuestMsgUi", 4.9f);
		}

		// QUEST PINED
		public void QuestPinedDisableAll()
		{
			if (CoreManager.Instance.IsNewStoryRunning) {
				return;
			}
			
			// Slots are only hidden, not destroyed, so QuestPinedSet can fill them again by index.
			for (var index = 0; index < uiQuestPinedList.Length; index++) {
				uiQuestPinedList[index].gameObject.SetActive(false);
			}
			
			// With no slot active, this shows the not-pinned button for the selected quest, if
			// there is one.
			QuestReadPinedIcons();
		}

		public void QuestPinedSet(int arrayId, QuestData questDetails, int phase, int daysLeft)
		{
			if (CoreManager.Instance.IsNewStoryRunning) {
				return;
			}
			
			// Check which phase to show
			string _itemsString = "";
			
			// GET ITEMS REQUIRED STRING + CHECK OTHERS REQUIREMENTS
			for (int i = 0; i < questDetails.GetQuestPhases.Length; i++) {
				// Only the iteration where i equals phase produces text. Earlier iterations do
				// nothing, and the loop stops after that phase.
				if (i > phase) {
					break;
				}

				// A delivery phase replaces the string with the colored required items, plus the
				// days left for open quests. Item-collect quests instead append both creation-data
				// requirements and plain inventory items.
				if (questDetails.GetQuestPhases[i].GetNpcAsTarget.ShouldDeliverItems && i == phase) {
					_itemsString = Quest_ShowRequiredItemsOnScreen(questDetails.GetQuestPhases[i].GetNpcAsTarget.ItemsToDeliver);
					_itemsString += "</color>";
					
					if (questDetails.GetQuestType == QuestType.OpenQuest) {
						_itemsString += Language_GetTextById("daysLeft") + ": " + GameManager.Instance.GetChatFeaturedColor + daysLeft + "</color>";
					}
				}
				else if (questDetails.CheckCompletePhaseByItemCollect && i == phase) {
					// ItemsFromCreationData may be null, so it is checked before its required
					// items are read.
					if (questDetails.GetQuestPhases[i].GetCompleteWhenInInventory.ItemsFromCreationData != null) {
						_itemsString += Quest_ShowRequiredItemsOnScreen(questDetails.GetQuestPhases[i].GetCompleteWhenInInventory.ItemsFromCreationData.GetItemsRequired);
						_itemsString += "</color>";
					}
					if (questDetails.GetQuestPhases[i].GetCompleteWhenInInventory.NormalItemsFromInventory.Length > 0) {
						_itemsString += Quest_ShowRequiredItemsOnScreen(questDetails.GetQuestPhases[i].GetCompleteWhenInInventory.NormalItemsFromInventory);
						_itemsString += "</color>";
					}
				}
			}
			
			// arrayId must be a valid index into uiQuestPinedList, which Start sizes to 10. The
			// slot receives the quest id, the title key, the current phase's name key and the
			// requirement string.
			uiQuestPinedList[arrayId].SetQuestDetails(questDetails.GetQuestId, Language_GetQuestName(questDetails.GetQuestNameCode + "title"), Language_GetQuestName(questDetails.GetQuestNameCode + phase), _itemsString); // show nextPhase Phase as title, instead phase - 1
			uiQuestPinedList[arrayId].gameObject.SetActive(true);
			
			QuestReadPinedIcons();
		}

		/// <summary>
		/// Builds one "qty x name&lt;br&gt;" line per item. Each line starts with the confirm color
		/// when the player's saved quantity of that item id is at least the required amount, and
		/// with the featured color otherwise; for example, needing 5 with 7 saved gives the confirm
		/// color. The color tags are left open, and callers append a single "&lt;/color&gt;" after
		/// the result.
		/// </summary>
		private string Quest_ShowRequiredItemsOnScreen(IReadOnlyList<ItemDataQuantity> items)
		{
			string _itemsString = "";
			for (int j = 0; j < items.Count; j++) {
				var _item = items[j];
				string _txt = _item.Quantity + " x " + Language_GetItemName(_item.TheItem.GetLocalizationNameId, _item.TheItem.IsSuperSeed) + "<br>";
				
				string _colorStartTag;
				if (GameManager.Instance.GetPlayerCharacterData.GetSavedItemQuantityByItemId(_item.TheItem.GetItemDataId) >= _item.Quantity) {
					_colorStartTag = GameManager.Instance.GetChatConfirmColor;
				} else {
					_colorStartTag = GameManager.Instance.GetChatFeaturedColor;
				}
				_itemsString += _colorStartTag + _txt;
			}

			return _itemsString;
		}

		/// <summary>
		/// Shows one of the two pin buttons: the active one when an enabled pinned slot holds
		/// lastSelectedQuest's id, the other one otherwise. With no selected quest, both buttons
		/// are left unchanged.
		/// </summary>
		private void QuestReadPinedIcons()
		{
			if (lastSelectedQuest == null) {
				return;
			}
			
			uiQuestPinedBtnActive.SetActive(false);
			uiQuestPinedBtnNotActive.SetActive(false);

			for (int i = 0; i < uiQuestPinedList.Length; i++) {
				// Null entries are skipped, and the search moves on to the next slot.
				if (uiQuestPinedList[i] == null) {
					continue; // skip first read up event
				}
				if (uiQuestPinedList[i].gameObject.activeSelf && uiQuestPinedList[i].GetQuestId == lastSelectedQuest.GetQuestId) {
					uiQuestPinedBtnActive.SetActive(true);
					return;
				}
			}
			
			uiQuestPinedBtnNotActive.SetActive(true);
		}

		// True - show completed
		public void QuestToggleCompletedQuests()
		{
			// During a new story the filter is not flipped; WaitAndSelectFirstQuest is started
			// instead.
			if (CoreManager.Instance.IsNewStoryRunning) { // select first
				StartCoroutine(WaitAndSelectFirstQuest());
				return;
			}
			
			// Flips the filter, has GameManager rebuild the list, relabels the toggle and title,
			// then hides the reward widgets while completed quests are shown.
			uiQuestShowCompletedToggle = !uiQuestShowCompletedToggle;
			GameManager.Instance.Quest_ToggleCompletedQuests(uiQuestShowCompletedToggle);
			QuestUpdateTextsToggle();
			
			uiQuestDetailsData.RewardLabel.SetActive(!uiQuestShowCompletedToggle);
			uiQuestDetailsData.RewardText.SetActive(!uiQuestShowCompletedToggle);
			QuestReadPinedIcons();
		}

		private void QuestUpdateTextsToggle()
		{
			uiQuestToggleCompleteText.text = (uiQuestShowCompletedToggle) ? Language_GetTextById("hideCompletedQuests") : Language_GetTextById("showCompletedQuests");
			uiQuestTitleQuestsText.text = (uiQuestShowCompletedToggle) ? Language_GetTextById("completedQuests") : Language_GetTextById("activeQuests");
			// The title image turns red in completed mode and white in active mode.
			uiQuestTitleQuestsImg.color = (uiQuestShowCompletedToggle) ? Color.red : Color.white;
		}

		// This bool = true is QuestOpenWindowAcceptance enabled
		public void QuestAcceptanceWindowToggle(bool toggle)
		{
			_uiOpenQuestWindowAcceptance.SetActive(toggle);
		}
		
		// ICON INTERACT REPOSITION
		public void IconInteractReposition(Vector3 targetPosition)
		{
			uiInteractWindow.SetActive(true); // just in case
			// The icon takes the target's x and y, and its z is set to 0.
			uiIconPosition.position = new Vector3(targetPosition.x, targetPosition.y, 0);  // Add a vector to icon on Target
		}
		
		// ICON INTERACT REPOSITION - PARA
		public void IconRebaseReposition(Vector3 targetPosition)
		{
			uiInteractWindow.SetActive(true); // just in case
			_uiRebaseIcon.SetActive(true); // just in case
			uiIconPosition.position = new Vector3(targetPosition.x, targetPosition.y, 0);  // Add a vector to icon on Target
		}
		
		// ICON INTERACT DISABLE
		public void InteractIconDisable()
		{
			uiInteractWindow.SetActive(false); // just in case
			_uiRebaseIcon.SetActive(false); // just in case
		}
		
		// CHAT WINDOW
		public void ChatWindowToggle(bool toggle)
		{
			uiChatWindow.SetActive(toggle);
		}

		// CHAT NPC MSG
		public void ChatNpcWindowToggle(bool toggle)
		{
			uiChatNpcWindow.SetActive(toggle);
		}
		
		// CHAT ANSWERS
		public void ChatAnswersWindowToggle(bool toggle = false, string[] answers = null)
		{
			if (!toggle) {
				uiChatAnswerWindow.SetActive(false);
				return;
			}
			
			// All answer buttons are hidden first, so slots left over from a longer earlier list
			// disappear; then one button is shown per answer. This loop indexes
			// uiChatAnswersOptionsBtn with uiChatAnswersOptions' length, so the two arrays must be
			// equally long, and answers must not outnumber them.
			for (int i = 0; i < uiChatAnswersOptions.Length; i++) {
				uiChatAnswersOptionsBtn[i].SetActive(false);
			}
			
			for (int i = 0; i < answers.Length; i++) {
				uiChatAnswersOptionsBtn[i].SetActive(true);
				uiChatAnswersOptions[i].text = answers[i];
			}
			
			uiChatAnswerWindow.SetActive(true);
		}
		
		// CHAT RELATIONSHIP BONUS
		public void ChatRelationshipBonusToggle(bool toggle, int bonus = 0)
		{
			if (toggle) {
				// Turning the window off before turning it on makes it go through a fresh enable
				// on every call, so anything that runs on enable runs again for a repeated bonus.
				uiChatRelationshipWindow.SetActive(false);
				
				// Positive bonuses get a plus sign and green. Zero or negative values are shown as
				// they are in white, for example "-3".
				if (bonus > 0) {
					uiChatRelationshipTxt.text = "+" + bonus;
					uiChatRelationshipTxt.color = Color.green;
				} else {
					uiChatRelationshipTxt.text = "" + bonus;
					uiChatRelationshipTxt.color = Color.white;
				}
				uiChatRelationshipWindow.SetActive(true);
			} else {
				uiChatRelationshipWindow.SetActive(false);
			}
		}
		
		// SET CHARACTER NAME - NPC AND PLAYER
		public void ChatNpcCharacterName(CharacterIds characterId, Sprite npcAvatar)
		{
			// The player's name comes from saved player data and hides the avatar. NPC names come
			// from charactersNames indexed by the CharacterIds value, and the avatar shows only
			// when a sprite is given.
			if (characterId == CharacterIds.Player) {
				uiChatCharacterName.text = PlayerManager.Instance.GetSavedDataPlayer.GetCharacterData.GetCharacterName;
				uiChatNpcAvatar.SetActive(false);
			} else {
				uiChatCharacterName.text = charactersNames[(int)characterId];
				uiChatNpcAvatar.SetActive(npcAvatar != null);
				uiChatNpcAvatarImg.sprite = npcAvatar;
			}
		}
		
		public void ChatSetText(string textChat)
		{
			uiChatText.text = textChat;
			audioDialogueType.Play();
		}
		
		public void ChatContinueButtonToggle(bool toggle)
		{
			uiChatContinueButton.SetActive(toggle);
		}

		public bool IsChatContinueButtonActive()
		{
			return uiChatContinueButton.activeSelf;
		}
		
		private void ChatOptionsWindowToggle(bool toggle)
		{
			uiChatOptionsWindow.SetActive(toggle);
		}
		
		// SET CHAT
		public void ChatOptions_SetChat()
		{
			// Each chat option closes the options window before passing the choice on to
			// GameManager.
			ChatOptionsWindowToggle(false);
			GameManager.Instance.ChatOptions_SetChat();
		}

		// SET TRADE
		public void ChatOptions_SetTrade()
		{
			ChatOptionsWindowToggle(false);
			GameManager.Instance.ChatOptions_SetTrade();
		}

		// SET CANCEL
		public void ChatOptions_SetCancel()
		{
			ChatOptionsWindowToggle(false);
			GameManager.Instance.ChatOptions_SetCancel();
		}
		
		// PROPS LIFE POINTS
		public void PropShowLifePoints(float currentLP, float maxLP, Vector3 pos)
		{
			uiPropLifePointsParent.SetActive(true);
			uiPropLifePointsBg.position = new Vector3(pos.x, pos.y, 0);
			// The bar's x scale is the remaining fraction, so 30 of 120 life points gives 0.25.
			uiPropLifePointsBar.localScale = new Vector3(currentLP / maxLP, 1, 1);
		}
		
		public void PropLifePointsDisable()
		{
			uiPropLifePointsParent.SetActive(false);
		}
		
		// SLEEPING TIME CHOOSING
		public void SleepingHoursSetup()
		{
			uiSleepingWindow.SetActive(true);
			uiSleepingSetUpWindow.SetActive(true);
			uiSleepingWokeUpWindow.SetActive(false);
			
			// If Multiplayer and there are someone already Sleeping, send 99 SLIDER VALUE, that is a very big number reprsenting the largest sleep in game.
			if (IsMultiplayer && GameManager.Instance.Online_GetPlayersWaitingToSleep > 0) {
				// In this case the window is opened and then closed again at once, and the player
				// is confirmed with 99 without choosing.
				uiSleepingWindow.SetActive(false);
				GameManager.Instance.PlayerSleepConfirm(99f);
			}
		}

		public void SleepingHoursChange()
		{
			// Copies the slider value into the hours label each time the slider changes.
			uiSleepingHours.text = uiSleepingSlider.value.ToString();
		}

		public void SleepingHoursConfirm()
		{
			// The chosen slider value goes to GameManager before the window closes.
			GameManager.Instance.PlayerSleepConfirm(uiSleepingSlider.value);
			uiSleepingWindow.SetActive(false);
		}
		
		public void SleepingHoursCancel()
		{
			uiSleepingWindow.SetActive(false);
			uiSleepingSetUpWindow.SetActive(false);
			// Cancelling closes both panels and passes false to PlayerSleepToggle.
			GameManager.Instance.PlayerSleepToggle(false);
		}
		
		public void SleepingHoursWokeUp()
		{
			// Reuses the sleeping window for the wake-up view, with the setup panel hidden.
			uiSleepingWindow.SetActive(true);
			uiSleepingSetUpWindow.SetActive(false);
			uiSleepingWokeUpWindow.SetActive(true);
		}
		
		// GENERAL
		public void DeactiveDetailsWindow()
		{
			uiItemDetailsWindow.SetActive(false);
		}
	}
}
