using System;
using CWGenericBase;
using Jigfdt.Fdt100;

namespace CWStdComDTM
{
    /// <summary>Channel of a driver DTM: its XML converter turns the children's FDT requests into jobs of the
    /// comm module; the comm module answers them when they finish.</summary>
    public abstract class CStdDriverChannel : CWChannel
    {
        protected CStdDriverChannel(string name, CWBaseDTM dtm, CWBaseComm comm, CWBaseBusinessObject bo, string[] protocols)
            : base(name, dtm, comm, bo, protocols)
        {
        }

        public CStdDriverXMLConverter XMLConverter { get; private set; }

        public CStdDriverXMLConverter SetXMLConverter
        {
            set { XMLConverter = value; }
        }

        private CStdDriverComm Comm
        {
            get { return (CStdDriverComm)CommModule; }
        }

        /// <summary>Queues the connect job the converter builds, under a new communication reference.</summary>
        protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId,
            string fieldbusFrame)
        {
            if (!XMLConverter.SupportsProtocolId(protocolId))
            {
                return false;
            }
            CStdDriverConnectJob job = XMLConverter.BuildJobFromXMLConnectRequest(callBack, this, invokeId, protocolId, fieldbusFrame);
            if (job == null)
            {
                return false;
            }
            job.CommRef = Guid.NewGuid().ToString("D");
            return Comm.AddJob(job);
        }

        protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId, string fieldbusFrame)
        {
            CStdDriverTransactionJob job = XMLConverter.BuildJobFromXMLTransactionRequest(this, invokeId, fieldbusFrame);
            return job != null && Comm.AddJob(job);
        }

        protected override bool HandleIFdtCommunication_DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            CStdDriverDisconnectJob job = XMLConverter.BuildJobFromXMLDisconnectRequest(null, this, invokeId, fieldbusFrame);
            if (job == null)
            {
                return false;
            }
            job.Callback = GetCommCallback(job.CommRef);
            return Comm.AddJob(job);
        }

        /// <summary>Forgets the connection named in the abort frame.</summary>
        protected override void HandleIFdtCommunication_Abort(string fieldbusFrame)
        {
            RemoveCommLink(XMLConverter.GetCommRefInAbort(fieldbusFrame));
        }
    }
}
