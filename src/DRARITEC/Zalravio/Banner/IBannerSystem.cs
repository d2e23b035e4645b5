/*
 * Banner contract: initialize, show a banner when allowed, and report its visibility.
 */
using UnityEngine;

namespace DRARITEC.Zalravio.Banner
{
	public interface IBannerSystem
	{
		#region Properties

		bool BannerVisible { get; }

		#endregion

		void Init();
		void ShowBannerIfPossible();
	}
}
