using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(GridLayoutGroup))]
public class Bar : MonoBehaviour {


	public GameObject[] childsBgs;

	public int total = 10;
	int fill; 

	public int Fill {
		get{return fill;}
		set{
			fill = value;
			for (int i = 0; i < childsBgs.Length; i++) {
				childsBgs[i].SetActive(i < fill);
			}
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
