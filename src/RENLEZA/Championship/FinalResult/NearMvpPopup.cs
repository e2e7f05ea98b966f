/*
 * Reuses the MVP awards popup unchanged, reporting only the near-MVP popup kind.
 */
namespace RENLEZA.Championship.FinalResult
{
	/// <summary>
	/// MVPに近い結果を表示するウィンドウです。
	/// </summary>
	public sealed class NearMvpPopup :
		MvpAwardsPopup
	{
		public override AbstractPopup.Kind PopupKind
		{
			get { return Kind.NearMvp; }
		}
	}
}
