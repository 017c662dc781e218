using System.Collections.Generic;

namespace TenkeyBase
{
	/// <summary>
	/// 入力されたキーを受け取るデリゲート
	/// </summary>
	public delegate void PushedKeyCheck(List<int> pushedkeys);

	/// <summary>
	/// ランプの番号
	/// </summary>
	public enum TenkeySystemInfo
	{
		Err = 0,
		Success = 1
	}
}
