namespace DRARITEC.IAP
{
    /// <summary>
    /// Generated holder of the Google Play public key data; no key is made here, so it is empty.
    /// </summary>
    public class GooglePlayTangle
    {
        private static readonly byte[] _data = new byte[0];

        public static byte[] Data()
        {
            return _data;
        }
    }
}
