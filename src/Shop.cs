/*
 * Shows the price, name and info sprite of the item under the spin wheel and sets the buy button's
 * state: dimmed at 0.45 alpha and unclickable when owned, opaque white and clickable when
 * affordable, black and unclickable otherwise. Coins come from the clan profile when logged in,
 * otherwise from PlayerPrefs. Buy charges for the character at the index cached by DisplayPrice,
 * using the skill or base price according to the isSkill flag the display methods leave behind. It
 * records the bought id in the owned list that SelectCharacter parses and activates that entry, so
 * later checks see it as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements; 

public class Shop : MonoBehaviour 
{
	public Text coin,price,nameC;
	public Spin spin;
	public Image buy,info;
	public int[] priceCharacter;
	/// <summary>
	/// Skill i counts as owned when character[15+i] is active, and Buy records it under id 15+i.
	/// </summary>
	public int[] priceSkill;
	public string[] nameCharacter;
	public Sprite[] spInfo;
	public SelectCharacter selectCharacter;
	private bool isSkill;
	/// <summary>
	/// Starting at -1 makes the first DisplayPrice call treat any wheel position as new; Buy
	/// indexes with this value, so DisplayPrice has to run first.
	/// </summary>
	private int index=-1;
	void Awake(){
		price.text =string.Empty;
		nameC.text=nameCharacter[0];
		// Ownership is checked first, so an owned item stays dimmed even when the coins would
		// cover it.
		if(selectCharacter.character[spin.index].gameObject.activeSelf){
			buy.color = new Color( 1, 1, 1 ,0.45f);
			buy.raycastTarget=false;
		}
		else if(MngHome.mng.login.type!=TypeLogin.none){
			if(MngHome.mng.clan.infoUser.coin>=priceCharacter[spin.index]){
				buy.color = new Color( 1, 1, 1,1 );
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 ,1);
				buy.raycastTarget=false;
			}
		}
		else{
			if(PlayerPrefs.GetInt("Coin",0)>=priceCharacter[spin.index]){
				buy.color = new Color( 1, 1, 1 ,1);
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 ,1);
				buy.raycastTarget=false;
			}
		}
	}
	void OnEnable(){
	  	if(MngHome.mng.login.type==TypeLogin.none)
	  		coin.text=NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
	  	else
	  		coin.text=NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
		MngHome.mng.home.Skill();
	}
	void CheckTurnOffBuy(){
		// Hides the button entirely rather than dimming it when the current character is already
		// owned.
		buy.gameObject.SetActive(!selectCharacter.character[spin.index].gameObject.activeSelf);
	}
	public void DisplayPrice(){
		// The full refresh runs only when the wheel has moved to a different slot since the last
		// call.
		if(index!=spin.index){
			index=spin.index;
	        if(priceCharacter[spin.index]>0)
				price.text=priceCharacter[spin.index]+" C";
			else
				price.text=string.Empty;
			nameC.text=nameCharacter[spin.index];
			info.sprite=spInfo[spin.index];
			if(selectCharacter.character[spin.index].gameObject.activeSelf){
				buy.color = new Color( 1, 1, 1 ,0.45f);
				buy.raycastTarget=false;
			}
			else if(MngHome.mng.login.type!=TypeLogin.none){
				if(MngHome.mng.clan.infoUser.coin>=priceCharacter[spin.index]){
					buy.color = new Color( 1, 1, 1 ,1);
					buy.raycastTarget=true;
				}
				else{
					buy.color = new Color( 0, 0, 0 ,1);
					buy.raycastTarget=false;
				}
			}
			else{
				if(PlayerPrefs.GetInt("Coin",0)>=priceCharacter[spin.index]){
					buy.color = new Color( 1, 1, 1 ,1);
					buy.raycastTarget=true;
				}
				else{
					buy.color = new Color( 0, 0, 0 ,1);
					buy.raycastTarget=false;
				}
			}
		}
    	// Restores the base price after DisplayPriceSkill changed the label, e.g.
    	// priceCharacter[index]=500 with the text "300 C" resets it to "500 C" and clears isSkill.
    	// A zero price leaves the text empty, which never equals "0 C", so this branch runs again
    	// on every call.
    	if(priceCharacter[index]+" C"!=price.text){
    		if(priceCharacter[index]>0)
				price.text=priceCharacter[index]+" C";
			else
				price.text=string.Empty;
			nameC.text=nameCharacter[index];
			info.sprite=spInfo[index];
		    isSkill=false;
	    }
	}
	public void DisplayPriceSkill(){
		// Unlike the base price, a zero skill price is still shown as "0 C".
		price.text=priceSkill[spin.index]+" C";
		isSkill=true;
		if(selectCharacter.character[15+spin.index].gameObject.activeSelf){
			buy.color = new Color( 1, 1, 1 ,0.45f);
			buy.raycastTarget=false;
		}
		else if(MngHome.mng.login.type!=TypeLogin.none){
			// A skill can be bought only when its base character is owned and the coins cover
			// priceSkill.
			if(selectCharacter.character[spin.index].gameObject.activeSelf && MngHome.mng.clan.infoUser.coin>=priceSkill[spin.index]){
				// The three-argument Color has an alpha of 1, the same as the four-argument form
				// used elsewhere.
				buy.color = new Color( 1, 1, 1 );
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 );
				buy.raycastTarget=false;
			}
		}
		else{
			if(selectCharacter.character[spin.index].gameObject.activeSelf && PlayerPrefs.GetInt("Coin",0)>=priceSkill[spin.index]){
				buy.color = new Color( 1, 1, 1 ,1);
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 ,1);
				buy.raycastTarget=false;
			}
		}
	}
	public void DisplayNormal(){
        if(priceCharacter[spin.index]>0)
			price.text=priceCharacter[spin.index]+" C";
		else
			price.text=string.Empty;
	    isSkill=false;
		if(selectCharacter.character[spin.index].gameObject.activeSelf){
			buy.color = new Color( 1, 1, 1 ,0.45f);
			buy.raycastTarget=false;
		}
		else if(MngHome.mng.login.type!=TypeLogin.none){
			if(MngHome.mng.clan.infoUser.coin>=priceCharacter[spin.index]){
				buy.color = new Color( 1, 1, 1 );
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 );
				buy.raycastTarget=false;
			}
		}
		else{
			if(PlayerPrefs.GetInt("Coin",0)>=priceCharacter[spin.index]){
				buy.color = new Color( 1, 1, 1 );
				buy.raycastTarget=true;
			}
			else{
				buy.color = new Color( 0, 0, 0 );
				buy.raycastTarget=false;
			}
		}
	}
	public void Buy(){
		if(MngHome.mng.login.type!=TypeLogin.none){
			if(!isSkill){
				MngHome.mng.clan.infoUser.coin-=priceCharacter[index];
				// The id is appended with a leading space to match the space-separated list that
				// SelectCharacter splits on enable. UpdateDataUser then saves the changed profile.
				MngHome.mng.clan.infoUser.character+=" "+index;
				MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
				selectCharacter.character[index].gameObject.SetActive(true);
			}
			else{
				MngHome.mng.clan.infoUser.coin-=priceSkill[index];
				MngHome.mng.clan.infoUser.character+=" "+(15+index);
				MngHome.mng.clan.UpdateDataUser(MngHome.mng.clan.infoUser);
				selectCharacter.character[15+index].gameObject.SetActive(true);
			}
			coin.text=NumberToString.ToString(MngHome.mng.clan.infoUser.coin);
		}
		else{
			if(!isSkill){
				PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin")-priceCharacter[index]);
				// The default "0" matches SelectCharacter's default, so character 0 stays in the
				// list when the key is written for the first time.
				PlayerPrefs.SetString("Character",PlayerPrefs.GetString("Character","0")+" "+index);
				selectCharacter.character[index].gameObject.SetActive(true);
			}
			else{
				PlayerPrefs.SetInt("Coin",PlayerPrefs.GetInt("Coin")-priceSkill[index]);
				PlayerPrefs.SetString("Character",PlayerPrefs.GetString("Character","0")+" "+(15+index));
				selectCharacter.character[15+index].gameObject.SetActive(true);
			}
			coin.text=NumberToString.ToString(PlayerPrefs.GetInt("Coin"));
		}
		// After a purchase the item is owned, so the button takes the dimmed, unclickable owned
		// state.
		buy.color = new Color( 1, 1, 1 ,0.45f);
		buy.raycastTarget=false;
	}
}
