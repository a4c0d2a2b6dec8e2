// Replaces a room's furniture, or the pet's hat, glasses, skin or eye, with the entry picked in the furniture picker.
using UnityEngine;
using Supermarket;

public class ReplacFurnitureReaction : Reaction {

	public GameObject[] replacefurnitureparent;
	public FurnitureData[] furnituredatas;
	public bool is_outdoor;
	// Suffixes added to the hat and glasses paths for the current pet model.
	public string AddHat = "";
	public string AddGlasses = "";
	// Sprite names for the level-up rows. The type name also says what this replaces: "Hat",
	// "Glasses", "Skin", "Eye", or else room furniture.
	public string furnituretypename;
	public string furniturescenename;

	public string GetFurntureTypeName(){
		return furnituretypename;
	}

	public string GetFurntureSceneName(){
		return furniturescenename;
	}

	public override void Init(){
		for (int i = 0; i < furnituredatas.Length; i++) {
			furnituredatas [i].SpecificInit ();
		}
		ShowSelecttagObj ();
	}

	public override void React(){
		UIFurnitureInfo.instance.ShowFurnitureInfo (this);
	}

	public void ShowCurrentTagObj(int tag){
		FurnitureData _data = furnituredatas [tag];
		if (furnituretypename == "Hat" || furnituretypename == "Glasses") {
			// The worn piece is the prefab at the entry's path plus the model's suffix; an empty
			// path wears none.
			string _add = furnituretypename == "Hat" ? AddHat : AddGlasses;
			foreach (GameObject _parent in replacefurnitureparent) {
				NGUITools.DestroyChildren (_parent.transform);
				if (string.IsNullOrEmpty (_data.furniture_material))
					continue;
				GameObject _piece = Instantiate (Resources.Load (_data.furniture_material + _add, typeof(GameObject))) as GameObject;
				_piece.SetActive (true);
				_piece.transform.parent = _parent.transform;
				_piece.transform.localPosition = Vector3.zero;
				_piece.transform.localScale = Vector3.one;
				_piece.transform.localRotation = Quaternion.identity;
			}
		} else if (furnituretypename == "Skin" || furnituretypename == "Eye") {
			PlayerChangeSet _changeset = FindObjectOfType<PlayerChangeSet> ();
			if (furnituretypename == "Skin" && _changeset != null && _changeset.PlayerType == PlayerAniController.PlayerType.Dog) {
				// In a dog game a skin is a breed; a breed not bought yet is previewed with the
				// locked mark.
				_changeset.ChangePlayerDogDresss (_data.furniture_name, _data.furniture_material, !_data.GetFurnitreIsBuy ());
				return;
			}
			foreach (GameObject _parent in replacefurnitureparent) {
				SkinnedMeshRenderer _render = _parent.GetComponent<SkinnedMeshRenderer> ();
				Material[] _mats = _render.materials;
				_mats [0] = Resources.Load (_data.furniture_material, typeof(Material)) as Material;
				_render.materials = _mats;
			}
		} else {
			// Room furniture: child tag of each parent shown, the others hidden.
			foreach (GameObject _parent in replacefurnitureparent) {
				for (int i = 0; i < _parent.transform.childCount; i++) {
					_parent.transform.GetChild (i).gameObject.SetActive (i == tag);
				}
			}
		}
	}

	// Shows the selected entry again, ending a preview. With none selected nothing changes.
	public void ShowSelecttagObj(){
		for (int i = furnituredatas.Length - 1; i >= 0; i--) {
			if (furnituredatas [i].furniture_is_slelect) {
				ShowCurrentTagObj (i);
				return;
			}
		}
	}

	public void SelectCurrentTag(int tag){
		for (int i = 0; i < furnituredatas.Length; i++) {
			furnituredatas [i].furniture_is_slelect = i == tag;
			PlayerPrefs.SetInt ("FurnitureSelect_" + furnituredatas [i].furniture_name, i == tag ? 1 : 0);
		}
		ShowCurrentTagObj (tag);

		// What the pet wears is saved under "Player" + the type name ("PlayerHat", ...), where
		// PlayerDressControl and PlayerExpressCat read it.
		if (furnituretypename == "Hat" || furnituretypename == "Glasses" || furnituretypename == "Skin" || furnituretypename == "Eye") {
			PlayerPrefs.SetString ("Player" + furnituretypename, furnituredatas [tag].furniture_material);
		}
		// In a dog game (the scene's PlayerChangeSet has PlayerType Dog) the breed is saved and worn
		// by every room's pet.
		PlayerChangeSet _changeset = FindObjectOfType<PlayerChangeSet> ();
		if (furnituretypename == "Skin" && _changeset != null && _changeset.PlayerType == PlayerAniController.PlayerType.Dog) {
			PlayerPrefs.SetString ("PlayerSkinName", furnituredatas [tag].furniture_name);
			_changeset.ChangePlayerDogAll (furnituredatas [tag].furniture_name, furnituredatas [tag].furniture_material);
		}
	}
}
