/*
 * Holds save-file names for single player and multiplayer: four editable base names and four
 * read-only final names, which are the ones the public properties return. UpdateToNewStoryMode and
 * UpdateToOldStoryMode build the final names from the base names, with or without an "NS" prefix.
 * UpdateToGameDemoNames changes only the base names, so one of the other two must run after it
 * before the properties show the change.
 */
using System;
using MyScripts.Utilities;
using UnityEngine;


namespace MyScripts.GameDesign.GameLogic
{
    [Serializable]
    public struct SaveFileStructure 
    {
        [SerializeField] private string _singlePlayerName;
        [SerializeField] private string _worldNameSp;
        [SerializeField] private string _multiplayerName ;
        [SerializeField] private string _worldNameMp;
        
        [SerializeField, ReadOnly] private string _finalPlayerNameSp;
        [SerializeField, ReadOnly] private string _finalWorldNameSp;
        [SerializeField, ReadOnly] private string _finalPlayerNameMp;
        [SerializeField, ReadOnly] private string _finalWorldNameMp;


        public string SinglePlayerName => _finalPlayerNameSp;
        public string WorldNameSp => _finalWorldNameSp;
        public string MultiplayerName => _finalPlayerNameMp;
        public string WorldNameMp => _finalWorldNameMp;
        
        public void UpdateToNewStoryMode()
        {
            // For example, a base name "Hero" becomes "NSHero".
            _finalPlayerNameSp = "NS" + _singlePlayerName;
            _finalWorldNameSp = "NS" + _worldNameSp;
            
            _finalPlayerNameMp = "NS" + _multiplayerName;
            _finalWorldNameMp = "NS" + _worldNameMp;
            
            Debug.Log("Updated " + _finalPlayerNameSp + "!");

        }
        
        public void UpdateToOldStoryMode()
        {
            // The base names are copied as they are, which undoes any "NS" prefix.
            _finalPlayerNameSp =  _singlePlayerName;
            _finalWorldNameSp = _worldNameSp;
            
            _finalPlayerNameMp =  _multiplayerName;
            _finalWorldNameMp = _worldNameMp;
            
            Debug.Log("Updated " + _finalPlayerNameSp + "!");

            
        }

        public void UpdateToGameDemoNames()
        {
            // Only the single-player name is checked, so once it has the "Demo_" prefix, none of
            // the four names are prefixed again and repeated calls do not stack it.
            if (_singlePlayerName.StartsWith("Demo_")) return;
            _singlePlayerName = "Demo_" + _singlePlayerName;
            _worldNameSp = "Demo_" + _worldNameSp;
            
            _multiplayerName = "Demo_" + _multiplayerName;
            _worldNameMp = "Demo_" + _worldNameMp;

            }

    }
}
