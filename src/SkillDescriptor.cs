/*
 * Shows a description of whichever skill button was clicked. OnEnable subscribes Describe to each
 * SkillElement's SkillClick event and clears the text. Describe chooses a fixed string from the
 * tier and stat pair.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillDescriptor : MonoBehaviour
{
    public SkillElement[] skillButtons;
    Text thisText;

    void OnEnable()
    {
        foreach (var btn in skillButtons)
        {
            // Removing before adding keeps exactly one subscription per button, even when this
            // object is enabled repeatedly.
            btn.SkillClick -= Describe;
            btn.SkillClick += Describe;
        }

        thisText = GetComponent<Text>();
        thisText.text = string.Empty;
    }

    void Describe(int tier, int stat)
    {
        Debug.Log("Describing " + tier + "_" + stat);

        if (tier == 1 && stat == 1)
            thisText.text = "Improve health by 10/20/30";
        else if (tier == 1 && stat == 2)
            thisText.text = "Improve stamina by 10/20/30";
        else if (tier == 2 && stat == 1)
            thisText.text = "Improve damage by 2/3/4";
        else if (tier == 2 && stat == 2)
            thisText.text = "Improve armor by 25/50/100%";
        else if (tier == 3 && stat == 1)
            thisText.text = "Improve potion effect by 10/20/30";
        else if (tier == 3 && stat == 2)
            thisText.text = "Improve movement speed by 5/10/15%";
        else if (tier == 4 && stat == 1)
            thisText.text = "Increase reward for knockdowns by +1/+2/+3";
        else if (tier == 4 && stat == 2)
            thisText.text = "Increase reward for fights by 10/20/30";
        else
            thisText.text = "Double the attack speed";
    }
}
