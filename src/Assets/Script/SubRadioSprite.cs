/*
 * Switches its own UISprite between an active and an inactive sprite name. When rePosition is set,
 * it also moves to onPos or offPos. The object must carry a UISprite.
 */
using UnityEngine;

public class SubRadioSprite : MonoBehaviour {
	
	public string activeSprite;
	public string inactiveSprite;


    public bool rePosition;
    public Vector3 onPos;
    public Vector3 offPos;

	public void switchOn() {
		gameObject.GetComponent<UISprite>().spriteName = activeSprite;

        if (rePosition)
        {
            gameObject.transform.localPosition = onPos;
        }
	}
	
	public void switchOff() {
        gameObject.GetComponent<UISprite>().spriteName = inactiveSprite;


        if (rePosition)
        {
            gameObject.transform.localPosition = offPos;
        }
    }
}
