namespace PolyClient
{
    /// <summary>
    /// A part of ClientApp. ClientApp ticks its components while in web mode and passes the app's
    /// lifecycle on to them; each does nothing unless the component overrides it.
    /// </summary>
    public class Component
    {
        protected ClientApp owner;

        public void SetOwner(ClientApp app)
        {
            owner = app;
        }

        public virtual void Tick(float deltaTime)
        {
        }

        public virtual void OnApplicationQuit()
        {
        }

        public virtual void OnApplicationActive(bool bActive)
        {
        }

        public virtual void RegisterServerRoutes()
        {
        }
    }
}
