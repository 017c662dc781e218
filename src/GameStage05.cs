using System.Collections;
using System.Collections.Generic;
using System.Linq;

using EscapeSystem;
using TenkeyBase;

using UnityEngine;

/// <summary>
/// GameStage05.
/// </summary>
public class GameStage05 : BaseGameManager
{
	/// <summary> bg object event list. </summary>
	private List<IObjEvent>			objwindmills			= new List<IObjEvent>();

	/// <summary> The updoorkeys. </summary>
	private List<UpObjEvent>		updoorkeys				= new List<UpObjEvent>();
	private List<UpObjEvent>		upfans					= new List<UpObjEvent>();
	private TweenRotation			tween_upfan;
	private UpObjEvent				upwindow;
	private List<TweenRotation>		tween_windmills			= new List<TweenRotation>();
	private List<UpObjEvent>		upwindmills				= new List<UpObjEvent>();
	private List<UpObjEvent>		upcables				= new List<UpObjEvent>();
	private List<UpObjEvent>		upnippers				= new List<UpObjEvent>();

	/// <summary> tenkey. </summary>
	private Tenkey2DtoToggle		tenkey;

	/// <summary> anser data. </summary>
	private List<int>				answers					= new List <int>
	{ 0, 0, 1, 0 };

	private bool					iswindmillzoom;


	/// <summary>
	/// init this instance.
	/// </summary>
	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		// add MethodEvent.
		GetCommonMethod.SetEvent("冷蔵庫の下扉(開ける)", OnFreezerBottom);


		// init object components.
		var windmill_parent	= GetBgObj.GetBgObjEvent("02", "窓").CacheTransform;

		var temps = windmill_parent.GetComponentsInChildren<TweenRotation>( true ).ToList();
		temps.ForEach(temp => tween_windmills.Add(temp));

		upfans.Add( GetUpScreen.GetUpObjEvent("扇風機", "ファン(鍵有り)" ));
		upfans.Add( GetUpScreen.GetUpObjEvent("扇風機", "ファン(鍵無し)" ));
		upfans.Add( GetUpScreen.GetUpObjEvent("扇風機", "蓋(針金有り)" ));
		upfans.Add( GetUpScreen.GetUpObjEvent("扇風機", "蓋(針金無し)" ));
		tween_upfan			= upfans[0].GetComponent<TweenRotation>();

		upwindow			= GetUpScreen.GetUpObjEvent( "窓", "風車" );
		temps = upwindow.GetComponentsInChildren<TweenRotation>( true ).ToList();
		temps.ForEach(temp => tween_windmills.Add(temp));

		var upbed = GetUpScreen.GetUpObjEvent( "ベッド", "風車" );
		temps = upbed.GetComponentsInChildren<TweenRotation>( true ).ToList();
		temps.ForEach(temp => tween_windmills.Add(temp));

		// event time objects list.
		objwindmills.Add(GetBgObj.GetBgObjEvent( "04", "風車" ));
		objwindmills.Add(GetUpScreen.GetUpObjEvent( "カウンター", "風車" ));
		objwindmills.Add(GetUpScreen.GetUpObjEvent( "カウンターの棚", "風車" ));

		upwindmills.Add( GetUpScreen.GetUpObjEvent( "風車(アイテム)", "風車の表"));
		upwindmills.Add( GetUpScreen.GetUpObjEvent( "風車(アイテム)", "風車の裏"));
		upwindmills.Add( GetUpScreen.GetUpObjEvent( "風車(アイテム)", "風車の裏のアップ"));
		upcables.Add( GetUpScreen.GetUpObjEvent( "コンセント", "オフ" ));
		upcables.Add( GetUpScreen.GetUpObjEvent( "コンセント", "オン" ));
		upcables.Add( GetUpScreen.GetUpObjEvent( "ベッド", "コンセントオン" ));

		upnippers.Add( GetUpScreen.GetUpObjEvent( "冷蔵庫","ニッパー1"));
		upnippers.Add( GetUpScreen.GetUpObjEvent( "冷蔵庫","ニッパー2"));

		tenkey		= GetUpScreen.GetUpObjComponent<Tenkey2DtoToggle>( "テンキー" );

