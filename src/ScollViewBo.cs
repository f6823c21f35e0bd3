/*
 * On enable, sets the shared screen index from the saved level and scrolls both content panels to
 * that level's row.
 */
using UnityEngine;

public class ScollViewBo : MonoBehaviour {
	// Use this for initialization
	public Transform Contentone, Contenttwo;
	void OnEnable () {
		ControllerSelectMap.instance.indexScreenToMove = (int)(PlayerPrefs.GetInt("lvcurent") / 30.1f);
		int  row = 1136;
		float rows = (PlayerPrefs.GetInt("lvcurent")-ControllerSelectMap.instance.indexScreenToMove *30) / 3f;
		// Level 46: screen 1, rows 5.33, row 5, y 710.
		if(rows- (int)rows>0){
			row = (int)rows;
		}else{
			row = (int)rows -1 ;
		}
		Contentone.localPosition = new Vector3(0,row*142,0);
		Contenttwo.localPosition = new Vector3(0,row*142,0);
	}

}
