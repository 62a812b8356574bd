/*
 * Singleton text popup that shows gold and XP gained, then floats up while fading. Instance is
 * only set once Awake has run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LootDisplay : MonoBehaviour
{
	static LootDisplay instance;

    public static LootDisplay Instance
	{
		get{ return instance; }
	}
	
	Text addedMoney;
    public Vector3 startPos;

    Coroutine addedMoneyCoroutine;

	void Awake()
	{
		instance = this;
		addedMoney = GetComponent<Text>();
        startPos = transform.localPosition;
	}

	public void ShowAddedMoney(int count)
	{
        // A new reward stops the running animation, so the popup restarts from startPos instead of
        // two coroutines fighting over it.
        if (addedMoneyCoroutine != null)
        {
            StopCoroutine(addedMoneyCoroutine);
        }
        addedMoneyCoroutine = StartCoroutine(ShowAddedMoneyCoroutine(count));
    }

    IEnumerator ShowAddedMoneyCoroutine(int count)
    {
        transform.localPosition = startPos;
        addedMoney.text = "+ " + count + "G, + " + GameMode.Instance.modeXpForKill + "XP";
        Color c = Color.white;
        addedMoney.color = c;

        while (addedMoney.color.a > 0)
        {
            yield return 0;

            // Alpha drops 0.5 per second, so the fade lasts about two seconds. The offset is 50 ×
            // (1 − alpha); e.g. alpha 0.5 puts the popup 25 units up.
            transform.localPosition = startPos + Vector3.up * 50 * (1 - c.a);

            c.a -= Time.deltaTime * 0.5f;

            addedMoney.color = c;
        }
    }
}
