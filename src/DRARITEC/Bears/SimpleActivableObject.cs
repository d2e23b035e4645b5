namespace DRARITEC.Bears
{
    /// <summary>
    /// An activatable object switched on and off from code.
    /// </summary>
    public class SimpleActivableObject : ActivatableObject
    {
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }
    }
}
