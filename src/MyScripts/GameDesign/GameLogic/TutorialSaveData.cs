/*
 * Keeps the tutorials already shown as a serializable list: AddTutorialSaved skips duplicates,
 * CheckIfTutorialIsDone searches the list and ResetAll empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// The tutorials already shown in this world.
    /// </summary>
    [Serializable]
    public class TutorialSaveData
    {
        [SerializeField] private List<TutorialType> _tutorialsDone = new List<TutorialType>();

        public bool CheckIfTutorialIsDone(TutorialType tutorial) => _tutorialsDone.Contains(tutorial);

        public void AddTutorialSaved(TutorialType tutorial)
        {
            // Adding a tutorial twice leaves the list unchanged.
            if (!_tutorialsDone.Contains(tutorial)) _tutorialsDone.Add(tutorial);
        }

        public void ResetAll() => _tutorialsDone.Clear();
    }
}
