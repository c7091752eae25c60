// Stands in for the game's 3D character display: it prints what it is asked to show.
using UnityEngine;

public class CharacterShow : MonoBehaviour
{
    /// <summary>Shows the main character in its current gear.</summary>
    public void LoadSelf()
    {
        InterMsg.InterMainCharacter c = Global.mInterClient.mMainCharacter;
        System.Console.WriteLine("world: show character " + c.mName + " job " + c.mJob + " gender " + c.mGender + " cloth " + c.mCloth + " weapon " + c.mWeapon);
    }

    /// <summary>Adds the wing of the character's rebirth level.</summary>
    public void GetZhuangShengWing()
    {
        System.Console.WriteLine("world: rebirth wing " + Global.mInterClient.mMainCharacter.mRebornLevel);
    }
}
