using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>The communication module of a DTM; the DTM wires it to itself and its business object in
    /// InitializeComponents.</summary>
    public abstract class CWBaseComm
    {
        public CWBaseDTM DTMModule { get; internal set; }

        public CWBaseBusinessObject BOModule { get; internal set; }

        public CWTracer Tracer
        {
            get { return DTMModule == null ? null : DTMModule.Tracer; }
        }

        /// <summary>Brings the DTM online.</summary>
        public abstract bool ConnectRequest();

        /// <summary>Takes the DTM offline.</summary>
        public abstract bool DisconnectRequest();

        /// <summary>Called once the module is wired to its DTM and business object.</summary>
        protected abstract void OnInitialized();

        /// <summary>Called when the DTM is released.</summary>
        protected abstract void OnRelease();

        /// <summary>Moves the DTM to the state; observers of CWBaseDTM.Delegates are told at once.</summary>
        protected bool FDTStateChangeRequest(FDT_STATE state)
        {
            DTMModule.ChangeState(state);
            return true;
        }

        internal void Initialize()
        {
            OnInitialized();
        }

        internal void Release()
        {
            OnRelease();
        }
    }
}
