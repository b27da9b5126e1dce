using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    // Items the player has picked up in this level. ManageScene.EnterCar reads it in scene 2.
    [HideInInspector]
    public int ItemsCollected;

    private Text InstructionMessage;

    void Awake()
    {
        InstructionMessage = GameObject.Find("UIElementsCanvas").transform.FindChild("Instruction_2").GetComponent<Text>();
    }

    // Shows the current goal or message in the HUD.
    public void Instruction_2(string message)
    {
        InstructionMessage.text = message;
    }

    public void CollideWithMasterBlade_Level5(Transform blade)
    {
        ItemsCollected++;
        Instruction_2("You found the Master Blade!");
    }
}
