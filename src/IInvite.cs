/// <summary>
/// Implemented by screens that respond to a tap on the invite button.
/// </summary>
public interface IInvite
{
	void OnInviteBtnTap();
}