		tenkey.Init( TenKeyPushReceiver );
	}

	/// <summary>
	/// fade end.
	/// </summary>
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine(base.IFadeEnd());
	}


	/// <summary>
	/// Get up event.
	/// </summary>
	public void OnGetDoorKey()
	{
		if(upfans[2].IsActive || upfans[3].IsActive) { return; }

		// door key up is hiding.
		upfans[0].IsActive = false;
		upfans[1].IsActive = true;

		// get item to screem set at inventory.
		GetItem.ItemGet("St1_Item_Key","ドアの鍵", true);

		// screen blink.
		GetUpScreen.Show("ドアの鍵", true);
	}


	/// <summary>
	/// Escapes the door open.
	/// </summary>
	/// <param name="isfirst">If set to <c>true</c> isfirst.</param>
	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if(!Session.GetBoolean("ドアの鍵", false))	return;
		AudioController.Play("Key_Use");
		GetItem.ItemUsed("ドアの鍵");
		base.EscapeDoorOpen(true);
	}


	/// <summary>
	/// Ons the window.
	/// </summary>
	public void OnWindow()
	{
		GetUpScreen.Show("窓");
	}

	/// <summary>
	/// get windmill item.
	/// </summary>
	public void OnGetWindMill()
	{
		objwindmills.ForEach(objwindmill => objwindmill.SetActive(false));
		GetItem.ItemGet("St5_Item_WindMill_01","風車(アイテム)", true);
		GetUpScreen.Show("風車(アイテム)", true);
	}

	/// <summary>
	/// Ons the set wind mill.
	/// </summary>
	public void OnSetWindMill()
	{
		if(!Session.GetBoolean("風車(アイテム)", false))	return;

		AudioController.Play("Btn");
		GetItem.ItemUsed("風車(アイテム)");

		tween_windmills.ForEach(bgwindmill => {
			MyExtention.SetActive(bgwindmill, true);
		});

		if(tween_upfan.enabled)
		{
			tween_windmills.ForEach(bgwindmill => {
				bgwindmill.Play();
			});
		}
	}

	public void OnWindMillFront()
	{
		UpwindmillActive( "St5_Item_WindMill_02", 1 );
	}
	
	public void OnWindMillBack()
	{
		if(!iswindmillzoom)
		{
			iswindmillzoom = true;
			UpwindmillActive( "St5_Item_WindMill_03", 2 );
		}else{
			iswindmillzoom = false;
			UpwindmillActive( "St5_Item_WindMill_01", 0 );
		}
	}

	public void OnWindMillBackZoom()
	{
		UpwindmillActive( "St5_Item_WindMill_02", 1 );
	}

	private void UpwindmillActive(string itemname, int index)
	{
		GetItem.ItemUsed("風車(アイテム)");

		upwindmills.ForEach(
			upwindmill => upwindmill.SetActive(false));

		upwindmills[index].IsActive = true;

		GetItem.ItemGet(itemname, "風車(アイテム)", true);
	}

	/// <summary>
	/// Fans the open.
	/// </summary>
	public void OnFan()
	{
		GetUpScreen.Show("扇風機");
	}

	/// <summary>
	/// Ons the concent.
	/// </summary>
	public void OnConcent()
	{
		ConcentSwitch();
	}

	/// <summary>
	/// concent switch.
	/// </summary>
	private void ConcentSwitch()
	{
		if(!upfans[2].IsActive && !upfans[3].IsActive)	return;

		upcables[0].IsActive = !upcables[0].IsActive;
		upcables[1].IsActive = !upcables[0].IsActive;

		// bed concent active.
		upcables[2].IsActive = upcables[1].IsActive;

		// concent sound.
		var sound = !upcables[1].IsActive ? "Socket_02": "Socket_01";
		AudioController.Play(sound);

		// active true is windmill rotate start.
		tween_upfan.enabled = upcables[1].IsActive;
		tween_windmills.ForEach(bgwindmill => bgwindmill.enabled =
		                        upcables[1].IsActive);
	}



	/// <summary>
	/// Tenkeys the push receiver.
	/// </summary>
	/// <param name="pushedkey">Pushedkey.</param>
	private void TenKeyPushReceiver(List<int> pushedkey)
	{
		if(!MyExtention.ListEqual( pushedkey, answers ))
		{
			tenkey.TenkeyErr();
		}else{
			tenkey.SetLampActive(TenkeySystemInfo.Success, true);
			Session.SetBoolean("正解", true);
		}
	}



	/// <summary>
	/// Gets the nipper on tenkey open.
	/// </summary>
	public void OnGetNipper()
	{
		upnippers.ForEach(upnipper => upnipper.IsActive = false);
		GetItem.ItemGet("St5_Item_Nipper","ニッパー(アイテム)", true);
		GetUpScreen.Show("ニッパー(アイテム)", true);
	}

	/// <summary>
	/// Raises the freezer bottom event.
	/// </summary>
	private void OnFreezerBottom()
	{
		if(!Session.GetBoolean("正解", false))
		{
			GetUpScreen.Show("テンキー", true);
		}else{
			GetObjReference.GetFreezer.OnFreezerBottom();
		}
	}


	/// <summary>
	/// Fans the lid active.
	/// </summary>
	public void OnFanLid()
	{
		if(upcables[1].IsActive)	return;
		
		if(Session.GetBoolean("ニッパー(アイテム)", false))
		{
			AudioController.Play("Btn");
			GetItem.ItemUsed("ニッパー(アイテム)");
			upfans[2].IsActive = false;
			upfans[3].IsActive = true;
		}else if(upfans[3].IsActive){
			upfans[3].IsActive = false;
		}
	}

	/// <summary>
	/// Ons the bedto window.
	/// </summary>
	public void OnBedtoWindow()
	{
		if(!Session.GetBoolean("風車(アイテム)", false))	 OnWindow();
		else								OnSetWindMill();
	}
}
