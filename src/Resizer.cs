/*
 * Stores each button's starting position in Awake and scales its x by the screen aspect divided by
 * the design aspect w/h. For example, 16:9 against 4:3 multiplies x by 1.333. The scaling always
 * starts from the stored positions, so pressing U again does not compound it.
 */
using UnityEngine;

public class Resizer : MonoBehaviour
{
    public GameObject[] btn;
    private Vector3[] vbtn;
    public float w = 4;
    public float h = 3;
    float k = 1;
    float cw;
    float ch;
    float ck;
    public void ResizeGUI()
    {
        k = w / h;
        cw = Screen.width;
        ch = Screen.height;
        ck = cw / ch;
        // кнопка
        for (int i = 0; i < btn.Length; i++)
        {
            btn[i].transform.position = new Vector3(vbtn[i].x * ck/k, vbtn[i].y, vbtn[i].z);
        }
    }
    public void Awake()
    {
        vbtn = new Vector3[btn.Length];
        for (int i = 0; i < btn.Length; i++)
        {
            vbtn[i] = btn[i].transform.position;
        }
        ResizeGUI();
    }
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.U)) { ResizeGUI(); }
    }
}
