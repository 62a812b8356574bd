using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkillElement : MonoBehaviour
{
    public int tier;
    public int stat;

    public Text amount;
    public GameObject btnPlus;

    public event SkillClickHandler SkillClick;

    Image thisButton;
    bool fakeInteractable;

    static int PI()
    {
        return ArenaUpgrades.Instance.PointsIn();
    }

    static int PI(int t)
    {
        return ArenaUpgrades.Instance.PointsIn(t);
    }

    static int PI(int t, int s)
    {
        return ArenaUpgrades.Instance.PointsIn(t, s);
    }

    void RefreshView()
    {
        if (thisButton == null)
        {
            thisButton = GetComponentsInChildren<Image>().LastOrDefault();
        }

        if (tier == 1 && stat == 1)
        {
            FindObjectOfType<SkillsBarFill>().Fill(PI(), ShopManager.Instance.playerLevel * 2);
        }

        fakeInteractable =  (tier == 1 && PI(tier) == PI(tier, stat)) || (tier >1 && PI(tier) == PI(tier, stat) && PI(tier - 1) > 0 || PI(5) > 0 && (tier == 1 || ((PI(tier - 1) > PI(tier - 1, 1) && (PI(tier - 1) > PI(tier - 1, 2))))));

        thisButton.color = (fakeInteractable) ? Color.white : GetComponent<Button>().colors.disabledColor;

        btnPlus.SetActive(fakeInteractable && ShopManager.Instance.sp > 0 && (tier < 5 && PI(tier, stat) < 3 || tier == 5 && PI(tier, stat) < 1));

        string maxText = (tier < 5) ? " / 3" : " / 1";
        amount.text = PI(tier, stat) + maxText;
    }

    void OnEnable()
    {
        RefreshView();
    }

    public void SelfImprove()
    {
        ArenaUpgrades.Instance.Improve(tier, stat);
        transform.parent.BroadcastMessage("RefreshView", SendMessageOptions.DontRequireReceiver);
    }

    public void SelfClick()
    {
        SkillClick(tier, stat);
    }
}
