/*
 * Scrolls an endlessly looping background. Six copies of a strip prefab are stacked 500 units
 * apart under bgRoot; every 0.02 seconds each strip rises one unit while its four silhouette
 * children drift left and its four off-silhouette children drift right, all wrapping around.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemoEndBgScript : MonoBehaviour {
	private CommonScreenObject commonScreenObject;

	public Object bgStripBase;

	public GameObject bgRoot;
	private List<GameObject> bgStripList;

	void Awake() {
		commonScreenObject = GameObject.Find ("CommonScreenObject").GetComponent<CommonScreenObject> () as CommonScreenObject;
		StartCoroutine (doBgAnimation ());
	}

	public IEnumerator doBgAnimation() {
		bgStripList = new List<GameObject> ();

		// Strips start at y -1000, -500, 0, 500, 1000 and 1500.
		for(int i = 0; i < 6; i++) {
			GameObject obj = Instantiate(bgStripBase) as GameObject;
			obj.name = "bgStrip_" + i;
			obj.transform.parent = bgRoot.transform;
			obj.transform.localPosition = new Vector3(0, i * 500 - 1000, 0);
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;

			UISprite[] spriteArray = obj.GetComponentsInChildren<UISprite>();
			foreach(UISprite sprite in spriteArray) {
				if(sprite.depth < 691) { //크래딧뒤에 보이도록
					// Depths below 691 become 691 plus their last digit, which keeps each sprite's
					// offset within its block of ten.
					sprite.depth = 691 + (sprite.depth % 10);
				}
			}

			bgStripList.Add(obj);
		}

		while(true) {
			yield return new WaitForSeconds(0.02f);
			foreach(GameObject bgStrip in bgStripList) {
				float posY = bgStrip.transform.localPosition.y;
				// A strip that reaches 1500 jumps to -1500 and then moves to -1499, so the six
				// strips cycle through a 3000-unit band.
				if(posY >= 1500) {
					posY = -1500;
				}
				bgStrip.transform.localPosition = new Vector3(0, posY + 1, 0);

				for(int i = 1; i <= 4; i++) {
					GameObject bgSilhouette = commonScreenObject.findChild(bgStrip, "Bg_silhouette" + i).gameObject;
					float onPosX = bgSilhouette.transform.localPosition.x;
					// Silhouettes move left and wrap from -3920 back to 2000; off-silhouettes move
					// right at a fixed y of -250 and wrap from 3920 back to -2000.
					if(onPosX <= -3920) {
						onPosX = 2000f;
					}
					bgSilhouette.transform.localPosition = new Vector3(onPosX - 1, 0, 0);

					GameObject bgOffSilhouette = commonScreenObject.findChild(bgStrip, "Bg_offSilhouette" + i).gameObject;
					float offPosX = bgOffSilhouette.transform.localPosition.x;
					if(offPosX >= 3920) {
						offPosX = -2000f;
					}
					bgOffSilhouette.transform.localPosition = new Vector3(offPosX + 1, -250, 0);
				}
			}
		}
	}
}
