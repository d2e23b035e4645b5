/*
 * Popup contract with show, hide, and start and finish animation steps.
 */
namespace DRARITEC.UI
{
	public interface IPopup
	{
		void Show();
		void Hide();

		void StartAnimation();
		void FinishAnimation();
	}
}
