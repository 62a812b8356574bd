/*
 * Sets bar slot sprites: indexes below put are filled, those below max are opened and the rest
 * blocked; put 2, max 4 on 6 slots gives 2, 2, 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillsBarFill : MonoBehaviour
{
    public Image[] bar;
    public Sprite blocked;
    public Sprite opened;
    public Sprite filled;

    public void Fill(int put, int max)
    {
        for (int i = 0; i < bar.Length; i++)
        {
            if (i < put)
            {
                bar[i].sprite = filled;
            }
            else if (i < max)
            {
                bar[i].sprite = opened;
            }
            else
            {
                bar[i].sprite = blocked;
            }
        }
    }
}
