/*
 * Shows and hides one UI element with iTween tweens, using one of four effects (slide, horizontal
 * scale, alpha fade or image fill). Each time the element is enabled, OnEnable caches the
 * RectTransform and Set_InitialPos puts the element into its hidden state: pushed 1500 units off
 * screen, scale collapsed, alpha at 0, fill at 0, or its background image switched off. Call_Anim
 * tweens from that hidden state to the visible one, and Reverse_Anim tweens back to it. iTween
 * calls MoveToObj, ChangeVal, TextFade and SpriteFade by name on each update, and the
 * On...Complete methods set the exact end alpha. Call_Anim depends on OnEnable having run first,
 * because m_rect and the hidden state are set there.
 */
using UnityEngine;
// -------------------------------------v2.2--------------------------------
public class TweenHandler : MonoBehaviour {
	/// <summary>
	/// Exactly one effect runs per element, chosen in each of the three primary methods by an
	/// if/else chain on this value.
	/// </summary>
	public enum e_EffectType {
		Slide,
		Scale,
		AlphaFade,
		ImageFill,
	}
	
	public enum e_SlideFrom {
		/// <summary>
		/// With None, Set_InitialPos applies no offset and neither Call_Anim nor Reverse_Anim
		/// starts a slide tween, so the element stays where it is.
		/// </summary>
		None,
		Left,
		Right,
		Up,
		Down,
	}
	#region Variables
	[Header ("EffectType :")]
	public e_EffectType m_EffectType;
	/// <summary>
	/// Adds an Image alpha fade on top of whichever effect is chosen. It always reads the Image
	/// component, even when mb_IsText is set.
	/// </summary>
	public bool mb_WithAlphaFade;
	/// <summary>
	/// When set, the Image component is disabled while hidden. The switch happens at once in
	/// Call_Anim and Reverse_Anim and does not wait for mf_Delay.
	/// </summary>
	public bool mb_isBG;
	[Header ("Slide From :")]
	public e_SlideFrom m_SlideFrom;
	
	[Header ("Effect Details :")]
	public iTween.EaseType effectType;
	public iTween.LoopType loopType;
	/// <summary>
	/// Alpha reached by every fade-in and set again by OnTextFadeComplete and OnSpriteFadeComplete.
	/// It is not the color's original alpha.
	/// </summary>
	public float mf_AlphaVal;
	public float mf_Time ;
	/// <summary>
	/// Delay before the tweens that Call_Anim starts. Reverse_Anim uses 0 here, except for
	/// AlphaFade, which waits mf_RevDelay.
	/// </summary>
	public float mf_Delay;
	public float mf_RevDelay;
	public float mf_XVal ;
	public float mf_YVal ;
	/// <summary>
	/// End fillAmount for ImageFill. Call_Anim tweens from 0 up to it, and Reverse_Anim tweens from
	/// it back to 0.
	/// </summary>
	public float mf_FillVal ;
	/// <summary>
	/// Chooses between the Text and the Image component, but only for the AlphaFade effect.
	/// </summary>
	public bool mb_IsText;
	public RectTransform m_rect;
	/// <summary>
	/// Resting position saved in Set_InitialPos, on the first enable only, before the panel is
	/// pushed off screen; Call_Anim slides back to it.
	/// </summary>
	public Vector2 mv_PosVec;
	bool mb_PosSaved;
	/// <summary>
	/// Only its rgb is reused when building faded colors. It is overwritten on every enable, so
	/// after a reverse fade it holds the hidden color.
	/// </summary>
	public Color mc_Originalcolor = Color.white;
	#endregion

	#region Public & Monobehaviour Callbacks
	// Use this for initialization

	void OnEnable () {
		// Fetched before Set_InitialPos, which reads and writes m_rect for slides.
		m_rect = GetComponent<RectTransform>();
		Set_InitialPos();
	}

	void Start () {
	
	}

	#endregion

