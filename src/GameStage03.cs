using System.Collections;
using System.Collections.Generic;

using EscapeSystem;
using TenkeyBase;

using UnityEngine;


/// <summary>
/// GameStage03
/// </summary>
public class GameStage03 : BaseGameManager
{
	/// <summary> bg event objects. </summary>
	private BgObjEvent bgtenkey;

	/// <summary> tenkey components. </summary>
	private Tenkey2DBase	tenkey;

	/// <summary> up event objects. </summary>
	private List<UpObjEvent> updoorkeys = new List<UpObjEvent>();

	/// <summary> up event anser. </summary>
	private List<int>		answers = new List<int>
	{ 1, 2, 3, 4 };


	/// <summary>
	/// init this instance.
	/// </summary>
	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		// init objects components.
		bgtenkey	= GetBgObj.GetBgObjEvent( "01", "テンキー" );
		tenkey		= GetUpScreen.GetUpObjComponent<Tenkey2DBase>( "テンキー" );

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
		// door key up is hiding.
		updoorkeys.ForEach(updoorkey =>
		   updoorkey.IsActive = false);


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
		if(!Session.GetBoolean("解錠", false))	return;
		base.EscapeDoorOpen(true);
	}


	/// <summary>
	/// tenkey up event.
	/// </summary>
	public void OnTenkey()
	{
		GetUpScreen.Show("テンキー");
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
			Session.SetBoolean("解錠", true);

			bgtenkey.IsColl = false;

			tenkey.SetLampActive(TenkeySystemInfo.Success, true);
		}
	}
}
