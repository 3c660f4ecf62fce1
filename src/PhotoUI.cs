/*
 * Switches between two sets of objects for the album view: ApperPhotoUI hides the no_photoUi set
 * and shows photoUi, and HitPhotoUI does the reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoUI : MonoBehaviour {   //图册的开关

	public GameObject[] no_photoUi;

	public GameObject[] photoUi;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ApperPhotoUI(){

		for(int i = 0;i < no_photoUi.Length;i++){      //由于两个相机背景颜色不一样，图册的大多界面元素（箭头除外）要隐藏，但淡灰色的背景要显示，把它当做页面的背景
			// Null slots are skipped, so empty array entries set in the inspector are tolerated.
			if(no_photoUi[i] != null){
				no_photoUi[i].SetActive(false);
			}
		}

		for(int i = 0;i < photoUi.Length;i++){
			if(photoUi[i] != null){
				photoUi[i].SetActive(true);
			}
		}

	}


	public void HitPhotoUI(){

		for(int i = 0;i < no_photoUi.Length;i++){
			if(no_photoUi[i] != null){
				no_photoUi[i].SetActive(true);
			}
		}
		
		for(int i = 0;i < photoUi.Length;i++){
			if(photoUi[i] != null){
				photoUi[i].SetActive(false);
			}
		}
		
	}


}
