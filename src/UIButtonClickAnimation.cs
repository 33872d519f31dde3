using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
// Button class on whichwe will be applying click animation v..1.1
public class UIButtonClickAnimation : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
	public float mf_EffectVal;
	// Use this for initialization
	void Start () {
	
	}


	
	public void OnPointerUp ( PointerEventData eventData)
	{
	}
	public void OnPointerDown ( PointerEventData eventData)
	{
		// Quick 0.1 s bounce on press; mf_EffectVal sets the amount on x only.
		iTween.ShakeScale(gameObject , iTween.Hash("x" , mf_EffectVal , "time" , 0.1, "easetype" , iTween.EaseType.easeOutBounce));
	}
}
