/*
 * Activates the CharacterUI entry for each owned id, read as a space-separated list from the clan
 * profile when logged in or from PlayerPrefs otherwise. After a 0.2 s delay it maps scroll pages
 * to those entries so Chose can pass the selected one to MngLevel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SelectCharacter : MonoBehaviour{
	public ScrollSnapRect scroll;
	public CharacterUI[] character;
	private CharacterUI[] listObj;
	private string[] tmp=new string[0];
	void OnEnable(){
		if(MngHome.mng.login.type!=TypeLogin.none){
			tmp=MngHome.mng.clan.infoUser.character.Trim().Split(' ');
		}
		else{
			tmp=PlayerPrefs.GetString("Character","0").Trim().Split(' ');
		}
		for (int i = 0; i < tmp.Length; i++) {
			character[int.Parse(tmp[i])].gameObject.SetActive(true);
		}
		Invoke("WaitEnable",0.2f);
	}
	void WaitEnable(){
		listObj=new CharacterUI[scroll.child.Length];
		for (int i = 0; i < scroll.child.Length; i++) {
			listObj[i]=System.Array.Find(character,c=>c.gameObject==scroll.child[i].gameObject);
		}
	}
	public void Chose(){
		// Relies on WaitEnable having filled listObj; _currentPage is a position in scroll.child
		// order, not a character id.
		MngLevel.indexCharacter=listObj[scroll._currentPage].index;
		MngLevel.isSkillCharacter=listObj[scroll._currentPage].isSkill;
	}
}
