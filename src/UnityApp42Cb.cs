/*
 * Callbacks for App42 storage and avatar requests that move the clan and user flows forward on
 * MngHome.mng. Clan creation starts with a name check; a not-found result leads to creating the
 * clan avatar, and its success saves the clan, links the user to it and opens the member view. The
 * user existence check either loads the stored profile or builds and saves a new one. An uploaded
 * user avatar has its URL stored on the profile, which is then saved.
 */
using System;
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.avatar;
using UnityEngine;
using UnityEngine.UI;

public class UnityApp42Cb : App42CallBack
{
	private string send;
    public UnityApp42Cb(string send)
    {
        this.send = send;
    }
	public UnityApp42Cb() {}
	
	public void OnSuccess (object response)
	{
		// Only the constructor that takes a recipient sends the join request; the parameterless
		// one leaves send null, so success does nothing.
		if(!string.IsNullOrEmpty(send)){
			MngHome.mng.chat.GetClient().sendPrivateChat(send,"Clan~Join~Request");
		}
	}
	
	public void OnException (Exception e)
	{
	}
}
public class UnityCheckClansExist : App42CallBack
{
	public UnityCheckClansExist() {}
	
	public void OnSuccess (object response)
	{
		Storage storage = (Storage)response;
		IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
		// Any matching document means the name is taken, and the loading indicator is cleared here
		// because no further request follows.
		if (jsonDocList.Count >= 1) {
			MngHome.mng.home.ShowMessage (MngHome.mng.home.nameCreateClan.text + " already exists!", new Vector2 (-184, 65.46622f));
			MngHome.mng.home.loadingClan.SetActive (false);
		}
	}
	
	/// <summary>
	/// Creation continues from this path when no clan has the name; any other failure ends it and
	/// hides loading.
	/// </summary>
	public void OnException (Exception e)
	{
		if (!(e is App42NotFoundException)) {
			MngHome.mng.home.loadingClan.SetActive (false);
			return;
		}
		MngHome.mng.clan.SetAvataClan (MngHome.mng.home.nameCreateClan.text); 
	}
}

public class UnityCheckUserExist : App42CallBack
{
	private bool fb;
	public UnityCheckUserExist(bool fb) {this.fb=fb;}
	
	public void OnSuccess (object response)
	{
		Storage storage = (Storage)response;
		IList<Storage.JSONDocument> jsonDocList = storage.GetJsonDocList ();
		if (jsonDocList.Count > 0) {
			// A found record triggers a load by login id instead of using this response's
			// documents.
			MngHome.mng.clan.GetDataUser(MngHome.mng.login.idType);
		}
	}
	
	/// <summary>
	/// With no stored profile a new InfoUser is built from the login data. Its avatar URL depends on
	/// fb. Any other failure leaves the stored profile alone.
	/// </summary>
	public void OnException (Exception e)
	{
		// The flag is cleared before the type check, so it drops on every failure.
		MngHome.mng.clan.isLoadData = false;
		if (!(e is App42NotFoundException))
			return;
		MngHome.mng.clan.infoUser=new InfoUser();
		MngHome.mng.clan.infoUser.id=MngHome.mng.login.idType;
		MngHome.mng.clan.infoUser.nickName=MngHome.mng.login.nickName;
		if(!fb)
			MngHome.mng.clan.infoUser.avata="https://twitter.com/"+MngHome.mng.login.nickName+"/profile_image?size=original";
		else
			MngHome.mng.clan.infoUser.avata="http://graph.facebook.com/"+MngHome.mng.login.id+"/picture";
		MngHome.mng.clan.SetDataUser();
	}
}

public class UnityCreateAvataClan : App42CallBack
{
	public UnityCreateAvataClan() {}
	
	public void OnSuccess (object response)
	{
		Avatar avatar = (Avatar)response;
		// The URL is assigned before SetDataClan, which runs next, so that call sees it.
		MngHome.mng.clan.infoClans.avata=avatar.GetUrl ();
		MngHome.mng.clan.SetDataClan ();
		// The clan's id is the creator's own login id.
		MngHome.mng.clan.infoUser.idClan = MngHome.mng.login.idType;
		MngHome.mng.clan.UpdateDataUser (MngHome.mng.clan.infoUser);
		MngHome.mng.home.scrollMainClans.SetActive(false);
		MngHome.mng.home.scrollMemberClans.SetActive(true);
		MngHome.mng.home.ShowMessage("Success!",new Vector2(-184f,195));
		MngHome.mng.home.loadingClan.SetActive(false);
		MngHome.mng.clan.ShowClan();
	}
	
	public void OnException (Exception e)
	{
		MngHome.mng.home.loadingClan.SetActive(false);
	}
}

public class UnityCreateAvataUser : App42CallBack
{
	public UnityCreateAvataUser() {}
	
	public void OnSuccess (object response)
	{
		Avatar avatar = (Avatar)response;
		MngHome.mng.clan.infoUser.avata = avatar.GetUrl (); 
		// Runs after the URL is assigned, so the saved profile includes the new avatar.
		MngHome.mng.clan.SetDataUser();
	}
	
	public void OnException (Exception e)
	{
	}
}
