using System;

namespace UI
{
	/// <summary>
	/// UIManager.Init で初期化される UI
	/// </summary>
	public interface IUIObject
	{
		void Init(BaseGameManager manager);
	}

	/// <summary>
	/// ツールバーの種類
	/// </summary>
	[Flags]
	public enum ToolBarType
	{
		Top = 0x1,
		Bottom = 0x2,
		All = 0x3
	}

	/// <summary>
	/// 矢印の動き (Loop: 端から反対側へ回る / Select: 端で止まる)
	/// </summary>
	public enum ArrowActionType
	{
		Loop,
		Select
	}
}
