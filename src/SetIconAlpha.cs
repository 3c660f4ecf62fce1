using UnityEngine;

public class SetIconAlpha : MonoBehaviour {

	public UISprite[] m_sprite;

	private int typeNum;

	public GameObject[] effect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0 ;i < m_sprite.Length;i++){
			if(i == typeNum){
				m_sprite[i].alpha = 1.0f;
				effect[i].SetActive(true);
			}else{
				m_sprite[i].alpha = 0.5f;
				effect[i].SetActive(false);
			}
		}
	}

	public void SetType(int type){
		typeNum = type;
	}
}
