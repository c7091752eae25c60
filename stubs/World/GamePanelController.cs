// Stands in for the game's HUD joystick panel: it keeps the side the joystick is on and prints a change.
using UnityEngine;

public class GamePanelController : MonoBehaviour
{
    public bool isLeftDir = true;

    void ChangJoystaic(bool isLeft)
    {
        isLeftDir = isLeft;
        System.Console.WriteLine("world: joystick on the " + (isLeft ? "left" : "right"));
    }
}
