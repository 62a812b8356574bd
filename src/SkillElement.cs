/*
 * One button in the skill tree, identified by tier and stat, with point counts read from
 * ArenaUpgrades.Instance. RefreshView recomputes how it looks and whether its plus button shows.
 * SelfImprove spends a point and refreshes the sibling buttons. SelfClick raises SkillClick, which
 * SkillDescriptor listens to.
 */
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

    Image buttonImage;
    bool fakeInteractable;

    static int PointsIn()
    {
        return ArenaUpgrades.Instance.PointsIn();
    }

    static int PointsIn(int t)
    {
        return ArenaUpgrades.Instance.PointsIn(t);
    }

    static int PointsIn(int t, int s)
    {
        return ArenaUpgrades.Instance.PointsIn(t, s);
    }

    void RefreshView()
    {
        if (buttonImage == null)
        {
            buttonImage = GetComponentsInChildren<Image>().LastOrDefault();
        }

        if (tier == 1 && stat == 1)
        {
            // Only the tier 1, stat 1 element updates the bar, so it runs once per refresh pass.
            // The open slots equal playerLevel × 2, e.g. 6 at level 3.
            FindObjectOfType<SkillsBarFill>().Fill(PointsIn(), ShopManager.Instance.playerLevel * 2);
        }

        // Because && binds tighter than ||, the button counts as available if any of these holds:
        // tier 1 with PointsIn(tier) equal to PointsIn(tier, stat); a higher tier with that
        // equality and points in the previous tier; or tier 5 holding points while either tier is
        // 1 or the previous tier's total exceeds each of its two stat counts.
        fakeInteractable =  (tier == 1 && PointsIn(tier) == PointsIn(tier, stat)) || (tier >1 && PointsIn(tier) == PointsIn(tier, stat) && PointsIn(tier - 1) > 0 || PointsIn(5) > 0 && (tier == 1 || ((PointsIn(tier - 1) > PointsIn(tier - 1, 1) && (PointsIn(tier - 1) > PointsIn(tier - 1, 2))))));

        buttonImage.color = (fakeInteractable) ? Color.white : GetComponent<Button>().colors.disabledColor;

        // The plus button needs availability, sp above 0 and room under the cap, which is 3 points
        // below tier 5 and 1 point at tier 5.
        btnPlus.SetActive(fakeInteractable && ShopManager.Instance.sp > 0 && (tier < 5 && PointsIn(tier, stat) < 3 || tier == 5 && PointsIn(tier, stat) < 1));

        string maxText = (tier < 5) ? " / 3" : " / 1";
        amount.text = PointsIn(tier, stat) + maxText;
    }

    void OnEnable()
    {
        RefreshView();
    }

    public void SelfImprove()
    {
        ArenaUpgrades.Instance.Improve(tier, stat);
        // Broadcasting from the parent reaches every sibling element, so buttons whose
        // availability depends on this one update too.
        transform.parent.BroadcastMessage("RefreshView", SendMessageOptions.DontRequireReceiver);
    }

    public void SelfClick()
    {
        // At least one subscriber, such as an enabled SkillDescriptor, must be attached before
        // this is invoked.
        SkillClick(tier, stat);
    }
}
