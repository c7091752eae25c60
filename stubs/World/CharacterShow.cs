// Stands in for the game's 3D character display: it keeps what it is asked to show and prints it.
using UnityEngine;

public class CharacterShow : MonoBehaviour
{
    public string shown = string.Empty;

    /// <summary>Shows the main character in its current gear.</summary>
    public void LoadSelf()
    {
        InterMsg.InterMainCharacter c = Global.mInterClient.mMainCharacter;
        shown = c.mName + " job " + c.mJob + " gender " + c.mGender + " cloth " + c.mCloth + " weapon " + c.mWeapon;
        System.Console.WriteLine("world: show character " + shown);
    }

    /// <summary>Adds the wing of the character's rebirth level.</summary>
    public void GetZhuangShengWing()
    {
        shown += " rebirth wing " + Global.mInterClient.mMainCharacter.mRebornLevel;
        System.Console.WriteLine("world: rebirth wing " + Global.mInterClient.mMainCharacter.mRebornLevel);
    }
}
