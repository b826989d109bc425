/*
 * Base for UI panels whose visibility is the GameObject's active state: Show and Hide call the
 * virtual OnShow and OnHide hooks, the first OnShow sets up child anchors and hooks the panel into
 * UIseLoader, and TryDoOnLoad runs OnLoad only on its first call.
 */
using UnityEngine;

public class UIBase : MonoBehaviour {
	#region pubMethod
	public bool InShowing() {
		return gameObject.activeSelf;
	}
	public void Show() {
		if (gameObject.activeSelf)
			return;
		// OnShow runs while the object is still inactive, before it becomes visible.
		OnShow();
		gameObject.SetActive(true);
	}
	public void Hide() {
		if (!gameObject.activeSelf)
			return;
		
		gameObject.SetActive(false);
		OnHide();
	}
	public virtual void OnShow() {
		if (!isAnchored) {
			isAnchored = true;
			// The true argument includes inactive children, so anchors under hidden objects are
			// set up too.
			UIAnchor[] anchors = gameObject.GetComponentsInChildren<UIAnchor>(true);
			for (int jj=0; jj < anchors.Length; ++jj){
				if(anchors[jj]!=null){
					anchors[jj].runOnlyOnce = true;
					anchors[jj].Awake();
					anchors[jj].Start();
				}
			}
		}
		
		// Only the type's short name is compared, so any class named UILoading is never hooked.
		if (!isHooked && GetType().Name != "UILoading") {
			isHooked = true;
			UIseLoader.Hook(this);
		}
	}
	
	public void TryDoOnLoad(){
		if (!m_HasOnLoad) {
			m_HasOnLoad = true;
			OnLoad();
		}
	}
	public virtual void OnHide() {
	}
	public virtual void OnLoad() {

	}
	#endregion

	#region devParam
	private bool m_HasOnLoad = false;
	private bool isHooked = false;
	private bool isAnchored = false;
	#endregion
}
