using System.ComponentModel;
using System.Windows.Forms;

using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;

namespace ZenbeFen.GenericUI.Framework.Controls
{
    /// <summary>
    /// Base control of the areas, menu elements and value editors of the generic UI. It is bound to its
    /// <see cref="IViewContainer"/> by <see cref="Initialize"/>, takes the observer manager and SDK access type from
    /// it, and is released once, by <see cref="Release()"/> or when it is disposed.
    /// </summary>
    public class CModuleControl : UserControl, IModuleControl
    {
        private IViewContainer _pViewContainer;
        private bool _bReleased;

        public virtual void Initialize(IViewContainer pViewContainer)
        {
            _pViewContainer = pViewContainer;
        }

        /// <summary>True once the control is bound to a view container.</summary>
        public virtual bool IsInitialized
        {
            get { return _pViewContainer != null; }
        }

        public bool Released
        {
            get { return _bReleased; }
        }

        public IViewContainer ViewContainer
        {
            get { return _pViewContainer; }
        }

        public IObserverManager ObserverManager
        {
            get { return _pViewContainer == null ? null : _pViewContainer.ObserverManager; }
        }

        public SDKTYPELIBLib.enumSDKAccessType SdkAccessType
        {
            get { return _pViewContainer == null ? SDKTYPELIBLib.enumSDKAccessType.enumSDKAccessType_Unknown : _pViewContainer.SdkAccessType; }
        }

        public void ToggleVisibility()
        {
            Visible = !Visible;
        }

        /// <summary>Releases the control; later calls do nothing.</summary>
        public void Release()
        {
            if (!_bReleased)
            {
                Release(true);
            }
        }

        /// <summary>
        /// Releases what the control holds (observers, SDK objects). Overrides release their own parts and call
        /// the base last.
        /// </summary>
        protected virtual void Release(bool disposing)
        {
            _bReleased = true;
        }

        /// <summary>Releases the components of a designer container that are <see cref="IReleasable"/>.</summary>
        protected void ReleaseComponents(IContainer pComponents)
        {
            if (pComponents != null)
            {
                foreach (IComponent pComponent in pComponents.Components)
                {
                    IReleasable pReleasable = pComponent as IReleasable;
                    if (pReleasable != null)
                    {
                        pReleasable.Release();
                    }
                }
            }
        }

        /// <summary>Text describing the control's observers, for diagnostic tooltips; this control has none.</summary>
        public virtual string GetObserversInfo()
        {
            return string.Format("-{0}-\nObservers: none\n", GetType().Name);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !_bReleased)
            {
                Release(true);
            }
            base.Dispose(disposing);
        }
    }
}
