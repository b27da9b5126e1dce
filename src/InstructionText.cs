using UnityEngine;
using UnityEngine.UI;

public class InstructionText : MonoBehaviour {

    // The level's instructions, set in the scene.
    public string[] instructions;

    private int nextInstruction;

    public int currentLevelTotalInstruction()
    {
        return instructions.Length;
    }

    // ManageScene turns this off and on to move on, so each enabling shows the next instruction.
    void OnEnable()
    {
        GetComponent<Text>().text = instructions[nextInstruction];
        nextInstruction++;
    }
}
