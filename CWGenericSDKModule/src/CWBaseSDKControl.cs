using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace CWGenericSDKModule
{
    /// <summary>An SDK module control: the host's calls as in <see cref="CSdkModuleBaseControl"/>, with a component
    /// manager that binds the module's observers to the host's SDK manager from initialisation until release.</summary>
    public class CWBaseSDKControl : CSdkModuleBaseControl
    {
        private readonly bool _bUseComponentManager;

        /// <param name="bUseComponentManager">Whether the module binds observers through <see cref="ComponentManager"/>.</param>
        public CWBaseSDKControl(bool bUseComponentManager)
        {
            _bUseComponentManager = bUseComponentManager;
        }

        /// <summary>The module's observers, bound to the host's SDK manager; null before initialisation and after release.</summary>
        protected ComponentManager ComponentManager { get; private set; }

        protected override void OnInitialized()
        {
            if (_bUseComponentManager)
            {
                ComponentManager = new ComponentManager(SDKManager);
            }
            base.OnInitialized();
        }

        /// <summary>Releases what the module set up at initialisation (once), then the base's resources.</summary>
        public override void Release()
        {
            if (IsInitialized)
            {
                OnRelease();
            }
            base.Release();
        }

        /// <summary>Detaches the module's observers.</summary>
        protected virtual void OnRelease()
        {
            if (ComponentManager != null)
            {
                ComponentManager.Clear();
                ComponentManager = null;
            }
        }
    }
}
