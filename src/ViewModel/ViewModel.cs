namespace S9MobileViewApp.ViewModel
{
    /// <summary>
    /// Base of the view models; Working is true while a load runs.
    /// </summary>
    public abstract class ViewModel : BindableBase
    {
        private bool working;
        public bool Working
        {
            get { return working; }
            set { SetProperty(ref working, value); }
        }
    }
}
