/*
 * Keeps one highlighted button among the UIFurnitureButton components under the same parent. On
 * start, every one is reset to the ButtonDown sprite with its animator off. A click runs the
 * linked reaction and highlights and animates only the clicked button.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIFurnitureButton : MonoBehaviour {

	public ReactionCollection replacefurniture;
	private UIFurnitureButton[] uifurniturebutton;

	void Start(){
		// The list includes this button itself and any nested descendants; ButtonClick relies on
		// it being filled here.
		uifurniturebutton = transform.parent.GetComponentsInChildren<UIFurnitureButton> ();
		foreach (UIFurnitureButton _furnitureButton in uifurniturebutton) {
			_furnitureButton.GetComponent<UIButton> ().normalSprite = "ButtonDown";
			Animator _animator = _furnitureButton.GetComponent<Animator>();
			if(_animator !=null)
				_animator.enabled = false;
		}
	}

	public void ButtonClick(){
		SoundsManager.Instance.ButtonClick ();
		if (replacefurniture)
			replacefurniture.React ();

		foreach (UIFurnitureButton _furnitureButton in uifurniturebutton) {
			if(_furnitureButton == this){
				_furnitureButton.GetComponent<UIButton>().normalSprite = "ButtonDownSelect";
				Animator _animator = _furnitureButton.GetComponent<Animator>();
				if(_animator !=null)
					_animator.enabled = true;

			}else{
				_furnitureButton.GetComponent<UIButton> ().normalSprite = "ButtonDown";
				Animator _animator = _furnitureButton.GetComponent<Animator>();
				if(_animator !=null)
					_animator.enabled = false;
			}
		}
	}
}