	#region primary Methods
	void Set_InitialPos () {
					if( m_EffectType == e_EffectType.Slide) {
							// This must come before the offset below, and only once, or the off-screen
							// position would be stored as the target.
							if(!mb_PosSaved) {
								mv_PosVec = m_rect.anchoredPosition;
								mb_PosSaved = true;
							}
							if(m_SlideFrom == e_SlideFrom.Left) {
								// The offset keeps the other axis. For example, a saved position
								// of (200, 40) with Left becomes (-1500, 40).
								m_rect.anchoredPosition = new Vector2(-1500f,m_rect.anchoredPosition.y);
							}
							else if(m_SlideFrom == e_SlideFrom.Right) {
									m_rect.anchoredPosition = new Vector2(1500f,m_rect.anchoredPosition.y);
							}
							else if(m_SlideFrom == e_SlideFrom.Up) {
									m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x,1500f);
							}
							else if(m_SlideFrom == e_SlideFrom.Down) {
									m_rect.anchoredPosition = new Vector2(m_rect.anchoredPosition.x,-1500f);
							}
					}
					else if( m_EffectType == e_EffectType.Scale) {
							// Starts collapsed with x at 0. Call_Anim passes only an x value, so
							// it grows the width back to 1.
							transform.localScale = new Vector3(0f , 1f ,0f);
					}
					else if( m_EffectType == e_EffectType.AlphaFade) {
							if(mb_IsText) {
								mc_Originalcolor = gameObject.GetComponent<UnityEngine.UI.Text>().color;
								GetComponent<UnityEngine.UI.Text>().color = new Color(mc_Originalcolor.r,mc_Originalcolor.g,mc_Originalcolor.b ,0f);
							}
							else {
								mc_Originalcolor = gameObject.GetComponent<UnityEngine.UI.Image>().color;
								GetComponent<UnityEngine.UI.Image>().color = new Color(mc_Originalcolor.r,mc_Originalcolor.g,mc_Originalcolor.b ,0f);
							}
					}
					else if( m_EffectType == e_EffectType.ImageFill) {
						gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
					}
					// Runs after the effect branch, so for an Image AlphaFade it overwrites the
					// color saved there with the same Image color.
					if(mb_WithAlphaFade) {
						mc_Originalcolor = gameObject.GetComponent<UnityEngine.UI.Image>().color;
						GetComponent<UnityEngine.UI.Image>().color = new Color(mc_Originalcolor.r,mc_Originalcolor.g,mc_Originalcolor.b ,0f);
					}
					if(mb_isBG) {
						GetComponent<UnityEngine.UI.Image>().enabled  = false;
					}
	}
	
	public void Call_Anim() {
		if (m_EffectType == e_EffectType.Slide) {
			switch (m_SlideFrom) {
				case e_SlideFrom.Left:
				case e_SlideFrom.Right:
				case e_SlideFrom.Up:
				case e_SlideFrom.Down:
				// All four directions share one tween from wherever the rect sits now back to
				// mv_PosVec. The Vector2 is interpolated and handed to MoveToObj on each update.
				iTween.ValueTo(gameObject, iTween.Hash("from", m_rect.anchoredPosition, "to",mv_PosVec, "islocal",true ,  "looptype" , loopType  ,  "onupdate", "MoveToObj"  ,"Time",  mf_Time, "easeType",  effectType , "delay", mf_Delay, "onupdatetarget",gameObject));
				break;
			}

		} else if( m_EffectType == e_EffectType.Scale) {
				// Only x goes back to 1. The y and z values keep what Set_InitialPos gave them.
				iTween.ScaleTo(gameObject , iTween.Hash("x" , 1f , "Time" , mf_Time  , "delay"  , mf_Delay  , "looptype" , loopType , "islocal" , true , "easetype" , effectType));
		}
		else if( m_EffectType == e_EffectType.AlphaFade) {
				if(mb_IsText) {
							// The fade runs 0.1 s shorter than mf_Time. For example, with mf_Time
							// at 0.5 it lasts 0.4 s, so it ends before a 0.5 s slide or scale that
							// starts at the same moment.
							iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Text>().color.a ,"to",mf_AlphaVal , "Time"  ,mf_Time - 0.1f  ,"delay"  ,mf_Delay , "easetype"  ,effectType  ,   "onupdate" , "TextFade"  , "oncomplete" ,"OnTextFadeComplete"  , "oncompletetarget"  , gameObject  }));
				}
				else {
							iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Image>().color.a ,"to",mf_AlphaVal , "Time"  ,mf_Time - 0.1f  ,"delay"  ,mf_Delay , "easetype"  ,effectType  ,   "onupdate" , "SpriteFade"  , "oncomplete" ,"OnSpriteFadeComplete"  , "oncompletetarget"  , gameObject  }));
				}
		}
		else if( m_EffectType == e_EffectType.ImageFill) {
					// Always starts from 0, not from the current fillAmount.
					iTween.ValueTo(gameObject,iTween.Hash("from", 0 ,"to",mf_FillVal,"looptype" , loopType ,"Time" , mf_Time , "easeType" , effectType , "delay", mf_Delay,"onupdate", "ChangeVal")) ;
		}
		if(mb_WithAlphaFade) {
			iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Image>().color.a ,"to",mf_AlphaVal , "Time"  ,mf_Time - 0.1f  ,"delay"  ,mf_Delay , "easetype"  ,effectType  ,   "onupdate" , "SpriteFade"  , "oncomplete" ,"OnSpriteFadeComplete"  , "oncompletetarget"  , gameObject  }));
		}
		if(mb_isBG) {
			GetComponent<UnityEngine.UI.Image>().enabled  = true ;
		}
	}
	
	
	/// <summary>
	/// Called by name from the slide tweens, on this gameObject through onupdatetarget.
	/// </summary>
	void MoveToObj(Vector2  pos) {
		m_rect.anchoredPosition = pos;
	}
	
	void ChangeVal(float newVal ) {
		gameObject.GetComponent<UnityEngine.UI.Image>().fillAmount =  newVal;
	}
	
	/// <summary>
	/// Changes only alpha and keeps the Text's current rgb. It is driven by the text fade tweens in
	/// both directions.
	/// </summary>
	public void TextFade(float value) {
		gameObject.GetComponent<UnityEngine.UI.Text>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Text>().color.r , gameObject.GetComponent<UnityEngine.UI.Text>().color.g , gameObject.GetComponent<UnityEngine.UI.Text>().color.b , value);
	}
	
	/// <summary>
	/// Sets the fade-in's end alpha exactly to mf_AlphaVal once the tween completes.
	/// </summary>
	public void OnTextFadeComplete() {
		gameObject.GetComponent<UnityEngine.UI.Text>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Text>().color.r , gameObject.GetComponent<UnityEngine.UI.Text>().color.g , gameObject.GetComponent<UnityEngine.UI.Text>().color.b , mf_AlphaVal);
	}
	
	/// <summary>
	/// The Image counterpart of TextFade, used both by the AlphaFade effect and by
	/// mb_WithAlphaFade.
	/// </summary>
	public void SpriteFade(float value) {
		gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Image>().color.r , gameObject.GetComponent<UnityEngine.UI.Image>().color.g , gameObject.GetComponent<UnityEngine.UI.Image>().color.b , value);
	}
	
	public void OnSpriteFadeComplete() {
		gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Image>().color.r , gameObject.GetComponent<UnityEngine.UI.Image>().color.g , gameObject.GetComponent<UnityEngine.UI.Image>().color.b , mf_AlphaVal);
	}
	
	/// <summary>
	/// Sets the hidden alpha of 0 once a reverse Image fade completes.
	/// </summary>
	public void OnSpriteFadeReverseComplete() {
		gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Image>().color.r , gameObject.GetComponent<UnityEngine.UI.Image>().color.g , gameObject.GetComponent<UnityEngine.UI.Image>().color.b ,0f);
	}
	public void OnTextFadeReverseComplete() {
		gameObject.GetComponent<UnityEngine.UI.Text>().color = new Color(gameObject.GetComponent<UnityEngine.UI.Text>().color.r , gameObject.GetComponent<UnityEngine.UI.Text>().color.g , gameObject.GetComponent<UnityEngine.UI.Text>().color.b ,0f);
	}
	/// <summary>
	/// Mirrors Call_Anim back into the hidden state, with no delay except for AlphaFade. Slide
	/// targets are worked out from the current position at call time. For example, Up from (200,
	/// 40) tweens to (200, 1500).
	/// </summary>
	public void Reverse_Anim() {
							if (m_EffectType == e_EffectType.Slide) {
							switch (m_SlideFrom) {
									case e_SlideFrom.Left:
									iTween.ValueTo(gameObject, iTween.Hash("from", m_rect.anchoredPosition, "to",new Vector2(-1500f,m_rect.anchoredPosition.y), "islocal",true ,  "looptype" , loopType  ,  "onupdate", "MoveToObj"  ,"Time",  mf_Time, "easeType",  effectType , "delay", 0, "onupdatetarget",gameObject));
									break;
									case e_SlideFrom.Right:
									iTween.ValueTo(gameObject, iTween.Hash("from", m_rect.anchoredPosition, "to",new Vector2(1500f,m_rect.anchoredPosition.y), "islocal",true ,  "looptype" , loopType  ,  "onupdate", "MoveToObj"  ,"Time",  mf_Time, "easeType",  effectType , "delay", 0, "onupdatetarget",gameObject));
									break;
									case e_SlideFrom.Up:
									iTween.ValueTo(gameObject, iTween.Hash("from", m_rect.anchoredPosition, "to",new Vector2(m_rect.anchoredPosition.x,1500f), "islocal",true ,  "looptype" , loopType  ,  "onupdate", "MoveToObj"  ,"Time",  mf_Time, "easeType",  effectType , "delay", 0, "onupdatetarget",gameObject));
									break;
									case e_SlideFrom.Down:
									iTween.ValueTo(gameObject, iTween.Hash("from", m_rect.anchoredPosition, "to",new Vector2(m_rect.anchoredPosition.x,-1500f), "islocal",true ,  "looptype" , loopType  ,  "onupdate", "MoveToObj"  ,"Time",  mf_Time, "easeType",  effectType , "delay", 0, "onupdatetarget",gameObject));
									break;
								}
						}
						else if( m_EffectType == e_EffectType.Scale) {
								// Collapses in a fixed 0.1 s with linear easing, whatever mf_Time
								// and effectType hold.
								iTween.ScaleTo(gameObject , iTween.Hash("x" , 0 , "Time" , 0.1f  , "delay"  , 0  , "looptype" , loopType , "islocal" , true , "easetype" , iTween.EaseType.linear));
						}
						else if( m_EffectType == e_EffectType.AlphaFade) {
								if(mb_IsText) {
										iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Text>().color.a ,"to",0 , "Time"  ,mf_Time ,"delay"  ,mf_RevDelay , "easetype"  ,effectType  ,   "onupdate" , "TextFade"  , "oncomplete" ,"OnTextFadeReverseComplete"  , "oncompletetarget"  , gameObject  }));
								}
								else {
										// Image fades down to 0 alpha, the hidden state of
										// Set_InitialPos, as the text does.
										iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Image>().color.a ,"to",0 , "Time"  ,mf_Time ,"delay"  ,mf_RevDelay , "easetype"  ,effectType  ,   "onupdate" , "SpriteFade"  , "oncomplete" ,"OnSpriteFadeReverseComplete"  , "oncompletetarget"  , gameObject  }));
								}
						}
						else if( m_EffectType == e_EffectType.ImageFill) {
									// Starts from mf_FillVal rather than from the current fill, so
									// a fill that was only part done jumps to mf_FillVal first.
									iTween.ValueTo(gameObject,iTween.Hash("from", mf_FillVal ,"to",0,"looptype" , loopType ,"Time" , mf_Time , "easeType" , effectType , "delay", 0,"onupdate", "ChangeVal")) ;
						}
						if(mb_WithAlphaFade) {
							// Uses delay 0 and the full mf_Time, unlike the fade-in, which uses
							// mf_Delay and mf_Time - 0.1.
							iTween.ValueTo(gameObject , iTween.Hash(new object[]{"from" , gameObject.GetComponent<UnityEngine.UI.Image>().color.a ,"to",0 , "Time"  ,mf_Time  ,"delay"  ,0 , "easetype"  ,effectType  ,   "onupdate" , "SpriteFade"  , "oncomplete" ,"OnSpriteFadeReverseComplete"  , "oncompletetarget"  , gameObject  }));
						}
						if(mb_isBG) {
							GetComponent<UnityEngine.UI.Image>().enabled  = false ;
						}
	}
	#endregion
}
