/*
 * An IBannerSystem that does nothing: Init and ShowBannerIfPossible are empty, and the banner
 * never reports as visible.
 */
namespace DRARITEC.Zalravio.Banner
{
    public class FakeBannerSystem : IBannerSystem
    {
        public bool BannerVisible
        {
            get { return false; }
        }

        public void Init()
        {
        }

        public void ShowBannerIfPossible()
        {
        }
    }
}
