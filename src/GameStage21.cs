/*
 * Runs a stage in which a keypad code opens the escape door and a TV switches between an overview
 * and four surveillance camera views. IInit stores the displays in a fixed order, with index 0 as
 * the overview and 1 to 4 as the corners, and the camera handlers index into that list. A correct
 * code sets the 解錠 session flag that EscapeDoorOpen requires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using EscapeSystem;
using TenkeyBase;

//カメラを見られるようにする
public class GameStage21 : BaseGameManager
{
	List<UpObjEvent> updoorkeys = new List<UpObjEvent>();
	List<IObjEvent> displays = new List<IObjEvent>();

	BgObjEvent bgtenkey;
	Tenkey2DBase tenkey;
	int answer = 210;

	protected override IEnumerator IInit()
	{
		yield return StartCoroutine(base.IInit());

		displays.Add( GetUpScreen.GetUpObjEvent( "TV", "監視カメラ(全体)" ));
		displays.Add( GetUpScreen.GetUpObjEvent( "TV", "監視カメラ(左上)" ));
		displays.Add( GetUpScreen.GetUpObjEvent( "TV", "監視カメラ(右上)" ));
		displays.Add( GetUpScreen.GetUpObjEvent( "TV", "監視カメラ(左下)" ));
		displays.Add( GetUpScreen.GetUpObjEvent( "TV", "監視カメラ(右下)" ));

		bgtenkey = GetBgObj.GetBgObjEvent( "01", "テンキー" );
		tenkey = GetUpScreen.GetUpObjComponent<Tenkey2DBase>( "テンキー", string.Empty );
		tenkey.Init( TenKeyPushReceiver );
	}

	//全部初期化した後に実行する処理
	protected override IEnumerator IFadeEnd()
	{
		yield return StartCoroutine( base.IFadeEnd() );
	}

	//エスケープドアを開ける処理
	protected override void EscapeDoorOpen(bool isfirst = true)
	{
		if( !Session.GetBoolean( "解錠", false ) ) return;

		base.EscapeDoorOpen();
	}

	public void OnGetDoorKey()
	{
		updoorkeys.ForEach( updoorkey => updoorkey.IsActive = false );
		GetItem.ItemGet( "St1_Item_Key", "ドアの鍵", true );
		GetUpScreen.Show( "ドアの鍵", true );
	}

	public void OnTenkey()
	{
		GetUpScreen.Show( "テンキー" );
	}

	void TenKeyPushReceiver( List<int> pushedkey )
	{
		// ToBit reduces the pressed keys to one number, and any entry whose result differs from
		// answer is rejected.
		if( pushedkey.ToBit() != answer )
		{
			tenkey.TenkeyErr();
			return;
		}
	
		Session.SetBoolean( "解錠", true );
		bgtenkey.IsColl = false;
		tenkey.SetLampActive( TenkeySystemInfo.Success, true );
	}

	public void OnSCameraLeftTop()
	{
		SCameraMove( 1 );
	}

	public void OnSCameraRightTop()
	{
		SCameraMove( 2 );
	}
	
	public void OnSCameraLeftBottom()
	{
		SCameraMove( 3 );
	}
	
	public void OnSCameraRightBottom()
	{
		SCameraMove( 4 );
	}
	
	void SCameraMove( int index )
	{
		// Only the overview is hidden before the chosen view is shown; OnSCameraReturn later hides
		// every display and shows index 0 again.
		displays[0].IsActive = false;
		displays[index].IsActive = true;
	}

	public void OnSCameraReturn()
	{
		displays.ForEach( display => display.IsActive = false );
		displays[0].IsActive = true;
	}
}
